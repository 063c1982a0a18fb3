/*
 * Runs a character-unlock block in two stages. ToyInit and PreviewInit both first play the
 * character's sound in the app. Only after that does a toy run go on to send a random gallery
 * response sequence for the character; preview mode ends after the sound. The toy stage waits for
 * the sequence manager's end event, and an ID missing from the table logs an error and ends.
 */
using System.Collections.Generic;
using UnityEngine;


public class UnlockCharBlockController : BlockController {
    private enum SubState {
        SendBLE,
        Wait,
        PlaySound
    }

    /// <summary>
    /// Each character maps to a list of responses, and GetRandomSequenceFromList picks one of them
    /// on each run.
    /// </summary>
    private static readonly Dictionary<BlockID, BLECodes.HLSequence[]> blockPlaylistDict = new Dictionary<BlockID, BLECodes.HLSequence[]>() {
            { BlockID.UnlockCharLuke, BLECodes.Luke_GalleryResponses },
            { BlockID.UnlockCharPrincessLeia, BLECodes.PrincessLeia_GalleryResponses },
            { BlockID.UnlockCharFinn, BLECodes.Finn_GalleryResponses },
            { BlockID.UnlockCharC3PO, BLECodes.ThreeCP0_GalleryResponses },
            { BlockID.UnlockCharHanSolo, BLECodes.HanSolo_GalleryResponses },
            { BlockID.UnlockCharObiWan, BLECodes.ObiWan_GalleryResponses },
            { BlockID.UnlockCharJawa, BLECodes.Jawa_GalleryResponses },
            { BlockID.UnlockCharDarthVader, BLECodes.Vader_GalleryResponses },
            { BlockID.UnlockCharBB8, BLECodes.BB8_GalleryResponses },
            { BlockID.UnlockCharRey, BLECodes.Rey_GalleryResponses },
            { BlockID.UnlockCharChewbacca, BLECodes.Chewie_GalleryResponses },
            { BlockID.UnlockCharKylo, BLECodes.KyloRen_GalleryResponses }
        };

    private SubState subState;

    void Update() {
        if (isPaused) {
            return;
        }

        switch (state) {
            case BlockState.Idle:
                break;
            case BlockState.ToyRun:
                switch (subState) {
                    case SubState.SendBLE:
                        // Reached only after the app sound has finished, because ToyInit routes
                        // through PreviewRun first.
                        sequenceManager.OnSequencesAndPlaylistsEnded += ToyBlockCompleted;

                        BLECodes.HLSequence[] hlSequenceList;
                        if (blockPlaylistDict.TryGetValue(blockID, out hlSequenceList)) {
                            BLECodes.HLSequence randomSequence = BLECodes.GetRandomSequenceFromList(hlSequenceList);
                            sequenceManager.StartSequence(randomSequence);
                            subState = SubState.Wait;
                        } else {
                            Debug.Log("Error: BlockID " + blockID + " not found in the dictionary");
                            state = BlockState.End;
                        }
                        break;

                    case SubState.Wait:
                        // wait for toy when controller to complete
                        break;
                }
                break;


            // ToyInit shares the preview setup, so the app sound plays before any toy sequence.
            case BlockState.ToyInit:
            case BlockState.PreviewInit:
                subState = SubState.PlaySound;
                state = BlockState.PreviewRun;
                break;

            case BlockState.PreviewRun:
                switch (subState) {
                    case SubState.PlaySound:
                        programController.PlayUnlockCharSound(blockID);
                        // The timer restarts for each run, so the Han Solo cut-off counts from
                        // when the sound started.
                        timer = 0;
                        subState = SubState.Wait;
                        break;

                    case SubState.Wait:
                        timer += Time.deltaTime;
                        // Moving on does not stop the preview player here; it only stops waiting
                        // for it. At 60 fps the timer passes 3 after about 181 frames.
                        if (!programController.previewSoundPlayer.isPlaying || (blockID == BlockID.UnlockCharHanSolo && timer > 3f)) {     // Force stop audio &  block after 3 seconds
                            // previewMode picks the next stage: End in the app, or SendBLE on the
                            // toy, which attaches the completion handler then.
                            if (programController.previewMode) {
                                state = BlockState.End;
                            } else {
                                subState = SubState.SendBLE;
                                state = BlockState.ToyRun;
                            }
                        }
                        break;
                }
                break;

            case BlockState.End:
                break;
        }
    }

    public override string ToString() {
        return blockID.ToString();
    }
}
