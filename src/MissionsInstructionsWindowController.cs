using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections;

// Attaches to the Instructions popup, which opens when the user presses the info button
public class MissionsInstructionsWindowController : MonoBehaviour 
{
	// Audio
	public AudioClip navCloseSfx;

	[HideInInspector]public GameObject missionTitle;
	[HideInInspector]public GameObject missionIcon;
	[HideInInspector]public GameObject missionIcon_Mission4_SpecialCase;
	[HideInInspector]public GameObject missionInstructionIcon;
	[HideInInspector]public GameObject missionSummary;
	[HideInInspector]public GameObject introParent;
	[HideInInspector]public GameObject instructionsParent;
	[HideInInspector]public GameObject instructionsTitle;
	[HideInInspector]public GameObject missionsInstructionsController;
	[HideInInspector]public GameObject background;

	public GameObject introIconPrefab;
	public GameObject singleInstructionPrefab;
	public GameObject singleInstructionWidescreenPrefab;
	public GameObject hintIconsRowPrefab;
	public GameObject instructionsIconPrefab;
	public GameObject instructionsIconWidescreenPrefab;
	public GameObject instructionsText;
	public GameObject toggleButton;
	public GameObject instructions_VerticalLayout;


	public GameObject animationScrollView;
	public GameObject animationScrollViewContent;
	public GameObject animationScrollViewContentFade;
	public Sprite fadeSprite;

	public GameObject holoImageDisplay;
	public GameObject holoImageDisplayWidescreen;

	public GameObject fadeOverlay;

	private const float TEXT_TO_TITLE_FONT_SIZE_RATIO = 0.6667f;
	private float titleFontSize;
	private float instructionsFontSize;

	private string[] blockBackground = new string[]{"CodeBlock_WorkspaceBlock_3a_OpaqueBack", "CodeBlock_WorkspaceBlock_3b_OpaqueBack", "CodeBlock_WorkspaceBlock_3c_OpaqueBack"};
		
	private bool isFinishedLocalizing = false;

	private bool areIconsAlreadyInstantiated = false;
	private bool isTextAlreadyAdjusted = false;

	// This GameObject represents a row containing a bolt icon, XXX bolts, and a battery icon
	private GameObject[] iconGO;

	// Track the mission selected
	private int mission;

	// Variable line spacing on the page, depending on the font and screen size used
	private float FONT_SIZE_TO_LINE_HEIGHT_RATIO = 1.25f;

	private const string FIRST_HOLO_IMAGE = "MissionsIns_HoloAnim_0001~ipad";
	private const string LAST_HOLO_IMAGE = "MissionsIns_HoloAnim_0020~ipad";

	private const string FIRST_HOLO_IMAGE_WIDESCREEN = "MissionsIns_HoloAnim_0001~iphone6";
	private const string LAST_HOLO_IMAGE_WIDESCREEN = "MissionsIns_HoloAnim_0020~iphone6";

	private void OnEnable()
	{
		// Font size ratio for Korean (a large character set) is going to be lower than Latin languages
		if(!LocalizationManager.Instance.GetIsUsingDefaultFont())
		{
			// The multiplier compounds every time the object is enabled, so reopening the window
			// keeps increasing the ratio.
			FONT_SIZE_TO_LINE_HEIGHT_RATIO *= 1.2f;
		}

		if(GameManager.Instance.GetScreenSize() < Constants.SMALL_SCREEN_SIZE)
		{
			FONT_SIZE_TO_LINE_HEIGHT_RATIO *= Constants.TEXT_RESIZE_RATIO * Constants.TEXT_RESIZE_RATIO;
		}

		// The layout stays hidden while the animation is playing, to prevent flicker
		instructions_VerticalLayout.SetActive(false);
		missionsInstructionsController.GetComponent<MissionsInstructionsController>().DisplayingHologram();

		// Widescreen aspect ratio
		if(GameManager.Instance.GetAspectRatio() > Constants.WIDESCREEN)
		{	
			// OnEnable runs the hologram coroutine on every enable, so Display runs again each
			// time the window reopens.
			StartCoroutine(DisplayHologramWidescreen());
		}
		// Normal screen/aspect ratio
		else
		{
			StartCoroutine(DisplayHologram());
		}
	}

