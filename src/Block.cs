/*
 * Holds the metadata of one code block: its icon name, BlockType, availability flag and column
 * span, all public fields that Unity can serialize. Each subclass only fixes the type and column
 * span it passes to the base constructor. MovementBlock and UnlockableCharBlock let the caller
 * pass availability, while every other subclass starts unavailable.
 */
using UnityEngine;

/// <summary>
/// The first nine values index arrays of 9, one slot per block type, and the names build prefab
/// names ("Programming/" + type + "Block").
/// </summary>
public enum BlockType { Movement, Delay, Loop, Sound, Dance, Light, When, Unlockable, UnlockableChar, SavedProgram }

[System.Serializable]
public class Block {

    /// <summary>
    /// Other code loads the sprite at "CodeBlocks/" plus this name, so it must match a sprite under
    /// Resources.
    /// </summary>
    public string iconImageName;
    public BlockType type;
    public bool isAvailable;
    /// <summary>
    /// The subclasses use 1 or 3 here: Delay, Dance, Unlockable and UnlockableChar take 3, the rest
    /// take 1.
    /// </summary>
    public int columnSpan;

    public Block(string iconImageName, BlockType type, bool isAvailable, int columnSpan) {
        this.iconImageName = iconImageName;
        this.type = type;
        this.isAvailable = isAvailable;
        this.columnSpan = columnSpan;
    }

    /// <summary>
    /// For debug output: a MovementBlock built as available prints its icon name, "type Movement",
    /// "isAvailable True" and "columnSpan 1".
    /// </summary>
    public override string ToString() {
        return "Block " + iconImageName + ", type " + type + ", isAvailable " + isAvailable + ", columnSpan " + columnSpan;
    }
}

public class MovementBlock : Block {

    public MovementBlock(string iconImageName, bool isAvailable) : base(iconImageName, BlockType.Movement, isAvailable, 1) {

    }

}

public class DelayBlock : Block {

    public DelayBlock(string iconImageName) : base(iconImageName, BlockType.Delay, false, 3) {

    }

}

public class LoopBlock : Block {

    public LoopBlock(string iconImageName) : base(iconImageName, BlockType.Loop, false, 1) {

    }

}

public class SoundBlock : Block {

    public SoundBlock(string iconImageName) : base(iconImageName, BlockType.Sound, false, 1) {

    }

}

public class DanceBlock : Block {

    public DanceBlock(string iconImageName) : base(iconImageName, BlockType.Dance, false, 3) {

    }

}

public class LightBlock : Block {

    public LightBlock(string iconImageName) : base(iconImageName, BlockType.Light, false, 1) {

    }

}

public class WhenBlock : Block {

    public WhenBlock(string iconImageName) : base(iconImageName, BlockType.When, false, 1) {

    }

}

public class UnlockableBlock : Block {

    public UnlockableBlock(string iconImageName) : base(iconImageName, BlockType.Unlockable, false, 3) {

    }

}

public class UnlockableCharBlock : Block {

    public UnlockableCharBlock(string iconImageName, bool isAvailable) : base(iconImageName, BlockType.UnlockableChar, isAvailable, 3) {

    }

}
