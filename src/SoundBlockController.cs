/*
 * Runs an expression, music or dance block either on the toy or as an in-app preview. It works as
 * a per-frame state machine on the inherited state field. On the toy path the block subscribes
 * ToyBlockCompleted to the sequence manager's end event, then starts one entry chosen by repeat:
 * an audio playlist for expression and music blocks, or a song sequence for the dance block. On
 * the preview path it plays the sound through the program controller and ends once the preview
 * player stops. While isPaused is set, no state advances.
 */
using System.Collections.Generic;
using UnityEngine;


public class SoundBlockController : BlockController {
    /// <summary>
    /// Each expression list has ten entries, so repeat runs from 1 to 10 for these blocks; repeat 3
    /// on ExpLaughing plays the third entry.
    /// </summary>
    private static readonly BLECodes.PNum[] laughingBlockPnums = { BLECodes.PNum.P056_BabbleBack_070, BLECodes.PNum.P040_BabbleBack_007, BLECodes.PNum.P070_BabbleBack_107, BLECodes.PNum.P080_BabbleBack_089, BLECodes.PNum.P104_BabbleBack_011b, BLECodes.PNum.P106_BabbleBack_033, BLECodes.PNum.P110_BabbleBack_084, BLECodes.PNum.P119_BabbleBack_021b, BLECodes.PNum.P120_BabbleBack_024a, BLECodes.PNum.P023_BabbleBack_073 };
    private static readonly BLECodes.PNum[] happyBlockPnums = { BLECodes.PNum.P058_BabbleBack_015b, BLECodes.PNum.P024_BabbleBack_001, BLECodes.PNum.P028_BabbleBack_027c, BLECodes.PNum.P035_BabbleBack_046, BLECodes.PNum.P039_BabbleBack_086, BLECodes.PNum.P059_BabbleBack_015d, BLECodes.PNum.P061_BabbleBack_048, BLECodes.PNum.P121_BabbleBack_027a, BLECodes.PNum.P149_WakeUp2, BLECodes.PNum.P010_BabbleBack_029b };
    private static readonly BLECodes.PNum[] sadBlockPnums = { BLECodes.PNum.P014_BabbleBack_093, BLECodes.PNum.P007_BabbleBack_024c, BLECodes.PNum.P019_BabbleBack_010b, BLECodes.PNum.P013_BabbleBack_045, BLECodes.PNum.P078_BabbleBack_087, BLECodes.PNum.P079_BabbleBack_088, BLECodes.PNum.P082_BabbleBack_091, BLECodes.PNum.P125_BabbleBack_030c, BLECodes.PNum.P130_BabbleBack_053, BLECodes.PNum.P001_BabbleBack_009b };
    private static readonly BLECodes.PNum[] surpriseBlockPnums = { BLECodes.PNum.P005_BabbleBack_023, BLECodes.PNum.P033_BabbleBack_037, BLECodes.PNum.P036_BabbleBack_047, BLECodes.PNum.P046_BabbleBack_031c, BLECodes.PNum.P099_BabbleBack_103, BLECodes.PNum.P100_BabbleBack_104, BLECodes.PNum.P101_BabbleBack_105, BLECodes.PNum.P129_BabbleBack_050, BLECodes.PNum.P141_GuardMode, BLECodes.PNum.P003_BabbleBack_057 };
    private static readonly BLECodes.PNum[] afraidBlockPnums = { BLECodes.PNum.P091_BabbleBack_034a, BLECodes.PNum.P066_BabbleBack_015a, BLECodes.PNum.P067_BabbleBack_015c, BLECodes.PNum.P068_BabbleBack_062, BLECodes.PNum.P094_BabbleBack_098, BLECodes.PNum.P095_BabbleBack_099, BLECodes.PNum.P096_BabbleBack_100, BLECodes.PNum.P102_Droid_Startled03, BLECodes.PNum.P103_Droid_Startled04, BLECodes.PNum.P043_BabbleBack_020a };
    private static readonly BLECodes.PNum[] affectionateBlockPnums = { BLECodes.PNum.P159_SFX_Whistle04, BLECodes.PNum.P018_BabbleBack_097, BLECodes.PNum.P052_BabbleBack_028b, BLECodes.PNum.P073_BabbleBack_110, BLECodes.PNum.P113_BabbleBack_016a, BLECodes.PNum.P116_BabbleBack_017, BLECodes.PNum.P118_BabbleBack_021a, BLECodes.PNum.P122_BabbleBack_027b, BLECodes.PNum.P158_SFX_Whistle03, BLECodes.PNum.P012_BabbleBack_052 };
    private static readonly BLECodes.PNum[] talkBlockPnums = { BLECodes.PNum.P128_BabbleBack_036, BLECodes.PNum.P008_BabbleBack_043, BLECodes.PNum.P022_BabbleBack_060, BLECodes.PNum.P030_BabbleBack_030a, BLECodes.PNum.P004_BabbleBack_009a, BLECodes.PNum.P006_BabbleBack_024b, BLECodes.PNum.P032_BabbleBack_031a, BLECodes.PNum.P077_BabbleBack_013b, BLECodes.PNum.P026_BabbleBack_008b, BLECodes.PNum.P042_BabbleBack_019 };
    /// <summary>
    /// Only two entries, so repeat for the music block must be 1 or 2.
    /// </summary>
    private static readonly BLECodes.PNum[] musicBlockPnums = { BLECodes.PNum.P169_Droid_Cantina_1REV, BLECodes.PNum.P169_Cantina_Part2 };

