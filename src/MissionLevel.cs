/*
 * Holds the setup of one mission level: which blocks the player may use, the image names and hint
 * texts for its instructions, whether it is a mini-game, its reward and the block it unlocks.
 * Unity can serialize it, so levels can be authored as data.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MissionLevel {
  public BlockID[] blocksAvailable;
	public string[] instructionsTopImageNames;
	public bool isMiniGame;
	public Reward reward;
	public BlockID unlockBlock;
  public string[] instructionHints;

	public MissionLevel(BlockID[] blocksAvailable, string[] instructionsTopImageNames, bool isMiniGame, Reward reward, BlockID unlockBlock, string[] instructionHints) {
		this.blocksAvailable = blocksAvailable;
		this.instructionsTopImageNames = instructionsTopImageNames; // Strings of Images
		this.isMiniGame = isMiniGame;
		this.reward = reward;
		this.unlockBlock = unlockBlock;
    this.instructionHints = instructionHints; // step by step instructions for the mission, a.k.a. hand holding
	}

	public MissionLevel(BlockID[] blocksAvailable, string[] instructionsTopImageNames, bool isMiniGame, Reward reward, BlockID unlockBlock) {
		this.blocksAvailable = blocksAvailable;
		this.instructionsTopImageNames = instructionsTopImageNames; // Strings of Images
		this.isMiniGame = isMiniGame;
		this.reward = reward;
		this.unlockBlock = unlockBlock;
    // This overload always leaves the hints null, so any code reading instructionHints must cope
    // with a level that has none.
    this.instructionHints = null;
	}

	/// <summary>
	/// Only the scalar fields are printed; the arrays are left out.
	/// </summary>
	public override string ToString() {
		return "isMiniGame=" + isMiniGame +
		", reward=" + reward +
		", unlockBlock=" + unlockBlock;
	}
}
