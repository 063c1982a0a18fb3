/*
 * Runs the rows that follow the loop block under the same parent, in order, for repeat passes,
 * stepping once per frame from Update. GetLoopRows collects the RowControllers. NextRow starts one
 * row, and Wait polls RowCompleted before moving to the next row or the next pass. Toy and preview
 * starts share the same ToyRun path, and digit shows the current pass number.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LoopController : BlockController {

	enum SubState {Init, ScrollToNextRow, NextRow, Wait, End};
	private SubState subState;

	private int rowIndex;
	private RowController rowController;
	private RectTransform content;
	private Vector2 newPosition;

	public List<RowController> loopRows = new List<RowController>();
	
	public void GetLoopRows () {
		loopRows.Clear();
		// order of blocks in row must match order of loopRows
		for(int i=1; i<transform.parent.childCount; i++)
		{
			Transform go = transform.parent.GetChild(i);
			if(go.name == "Row"){
				loopRows.Add(go.GetComponent<RowController>());
			}
		}
	}

	void Update () {
		if(isPaused) return;
		
		switch(state){
			case BlockState.Idle:
			
			break;

			case BlockState.ToyInit:
			case BlockState.PreviewInit:
			Debug.Log ("LoopController - Init");
			GetLoopRows ();
			subState = SubState.Init;
			state = BlockState.ToyRun;
			break;
			
			case BlockState.ToyRun:
			
			switch(subState){
				case SubState.Init:
					Debug.Log ("LoopController - SubState - Init");
					content = GameObject.Find ("Canvas/Program/Scrollview/Content").transform.GetComponent<RectTransform>();
					repeatCount = 0;
					digit.text = (repeatCount+1).ToString();
					subState = SubState.NextRow;
					rowIndex = 0;
				break;
				
				case SubState.ScrollToNextRow:
				if(Vector2.Distance(content.anchoredPosition, newPosition)>0.1f){
					timer+=Time.deltaTime;
					content.anchoredPosition = Vector2.Lerp(content.anchoredPosition, newPosition, timer); 
				}
				else {
					content.anchoredPosition = newPosition;
					subState = SubState.NextRow;
				}
				break;
				
				case SubState.NextRow:
					Debug.Log ("LoopController - SubState - NextRow");
					digit.text = (repeatCount+1).ToString();
					// loopRows must hold at least one row when this runs.
					rowController = loopRows[rowIndex];
	    			rowController.Execute();
					subState = SubState.Wait;
				break;
				
				case SubState.Wait:
					if(rowController.RowCompleted()){
						rowIndex++;
						// For example, with 2 rows and repeat 3, Execute is called 6 times, and
						// digit shows 1, 2 and then 3.
						if(rowIndex == loopRows.Count){
							repeatCount++;
							if(repeatCount == repeat){
								state = BlockState.End;
							}
							else{
								rowIndex = 0;
								subState = SubState.NextRow;
							}
						}
						else{
							subState = SubState.NextRow;
						}
					}				
				break;
			}
			break;
			
			case BlockState.End:
			break;
		}
		
	}
	
	public override void StopBlock(){
		// Shows the full repeat count again, stops every collected row, then signals completion.
		digit.text = repeat.ToString();
		foreach(RowController rc in loopRows){
			rc.Stop ();
		}
		ToyBlockCompleted();
	}
}
