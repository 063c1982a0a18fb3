/*
 * Runs one movement or head-turn block of a visual program, driven once per frame by Update as a
 * small state machine. For a real toy, ToyInit moves to ToyRun. There the SendBLE substate issues
 * one command, either a timed drive through DrivingManager, a motor sequence through
 * sequenceManager, or a head position through BLEManager, and then switches to Wait. Wait moves
 * state to End when the drive stops or the head arrives or times out. Preview mode instead plays
 * the block's sound once per repeat. The state, blockID, repeat and isPaused fields come from
 * BlockController.
 */
using System.Collections.Generic;
using UnityEngine;


public class MovementBlockController : BlockController
{
    /// <summary>
    /// SendBLE issues the command, Wait polls for it to finish, and PlaySound is used only in
    /// preview.
    /// </summary>
    enum SubState {SendBLE, Wait, PlaySound};

    private SubState subState;
    /// <summary>
    /// Seconds left before a head turn is treated as done even if the head never reports reaching
    /// its target.
    /// </summary>
    private float headTurnTimeout = 0f;
    private readonly static BLECodes.MotorSequence[] moveForwardSequences =  {BLECodes.MotorSequence.App_Blk_Move_Fwd_04, BLECodes.MotorSequence.App_Blk_Move_Fwd_06, BLECodes.MotorSequence.App_Blk_Move_Fwd_08, BLECodes.MotorSequence.App_Blk_Move_Fwd_10,
                                               BLECodes.MotorSequence.App_Blk_Move_Fwd_12, BLECodes.MotorSequence.App_Blk_Move_Fwd_14, BLECodes.MotorSequence.App_Blk_Move_Fwd_16, BLECodes.MotorSequence.App_Blk_Move_Fwd_18,
                                               BLECodes.MotorSequence.App_Blk_Move_Fwd_20};
    private readonly static BLECodes.MotorSequence[] moveBackwardSequences = {BLECodes.MotorSequence.App_Blk_Move_Bwd_04, BLECodes.MotorSequence.App_Blk_Move_Bwd_06, BLECodes.MotorSequence.App_Blk_Move_Bwd_08, BLECodes.MotorSequence.App_Blk_Move_Bwd_10,
                                               BLECodes.MotorSequence.App_Blk_Move_Bwd_12, BLECodes.MotorSequence.App_Blk_Move_Bwd_14, BLECodes.MotorSequence.App_Blk_Move_Bwd_16, BLECodes.MotorSequence.App_Blk_Move_Bwd_18,
                                               BLECodes.MotorSequence.App_Blk_Move_Bwd_20};
    private readonly static BLECodes.MotorSequence[] turnLeftSequences = {BLECodes.MotorSequence.App_Blk_TurnL_04, BLECodes.MotorSequence.App_Blk_TurnL_06, BLECodes.MotorSequence.App_Blk_TurnL_08, BLECodes.MotorSequence.App_Blk_TurnL_10,
                                               BLECodes.MotorSequence.App_Blk_TurnL_12, BLECodes.MotorSequence.App_Blk_TurnL_14, BLECodes.MotorSequence.App_Blk_TurnL_16, BLECodes.MotorSequence.App_Blk_TurnL_18,
                                               BLECodes.MotorSequence.App_Blk_TurnL_20};
    private readonly static BLECodes.MotorSequence[] turnRightSequences = {BLECodes.MotorSequence.App_Blk_TurnR_04, BLECodes.MotorSequence.App_Blk_TurnR_06, BLECodes.MotorSequence.App_Blk_TurnR_08, BLECodes.MotorSequence.App_Blk_TurnR_10,
                                               BLECodes.MotorSequence.App_Blk_TurnR_12, BLECodes.MotorSequence.App_Blk_TurnR_14, BLECodes.MotorSequence.App_Blk_TurnR_16, BLECodes.MotorSequence.App_Blk_TurnR_18,
                                               BLECodes.MotorSequence.App_Blk_TurnR_20};
    /// <summary>
    /// Indexed by repeat - 1, so repeat 1 picks the _01 sequence and repeat 10 picks _10; a repeat
    /// outside 1 to 10 would fall outside the array.
    /// </summary>
    private readonly static BLECodes.MotorSequence[] shuffleForwardSequences = {BLECodes.MotorSequence.App_Blk_Shuff_Fwd_01, BLECodes.MotorSequence.App_Blk_Shuff_Fwd_02, BLECodes.MotorSequence.App_Blk_Shuff_Fwd_03, BLECodes.MotorSequence.App_Blk_Shuff_Fwd_04,
                                               BLECodes.MotorSequence.App_Blk_Shuff_Fwd_05, BLECodes.MotorSequence.App_Blk_Shuff_Fwd_06, BLECodes.MotorSequence.App_Blk_Shuff_Fwd_07, BLECodes.MotorSequence.App_Blk_Shuff_Fwd_08,
                                               BLECodes.MotorSequence.App_Blk_Shuff_Fwd_09, BLECodes.MotorSequence.App_Blk_Shuff_Fwd_10};
    private readonly static BLECodes.MotorSequence[] shuffleBackwardsSequences = {BLECodes.MotorSequence.App_Blk_Shuff_Bwd_01, BLECodes.MotorSequence.App_Blk_Shuff_Bwd_02, BLECodes.MotorSequence.App_Blk_Shuff_Bwd_03, BLECodes.MotorSequence.App_Blk_Shuff_Bwd_04,
                                               BLECodes.MotorSequence.App_Blk_Shuff_Bwd_05, BLECodes.MotorSequence.App_Blk_Shuff_Bwd_06, BLECodes.MotorSequence.App_Blk_Shuff_Bwd_07, BLECodes.MotorSequence.App_Blk_Shuff_Bwd_08,
                                               BLECodes.MotorSequence.App_Blk_Shuff_Bwd_09, BLECodes.MotorSequence.App_Blk_Shuff_Bwd_10};
    private readonly static BLECodes.MotorSequence[] shuffleSequences = {BLECodes.MotorSequence.App_Blk_Shuff_Plc_01, BLECodes.MotorSequence.App_Blk_Shuff_Plc_02, BLECodes.MotorSequence.App_Blk_Shuff_Plc_03, BLECodes.MotorSequence.App_Blk_Shuff_Plc_04,
                                               BLECodes.MotorSequence.App_Blk_Shuff_Plc_05, BLECodes.MotorSequence.App_Blk_Shuff_Plc_06, BLECodes.MotorSequence.App_Blk_Shuff_Plc_07, BLECodes.MotorSequence.App_Blk_Shuff_Plc_08,
                                               BLECodes.MotorSequence.App_Blk_Shuff_Plc_09, BLECodes.MotorSequence.App_Blk_Shuff_Plc_10};
    /// <summary>
    /// Set in SendBLE and compared against the reported head position in Wait; it keeps its value
    /// between frames and between blocks.
    /// </summary>
    private BLECodes.HeadPositions targetHeadPosition;
    private readonly static Dictionary<BlockID, BLECodes.MotorSequence[]> blockPlaylistDict = new Dictionary<BlockID, BLECodes.MotorSequence[]>
    {
        {BlockID.MoveForward, moveForwardSequences},
        {BlockID.MoveBackward, moveBackwardSequences},
        {BlockID.TurnLeft, turnLeftSequences},
        {BlockID.TurnRight, turnRightSequences},
        {BlockID.ShuffleForward, shuffleForwardSequences},
        {BlockID.ShuffleBackward, shuffleBackwardsSequences},
        {BlockID.ShuffleInPlace, shuffleSequences}
    };

