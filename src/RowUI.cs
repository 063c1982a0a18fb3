using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Block types
// - Movement
// - Light
// - Sound
// - Delay (special)
// - Loop (special)

public class RowUI : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
	private Canvas canvas;
	private ProgramController programController;
	
	public Image containerImage;
	private GameObject draggedObject;
	public GameObject blockIndicator;
	
	// Colour display for hover events
	private Color normalColor = Color.white;
	private Color highlightColor = Constants.BLUE_HIGHLIGHT;

	/// <summary>
	/// These sprites are indexed by block position in the row: index 0 is the first block, index 1
	/// a middle block and index 2 the last block.
	/// </summary>
	private string[] blockBackground = new string[3] 
	{
		"CodeBlock_WorkspaceBlock_3a",
		"CodeBlock_WorkspaceBlock_3b",
		"CodeBlock_WorkspaceBlock_3c",
	};

	// Hold the block types present in row
	// Column count indicates type
	// Count is just number of each of those types present
	private GameObject interruptBreak;
	public GameObject newRow;
	/// <summary>
	/// Each array is indexed by (int)BlockType and holds 9 slots. A value of 1 means that type is
	/// present in this row or allowed in it.
	/// </summary>
	public int[] blockTypes = new int[9];
	public int[] sumBlockTypes = new int[9];

	// Edge Colliders
	public EdgeCollider2D[] colliders;
	private RectTransform rectTransform;
	
	void Awake()
	{
    // find block indicator
    Transform indicatorTransform = transform.Find("BlockIndicator");
    if (indicatorTransform != null) {
      blockIndicator = indicatorTransform.gameObject;
      containerImage = blockIndicator.GetComponent<Image>();
    }

    // The arrays must be cleared before anything reads them.
    ClearBlockTypes();
    programController = GameObject.Find("Canvas/Program").transform.GetComponent<ProgramController>();
    interruptBreak = programController.transform.Find("Scrollview/Content/InterruptBreak").gameObject;
    rectTransform = this.gameObject.GetComponent<RectTransform>();

    // The NewRow placeholder has no edge children. Its colliders array stays as set in the
    // inspector, and ResizeCollider only works on arrays of length 2.
    if (this.gameObject.name != "NewRow")
    {
      colliders = new EdgeCollider2D[2];
      colliders[0] = transform.Find("TopEdge").GetComponent<EdgeCollider2D>();
      colliders[1] = transform.Find("BottomEdge").GetComponent<EdgeCollider2D>();
    }

    // The resize is delayed so the layout has a width before the colliders are stretched to fit
    // it.
    Invoke("ResizeCollider", 0.1f);
	}
  
	public void SetSingleBlockImage(Image image)
	{
		image.sprite = Resources.Load<Sprite>("CodeBlocks/CodeBlock_WorkspaceBlock_1");
      image.SetNativeSize();
	}

	public void UpdateBackgroundImages()
	{
		if (blockIndicator == null)
			return;
		int count = 0;
		// Index of the last child before the indicator. For example, with the indicator at sibling
		// 3, children 0 to 2 are visited.
		int index = blockIndicator.transform.GetSiblingIndex() - 1;
		for (int i = 0; i <= index; ++i)
		{
			GameObject go = transform.GetChild(i).gameObject;

			switch (go.name)
			{
				case "MovementBlock":
				case "LightBlock":
				case "SoundBlock":
				{
						Image image = go.GetComponent<Image>();
						// When the only child before the indicator is a block, that block gets the
						// single-block sprite.
						if (index == 0)
						{
							SetSingleBlockImage(image);
						}
						else if (count == index)
						{
							// When count equals index, this is the last child before the
							// indicator, so it gets the end piece. This assumes every child
							// visited is a block. A count of 3 or more with no end match would
							// overrun the three-entry array.
							image.sprite = Resources.Load<Sprite>("CodeBlocks/" + blockBackground[2]);
						}
						else
						{

							// A count of 0 gives the start piece and a count of 1 gives the middle
							// piece.
							image.sprite = Resources.Load<Sprite>("CodeBlocks/" + blockBackground[count]);
						}
						count++;
						break;
				}

				default:
				{
					break;
				}
			}
		}
	}
	public void AddBlock(BlockID blockID, Sprite dropSprite)
	{
		Block block = MonoSingleton<GameManager>.Instance.GetBlockInfo(blockID);
		BlockType type = block.type;

		// The prefab name and the GameObject name come from the type. Other code matches on these
		// names, for example "LoopBlock" and "WhenBlock".
		string blockName = type.ToString() + "Block";

		GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Programming/" + blockName));
		go.name = blockName;

		go.transform.SetParent(transform, false);

		// Analytics is sent only outside mission mode.
		if (!MonoSingleton<GameManager>.Instance.isMissionMode)
		{
			// Analytics
			TagAnalyticBlockType(type);
			TagAnalyticBlock(blockID);
		}

		if (type == BlockType.Loop || type == BlockType.When)
		{
			// A group head must be child 0, because UpdateBlockTypes and RowController both read
			// child 0 to detect a group.
			go.transform.SetSiblingIndex(0);
		}
		else
		{
			// This puts a normal block before the last four children of the row prefab, which
			// keeps it ahead of the indicator and the edge children.
			go.transform.SetSiblingIndex(transform.childCount - 4);
		}


		BlockController blockController = go.transform.GetComponent<BlockController>();
		blockController.SetBlockID(blockID);
		blockController.SetActionImage(dropSprite);

		if (blockIndicator != null)
		{
			UpdateBackgroundImages();
		}

		if (type == BlockType.When)
		{
			// The tag marks this row as a group. HasLoopBlock, HasWhenBlock and ShowBlockIndicator
			// read it.
			transform.tag = "When";

			// Any When block shows the interrupt divider and registers the interrupt with the
			// program.
			interruptBreak.SetActive(true);
			programController.AddUIInterrupt(blockID);
		}
		else if (type == BlockType.Loop)
		{
			transform.tag = "Loop";
		}


		UpdateBlockTypes();

		programController.HideBlockIndicators();

		programController.tutorialDisabled = true;

		GameManager gameManager = MonoSingleton<GameManager>.Instance;
		//MissionInstructions - Block Dropped!
		if (gameManager.isMissionMode &&
			gameManager.GetCurrentMission() == 1)
		{
			if (programController.NumOfRows() == 1)
			{
				GameObject.Find("Canvas/MissionInstructions(Clone)").GetComponent<MissionsInstructionsController>().ShowDraggingLeftTurnBlock();
			}
			else if (programController.NumOfRows() == 2)
			{
				GameObject.Find("Canvas/MissionInstructions(Clone)").GetComponent<MissionsInstructionsController>().ShowTappingSendToToyButton();
			}
		}

		// Scrolls to this row's parent, that is, the container that holds the row.
		programController.ScrollToNewBlock(go.transform.parent.gameObject);
	}

	// Called by a RowUI instance to reset the intent to add certain blocks
	private void ClearBlockTypes()
	{
		for (int i = 0; i < 9; ++i)
		{
			sumBlockTypes[i] = 0;
			blockTypes[i] = 0;
		}
	}

	private void SetAllBlockTypes()
	{
		for (int i = 0; i < 9; ++i)
		{
			blockTypes[i] = 1;
		}
	}

	/// <summary>
	/// Expects exactly this row plus one inner row, with only the head block, which makes 2 RowUI
	/// components and 1 BlockController.
	/// </summary>
	private bool IsLoopOrWhenRowEmpty()
	{
		// Is the loop / when row empty?
		RowUI[] rows = transform.GetComponentsInChildren<RowUI>();
		BlockController[] blocks = transform.GetComponentsInChildren<BlockController>();
		if (rows.Length == 2 && blocks.Length == 1)
		{
			return true;
		}
		return false;
	}


	// Update what blocks are in a given row
	public void UpdateBlockTypes()
	{
		ClearBlockTypes();

		// Loop or When is top block
		Transform loopOrWhenBlockTransform = transform.GetChild(0);
		if (loopOrWhenBlockTransform.name == "LoopBlock")
		{
			// An empty group allows only its own head type, so its inner row can accept any
			// ordinary block.
			if (IsLoopOrWhenRowEmpty())
			{
				// Only allow for single block to be loaded
				blockTypes[(int)BlockType.Loop] = 1;
			}
			else
			{
				// A group that already has content marks every type as present, so
				// ShowBlockIndicator rejects any further drop on the group row itself.
				SetAllBlockTypes();
			}
			return;
		}
		else if (loopOrWhenBlockTransform.name == "WhenBlock")
		{
			if (IsLoopOrWhenRowEmpty())
			{
				// Only allow for single block to be loaded
				blockTypes[(int)BlockType.When] = 1;
			}
			else
			{
				SetAllBlockTypes();
			}
			return;
		}

		// Normal case update the row this transform is referring to
		BlockController[] blocks = transform.GetComponentsInChildren<BlockController>();
		foreach (BlockController block in blocks)
		{
			blockTypes[(int)block.blockType] = 1;
		}

		// Special case, feed information to loop row
		if (transform.parent.name == "Row")
		{
			transform.parent.GetComponent<RowUI>().UpdateBlockTypes();
			if (transform.parent.GetChild(0).name == "LoopBlock")
			{
				blockTypes[(int)BlockType.Loop] = 1;
			}
			else
			{
				blockTypes[(int)BlockType.When] = 1;
			}
		}
	}

	/**
		This function returns the number of internal rows.
	*/
	public int NumInternalRows()
	{
		int acc = 0;
		foreach (Transform row in transform)
		{
			if (row.name == "Row") acc++;
		}
		return acc;
	}

	public GameObject AddEmptyRow(Transform parentTransform)
	{
		// Create new row for block as sibling to loop/when
		// Add row to rows
		GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Programming/Row"));
		go.name = "Row";
		go.transform.SetParent(parentTransform, false);

		// Set the sibling in the loop row (should be second)
		go.transform.SetSiblingIndex(1);
		go.transform.GetComponent<RowUI>().UpdateBlockTypes();
		return go;
	}

	// Check if the row has a parent with a loop tag or is itself loop or when
	public bool HasLoopBlock()
	{
		if (transform.parent.tag == "Loop") return true;
		if (transform.tag == "Loop") return true;
		return false;
	}

	public bool HasWhenBlock()
	{
		if (transform.parent.tag == "When") return true;
		if (transform.tag == "When") return true;
		return false;
	}

	public bool IsEmpty()
	{
		// This is for a block indicator
		if (blockIndicator != null)
		{
			Debug.Log("blockIndicator.transform.GetSiblingIndex() : " + blockIndicator.transform.GetSiblingIndex());
			// The row is empty when the indicator is its first child, so no block stands before
			// it.
			return (blockIndicator.transform.GetSiblingIndex()) == 0;
		}
		return false;
	}

	// This applies to a row
	public void OnDrop(PointerEventData data)
	{
		// A saved program dropped anywhere replaces the normal drop handling.
		if (data.pointerDrag.name == "SavedProgramPrefab(Clone)")
		{
			programController.LoadSavedProgram(data.pointerDrag);
			return;
		}

		Debug.Log ("Row UI - OnDrop");
		Debug.Log ("Dropped into " + gameObject.name);
		
		if (containerImage != null)
		{
			containerImage.color = normalColor;
		}
		
		draggedObject = data.pointerDrag;

		// Being hovered over
		if (blockIndicator != null && blockIndicator.activeSelf)
		{
			Debug.Log ("blockIndicator.activeSelf : " + blockIndicator.activeSelf);
			MonoSingleton<GameManager>.Instance.PlayClip(programController.putDownSfx);

			// Is this a row?
			if (draggedObject.name == "Row")
			{
				DragRow dragRow = draggedObject.GetComponent<DragRow>();
				draggedObject = dragRow.draggedObject;
				dragRow.isInRow = true;
			}

			switch (draggedObject.name)
			{
			// Is this a movement or light block
				case "MenuBlockPrefab(Clone)":
				{
					DragMe dragMe = draggedObject.GetComponent<DragMe>();
					Debug.Log("draggedObject.GetComponent<DragMe>().draggedBlockID : " + draggedObject.GetComponent<DragMe>().draggedBlockID);
					Block block = MonoSingleton<GameManager>.Instance.GetBlockInfo(draggedObject.GetComponent<DragMe>().draggedBlockID);
					Debug.Log("block.iconImageName : " + block.iconImageName);
					Sprite blockSprite = Resources.Load<Sprite>("CodeBlocks/" + block.iconImageName);

					// Is this a group *NEW DRAG
					if (block.type == BlockType.Loop || block.type == BlockType.When)
					{
						// Add row to prgram
						GameObject parentRow = (GameObject)Instantiate(Resources.Load("Programming/NewGroupRow"));
						parentRow.name = "Row";
						parentRow.transform.SetParent(transform.parent, false);
						parentRow.transform.SetSiblingIndex(transform.GetSiblingIndex());

						// Set parent row GameObject in RowUI component
						parentRow.transform.GetComponent<RowUI>().AddBlock(dragMe.draggedBlockID, blockSprite);

						// If this was a new row then let's go ahead and add row to the new row as well
						if (gameObject.name == "NewRow")
						{
							// Dropping on the placeholder gives the group a fresh empty inner row.
							// Dropping on an existing row makes that row the group's inner row.
							AddEmptyRow(parentRow.transform);
						}
						else
						{
							// I dropped this onto an already existing row so let's move it
							transform.SetParent(parentRow.transform, false);
							transform.SetSiblingIndex(1);
							UpdateBlockTypes();

								// Scroll to new row/block
								if (block.type == BlockType.When)
								{
									// A When group is moved to the end of the program, after the
									// other rows.
									parentRow.transform.SetAsLastSibling();
									Canvas.ForceUpdateCanvases();
									programController.ScrollToNewBlock(parentRow);
								}
						}
					}
					// Not a group
					else
					{
						// Is this a new row?
						if (gameObject.name == "NewRow")
						{
							// Add row to program
							GameObject parentRow = (GameObject)Instantiate(Resources.Load("Programming/Row"));
							parentRow.name = "Row";
							parentRow.transform.SetParent(transform.parent, false);
							parentRow.transform.SetSiblingIndex(transform.GetSiblingIndex());

							parentRow.transform.GetComponent<RowUI>().AddBlock(dragMe.draggedBlockID, blockSprite);
						}
						else
						{
							// Add block to existing row
							AddBlock(dragMe.draggedBlockID, blockSprite);
						}
					}
					break;
				}

				// This is a row that we are moving
				case "Row":
				{
					// It's been dragged over the newRow
					if (gameObject.name == "NewRow")
					{
						Debug.Log("draggedObject.name : " + draggedObject.name + " dropped into NewRow");
						// The dragged row is placed where the placeholder stood. The placeholder
						// is then returned to its place before the interrupt divider.
						newRow = programController.newRow;
						// Move the row
						draggedObject.transform.SetParent(newRow.transform.parent, false);
						draggedObject.transform.SetSiblingIndex(newRow.transform.GetSiblingIndex());
						draggedObject.GetComponent<RowUI>().UpdateBlockTypes();

						ResetNewRow();
					}
					else
					{
						Debug.Log("draggedObject.name : " + draggedObject.name + " dropped into existing row");
						
						// Loop or When Block
						Transform loopOrWhenBlockTransform = draggedObject.transform.GetChild(0);
						// When the dragged row is a group, the target row is wrapped inside it as
						// its inner row at index 1.
						if (loopOrWhenBlockTransform.name == "LoopBlock" || loopOrWhenBlockTransform.name == "WhenBlock")
						{
							// Change the parent row
							draggedObject.transform.SetParent(transform.parent);
							draggedObject.transform.SetSiblingIndex(transform.GetSiblingIndex());

							transform.SetParent(draggedObject.transform);
							transform.SetSiblingIndex(1);

							draggedObject.GetComponent<RowUI>().UpdateBlockTypes();
							// Make sure when blocks go at end of the program
							if (loopOrWhenBlockTransform.name == "WhenBlock")
							{
								Debug.Log("Move to end of program");
								draggedObject.transform.SetAsLastSibling();
							}
						}
						// Block Normal block move the blocks to a new row
						else
						{
							// Iterate over blocks and add them to current iteration
							BlockController[] blocks = draggedObject.transform.GetComponentsInChildren<BlockController>();
							// Each block is inserted at the indicator's current index. That index
							// moves up as blocks go in, so their order is kept.
							foreach (BlockController block in blocks)
							{
								block.transform.SetParent(transform);
								block.transform.SetSiblingIndex(blockIndicator.transform.GetSiblingIndex());
							}

							// The source row is destroyed once it is empty.
							Object.Destroy(draggedObject);
						}
						UpdateBackgroundImages();
					}
					UpdateBlockTypes();
					programController.HideBlockIndicators();
					break;
				}
				default:
				{
					// This is the parent row we have
					GameObject parentRowGameObject = data.pointerDrag;
					RowUI parentRow = parentRowGameObject.GetComponent<RowUI>();

					// I've dropped it onto the new row indicator
					if (gameObject.name == "NewRow")
					{
						Debug.Log("draggedObject.name : " + draggedObject.name + " dropped into NewRow");
						GameObject row = (GameObject)GameObject.Instantiate(Resources.Load("Programming/Row"));
						row.name = "Row";
						row.transform.SetParent(transform.parent, false);
						row.transform.SetSiblingIndex(transform.GetSiblingIndex());

						// Add dragged row to current row
						draggedObject.transform.SetParent(row.transform, false);
						draggedObject.transform.SetSiblingIndex(0);

						row.transform.GetComponent<RowUI>().UpdateBlockTypes();
						ResetNewRow();
					}
					else
					{
						Debug.Log("draggedObject.name : " + draggedObject.name + " dropped into existing row");
						draggedObject.transform.SetParent(transform);
						draggedObject.transform.SetSiblingIndex(blockIndicator.transform.GetSiblingIndex());

						// Update sprites on original row as block has been removed
						UpdateBackgroundImages();

						// Need to update row data here as well. Enable all the block types. Used for transfering data to the rows in for loops etc.
						UpdateBlockTypes();
					}
					programController.HideBlockIndicators();

					DragRow dragRow = parentRowGameObject.GetComponent<DragRow>();
					dragRow.Cleanup();
					// The source row's types are recounted after the block has left it.
					parentRow.UpdateBlockTypes();
					// Destroy old empty rows
					if (parentRowGameObject.name == "Row" && parentRow.IsEmpty())
					{
						// An empty inner row is destroyed only if its group still has another
						// inner row, so a group always keeps at least one inner row.
						if (parentRow.HasWhenBlock() || parentRow.HasLoopBlock())
						{
							RowUI nestedRowUI = parentRow.transform.parent.GetComponentInParent<RowUI>();
							if (nestedRowUI.NumInternalRows() > 1)
							{
								Destroy(parentRowGameObject);
							}
						}
						else
						{
							Destroy(parentRowGameObject);
						}
					}

					break;
				}
			}
		}
	}


	public void OnPointerEnter(PointerEventData data)
	{
		// is it one of the ones with a hole
		if (containerImage == null)
		{
			return;
		}

		if (blockIndicator != null)
		{
			containerImage.color = highlightColor;
		}
	}
	
	public void OnPointerExit(PointerEventData data)
	{
		if (containerImage == null)
		{
			return;
		}

		containerImage.color = normalColor;
	}

	// This function is being called while the RowUI instance is dragging, so any children RowUI instances are also dragging.
	// Use this to enable/disable edge colliders so we don't distrupt drag and drop
	public void EnableEdgeColliders(bool enable)
	{
		RowUI[] rowUIs = transform.GetComponentsInChildren<RowUI>();
		foreach (RowUI rowUI in rowUIs)
		{
			// Every nested RowUI must have two colliders here. The NewRow placeholder would fail
			// on this line if it were nested.
			rowUI.colliders[0].enabled = enable;
			rowUI.colliders[1].enabled = enable;
		}
	}

	public void ResizeCollider()
	{
		Canvas.ForceUpdateCanvases();
		// This is not the newRow
		if (colliders.Length == 2)
		{
			// Change the y offset of the EdgeCollider2D
			Vector2[] topColliderPoints = colliders[0].points;
			// The edges are stretched to the row's width, centred on it: the right end at +width/2
			// and the left end at -width/2.
			topColliderPoints[0].x = rectTransform.rect.width / 2.0f;
			topColliderPoints[1].x = -rectTransform.rect.width / 2.0f;
			colliders[0].points = topColliderPoints;

			Vector2[] bottomColliderPoints = colliders[1].points;
			bottomColliderPoints[0].x = rectTransform.rect.width / 2.0f;
			bottomColliderPoints[1].x = -rectTransform.rect.width / 2.0f;
			colliders[1].points = bottomColliderPoints;
		}

	}
	public void ResetNewRow()
	{
		Debug.Log("ResetNewRow()");

		newRow = programController.newRow;
		// The placeholder is always returned to the spot just before the interrupt divider.
		newRow.transform.SetParent(interruptBreak.transform.parent, false);
		newRow.transform.SetSiblingIndex(interruptBreak.transform.GetSiblingIndex());
	}

	// Enabled block indicator if block types in row are compatible
	public bool ShowBlockIndicator(int[] draggedBlockTypes)
	{
		// Is this the newRow?
		if (gameObject.name == "NewRow")
		{
			blockIndicator.SetActive(true);
			programController.dropInRow = this;

			ResizeCollider();

			return true;
		}
		
		// Should only allow 1 of some blocks here
		for (int i = 0; i < 9; ++i)
		{
			// Find sum of block types
			sumBlockTypes[i] = blockTypes[i];
			// Adds the dragged types to this row's types, one slot per type. Any slot above 1
			// means a type would appear twice, and the drop is refused.
			sumBlockTypes[i] += draggedBlockTypes[i];
		}
		
		int blockSpanSum = 0;
		
		for (int i = 0; i < 9; ++i)
		{
			if (sumBlockTypes[i] > 1)
			{
				if (blockIndicator)
				{
					blockIndicator.SetActive(false);
				}
				return false;
			}
			
			if (sumBlockTypes[i] == 1)
			{
				// Width is summed only over the types present. The limit is 4 when a Loop or When
				// is present and 3 otherwise. For example, spans of 2 and 2 with a Loop give 4,
				// which fits, but without a Loop the same 4 is over the limit of 3.
				blockSpanSum += programController.blockTypeSpan[i];
			}
		}

		// Can't be loop and when in the same row
		if (sumBlockTypes[(int)BlockType.Loop] == 1 && sumBlockTypes[(int)BlockType.When] == 1)
		{
			// This return leaves the indicator as it was, unlike the other refusals, which hide
			// it.
			return false;
		}

		// Loop Force space constraint
		if (sumBlockTypes[(int)BlockType.Loop] == 1 || sumBlockTypes[(int)BlockType.When] == 1)
		{
			if (blockSpanSum > 4)
			{
				if (blockIndicator)
				{
					blockIndicator.SetActive(false);
				}
				return false;
			}
		}
		else if (blockSpanSum > 3)
		{
			if (blockIndicator)
			{
				blockIndicator.SetActive(false);
			}
			return false;
		}

		// A group with no inner row gets one on hover, so the dragged block has somewhere to land.
		if ((this.gameObject.tag == "Loop" || this.gameObject.tag == "When") && NumInternalRows() == 0)
		{
			GameObject emptyRow = AddEmptyRow (this.transform);
			emptyRow.GetComponent<RowUI> ().ShowBlockIndicator (draggedBlockTypes);
		}

		if (blockIndicator)
		{
			blockIndicator.SetActive(true);
		}

		// The last row that accepts the hover becomes the drop target.
		programController.dropInRow = this; //  UI Row is selected

		ResizeCollider();

		return true;
	}
	
	// Disable block indicator
	public void HideBlockIndicator()
	{
		if (blockIndicator)
		{
		   blockIndicator.SetActive(false);
		}

		ResizeCollider();

		// Was this the newRow?
		if (gameObject.name == "NewRow")
		{
			// The placeholder goes back to its default spot when it stops being the target.
			ResetNewRow();
		}
	}
	// Analytics
	private void TagAnalyticBlockType(BlockType blockType)
	{
		// A null result means no event is sent. Dance, Delay, Light and SavedProgram are never
		// reported by type.
		string blockTypeValue = null;

		switch (blockType)
		{
			case BlockType.Dance:
			{
				break;
			}
			case BlockType.Delay:
			{
				break;
			}
			case BlockType.Light:
			{
				break;
			}
			case BlockType.Loop:
			{
				blockTypeValue = AnalyticsValue.loop;
				break;
			}
			case BlockType.Movement:
			{
				blockTypeValue = AnalyticsValue.movement;
				break;
			}
			case BlockType.SavedProgram:
			{
				break;
			}
			case BlockType.Sound:
			{
				blockTypeValue = AnalyticsValue.expression;
				break;
			}
			case BlockType.Unlockable:
			{
				blockTypeValue = AnalyticsValue.unlockable;
				break;
			}
			case BlockType.UnlockableChar:
			{
				blockTypeValue = AnalyticsValue.character;
				break;
			}
			case BlockType.When:
			{
				blockTypeValue = AnalyticsValue.interrupt;
				break;
			}
		}

		if (blockTypeValue != null)
		{
			MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.programming_block_type_used, AnalyticsAttribute.block_type, blockTypeValue);
		}
	}

	private void TagAnalyticBlock(BlockID blockID)
	{
		// Any ID not listed here gives null, and then no per-block event is sent.
		string blockValue = null;

		switch (blockID)
		{
			case BlockID.MoveForward:
			{
			blockValue = AnalyticsValue.forward;
				break;
			}
			case BlockID.MoveBackward:
			{
				blockValue = AnalyticsValue.backward;
				break;
			}
			case BlockID.TurnRight:
			{
				blockValue = AnalyticsValue.turn_right;
				break;
			}
			case BlockID.TurnLeft:
			{
				blockValue = AnalyticsValue.turn_left;
				break;
			}
			case BlockID.RotateRight:
			{
				blockValue = AnalyticsValue.head_turn_right;
				break;
			}
			case BlockID.RotateLeft:
			{
				blockValue = AnalyticsValue.head_turn_left;
				break;
			}
			case BlockID.ShuffleForward:
			{
				blockValue = AnalyticsValue.shuffle_forward;
				break;
			}
			case BlockID.ShuffleBackward:
			{
				blockValue = AnalyticsValue.shuffle_backward;
				break;
			}
			case BlockID.ShuffleInPlace:
			{
				blockValue = AnalyticsValue.shuffle_in_place;
				break;
			}
			case BlockID.Delay:
			{
				blockValue = AnalyticsValue.delay;
				break;
			}
			case BlockID.Loop:
			{
				blockValue = AnalyticsValue.loop;
				break;
			}
			case BlockID.ExpAffection:
			{
				blockValue = AnalyticsValue.affection;
				break;
			}
			case BlockID.ExpFearful:
			{
				blockValue = AnalyticsValue.afraid;
				break;
			}
			case BlockID.ExpHappy:
			{
				blockValue = AnalyticsValue.happy;
				break;
			}
			case BlockID.ExpLaughing:
			{
				blockValue = AnalyticsValue.laughing;
				break;
			}
			case BlockID.ExpSad:
			{
				blockValue = AnalyticsValue.sad;
				break;
			}
			case BlockID.ExpSurprise:
			{
				blockValue = AnalyticsValue.surprise;
				break;
			}
			case BlockID.ExpLightChange:
			{
				blockValue = AnalyticsValue.light_change;
				break;
			}
			case BlockID.ExpLightFlash:
			{
				blockValue = AnalyticsValue.light_flash;
				break;
			}
			case BlockID.ExpMusic:
			{
				blockValue = AnalyticsValue.music;
				break;
			}
			case BlockID.ExpDance:
			{
				blockValue = AnalyticsValue.dance;
				break;
			}
			case BlockID.ExpRandom:
			{
				blockValue = AnalyticsValue.talk;
				break;
			}
			case BlockID.WhenForceDetected:
			{
				blockValue = AnalyticsValue.when_force_detected;
				break;
			}
			case BlockID.WhenObjectDetected:
			{
				blockValue = AnalyticsValue.when_object_detected;
				break;
			}
			case BlockID.WhenKnobPushed:
			{
				blockValue = AnalyticsValue.when_knob_pushed;
				break;
			}
      case BlockID.WhenKnobSelected:
      {
        blockValue = AnalyticsValue.when_knob_selected;
        break;
      }
			case BlockID.WhenSharpSound:
			{
				blockValue = AnalyticsValue.when_sharp_sound;
				break;
			}
			case BlockID.WhenMusicDetected:
			{
				blockValue = AnalyticsValue.when_music_detected;
				break;
			}
			case BlockID.WhenSpeechDetected:
			{
				blockValue = AnalyticsValue.when_speech_detected;
				break;
			}
			case BlockID.UnlockDataProbe:
			{
				blockValue = AnalyticsValue.data_probe;
				break;
			}
			case BlockID.UnlockAlarm:
			{
				blockValue = AnalyticsValue.alarm;
				break;
			}
			case BlockID.UnlockScanner:
			{
				blockValue = AnalyticsValue.scanner;
				break;
			}
			case BlockID.UnlockProcessorMeltdown:
			{
				blockValue = AnalyticsValue.processor_meltdown;
				break;
			}
			case BlockID.UnlockEscape:
			{
				blockValue = AnalyticsValue.escape;
				break;
			}
			case BlockID.UnlockSystemOverload:
			{
				blockValue = AnalyticsValue.system_overload;
				break;
			}
			case BlockID.UnlockCelebratoryDance:
			{
				blockValue = AnalyticsValue.celebratory_dance;
				break;
			}
			case BlockID.UnlockCharLuke:
			{
				blockValue = AnalyticsValue.luke;
				break;
			}
			case BlockID.UnlockCharPrincessLeia:
			{
				blockValue = AnalyticsValue.princess_leia;
				break;
			}
			case BlockID.UnlockCharFinn:
			{
				blockValue = AnalyticsValue.finn;
				break;
			}
			case BlockID.UnlockCharC3PO:
			{
				blockValue = AnalyticsValue.C3PO;
				break;
			}
			case BlockID.UnlockCharHanSolo:
			{
				blockValue = AnalyticsValue.han_solo;
				break;
			}
			case BlockID.UnlockCharObiWan:
			{
				blockValue = AnalyticsValue.obi_wan;
				break;
			}
			case BlockID.UnlockCharJawa:
			{
				blockValue = AnalyticsValue.jawa;
				break;
			}
			case BlockID.UnlockCharDarthVader:
			{
				blockValue = AnalyticsValue.darth_vader;
				break;
			}
			case BlockID.UnlockCharBB8:
			{
				blockValue = AnalyticsValue.BB8;
				break;
			}
			case BlockID.UnlockCharRey:
			{
				blockValue = AnalyticsValue.rey;
				break;
			}
			case BlockID.UnlockCharChewbacca:
			{
				blockValue = AnalyticsValue.chewbacca;
				break;
			}
			case BlockID.UnlockCharKylo:
			{
				blockValue = AnalyticsValue.kylo_ren;
				break;
			}
			
		}

		if (blockValue != null)
		{
			MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.programming_block_used, AnalyticsAttribute.block, blockValue);
		}
	}
}