	private void Start()
	{
		mission = GameManager.Instance.GetCurrentMission();

		// Create instructions
		CreateHints(mission);

		// The flags are cleared after CreateHints, so the icon row is created only on the first
		// Display.
		areIconsAlreadyInstantiated = false;
		isTextAlreadyAdjusted = false;

		isFinishedLocalizing = false;
	}

	private void Update()
	{
		// When the summary text no longer equals the raw key set by ShowSummary, it has been
		// localized; from then on the view switches once from the intro to the instructions.
		if (!isFinishedLocalizing && missionSummary.activeSelf && missionSummary.GetComponent<TextMeshProUGUI>().text != "MISSION_" + GameManager.Instance.GetCurrentMission() + "_INTRO")
		{
			isFinishedLocalizing = true;
						
			introParent.SetActive(false);
			instructionsParent.SetActive(true);
		}
	}

// N/A

	public void OnCloseButtonPressed()
	{
	}

// Button methods

	public void OnCloseButtonClicked()
	{
		GameManager.Instance.PlayClip(navCloseSfx);

		holoImageDisplay.SetActive(false);
		holoImageDisplayWidescreen.SetActive(false);
	}

// Main functionality

	private void Display(bool val)
	{
		// Get the aspect ratio and see if it is actually wider than normal ratio (Iphone6+)
		if(GameManager.Instance.GetAspectRatio() > Constants.WIDESCREEN)
		{
			AdjustParamsForWidescreen();
		}

		AdjustInstructionsMaskForNoIntro();

		fadeOverlay.SetActive(val);

		// Icons
		if (val)
		{
			// Mission 4 uses its own prepared icon object; ShowIcons also returns early for it and
			// builds no icon row.
			if (mission == 4)
			{
				missionIcon.SetActive(false);
				missionIcon_Mission4_SpecialCase.SetActive(true);
			}
			else
			{
				missionIcon_Mission4_SpecialCase.SetActive(false);
				missionIcon.SetActive(true);
			}
		}
		else
		{
			missionIcon.SetActive(false);
			missionIcon_Mission4_SpecialCase.SetActive(false);
		}

		missionSummary.SetActive(val);
		instructionsTitle.SetActive(val);

		if (val)
		{
			ShowTitle();
			ShowIcons();
			ShowSummary();
			ShowInstructions();
			instructions_VerticalLayout.SetActive(true);
		}

		background.SetActive(val);
		background.GetComponent<Image>().enabled = val;
	}

	private void ShowTitle()
	{
		titleFontSize = missionTitle.GetComponent<TextMeshProUGUI>().fontSize;
	}

	private void ShowIcons()
	{
		int noOfActualIcons = 0;

		// This is indexed by the current mission from GameManager, not the mission field, though
		// the two hold the same value after Start.
		string[] textArray = GameManager.Instance.missions[GameManager.Instance.GetCurrentMission()].instructionsTopImageNames;

		if (mission == 4)
		{
			return;
		}

		if (textArray != null)
		{
			noOfActualIcons = textArray.Length;

			if (!areIconsAlreadyInstantiated)
			{
				areIconsAlreadyInstantiated = true;

				iconGO = new GameObject[noOfActualIcons];

				for (int n = 0; n < noOfActualIcons; n++)
				{
					iconGO[n] = Instantiate(introIconPrefab) as GameObject;
					iconGO[n].name = textArray [n];
					//add prefab to row of icons
					iconGO[n].transform.SetParent(missionIcon.transform);
					//set icons scale
					iconGO[n].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					iconGO[n].transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("CodeBlocks/" + textArray[n]);
					//resets the icons dimensions
					iconGO[n].transform.GetChild(0).GetComponent<Image>().SetNativeSize();
				}	
			}
		}
		// If there are no icons
		else if (!isTextAlreadyAdjusted)
		{
			isTextAlreadyAdjusted = true;
		}

		// Positions are fixed only for one to three icons; four or more keep the layout's default
		// positions.
		switch (noOfActualIcons)
		{
			case 0:
				break;
			case 1:
				// If the icons were never created because the name list was null, the count stays
				// 0 and this case is not reached.
				iconGO[0].transform.localPosition = new Vector3(0f, 0f, 0f);

				// Set the variable selector on for mission 6 (light block w/variable selector)
				if (GameManager.Instance.GetCurrentMission() == 6)
				{
					iconGO[0].transform.GetChild(0).FindChild("VariableSelector").gameObject.SetActive(true);
				}
				break;
			case 2:
				iconGO[0].transform.localPosition = new Vector3(-50f, 0f, 0f);
				iconGO[1].transform.localPosition = new Vector3(50f, 0f, 0f);
				break;
			case 3:
				iconGO[0].transform.localPosition = new Vector3(-80f, 0f, 0f);
				iconGO[1].transform.localPosition = new Vector3(0f, 0f, 0f);
				iconGO[2].transform.localPosition = new Vector3(80f, 0f, 0f);
				break;
		}
	}

