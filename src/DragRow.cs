/*
 * Lets a row, or a sub row inside a row, be dragged around the program area of a UI canvas. When a
 * drag begins, the row is lifted onto the canvas and the program controller's placeholder new row
 * takes its old slot. A CanvasGroup and a small CircleCollider2D are added so the row can be
 * dragged and sensed. While dragging, the row follows the pointer, and block indicators are shown
 * or hidden as the pointer enters or leaves the Program rect. Dropping on the trash button starts
 * a shrink in Update that destroys the row; any other drop puts it back unless isInRow is true,
 * and Cleanup then removes the added parts.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent (typeof (Image))]
public class DragRow : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler  {

	public Transform sourceParent;  // row or SubRow that dragged object comes from
	public int sourceIndex;			// index in the object list
	/// <summary>
	/// Destroyed again in Cleanup once the parent row holds more than one internal row.
	/// </summary>
	public GameObject emptyRow;		// dummy row to replace when block is dragged out of Row with multiple blocks
	/// <summary>
	/// Null means no drag is in progress; OnBeginDrag lifts the row only when this is null, and
	/// Cleanup sets it back to null.
	/// </summary>
	public GameObject draggedObject;	// Copy of dragged block and new prefabs created depending on block type
	public bool isInTrash = false;
	/// <summary>
	/// Reset to false at each drag start; when true at drag end, the put-down sound and ResetRow
	/// are skipped.
	/// </summary>
	public bool isInRow = false;

	private RectTransform sourceObject; // PrefabDragBlock or MenuBlockDragPrefab
	/// <summary>
	/// Holds the result of the last Program-rect test, so indicators are shown or hidden only when
	/// the pointer crosses that boundary.
	/// </summary>
	private bool isInWorkspace = false;
	
	private ProgramController programController;
	private GameObject program;
	private GameObject canvas;
	private CanvasGroup canvasGroup;
	private CircleCollider2D circleCollider;
	private RowUI rowUI;
	private Transform newRowTransform;

	public int[] draggedBlockTypes;
	/// <summary>
	/// When true, SetDraggedPosition maps the pointer onto the plane of whatever UI element is
	/// under it.
	/// </summary>
	public bool dragOnSurfaces = true;
	
	//Sub row data
	public RowUI parentRowUI;
	/// <summary>
	/// Subtracted each frame while shrinking, so a block at scale 1 reaches the 0.1 cutoff after
	/// about nine or ten frames.
	/// </summary>
	private Vector3 shrinkValue = new Vector3(0.1f, 0.1f, 0.1f);
	private bool shrink = false;
	/// <summary>
	/// Set when a drag starts; while true, drag and end-drag events are passed to the enclosing
	/// ScrollRect instead of moving the row.
	/// </summary>
	private bool scroll = false;


	/// <summary>
	/// Needs scene objects at Canvas and Canvas/Program, and a RowUI on this object.
	/// </summary>
	void Start(){
		canvas = GameObject.Find("Canvas");
		program = canvas.transform.Find("Program").gameObject;
		programController = GameObject.Find("Canvas/Program").GetComponent<ProgramController>();
		rowUI = transform.GetComponent<RowUI>();
	}

	void PlayPickUpSFX(){
		GameManager.Instance.PlayClip(programController.blockPickupSfx);
	}

	public void ResetRow(){
		Debug.Log("draggedObject = " + draggedObject + "     sourceParent = " + sourceParent);
		// Reparent first, so that the sibling index applies within the source parent.
		draggedObject.transform.SetParent(sourceParent);
		draggedObject.transform.SetSiblingIndex(sourceIndex);
		rowUI.ResetNewRow();
		rowUI.UpdateBackgroundImages();
		rowUI.UpdateBlockTypes();
		programController.HideBlockIndicators();
	}

	public void OnBeginDrag (PointerEventData eventData){
		Debug.Log("DragRow - OnBeginDrag");
		if(gameObject.tag == "Loop" || gameObject.tag ==  "When"){
			Vector2 localPosition;
			RectTransform LoopRow = gameObject.GetComponent<RectTransform>();
			Vector2 screenPosition = eventData.position;
			
			// If the point can't be mapped, the method returns before anything is set up, and
			// scroll keeps its earlier value.
			if(!RectTransformUtility.ScreenPointToLocalPointInRectangle(LoopRow, screenPosition, null, out localPosition)){
				return;
			}
			
			// Local coordinates are shifted by half the size, so with a centered pivot they count
			// from the left edge; for example, width 300 and local x 100 give 250, which is over
			// 235 and scrolls.
			int xpos = (int)(localPosition.x);
			int ypos = (int)(localPosition.y);
			if(xpos < 0) xpos += (int)(LoopRow.rect.width/2);
			else xpos += (int)LoopRow.rect.width/2;

			if(ypos > 0) ypos += (int)(LoopRow.rect.height/2);
			else ypos += (int)(LoopRow.rect.height/2);
			
			Debug.Log("Local Position: " + xpos + "," + ypos);
			if(xpos > 235){
				scroll = true;
				transform.GetComponentInParent<ScrollRect>().SendMessage("OnBeginDrag", eventData);
				return;
			}

		}
		scroll = false;

		// If DetachBlock already set draggedObject, this lifting section is skipped.
		if(draggedObject == null){
			draggedObject = gameObject;
			if(draggedObject.name == "Row"){
				sourceObject = transform as RectTransform;
				sourceParent = sourceObject.parent;
				sourceIndex = sourceObject.GetSiblingIndex();
			}
			// Edge colliders stay off for the whole drag and are turned back on in OnEndDrag.
			rowUI.EnableEdgeColliders(false);
			newRowTransform = programController.newRow.transform;
			//Editing existing Row
			if(transform.parent.name == "Content"){
				Debug.Log("OnBeginDrag - Row");
				transform.SetParent(canvas.transform, false);
				newRowTransform.SetParent(sourceParent);
				newRowTransform.SetSiblingIndex(sourceIndex);
				draggedBlockTypes = rowUI.blockTypes;
				PlayPickUpSFX();
			}
			//Editing SubRow
			else if(transform.parent.name == "Row"){
				Debug.Log("OnBeginDrag - SubRow");
				transform.SetParent(canvas.transform, false);
				rowUI.UpdateBlockTypes();
				draggedBlockTypes = rowUI.blockTypes;
				parentRowUI = sourceParent.GetComponent<RowUI>();
				if(emptyRow != null) DestroyImmediate(emptyRow);
				Debug.Log("OnBeginDrag - parentRowUI.NumInternalRows() " + parentRowUI.NumInternalRows());
				if(parentRowUI.NumInternalRows() == 0){
					Debug.Log("OnBeginDrag - Add empty row");	
					//Add empty row to the Subrow to keep correct size during dragging//
					emptyRow = parentRowUI.AddEmptyRow(sourceParent.transform);
					emptyRow.GetComponent<RowUI>().ResizeCollider();
				}
				else{
					//preserving column width of remaining rows after block is removed from Row with multiple rows
					newRowTransform.SetParent(sourceParent);
					newRowTransform.SetSiblingIndex(sourceIndex);
				}
				Debug.Log(parentRowUI.GetComponent<RowController>());
				parentRowUI.UpdateBlockTypes();
				PlayPickUpSFX();
			}
		}
		// Added only if not already present, such as one added by DetachBlock; with raycasts off,
		// events reach whatever is under the dragged row.
		if(canvasGroup == null){
			canvasGroup = draggedObject.AddComponent<CanvasGroup>();
			canvasGroup.blocksRaycasts = false;
		}
		// A new collider is added at every drag start; Cleanup destroys it.
		circleCollider = draggedObject.AddComponent<CircleCollider2D>();
		circleCollider.radius = 15.0f;
		
		SetDraggedPosition(eventData);
		Debug.Log("eventData.delta.x : " + eventData.delta.x);
		programController.ShowBlockIndicators(draggedBlockTypes, draggedObject);
		// Starts as inside, so the first OnDrag outside the Program rect hides the indicators that
		// were just shown.
		isInWorkspace = true;
		isInTrash = false;
		isInRow = false;
		
	}
	
	public void OnDrag (PointerEventData eventData){
		if(scroll){
			transform.GetComponentInParent<ScrollRect>().SendMessage("OnDrag", eventData);
			return;
		}
		
		SetDraggedPosition(eventData);
		
		if(RectTransformUtility.RectangleContainsScreenPoint((program.transform as RectTransform), eventData.position, eventData.pressEventCamera)){
			if(!isInWorkspace) {
				programController.ShowBlockIndicators(draggedBlockTypes, draggedObject);	
				
			}
			isInWorkspace = true;
		}
		else {
			if(isInWorkspace) {
				programController.HideBlockIndicators();

			}
			isInWorkspace = false;
		}
	}
	
    public void SetDraggedPosition(PointerEventData eventData) {
    		if (dragOnSurfaces && eventData.pointerEnter != null && eventData.pointerEnter.transform as RectTransform != null)
    		{
				sourceObject = eventData.pointerEnter.transform as RectTransform;
			}
		
			RectTransform rt = draggedObject.GetComponent<RectTransform>();
			Vector3 globalMousePos;
			// If the pointer can't be projected onto the sourceObject plane, the row stays where
			// it is for this event.
			if (RectTransformUtility.ScreenPointToWorldPointInRectangle(sourceObject, eventData.position, 
			eventData.pressEventCamera, out globalMousePos))
			{
				rt.position = globalMousePos;
				rt.rotation = sourceObject.rotation;
			}
    }


	
	
	public void OnEndDrag(PointerEventData eventData){
		if(scroll){
			transform.GetComponentInParent<ScrollRect>().SendMessage("OnEndDrag", eventData);
			return;
		}
		Debug.Log ("DragRow - OnEndDrag");
		
		// Tests the pointer's screen position against the trash button's 2D collider.
		if(GameObject.Find("Canvas/Buttons/TrashButton").collider2D.OverlapPoint(eventData.position)){
			GameManager.Instance.PlayClip(programController.trashSfx);
			// Cleanup is deferred until Update finishes the shrink, so draggedObject stays set
			// until then.
			shrink = true;
			
			//Deletes row of blocks
			
			rowUI.ResetNewRow();
			 
		}
		
		else{
			if(!isInRow){
				GameManager.Instance.PlayClip(programController.putDownSfx);
				ResetRow();
			}
			Cleanup ();
		}
		rowUI.EnableEdgeColliders(true);
	}
	
	
	public void Cleanup(){
		draggedObject = null;
		
		if (canvasGroup){
			Destroy(canvasGroup);
	
		}
		if(circleCollider){
			Destroy(circleCollider);
		}
		
		//subrow
		if(parentRowUI!=null && parentRowUI.NumInternalRows() > 1 && emptyRow != null){ 
			Debug.Log ("deleting emptyRow : "  + emptyRow.name);
			DestroyImmediate(emptyRow);			//needs destroy immediate here to get correct count
		}
		parentRowUI = null;
		
		//Destroy original row
		if(rowUI.IsEmpty()){
			Debug.Log ("deleting gameObject : " + gameObject.name);
			rowUI.ResetNewRow();
			Destroy(gameObject);
		}
		
	}
	void Update(){
		if(shrink){
			Debug.Log ("in shrink");
			if(draggedObject.transform.localScale.y>0.1f){
				draggedObject.transform.localScale =  draggedObject.transform.localScale - shrinkValue;
			}
			else{
				// A When row first unregisters the interrupt of the block in its first child.
				if(draggedObject.tag == "When"){
					BlockID id = draggedObject.transform.GetChild(0).GetComponent<BlockController>().blockID;
					programController.RemoveUIInterrupt(id);
				}
				Debug.Log ("deleting draggedObject : " + draggedObject.name);
				rowUI.ResetNewRow();
				Destroy(draggedObject);
				Cleanup();
				programController.HideInterruptBreak();
				shrink = false;
			}
		}
	}

	/// <summary>
	/// Pulls one block out of this row and drags it on its own; this row becomes sourceParent, and
	/// the block's index becomes sourceIndex.
	/// </summary>
	public void DetachBlock(GameObject go, PointerEventData eventData){
		Debug.Log("DetachBlock");
		
		sourceObject = transform as RectTransform;
		sourceParent = sourceObject;
		Debug.Log("sourceParent.name = " + sourceParent.name);
		sourceIndex = go.transform.GetSiblingIndex();
		draggedObject = go;
		Debug.Log ("draggedObject.name : " + draggedObject.name);
		draggedObject.transform.SetParent(canvas.transform, false);
		if(draggedObject.name == "MovementBlock" || draggedObject.name == "SoundBlock" || draggedObject.name == "LightBlock"){
			rowUI.SetSingleBlockImage(draggedObject.GetComponent<Image>());			//need because script will still be here even though we delete the SingleBlockImage object from the row
		}
		canvasGroup = draggedObject.AddComponent<CanvasGroup>();
		canvasGroup.blocksRaycasts = false;
		
		rowUI.UpdateBlockTypes();
		rowUI.UpdateBackgroundImages();
		// Called with the drag event so the row reacts as if the pointer were over it after losing
		// the block.
		rowUI.OnPointerEnter(eventData);
		SetDraggedPosition(eventData);
		
		programController.ShowBlockIndicators(draggedBlockTypes, draggedObject);
	 	// The placeholder's own indicator is hidden while a single block is dragged.
	 	programController.newRow.GetComponent<RowUI>().HideBlockIndicator();
		PlayPickUpSFX();
	}

}
