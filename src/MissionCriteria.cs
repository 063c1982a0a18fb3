/*
 * Holds the rules a mission's block program is checked against. Main-program rows are a jagged
 * array of allowed block types with repeat bounds, and a dictionary keyed by BlockID holds rows
 * for each interrupt handler. Block and loop limits sit alongside them. The shorter constructors
 * chain down to the seven-argument one and fill in defaults for whatever they omit.
 */
using System.Collections.Generic;

struct MissionBlockData
{
	public BlockID BlockType;
	public sbyte minRepeat;
	public sbyte maxRepeat;

	public MissionBlockData(BlockID type, sbyte min, sbyte max)
	{
		this.BlockType = type;
		this.minRepeat = min;
		this.maxRepeat = max;
	}

	/// <summary>
	/// With only a type given, the repeat count runs from 0 up to 127, which is the largest value
	/// an sbyte holds.
	/// </summary>
	public MissionBlockData(BlockID type)
	{
		this.BlockType = type;
		this.minRepeat = 0;
		this.maxRepeat = 127;
	}
}

struct MissionCriteria
{
	public int maxBlocks; //e.g. 0
	public MissionBlockData[][] mainProgramRows;
	public Dictionary<BlockID, MissionBlockData[][]> interruptRows;
	public bool mustExecuteInterrupts;

	public int minLoopBlocks; //Minimum number of blocks inside all loop statements
	public int minLoopIteration;
	public int maxLoopIteration;

	public MissionCriteria(MissionBlockData[][] missionRows, int blockLimit, int pMinLoopBlocks, int pMinLoopIteration, int pMaxLoopIteration, Dictionary<BlockID, MissionBlockData[][]> interruptData, bool mustTriggerInterrupt)
	{
		this.mustExecuteInterrupts = mustTriggerInterrupt;
		this.maxBlocks = blockLimit;
		this.interruptRows = interruptData;
		this.mainProgramRows = missionRows;
		this.minLoopBlocks = pMinLoopBlocks;
		this.minLoopIteration = pMinLoopIteration;
		this.maxLoopIteration = pMaxLoopIteration;
	}

	/// <summary>
	/// Sets the block limit and the minimum number of loop blocks to 0, and the loop iteration
	/// range to 0 through 9.
	/// </summary>
	public MissionCriteria(MissionBlockData[][] missionRows, Dictionary<BlockID, MissionBlockData[][]> interruptData, bool mustTriggerInterrupt)
		: this(missionRows, 0, 0, 0, 9, interruptData, mustTriggerInterrupt)
	{
	}

	/// <summary>
	/// Passes null for the interrupt rows and false for mustExecuteInterrupts, so missions built
	/// this way carry no interrupt data.
	/// </summary>
	public MissionCriteria(MissionBlockData[][] missionRows, int blockLimit, int minLoopBlocks, int minLoopIteration, int maxLoopIteration)
		: this(missionRows, blockLimit, minLoopBlocks, minLoopIteration, maxLoopIteration, null, false)
	{
	}

	public MissionCriteria(MissionBlockData[][] missionRows)
		: this(missionRows, 0, 0, 0, 9)
	{
	}
}
