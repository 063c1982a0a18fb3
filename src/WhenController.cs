/*
 * Runs an event block that waits for a trigger and then runs the rows that follow it.
 * AddInterruptEvent hooks the trigger. In preview it adds a Button to the parent object; on the
 * toy it subscribes to a BLEManager event chosen by blockID. RemoveInterruptEvent undoes the same
 * hook, so both need the same previewMode. Every trigger goes through InterruptReceived, which
 * stops user-program sequences, restores the LED color and passes control to the program
 * controller. When the block itself runs, Update executes its rows one at a time, each starting
 * only after the previous one reports completion.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class WhenController : BlockController {
    private enum SubState {
        Init,
        NextRow,
        Wait,
        End
    }

    private SubState subState;
    private int rowIndex;
    private RowController rowController;

    /// <summary>
    /// Rows found beside this block under the same parent, in sibling order.
    /// </summary>
    public List<RowController> whenRows = new List<RowController>();


    public void GetWhenRows() {
        // clear list to make sure it is empty
        whenRows.Clear();
        // Starts at 1, so the parent's first child is skipped. Only children named exactly Row are
        // collected.
        for (int i = 1; i < transform.parent.childCount; i++) {
            Transform nextChild = transform.parent.GetChild(i);
            if (nextChild.name == "Row") {
                whenRows.Add(nextChild.GetComponent<RowController>());
            }
        }
    }

    /// <summary>
    /// Only a true status triggers; a change to false is ignored.
    /// </summary>
    public void IRCallbackCheck(bool isActive) {
        if (isActive == true) {
            InterruptReceived();
        }
    }

    /// <summary>
    /// Any dial change triggers; the new position is not checked.
    /// </summary>
    public void DialUpdate(BLEManager.TOY_DIAL_POSITION newPosition) {
        InterruptReceived();
    }

    /// <summary>
    /// Filters the shared audio event by this block's ID, e.g. a WhenMusicDetected block ignores
    /// SHARP_SOUND. Blocks with other IDs never trigger here.
    /// </summary>
    public void CheckAudioEvent(BLEManager.TOY_AUDIO_EVENT eventType) {
        switch (blockID) {
            case BlockID.WhenSharpSound:
                if (eventType == BLEManager.TOY_AUDIO_EVENT.SHARP_SOUND) {
                    InterruptReceived();
                }
                break;
            case BlockID.WhenMusicDetected:
                if (eventType == BLEManager.TOY_AUDIO_EVENT.MUSIC_SOUND) {
                    InterruptReceived();
                }
                break;
            case BlockID.WhenSpeechDetected:
                if (eventType == BLEManager.TOY_AUDIO_EVENT.VOICE_SOUND) {
                    InterruptReceived();
                }
                break;
        }
    }

    public void AddInterruptEvent(bool skipToyEvent) {
        Debug.Log("Add Interrupt Event");

        // workaround for adding button component to event
        if (programController.previewMode) {
            // In preview, clicking the parent object stands in for the toy trigger.
            // RemoveInterruptEvent finds this Button and destroys it.
            Button buttonCheck = gameObject.transform.parent.gameObject.AddComponent<Button>();

            buttonCheck.onClick.AddListener(() => InterruptReceived());
        } else {
            switch (blockID) {
                case BlockID.WhenForceDetected:
                    // skipToyEvent is checked only for the two proximity-based blocks; knob and
                    // audio blocks subscribe whatever its value.
                    if (!skipToyEvent) {
                        MonoSingleton<BLEManager>.Instance.OnIsCloseStatusChange += IRCallbackCheck;
                    }
                    break;

                case BlockID.WhenObjectDetected:
                    if (!skipToyEvent) {
                        MonoSingleton<BLEManager>.Instance.OnIsCloseStatusChange += IRCallbackCheck;
                    }
                    break;

                case BlockID.WhenKnobPushed:
                    MonoSingleton<BLEManager>.Instance.OnButtonStateChange += IRCallbackCheck;
                    break;

                case BlockID.WhenKnobSelected:
                    MonoSingleton<BLEManager>.Instance.OnDialPositionChange += DialUpdate;
                    break;

                case BlockID.WhenSharpSound:
                case BlockID.WhenMusicDetected:
                case BlockID.WhenSpeechDetected:
                    MonoSingleton<BLEManager>.Instance.OnAudioEvent += CheckAudioEvent;
                    break;
            }
        }
    }

    public void RemoveInterruptEvent() {
        // workaround for removing button
        if (programController.previewMode) {
            Button buttonCheck = gameObject.transform.parent.gameObject.GetComponent<Button>();
            if (buttonCheck != null) {
                Destroy(buttonCheck);
            }
        } else {
            // Unsubscribes without looking at skipToyEvent. Removing a handler that was never
            // added leaves a C# event unchanged.
            switch (blockID) {
                case BlockID.WhenForceDetected:
                    MonoSingleton<BLEManager>.Instance.OnIsCloseStatusChange -= IRCallbackCheck;
                    break;

                case BlockID.WhenObjectDetected:
                    MonoSingleton<BLEManager>.Instance.OnIsCloseStatusChange -= IRCallbackCheck;
                    break;

                case BlockID.WhenKnobPushed:
                    MonoSingleton<BLEManager>.Instance.OnButtonStateChange -= IRCallbackCheck;
                    break;

                case BlockID.WhenKnobSelected:
                    MonoSingleton<BLEManager>.Instance.OnDialPositionChange -= DialUpdate;
                    break;

                case BlockID.WhenSharpSound:
                case BlockID.WhenMusicDetected:
                case BlockID.WhenSpeechDetected:
                    MonoSingleton<BLEManager>.Instance.OnAudioEvent -= CheckAudioEvent;
                    break;
            }
        }
    }

    public void InterruptReceived() {
        Debug.Log("Stopping any running sequences.");
        // stop any running sequence/song/dance in channel 1 (banks 1-6)
        MonoSingleton<BLEManager>.Instance.StopSequencesWithFlags((int)StateFlags.USER_PROGRAM);

        // restore colors which might have been changed by sequences
        MonoSingleton<BLEManager>.Instance.SetLEDColor(programController.ledColor);

        // Control passes to the program controller, with this block's object and ID identifying
        // the trigger.
        programController.HandleInterrupt(gameObject, blockID);
    }

    // Update is called once per frame
    void Update() {
        if (isPaused) {
            return;
        }

        switch (state) {
            case BlockState.Idle:
                break;
            case BlockState.ToyInit:
            case BlockState.PreviewInit:
                Debug.Log("WhenController - Init");
                // Rows are collected again on each start, so rows added or removed since the last
                // run are picked up.
                GetWhenRows();
                subState = SubState.Init;
                // Preview runs also go to ToyRun, because rows are executed the same way in both
                // modes.
                state = BlockState.ToyRun;
                break;

            case BlockState.ToyRun:
                switch (subState) {
                    case SubState.Init:
                        rowIndex = 0;
                        subState = SubState.NextRow;
                        // with no rows to run, the block is completed at once
                        if (whenRows.Count == 0) {
                            state = BlockState.End;
                        }
                        break;

                    case SubState.NextRow:
                        // rowIndex is always in range here: Init ends the block on an empty list,
                        // and Wait ends it once rowIndex reaches Count.
                        rowController = whenRows[rowIndex];
                        rowController.Execute();
                        subState = SubState.Wait;
                        break;

                    case SubState.Wait:
                        if (rowController.RowCompleted()) {
                            rowIndex++;
                            // With 3 rows, rowIndex goes 0, 1, 2; after the third row completes it
                            // becomes 3 and the block ends.
                            if (rowIndex == whenRows.Count) {
                                // block completed! Go to end state
                                state = BlockState.End;
                                Debug.Log("WhenController - End");
                            } else {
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

    /// <summary>
    /// Stops every row and reports completion at once instead of waiting for the rows to finish.
    /// </summary>
    public override void StopBlock() {
        foreach (RowController row in whenRows) {
            row.Stop();
        }

        ToyBlockCompleted();
    }

    public override string ToString() {
        return blockID.ToString();
    }
}