	private void ShowSummary()
	{
		if (!isFinishedLocalizing)
		{
			missionSummary.GetComponent<TextMeshProUGUI>().text = "MISSION_" + GameManager.Instance.GetCurrentMission() + "_INTRO";
		}
	}

	private void ShowInstructions()
	{
		if (!isFinishedLocalizing)
		{
			// Change instructions size depending on title size
			instructionsFontSize = titleFontSize * TEXT_TO_TITLE_FONT_SIZE_RATIO;

			instructionsText.GetComponent<TextMeshProUGUI>().fontSize = missionSummary.GetComponent<TextMeshProUGUI>().fontSize;
			instructionsText.GetComponent<TextMeshProUGUI>().text = "MISSION_" + GameManager.Instance.GetCurrentMission() + "_INST" ;
		}
	}

	// Coroutines

	// Called when started from a popup in the Workspace
	public IEnumerator DisplayHologram()
	{
		holoImageDisplay.GetComponent<Image>().sprite = Resources.Load<Sprite>("Missions/" + FIRST_HOLO_IMAGE);
		holoImageDisplay.SetActive(true);

		// Checks ten times a second until the animator reaches its Done state; the window content
		// is built only after that.
		while (!holoImageDisplay.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("HoloImageDisplayDone"))
		{
			yield return new WaitForSeconds(0.1f);
		}

		holoImageDisplay.SetActive(false);
		Display(true);
	}

	// Called when started from a popup in the Workspace
	public IEnumerator DisplayHologramWidescreen()
	{
		holoImageDisplayWidescreen.GetComponent<Image>().sprite = Resources.Load<Sprite>("Missions/" + FIRST_HOLO_IMAGE_WIDESCREEN);
		// The standard display is hidden so only one hologram shows when this coroutine starts.
		holoImageDisplay.SetActive(false);
		holoImageDisplayWidescreen.SetActive(true);

		while (!holoImageDisplayWidescreen.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("HoloImageDisplayWidescreenDone"))
		{
			yield return new WaitForSeconds(0.1f);
		}

		holoImageDisplayWidescreen.SetActive(false);
		Display(true);
	}

// Creation of instructions from prefabs

