/*
 * Runs one row of a visual program. Execute highlights the row and arms a per-frame state machine;
 * Update then collects the row's blocks, starts them all together, and polls until each reports
 * completion before clearing the highlight. Callers poll RowCompleted, and Stop halts the blocks
 * and the device sequences.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Sequence players that a user program may start: HL, LED, motor, motor 1, motor 2 and the audio
/// playlist (the stop flags of BLECodes.StopSequenceFlags).
/// </summary>
public enum StateFlags { USER_PROGRAM = 0x3F }

public class RowController : MonoBehaviour
{ 
	/// <summary>
	/// Update moves one way, Idle to Init to Run to End; only Execute returns the row to Init.
	/// </summary>
	public enum RowState {Idle = 0, Init, Run, End};
	
	private RowState state;

	private bool isPaused;
	
	public List<BlockController> rowBlocks = new List<BlockController>();

	private void Start()
	{
	}
		
	/// <summary>
	/// Children are read in sibling order. The scan ends at BlockIndicator without adding it, and
	/// ends just after adding a LoopBlock or WhenBlock, so any children after that are not run.
	/// </summary>
	public void GetRowBlocks()
	{
		rowBlocks.Clear();
		
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			//Don't count any special controls as a block
			switch(child.name)
			{
			case "BlockIndicator":
			{
				return;
			}

			default:
			{
				rowBlocks.Add(child.GetComponent<BlockController>());

				if (child.name == "LoopBlock" || child.name == "WhenBlock")
				{
					return;
				}
				break;
			}
			}
		}
	}

	public void Execute()
	{
		Highlight();
		state = RowState.Init;
	}

	public void Stop()
	{
		for (int i = 0; i < rowBlocks.Count; ++i)
		{
			rowBlocks[i].StopBlock();
		}
		UnHighlight();
		// The flag value selects all six user-program players listed on StateFlags.
		MonoSingleton<BLEManager>.Instance.StopSequencesWithFlags((int)StateFlags.USER_PROGRAM);
	}
	
	public bool RowCompleted()
	{
		return (state == RowState.End);
	}

	/// <summary>
	/// An empty list skips the loop, so an empty row reaches End on the frame after Init.
	/// </summary>
	public bool BlocksCompleted()
	{
		for (int i = 0; i < rowBlocks.Count; ++i)
		{
			if (!rowBlocks[i].BlockCompleted())
			{
				return false;
			}
		}
		return true;
	}

	// Update is called once per frame
	void Update()
	{
		if(isPaused == true)
		{
			return;
		}
		
		switch(state)
		{
			case RowState.Idle:
			{
				break;
			}
			
			case RowState.Init:
			{
				Debug.Log("RowController - Init");
				// Blocks are gathered here, not in Execute, so the children present on this frame
				// are the ones run.
				GetRowBlocks();
				for (int i = 0; i < rowBlocks.Count; ++i)
				{
					rowBlocks[i].RunBlock();
				}
				state = RowState.Run;
				break;
			}
			
			case RowState.Run:
			{
				if (BlocksCompleted())
				{
					UnHighlight();
					state = RowState.End;
					Debug.Log("RowController - End");
				}
				break;
			}

			case RowState.End:
			{
				break;
			}
		}
	}

	public void Highlight()
	{
		// Find matches direct children only, so a row headed by a loop or when block gets the
		// group sprite.
		if (this.transform.Find("LoopBlock") != null || this.transform.Find ("WhenBlock") != null)
		{
			this.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Programming/ProgMode_PreviewBlock_2");
		}
		else
		{
			this.gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Programming/ProgMode_PreviewBlock_1");
		}

	}

	public void UnHighlight()
	{
		if (this.transform.Find("LoopBlock") != null || this.transform.Find ("WhenBlock") != null)
		{
			this.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("CodeBlocks/CodeBlock_WorkspaceBlock_4");
		}
		else
		{
			this.gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("1x1px_transparent");

		}
	}

	// Generate loop string e.g. [m~r,[l~s]]
	public override string ToString()
	{
		string loopString = string.Empty;
		Transform child = transform.GetChild(0);
		loopString += "[";
		// Children MovementBlock, LightBlock and BlockIndicator give "[first~second]". A nested
		// Row at index 1 adds "," and then its own bracketed string.
		for (int i = 0; i < transform.childCount; ++i)
		{
			child = transform.GetChild(i);
			switch (child.name)
			{ 
			case "BlockIndicator":
			case "TopEdge":
			case "BottomEdge":
			{
				break;
			}
				// Is a loop
			case "Row":
			{
				if (i > 0) loopString += ",";
				loopString += child.GetComponent<RowController>().ToString();
				break;
			}

			default:
			{
				if (i > 0) loopString += "~";
				// Add the block
				loopString += child.GetComponent<BlockController>();
				break;
			}
			}
		}
		loopString += "]";

		return loopString;
	}
}