    void Update()
    {
        // While paused nothing advances, and this includes the head-turn timeout, which only
        // counts down inside Update.
        if(isPaused)
        {
            return;
        }

        switch (state)
        {
            // ------------------------------------------------------------------
            case BlockController.BlockState.ToyInit :
                // SendBLE must run exactly once per ToyRun, so the substate is reset here before
                // the run starts.
                subState = SubState.SendBLE;
                state = BlockController.BlockState.ToyRun;
                break;

            // ------------------------------------------------------------------
            case BlockController.BlockState.ToyRun :

                switch (subState)
                {
                    case SubState.SendBLE :
                        switch (blockID) {
                            case BlockID.MoveForward:
                                // The duration grows with repeat in steps of 0.5; for example,
                                // repeat 3 gives 1.5. Completion is detected later in Wait by
                                // polling IsDriving.
                                MonoSingleton<DrivingManager>.Instance.StartDriving(DrivingManager.DriveDirection.FORWARD, 0.5f*repeat);
                                break;

                            case BlockID.MoveBackward:
                                MonoSingleton<DrivingManager>.Instance.StartDriving(DrivingManager.DriveDirection.BACKWARD, 0.5f*repeat);
                                break;

                            case BlockID.TurnRight:
                                MonoSingleton<DrivingManager>.Instance.StartDriving(DrivingManager.DriveDirection.FORWARD_RIGHT, 0.5f*repeat);
                                break;

                            case BlockID.TurnLeft:
                                MonoSingleton<DrivingManager>.Instance.StartDriving(DrivingManager.DriveDirection.FORWARD_LEFT, 0.5f*repeat);
                                break;

                            case BlockID.ShuffleForward:
                            case BlockID.ShuffleBackward:
                            case BlockID.ShuffleInPlace:
                                // Shuffle blocks do not finish through the Wait switch, which has
                                // no case for them. They rely on this event handler instead, which
                                // is subscribed before the sequence starts.
                                sequenceManager.OnSequencesAndPlaylistsEnded += ToyBlockCompleted;
                                BLECodes.MotorSequence[] sequences;
                                bool sequenceFound = blockPlaylistDict.TryGetValue(blockID, out sequences);
                                if (sequenceFound)
                                {
                                    sequenceManager.StartSequence(sequences[repeat-1]);
                                }
                                subState = SubState.Wait;
                                break;

                            case BlockID.RotateRight:
                                switch (MonoSingleton<BLEManager>.Instance.GetHeadPosition()) {
                                    case BLECodes.HeadPositions.LEFT:
                                        // From LEFT, one step to the right lands on CENTER and two
                                        // steps jump straight to RIGHT. For example, repeat 2
                                        // gives RIGHT and repeat 1 gives CENTER.
                                        if (repeat == 2) {
                                            targetHeadPosition = BLECodes.HeadPositions.RIGHT;
                                        } else {
                                            targetHeadPosition = BLECodes.HeadPositions.CENTER;
                                        }
                                        break;

                                    // The head is already at CENTER or RIGHT, so it can only end
                                    // at RIGHT; when it already sits there, no command is sent
                                    // below.
                                    case BLECodes.HeadPositions.CENTER:
                                    case BLECodes.HeadPositions.RIGHT:
                                        targetHeadPosition = BLECodes.HeadPositions.RIGHT;
                                        break;
                                }
                                // No BLE command is sent when the head is already at the target.
                                // Wait then ends on its first frame, because the positions already
                                // match.
                                if (targetHeadPosition != MonoSingleton<BLEManager>.Instance.GetHeadPosition()) {
                                    MonoSingleton<BLEManager>.Instance.SetHeadPosition(targetHeadPosition);
                                }
                                // The head gets one second to report its new position before Wait
                                // gives up.
                                headTurnTimeout = 1f;
                                break;

                            case BlockID.RotateLeft:
                                switch (MonoSingleton<BLEManager>.Instance.GetHeadPosition()) {
                                    case BLECodes.HeadPositions.RIGHT:
                                        // This mirrors RotateRight. From RIGHT, repeat 2 goes to
                                        // LEFT and any other repeat stops at CENTER.
                                        if (repeat == 2) {
                                            targetHeadPosition = BLECodes.HeadPositions.LEFT;
                                        } else {
                                            targetHeadPosition = BLECodes.HeadPositions.CENTER;
                                        }
                                        break;

                                    case BLECodes.HeadPositions.CENTER:
                                    case BLECodes.HeadPositions.LEFT:
                                        targetHeadPosition = BLECodes.HeadPositions.LEFT;
                                        break;
                                }
                                if (targetHeadPosition != MonoSingleton<BLEManager>.Instance.GetHeadPosition()) {
                                    MonoSingleton<BLEManager>.Instance.SetHeadPosition(targetHeadPosition);
                                }
                                headTurnTimeout = 1f;
                                break;
                        }

                        // Every block type leaves SendBLE after a single frame, so no command is
                        // sent twice.
                        subState = SubState.Wait;
                        break;




                    case SubState.Wait :

                        switch (blockID)
                        {
                            case BlockID.RotateRight:
                            case BlockID.RotateLeft:
                                // The block ends as soon as the head reports the target or the
                                // one-second budget runs out. With typical frame times, that
                                // budget is roughly a few dozen frames.
                                headTurnTimeout -= Time.deltaTime;
                                if (MonoSingleton<BLEManager>.Instance.GetHeadPosition () == targetHeadPosition || headTurnTimeout<0f) {
                                    state = BlockController.BlockState.End;
                                }
                                break;

                            case BlockID.MoveForward:
                            case BlockID.MoveBackward:
                            case BlockID.TurnRight:
                            case BlockID.TurnLeft:
                                // The drive started in SendBLE is over once DrivingManager stops
                                // reporting that it is driving.
                                if (!MonoSingleton<DrivingManager>.Instance.IsDriving())
                                {
                                    state = BlockController.BlockState.End;
                                }
                                break;
                        }
                        break;
                }
                break;
                //----------------------------------------------------
                case BlockController.BlockState.PreviewInit :

                    // Counts the sounds already played, so preview plays the movement sound repeat
                    // times.
                    repeatCount = 0;

                    Debug.Log("MovementBlockController - PreviewInit");

                    subState = SubState.PlaySound;
                    state = BlockController.BlockState.PreviewRun;
                    break;

                // ------------------------------------------------------------------
                case BlockController.BlockState.PreviewRun :

                    switch (subState)
                    {

                        case SubState.PlaySound :

                            Debug.Log("MovementBlockController - PlaySound");

                            // After this starts the sound, Wait polls previewMovementPlayer until
                            // it stops.
                            programController.PlayMovementSound(blockID);
                            subState = SubState.Wait;

                            break;

                        case SubState.Wait :
                            if (!programController.previewMovementPlayer.isPlaying) {
                                // For example, with repeat 3 the sound plays, finishes, and the
                                // count reaches 1, then 2, then 3, and only then does state become
                                // End; until then each finish loops back to PlaySound.
                                repeatCount += 1;
                                if (repeatCount == repeat) {
                                    Debug.Log("MovementBlockController - End");

                                    state = BlockController.BlockState.End;
                                }
                                else {
                                    subState = SubState.PlaySound;
                                }
                            }
                            break;
                    }

                    break;

                // ------------------------------------------------------------------
                case BlockController.BlockState.End :
                // End does nothing here; whatever runs the program must notice this state and move
                // to the next block.
                break;
        }
    }
}