	private void CreateHints(int mission)
	{
		GameObject iconsContainer;
		Transform rowOfInstructionTransform;
		GameObject gameObjectRowOfInstructions, instructionIconGO;
		
		string[] hintGroupsArray;
		string currentGroup;
		string[] currentGroupIcons;
		string currentIconID;
		string[] currentIconProperties;
		BlockID	iconsBlockID;
		Block	iconsBlockProperties;
		
		bool isWidescreen		= GameManager.Instance.GetAspectRatio() > Constants.WIDESCREEN;
		string prefixForLayout	= isWidescreen ? "Widescreen/" : string.Empty;

		bool isLongTranslation			= false;
		
// Instantiate instructions (both icon strings and caption text)
		
		// Format: Instructions text (hint icon strings).
		
		string missionInstructionID							= "MISSION_" + GameManager.Instance.GetCurrentMission() + "_INST";
		
		string missionInstructionText						= LocalizationManager.Instance.GetLocalizedText(missionInstructionID);
		
		// Each line of the localized text becomes one row, and hint strings are matched to rows by
		// index. Lines with no hint get a text-only row.
		string[] missionInstructionLines					= missionInstructionText.Split('\n');

		// One long translation is identified by its text and gets a smaller font to keep it from overflowing
		if(!isWidescreen && missionInstructionText.ToLower().Contains("(contemporaneamente)"))
		{
			isLongTranslation = true;
		}
		
		for(int rowOfInstructionsCreated = 0; rowOfInstructionsCreated < missionInstructionLines.Length; rowOfInstructionsCreated++)
		{
			
	// Instantiate a hint row prefab

			// Choose the prefab we use depending on whether we are in widescreen or not
			gameObjectRowOfInstructions = Instantiate(isWidescreen ? singleInstructionWidescreenPrefab : singleInstructionPrefab) as GameObject;
			gameObjectRowOfInstructions.name = "Instruction" + rowOfInstructionsCreated;
			gameObjectRowOfInstructions.transform.SetParent(instructionsParent.transform);
			gameObjectRowOfInstructions.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			if (rowOfInstructionsCreated < GameManager.Instance.missions[mission].instructionHints.Length)
			{
		// Populate prefab
				
				currentIconID = GameManager.Instance.missions[mission].instructionHints[rowOfInstructionsCreated];
				// Removes the first and last characters, the outer brackets; for example,
				// "{Fwd~Left}" becomes "Fwd~Left".
				currentIconID = currentIconID.Substring(1, currentIconID.Length-2);
				
				// The row prefab must keep its block container at child 1, child 0; other child
				// orders break this lookup.
				rowOfInstructionTransform = gameObjectRowOfInstructions.transform.GetChild(1).GetChild(0); // GetChild[1], assuming that the prepainted blocks etc were always child(0)
				
				//for hints with non standard size code block
				if(currentIconID.StartsWith("Loop"))
				{
					rowOfInstructionTransform.GetComponent<Image>().enabled = true;
					
					if(isWidescreen)
					{
						rowOfInstructionTransform.GetComponent<VerticalLayoutGroup>().padding = new RectOffset(57, 0, 16, 15);
					}
					else
					{
						rowOfInstructionTransform.GetComponent<VerticalLayoutGroup>().padding = new RectOffset(41, 0, 12, 12);
					}
					
					rowOfInstructionTransform.GetChild(0).gameObject.SetActive(true);
					rowOfInstructionTransform.GetChild(0).gameObject.name = currentIconID.Substring(0, 4) + "Block";
					//set the text up next to the icon to the number of repeats
					rowOfInstructionTransform.GetChild(0).GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = currentIconID[5].ToString();

					// Only the groups after the first comma are kept; they are laid out as regular
					// blocks inside the loop frame.
					currentIconID = currentIconID.Substring(currentIconID.IndexOf(',') + 1);
				}
				else if(currentIconID.StartsWith("When"))
				{	
					// Enum.Parse throws if the prefix before the comma is not a BlockID name, and
					// hint creation stops at that row.
					iconsBlockID = (BlockID)System.Enum.Parse(typeof(BlockID), currentIconID.Substring(0, currentIconID.IndexOf(',')));
					iconsBlockProperties = GameManager.Instance.GetBlockInfo(iconsBlockID);
					
					rowOfInstructionTransform.GetComponent<Image>().enabled = true;
					
					if(isWidescreen)
					{
						rowOfInstructionTransform.GetComponent<VerticalLayoutGroup>().padding = new RectOffset(57, 0, 16, 15);
					}
					else
					{
						rowOfInstructionTransform.GetComponent<VerticalLayoutGroup>().padding = new RectOffset(41, 0, 12, 12);
					}
					
					rowOfInstructionTransform.GetChild(0).gameObject.SetActive(true);
					rowOfInstructionTransform.GetChild(0).gameObject.name = currentIconID.Substring(0, 4) + "Block";
					//set the icon similar to above getting it from the missions block info
					Image whenBlockImage = rowOfInstructionTransform.GetChild(0).GetChild(0).GetComponent<Image>();
					whenBlockImage.sprite = Resources.Load<Sprite>("CodeBlocks/"+iconsBlockProperties.iconImageName);
					whenBlockImage.SetNativeSize();
					//hide the text so it is not shown when a new icon name is entered
					rowOfInstructionTransform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);


					// Remove the code we have just processed
					currentIconID = currentIconID.Substring(currentIconID.IndexOf(',') + 1);
				}
				
				//ADD REGULAR BLOCKS
				
				//split a string of icons into seperate instruction lines
				hintGroupsArray = currentIconID.Split(new char[] {','});
				
				
				for(int m = 0; m < hintGroupsArray.Length; m++)
				{
					currentGroup			= hintGroupsArray[m];
					
					if(currentGroup.StartsWith("["))
					{
						// Removing the first and last square brackets indicating a new row
						currentGroup		= currentGroup.Substring(1, currentGroup.Length-2);
					}

					currentGroupIcons		= currentGroup.Split(new char[] {'~'});

					iconsContainer = Instantiate(hintIconsRowPrefab) as GameObject;//instantiate "_HintRow"
					iconsContainer.name = "row"+m;
					iconsContainer.transform.SetParent(rowOfInstructionTransform);//add row to instruction line 
					iconsContainer.transform.SetAsLastSibling();
					iconsContainer.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					
					//instantiate hint icons
					for(int q = 0; q < currentGroupIcons.Length; q++)
					{
						instructionIconGO = Instantiate(isWidescreen ? instructionsIconWidescreenPrefab : instructionsIconPrefab) as GameObject;
						instructionIconGO.name  = "icon" + q;
						
						// An icon written as "ID:text" shows that text beside the block; a plain
						// "ID" shows none.
						currentIconProperties		= currentGroupIcons[q].Split(new char[] {':'});	
						iconsBlockID				= (BlockID)System.Enum.Parse(typeof(BlockID), currentIconProperties[0]);
						iconsBlockProperties		= GameManager.Instance.GetBlockInfo(iconsBlockID);

						instructionIconGO.transform.SetParent(iconsContainer.transform);
						instructionIconGO.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						
						instructionIconGO.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("CodeBlocks/"+iconsBlockProperties.iconImageName);

						if (currentIconProperties.Length > 1)
						{
							//set the text next to the icon if there is any in favour of a count of instructions needed
							instructionIconGO.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text	= currentIconProperties[1];

							instructionIconGO.transform.GetChild(1).gameObject.SetActive(true);
						}
						
						//adjust the background  ---  make sure they dont come in at default by checking for columnspan
						if(iconsBlockProperties.columnSpan == 1 && currentGroupIcons.Length == 1)
						{
							continue;
						}
						//adjust background
						Image instructionIconGOImage = instructionIconGO.GetComponent<Image>();

						switch(iconsBlockProperties.type)
						{
							case BlockType.Movement:
							case BlockType.Sound:
							case BlockType.Light:
								if(currentGroupIcons.Length-1 == q) 
								{
									// The last block in a group always gets the closing piece
									// (3c). Earlier blocks use index q, so a group longer than
									// three would run past the array end at q = 3.
									instructionIconGOImage.sprite = Resources.Load<Sprite>("Missions/" + prefixForLayout + blockBackground[2]);//3c
								}
								else
								{
									instructionIconGOImage.sprite = Resources.Load<Sprite>("Missions/" + prefixForLayout + blockBackground[q]);//3a 3b
								}
							break;
							case BlockType.Delay:
							case BlockType.Dance:
							case BlockType.Unlockable:
							case BlockType.UnlockableChar:
								instructionIconGOImage.sprite = Resources.Load<Sprite>("Missions/" + prefixForLayout + "CodeBlock_WorkspaceBlock_5_OpaqueBack");
							break;
							default:
							break;
						}
					}
				}
			}
			else
			{
				// Rows without hints hide their icon children 0 and 3 and show only text.
				gameObjectRowOfInstructions.transform.GetChild(0).gameObject.SetActive(false);
				gameObjectRowOfInstructions.transform.GetChild(3).gameObject.SetActive(false);
			}
			
		// Populate text

			// We lower font size for the long translation, to prevent text from overflowing
			if(isLongTranslation)
			{
				// Lowers the font size by one point for this row only.
				gameObjectRowOfInstructions.transform.GetChild(2).transform.GetChild(0).GetComponent<TextMeshProUGUI>().fontSize--;
			}

			gameObjectRowOfInstructions.transform.GetChild(2).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text	= missionInstructionLines[rowOfInstructionsCreated];
		}
	}
