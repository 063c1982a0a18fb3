/*
 * Runs an unlock block. On the toy it starts the single sequence mapped to the block's ID and
 * waits for the sequence manager's end event. In preview it plays the unlock sound and ends when
 * the preview player stops. Unlike the sound block it ignores repeat, and an ID with no mapping
 * logs an error and ends at once.
 */
using System.Collections.Generic;
using UnityEngine;


public class UnlockBlockController : BlockController {
    private enum SubState {
        SendBLE,
        Wait,
        PlaySound
    }

    /// <summary>
    /// Each unlock block maps to exactly one sequence, so no random or repeat-based choice is made.
    /// </summary>
    private static readonly Dictionary<BlockID, BLECodes.HLSequence> blockPlaylistDict = new Dictionary<BlockID, BLECodes.HLSequence>() {
            { BlockID.UnlockDataProbe, BLECodes.HLSequence.eHL_App_Blk_Interface },
            { BlockID.UnlockAlarm, BLECodes.HLSequence.eHL_App_Blk_Alarm },
            { BlockID.UnlockScanner, BLECodes.HLSequence.eHL_App_Blk_Scan },
            { BlockID.UnlockProcessorMeltdown, BLECodes.HLSequence.eHL_App_Blk_Overload },
            { BlockID.UnlockEscape, BLECodes.HLSequence.eHL_App_Blk_Runaway },
            { BlockID.UnlockSystemOverload, BLECodes.HLSequence.eHL_App_Blk_Berserk },
            { BlockID.UnlockCelebratoryDance, BLECodes.HLSequence.eHL_App_Blk_Celebrate }
        };

    private SubState subState;

    void Update() {
        if (isPaused) {
            return;
        }

        switch (state) {
            case BlockState.Idle:
                break;
            case BlockState.ToyInit:
                subState = SubState.SendBLE;
                state = BlockState.ToyRun;
                break;
            case BlockState.ToyRun:
                switch (subState) {
                    case SubState.SendBLE:
                        sequenceManager.OnSequencesAndPlaylistsEnded += ToyBlockCompleted;

                        BLECodes.HLSequence hlSequence;
                        if (blockPlaylistDict.TryGetValue(blockID, out hlSequence)) {
                            sequenceManager.StartSequence(hlSequence);
                            subState = SubState.Wait;
                        } else {
                            Debug.Log("Error: BlockID " + blockID + " not found in the dictionary");
                            // Jumping to End finishes the block without sending any toy command,
                            // so an unmapped ID does not sit in Wait.
                            state = BlockState.End;
                        }
                        break;
                    case SubState.Wait:
                        break;
                }
                break;

            case BlockState.PreviewInit:
                subState = SubState.PlaySound;
                state = BlockState.PreviewRun;
                break;

            case BlockState.PreviewRun:
                switch (subState) {
                    case SubState.PlaySound:
                        programController.PlayUnlockSound(blockID);
                        subState = SubState.Wait;
                        break;

                    case SubState.Wait:
                        if (!programController.previewSoundPlayer.isPlaying) {
                            state = BlockState.End;
                        }
                        break;
                }
                break;

            case BlockState.End:
                break;
        }
    }

    /// <summary>
    /// Returns the enum name, e.g. UnlockAlarm, for logs and string concatenation.
    /// </summary>
    public override string ToString() {
        return blockID.ToString();
    }
}
