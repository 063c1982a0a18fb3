using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Trigger on a row's TopEdge or BottomEdge. Once a dragged collider has stayed longer than
/// respondTime, NewRow moves just above or just below this row. The bottom edge reacts faster.
/// </summary>
public class EdgeController : MonoBehaviour {
	
	private float respondTime;
	private float timer;
	
	public GameObject newRow;
	public Transform interruptBreak;
	
	void Start () {
		newRow = GameObject.Find("Canvas/Program/Scrollview/Content/NewRow");
		interruptBreak = GameObject.Find("Canvas/Program/Scrollview/Content").transform.Find("InterruptBreak");
		if(gameObject.name == "BottomEdge")
			respondTime = 0.125f;
		else
			respondTime = 0.175f;
	}
	
	void OnTriggerEnter2D(Collider2D other){
		timer = 0;
	}
	
		
	void OnTriggerStay2D(Collider2D other){
		if(gameObject.transform.parent.transform.childCount <= 3){
			return;
		}
		timer += Time.deltaTime;
		if(timer>respondTime){
			if(other.name == "MenuBlockDragPrefab(Clone)"){
				//Setting for Move blocks. Cannot be inside a subrow
				if(other.transform.GetChild(0).GetComponent<Image>().sprite.name.Equals("Icon_Movement_Loop")){
					if(gameObject.transform.parent.parent.name == "Row")
						return;
					// Content is split by InterruptBreak. Rows before it take movement loops and
					// ordinary blocks, and rows after it take When blocks. Subrows accept neither
					// movement loops nor When blocks.
					if(gameObject.transform.parent.GetSiblingIndex() > interruptBreak.GetSiblingIndex())
						return;
				}
				//Setting for when layer:
				else if(other.transform.GetChild(0).GetComponent<Image>().sprite.name.Contains("Icon_When_")){
					if(gameObject.transform.parent.parent.name == "Row")
						return;
					if(gameObject.transform.parent.GetSiblingIndex() < interruptBreak.GetSiblingIndex())
						return;
				}
				//Setting for Loop blocks. Cannot be inside a when layer
				else if(gameObject.transform.parent.tag == "When"){
					return;
				}
			}
			else{
				//Setting for Loop and when block. Cannot be inside a subrow
				if(other.tag == "When" || other.tag == "Loop"){
					if(gameObject.transform.parent.parent.name == "Row")
						return;
				}
				//Setting for draggingwhen blocks. Placement layer
				if(other.tag == "When"){
					if(gameObject.transform.parent.GetSiblingIndex() < interruptBreak.GetSiblingIndex())
						return;
				}
				//Setting for draggig all other blocks
				else {
					if(gameObject.transform.parent.GetSiblingIndex() > interruptBreak.GetSiblingIndex())
						if(gameObject.transform.parent.parent.name == "Content")
							return;

				}
			}

			Transform contentTransform = gameObject.transform.parent.parent;
			// The sibling index is read after NewRow is reparented, so it accounts for NewRow
			// already being in the list.
			newRow.transform.SetParent(contentTransform, false);
			int newSibling  = gameObject.transform.parent.GetSiblingIndex();
			
			//needs to make sure the sibling is set below the edge.  Different for bottom edge
			if(gameObject.name == "TopEdge" && newSibling > 0 && contentTransform.GetChild(newSibling-1).name == "NewRow"){
				return;
			}
			if(gameObject.name == "BottomEdge" && newSibling+1 < contentTransform.childCount && contentTransform.GetChild(newSibling+1).name == "NewRow"){
				return;
			}
			if(gameObject.name == "BottomEdge"){
				// BottomEdge inserts after the row. For a row at index 4, TopEdge places NewRow at
				// 4 and BottomEdge places it at 5.
				newSibling +=1;
			}
			
			newRow.transform.SetSiblingIndex(newSibling);
		}
	}
	
	void OnTriggerExit2D(Collider2D other){
		timer = 0;
	}
}