// Button methods

	// Called when Summary/Instructions pressed
	public void OnClickToggleInstructions()
	{
		GameManager.Instance.PlayButtonSfx();

		// Put the slider position back at the top
		animationScrollViewContent.GetComponent<RectTransform>().localPosition = new Vector3(animationScrollViewContent.GetComponent<RectTransform>().localPosition.x, 0f, animationScrollViewContent.GetComponent<RectTransform>().localPosition.z);

		if (instructionsParent.activeSelf)
		{
			instructionsParent.SetActive(false);

			string missionSummaryID						= "MISSION_" + GameManager.Instance.GetCurrentMission() + "_INTRO";
			missionSummary.GetComponent<TextMeshProUGUI>().text		= LocalizationManager.Instance.GetLocalizedText(missionSummaryID);

			introParent.SetActive(true);
			
			toggleButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetLocalizedText("MISSION_INST");
		}
		else
		{
			introParent.SetActive(false);
			instructionsParent.SetActive(true);
			
			// The button text names the other view, so it shows the instructions label when the
			// intro is visible and the other way round.
			toggleButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetLocalizedText("PRIV_POL__MORE_BTN") + "...";
		}
	}

// Utility methods

	// Set the parameters to show this wider than expected if we are in widescreen. Designed for 1136x640, but I adjust the height here as well to properly isolate it
	private void AdjustParamsForWidescreen()
	{
		// Adjust the scroll window for widescreen
		instructions_VerticalLayout.GetComponent<RectTransform>().localPosition 	= new Vector3(204.6f, -141.5f, 0f);
		// These fixed sizes and positions are canvas units for the widescreen layout and are
		// applied again on every Display.
		instructions_VerticalLayout.GetComponent<RectTransform>().sizeDelta 		= new Vector2(353.0f, 518.0f);
		
		animationScrollView.GetComponent<RectTransform>().localPosition 			= new Vector3(0f, 0f, 0f);
		animationScrollView.GetComponent<RectTransform>().sizeDelta 				= new Vector2(353.0f, 460f);
		
		animationScrollViewContent.GetComponent<RectTransform>().localPosition 		= new Vector3(-15.2f, 0f, 0f);
		animationScrollViewContent.GetComponent<RectTransform>().sizeDelta 			= new Vector2(320.0f, 518.0f);
		
		animationScrollViewContentFade.GetComponent<RectTransform>().localPosition 	= new Vector3(-15.35f, 0f, 0f);
		animationScrollViewContentFade.GetComponent<RectTransform>().sizeDelta 		= new Vector2(353.0f, 515f);
		animationScrollViewContentFade.GetComponent<Image>().sprite				    = fadeSprite;
		
		toggleButton.GetComponent<RectTransform>().localPosition					= new Vector3(-15f, -513f, 0f);

		GameObject.Find("Canvas").transform.Find("HelpOverlay").GetComponent<PMHelpOverlayController>().AdjustForWidescreen();
	}

	// We lower the window mask slightly for missions that have "real", ie non-blank intros
	private void AdjustInstructionsMaskForNoIntro()
	{
		int mission 			= GameManager.Instance.GetCurrentMission();

		string missionIntroID	= "MISSION_" + mission + "_INTRO";

		string missionIntro		= LocalizationManager.Instance.GetLocalizedText(missionIntroID);

		// An empty localized intro enlarges the scroll view to 510 high so the instructions fill
		// the space.
		if(missionIntro.Equals(string.Empty))
		{
			animationScrollView.GetComponent<RectTransform>().sizeDelta = new Vector2(353.0f, 510.0f);
		}
	}
}