    /// <summary>
    /// Eight song sequences for the dance block, picked the same way by repeat minus one.
    /// </summary>
    private static readonly BLECodes.HLSequence[] danceBlockSequences = {
                                                                          BLECodes.HLSequence.eHL_Songs_2,
                                                                          BLECodes.HLSequence.eHL_Songs_3,
                                                                          BLECodes.HLSequence.eHL_Songs_4,
                                                                          BLECodes.HLSequence.eHL_Songs_5,
                                                                          BLECodes.HLSequence.eHL_Songs_6,
                                                                          BLECodes.HLSequence.eHL_Songs_7,
                                                                          BLECodes.HLSequence.eHL_Songs_8,
                                                                          BLECodes.HLSequence.eHL_Songs_9
                                                                        };

    /// <summary>
    /// Maps each playlist-based block to its list. The dance block is not here because it starts a
    /// sequence, not a playlist.
    /// </summary>
    private static readonly Dictionary<BlockID, BLECodes.PNum[]> blockPlaylistDict = new Dictionary<BlockID, BLECodes.PNum[]>() {
            { BlockID.ExpLaughing, laughingBlockPnums },
            { BlockID.ExpHappy, happyBlockPnums },
            { BlockID.ExpSad, sadBlockPnums },
            { BlockID.ExpSurprise, surpriseBlockPnums },
            { BlockID.ExpFearful, afraidBlockPnums },
            { BlockID.ExpAffection, affectionateBlockPnums },
            { BlockID.ExpRandom, talkBlockPnums },
            { BlockID.ExpMusic, musicBlockPnums }
        };

    private enum SubState {
        SendBLE,
        Wait,
        PlaySound
    }

    /// <summary>
    /// The toy path uses SendBLE then Wait; the preview path uses PlaySound then Wait.
    /// </summary>
    private SubState subState;

    void Update() {
        if (isPaused) {
            return;
        }

        switch (state) {
            case BlockState.Idle:
                break;
            case BlockState.ToyInit:
                // ToyInit only prepares the substate and moves to ToyRun, so the command goes out
                // on the next frame.
                subState = SubState.SendBLE;
                state = BlockState.ToyRun;
                break;
            case BlockState.ToyRun:
                switch (subState) {
                    case SubState.SendBLE:
                        // The handler is attached before anything starts. The block never leaves
                        // Wait by itself on the toy path; completion comes through
                        // ToyBlockCompleted from the base class.
                        sequenceManager.OnSequencesAndPlaylistsEnded += ToyBlockCompleted;

                        BLECodes.PNum[] pnumList;
                        if (blockPlaylistDict.TryGetValue(blockID, out pnumList)) {
                            // repeat is one-based: repeat 1 selects index 0.
                            sequenceManager.StartAudioPlaylist(pnumList[repeat - 1]);
                        } else if (blockID == BlockID.ExpDance) {
                            sequenceManager.StartSequence(danceBlockSequences[repeat - 1]);
                        }
                        subState = SubState.Wait;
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
                        // The sound starts once; later frames only poll the player in Wait.
                        programController.PlayExpSound(blockID, repeat);
                        subState = SubState.Wait;
                        break;

                    case SubState.Wait:
                        // End is reached only after the preview player reports it is no longer
                        // playing; End itself does nothing here.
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
}
