/*
 * Runs a block-based program laid out as rows in a scroll view, and saves, loads and previews that
 * program. ExecuteProgram only picks a starting state. Update then drives a state machine: Init
 * collects the executable rows and the "When" interrupt rows, locks editing and registers
 * interrupt events. It then scrolls to each row, runs it through its RowController and waits for
 * it to finish. After the last row it waits up to two minutes for an interrupt, which arrives
 * through HandleInterrupt. The workspace is stored as a ';'-joined string built by ToString and
 * rebuilt by LoadProgram. rows, interrupts, positions, interruptPositions, rowController and timer
 * are shared between the editing, scrolling and execution paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProgramController : MonoBehaviour
{
    /// <summary>
    /// The states run in this order: CenterHeadPosition (only when the head must be centred first),
    /// Init, then ScrollToNextRowBlocks / RunNextRowBlocks / WaitForRowToComplete repeated per row,
    /// then WaitForInterruptInit / WaitForInterrupt, and End, which returns to Idle.
    /// </summary>
    public enum ProgramState
    {
        Idle,
        CenterHeadPosition,
        Init,
        ScrollToNextRowBlocks,
        RunNextRowBlocks,
        WaitForRowToComplete,
        RunInterruptBlocks,
        WaitForInterruptToComplete,
        WaitForInterruptInit,
        WaitForInterrupt,
        End
    }

    /// <summary>
    /// Found by path in Start; Start must have run before any method that scrolls or reads the
    /// content.
    /// </summary>
    private ScrollRect scrollRect;
    private RectTransform content;
    private PMSceneController sceneController;
    /// <summary>
    /// Its programs list is indexed by the same slot number as GameManager.Instance.savedPrograms
    /// when a new program is saved into an empty slot.
    /// </summary>
    public SavedProgramsScrollviewContent savedProgramContent;

    public GameObject interruptBreak;
    /// <summary>
    /// The placeholder row that is written as "NR" in the program string; LoadProgram needs it
    /// assigned whenever a string contains "NR".
    /// </summary>
    public GameObject newRow;
    public GameObject clearWorkspacePopup;
    public GameObject noMoreSpacePopup;
    public GameObject overwriteSavedProgramPopup;
    public GameObject digitButtonsPanel;
    public AudioClip blockPickupSfx;
    public AudioClip trashSfx;
    public AudioClip putDownSfx;
    public AudioClip movementSfx;
    public AudioClip shuffleSfx;
    public AudioClip headTurnSfx;

    public AudioSource previewMovementPlayer;
    public AudioSource previewSoundPlayer;

    public bool previewMode;
    public bool tutorialDisabled = false;

    /// <summary>
    /// Count of rows that reported a visible indicator during the last ShowBlockIndicators call.
    /// </summary>
    public int numBlockIndicators;
    public RowUI dropInRow;

    /// <summary>
    /// Advanced once per frame by Update; StopProgram and the End state both put it back to Idle.
    /// </summary>
    private ProgramState state;
    /// <summary>
    /// Index into rows for the row being scrolled to or run, and also into positions for its scroll
    /// offset.
    /// </summary>
    private int programRowIndex;
    /// <summary>
    /// The row currently executing, which is either a normal row or the row holding the block that
    /// raised an interrupt; it is null while no program runs.
    /// </summary>
    private RowController rowController;
    private bool isPaused;
    /// <summary>
    /// Shared by the row pause, the row scroll lerp, the interrupt wait and the ScrollTo coroutine,
    /// which is why ExecuteProgram stops that coroutine before starting a run.
    /// </summary>
    private float timer;
    public BLECodes.LED_COLOR ledColor;
    private MissionValidator mValidator;
    private MissionsSceneController missionsController;

    public GameObject currentProgram;
    public GameObject newProgram;

    /// <summary>
    /// Keyed by block ID; PlayExpSound picks an entry by a one-based repeat count.
    /// </summary>
    private Dictionary<BlockID, string[]> previewExpSounds = new Dictionary<BlockID, string[]>();
    private Dictionary<BlockID, string> previewUnlockSounds = new Dictionary<BlockID, string>();
    private Dictionary<BlockID, string> previewUnlockCharSounds = new Dictionary<BlockID, string>();

    /// <summary>
    /// Indexed by (int)BlockType, so BlockType values must stay in 0..8 or InitColSpanPerBlockType
    /// throws IndexOutOfRangeException.
    /// </summary>
    public int[] blockTypeSpan = new int[9];

    /// <summary>
    /// Rebuilt by GetProgramRows on every Init: rows holds executable rows in child order, and
    /// interrupts holds rows whose first child is a WhenBlock.
    /// </summary>
    List<GameObject> rows = new List<GameObject>();
    List<GameObject> interrupts = new List<GameObject>();
    /// <summary>
    /// Marks which interrupt sources fired during the current run; it is cleared by ExecuteProgram
    /// and handed to the MissionValidator.
    /// </summary>
    Dictionary<BlockID, bool> interruptsUsed = new Dictionary<BlockID, bool>();

    /// <summary>
    /// Turned off when the user drags the scroll view during a run, so rows then execute without
    /// scrolling; Init turns it back on.
    /// </summary>
    bool autoScrollProgramEnabled = true;
    /// <summary>
    /// positions[k] is the summed height of the first k "Row" children, so it holds one entry more
    /// than there are rows.
    /// </summary>
    public List<Vector2> positions = new List<Vector2>();
    /// <summary>
    /// Keyed by When block ID; its key set also counts interrupts in the UI, filled by
    /// AddUIInterrupt and by GetProgramRows.
    /// </summary>
    public Dictionary<BlockID, Vector2> interruptPositions = new Dictionary<BlockID, Vector2>();


    /// <summary>
    /// Destination anchoredPosition for the ScrollTo coroutine, set by ScrollToNewBlock.
    /// </summary>
    Vector2 targetPosition;

    // Start is called before the first frame update
    void Start()
    {
        // Transform.Find paths are relative to this object; a missing child makes GetComponent
        // throw here. The two AudioSources are created at runtime, which replaces any inspector
        // value in the preview player fields.
        scrollRect = transform.Find("Scrollview").GetComponent<ScrollRect>();
        content = transform.Find("Scrollview/Content").GetComponent<RectTransform>();
        sceneController = GameObject.Find("PMSceneController").GetComponent<PMSceneController>();
        interruptBreak = transform.Find("Scrollview/Content/InterruptBreak").gameObject;

        previewMovementPlayer = gameObject.AddComponent<AudioSource>();
        previewMovementPlayer.playOnAwake = false;

        previewSoundPlayer = gameObject.AddComponent<AudioSource>();
        previewSoundPlayer.playOnAwake = false;
        
        InitPreviewSoundsData();

        InitColSpanPerBlockType();

        // In mission mode the workspace starts empty instead of restoring the program stored by
        // SaveWorkspaceProgram.
        if (!GameManager.Instance.isMissionMode)
        {
            LoadLastProgram();
        }
    }

    /////////////////////////////////////////////////////////////
    // Program handling functions

    public void ExecuteProgram(bool preview)
    {
        // The coroutine was started by name, so stopping it by name keeps it from moving the
        // content while the state machine scrolls.
        StopCoroutine("ScrollTo");
        timer = 0;
        previewMode = preview;

        // if not in center position, move head to center automatically
        if (!previewMode && BLEManager.Instance.GetHeadPosition() != BLECodes.HeadPositions.CENTER)
        {
            BLEManager.Instance.SetHeadPosition(BLECodes.HeadPositions.CENTER);
            this.state = ProgramState.CenterHeadPosition;
        }
        else
        {
            this.state = ProgramState.Init;
        }

        if (GameManager.Instance.isMissionMode)
        {
            // Found by its instantiated clone name; ProgramCompleted calls MissionComplete on it,
            // so a mission-mode run must pass through here first.
            missionsController = GameObject.Find("MissionsSceneController(Clone)").GetComponent<MissionsSceneController>();
        }

        interruptsUsed.Clear();
        // Re-enabled by both StopProgram and ProgramCompleted, so every run-ending path restores
        // knob sounds.
        KnobSfxManager.Instance.DisableSFX();
    }

    public void StopProgram()
    {
        // Setting Idle first stops Update from advancing, before the row is stopped and editing is
        // unlocked.
        this.state = ProgramState.Idle;

        EnableDragging(true);
        GameManager.Instance.StopAllAudio();
        if (rowController != null)
        {
            rowController.Stop();
        }
        RemoveInterruptEvents();
        previewMode = false;
        KnobSfxManager.Instance.EnableSFX();
        rowController = null;
    }

    void AddInterruptEvents()
    {
        // Each interrupt row registers its event once per run. A WhenForceDetected row receives
        // true when any interrupt row in the program is a WhenObjectDetected, and false otherwise.
        foreach (GameObject interrupt in interrupts)
        {
            bool interruptSourceFound = false;
            WhenController wController = interrupt.transform.GetComponentInChildren<WhenController>();
            if (wController.blockID == BlockID.WhenForceDetected)
            {
                foreach(GameObject seenInterrupt in interrupts)
                {
                    WhenController seenWController = seenInterrupt.transform.GetComponentInChildren<WhenController>();
                    if(seenWController.blockID == BlockID.WhenObjectDetected)
                    {
                        interruptSourceFound = true;
                        Debug.Log("Skipping interrupt");
                    }
                }
            }
            wController.AddInterruptEvent(interruptSourceFound);
        }
    }

    /// <summary>
    /// Pairs with AddInterruptEvents over the same interrupts list, so it must run before
    /// GetProgramRows rebuilds that list.
    /// </summary>
    public void RemoveInterruptEvents()
    {
        foreach (GameObject interrupt in interrupts)
        {
            WhenController wController = interrupt.transform.GetComponentInChildren<WhenController>();
            wController.RemoveInterruptEvent();
        }
    }

    public void HandleInterrupt(GameObject go, BlockID interruptSource)
    {
        Debug.Log("HandleInterrupt called");
        GameManager.Instance.StopAllAudio();
        // In mission mode all interrupt events are removed, so only the first interrupt of a run
        // is handled.
        if (GameManager.Instance.isMissionMode)
        {
            RemoveInterruptEvents();
        }
        // Any row still running is stopped before the row that owns the interrupting block starts.
        if(rowController != null)
        {
            rowController.Stop();
        }
        // The interrupt row is found from the block that raised it, by searching upward for a
        // RowController.
        rowController = go.transform.GetComponentInParent<RowController>();
        rowController.Execute();
        this.state = ProgramState.WaitForInterruptToComplete;
        // Recorded by source block ID; it is reported to the MissionValidator at the end of the
        // run.
        interruptsUsed[interruptSource] = true;
    }

    private void ProgramCompleted()
    {
        // The button that started the run is reset, chosen by the previewMode flag that
        // ExecuteProgram set.
        if (previewMode)
        {
            sceneController.ResetPreviewButton();
        }
        else
        {
            sceneController.ResetSendToToyButton();
        }
        EnableDragging(true);
        RemoveInterruptEvents();
        previewMode = false;
        KnobSfxManager.Instance.EnableSFX();
        rowController = null;

        if (GameManager.Instance.isMissionMode)
        {
            // Validation uses the rows, interrupts and interruptsUsed gathered during this run,
            // before MissionComplete is signalled.
            mValidator = new MissionValidator(GameManager.Instance.GetCurrentMission());
            mValidator.ValidateProgram(GameManager.Instance.GetCurrentMission(), rows, interrupts, interruptsUsed);
            missionsController.MissionComplete();
        }
    }


    /////////////////////////////////////////////////////////////
    // Program data retrieval functions

    void GetProgramRows()
    {
        // positions starts with a zero entry, and each "Row" child then adds its cumulative
        // height. For example, rows 100 and 120 high give (0,0), (0,100) and (0,220). A row's
        // first child decides its kind: "WhenBlock" makes it an interrupt, "BlockIndicator" is
        // skipped, and anything else is an executable row.
        rows.Clear();
        interrupts.Clear();
        positions.Clear();
        float height = 0;
        positions.Add(Vector2.zero);

        Debug.Log("content.transform.childCount : " + content.transform.childCount);
        foreach (Transform child in content.transform)
        {

            Debug.Log("child.name = " + child.name);
            if (child.name == "Row")
            {
                height += child.GetComponent<RectTransform>().rect.height;
                positions.Add(new Vector2(0, height));

                Transform group = child.GetChild(0);
                if (group.name == "WhenBlock")
                {
                    interrupts.Add(child.gameObject);
                    // The interrupt is stored with its cumulative offset, which overwrites the
                    // zero placeholder that AddUIInterrupt put there during loading.
                    interruptPositions[group.GetComponent<BlockController>().blockID] = new Vector2(0, height);
                }
                else if (group.name != "BlockIndicator")
                {
                    rows.Add(child.gameObject);
                }
            }
        }
    }

    /////////////////////////////////////////////////////////////

    public void ClearUIInterrupts()
    {
        // These four helpers keep interruptPositions as the record of which When blocks are in the
        // workspace; HideInterruptBreak and the end-of-rows check read its count.
        this.interruptPositions.Clear();
    }

    public bool UIInterruptExists(BlockID blockID)
    {
        return this.interruptPositions.ContainsKey(blockID);
    }

    public void RemoveUIInterrupt(BlockID blockID)
    {
        this.interruptPositions.Remove(blockID);
    }

    public void AddUIInterrupt(BlockID blockID)
    {
        // Dictionary.Add throws ArgumentException when the ID is already present, so each When
        // block ID can appear only once in the workspace.
        this.interruptPositions.Add(blockID, Vector2.zero);
    }

    private void EnableDragging(bool enabled)
    {
        // GetComponentsInChildren without includeInactive skips inactive objects, so those keep
        // their previous enabled or interactable state.
        DragRow[] dragComponents = GetComponentsInChildren<DragRow>();
        foreach (DragRow comp in dragComponents)
        {
            comp.enabled = enabled;
        }

        RowUI[] rowComponents = GetComponentsInChildren<RowUI>();
        foreach (RowUI comp in rowComponents)
        {
            comp.enabled = enabled;
        }

        LongPressEventTrigger[] eventsComponents = GetComponentsInChildren<LongPressEventTrigger>();
        foreach (LongPressEventTrigger comp in eventsComponents)
        {
            comp.enabled = enabled;
        }

        Button[] buttonComponents = GetComponentsInChildren<Button>();
        foreach (Button comp in buttonComponents)
        {
            comp.interactable = enabled;
        }

        
    }

    public void HandleScrollRectDrag()
    {
        // Called when the user drags the scroll view; it takes effect when the current row
        // finishes.
        autoScrollProgramEnabled = false;
    }

    public void ScrollToNewBlock(GameObject go)
    {
        // The visible workspace is the scroll rect's world rectangle with 175 units cut from the
        // bottom (corner 0 is bottom-left, corner 2 is top-right). The content only scrolls when
        // the block lies entirely outside that area.
        Vector3[] workspaceCorners = new Vector3[4];
        scrollRect.gameObject.GetComponent<RectTransform>().GetWorldCorners(workspaceCorners);
        Vector3[] itemCorners = new Vector3[4];
        go.GetComponent<RectTransform>().GetWorldCorners(itemCorners);

        Rect workspaceRect = new Rect(workspaceCorners[0].x, workspaceCorners[0].y + 175, workspaceCorners[2].x - workspaceCorners[0].x, workspaceCorners[2].y - workspaceCorners[0].y-175);
        Rect itemRect = new Rect(itemCorners[0].x, itemCorners[0].y, itemCorners[2].x - itemCorners[0].x, itemCorners[2].y - itemCorners[0].y);

        Debug.Log("Overlaps = " + workspaceRect.Overlaps(itemRect));
        Debug.Log("workspaceRect = " + workspaceRect);

        if (workspaceRect.Overlaps(itemRect) == false)
        {
            Vector3 itemAnchorPositionInScroll = scrollRect.transform.InverseTransformPoint(go.transform.position);
            Debug.Log("itemAnchorPositionInScroll : " + itemAnchorPositionInScroll);
            // The target is the point (0,-300) in this object's local space, expressed in
            // scroll-rect space. It keeps the block's own x, so only the vertical offset moves the
            // content.
            Vector3 targetAnchorPositionInScroll = scrollRect.transform.InverseTransformPoint(transform.TransformPoint(new Vector2(0, -300)));
            targetAnchorPositionInScroll.x = itemAnchorPositionInScroll.x;
            Debug.Log("targetAnchorPositionInScroll : " + targetAnchorPositionInScroll);

            Vector3 currentAnchorPositionRelativeToTarget = targetAnchorPositionInScroll - itemAnchorPositionInScroll;
            currentAnchorPositionRelativeToTarget.z = 0;

            // The offset is added to the content's world position and converted into its parent's
            // space, which gives the anchoredPosition the coroutine eases toward.
            Vector3 targetContentPosition = content.parent.InverseTransformPoint(content.position + currentAnchorPositionRelativeToTarget);
            this.targetPosition = targetContentPosition;
            Debug.Log("targetPosition : " + targetPosition);

            StartCoroutine("ScrollTo");
        }
    }

    /// <summary>
    /// Each step moves a fraction of the remaining distance (deltaTime × 10), waits 0.01 s, and
    /// stops within 0.1 units by snapping to the target. It also resets the shared timer.
    /// </summary>
    IEnumerator ScrollTo()
    {
        timer = 0;
        while (Vector2.Distance(content.anchoredPosition, targetPosition) > 0.1f)
        {
            timer += Time.deltaTime;
            content.anchoredPosition = Vector2.Lerp(content.anchoredPosition, targetPosition, Time.deltaTime * 10);
            yield return new WaitForSeconds(0.01f);
        }
        content.anchoredPosition = targetPosition;
    }

    /////////////////////////////////////////////////////////////

    // Update is called once per frame
    void Update()
    {
        // Nothing in this state machine moves while isPaused is true.
        if (isPaused)
        {
            return;
        }

        switch (state)
        {
            case ProgramState.Idle:
                break;
            case ProgramState.CenterHeadPosition:
                if (BLEManager.Instance.GetHeadPosition() == BLECodes.HeadPositions.CENTER)
                {
                    this.state = ProgramState.Init;
                }
                break;
            case ProgramState.Init:
                // Rows are gathered at run time, so edits made after ExecuteProgram but before
                // this frame are included.
                GetProgramRows();
                EnableDragging(false);
                autoScrollProgramEnabled = true;
                AddInterruptEvents();
                this.programRowIndex = 0;
                // An empty row list with interrupts present goes straight to waiting, and an empty
                // program ends on the next frame.
                if (rows.Count > 0)
                {
                    timer = 0;
                    state = ProgramState.ScrollToNextRowBlocks;
                }
                else if (interrupts.Count > 0)
                {
                    timer = 0;
                    state = ProgramState.WaitForInterrupt;
                }
                else
                {
                    this.state = ProgramState.End;
                }
                Debug.Log("ProgramController - Init");
                break;
            case ProgramState.ScrollToNextRowBlocks:
                // The lerp factor is the accumulated timer, so the content reaches the target
                // exactly once the timer passes 1. The timer is not reset after the row pause, so
                // later scrolls begin with a factor above 0.5.
                if (Vector2.Distance(content.anchoredPosition, positions[programRowIndex]) > 0.1f)
                {
                    timer += Time.deltaTime;
                    content.anchoredPosition = Vector2.Lerp(content.anchoredPosition, positions[programRowIndex], timer);
                }
                else
                {
                    content.anchoredPosition = positions[programRowIndex];
                    this.state = ProgramState.RunNextRowBlocks;
                }
                break;
            case ProgramState.RunNextRowBlocks:
                rowController = rows[programRowIndex].GetComponent<RowController>();
                rowController.Execute();
                this.timer = 0;
                this.state = ProgramState.WaitForRowToComplete;
                Debug.Log("ProgramController - RunNextRowBlocks");
                break;
            case ProgramState.WaitForRowToComplete:
                // After a row reports completion, a 0.5 s pause passes before the next row; the
                // timer was zeroed when the row started.
                if (rowController.RowCompleted())
                {
                    timer += Time.deltaTime;
                    if (timer > 0.5)
                    {
                        programRowIndex++;
                        if (programRowIndex == rows.Count)
                        {
                            // The choice between waiting for interrupts and ending uses
                            // interruptPositions, the UI record of When blocks, rather than the
                            // interrupts list.
                            if (interruptPositions.Count > 0)
                            {
                                state = ProgramState.WaitForInterruptInit;
                            }
                            else
                            {
                                state = ProgramState.End;
                            }
                        }
                        else if (autoScrollProgramEnabled)
                        {
                            state = ProgramState.ScrollToNextRowBlocks;
                        }
                        else
                        {
                            state = ProgramState.RunNextRowBlocks;
                        }
                    }
                }
                break;
            case ProgramState.RunInterruptBlocks:
                Debug.Log("ProgramController - RunInterruptBlocks");
                break;
            // Outside mission mode, a finished interrupt goes back to waiting, which restarts the
            // two-minute window; in mission mode it ends the run.
            case ProgramState.WaitForInterruptToComplete:
                if (rowController.RowCompleted())
                {
                    if (GameManager.Instance.isMissionMode)
                    {
                        state = ProgramState.End;
                    }
                    else
                    {
                        state = ProgramState.WaitForInterruptInit;
                    }
                }
                break;
            case ProgramState.WaitForInterruptInit:
                timer = 0;
                state = ProgramState.WaitForInterrupt;
                break;
            case ProgramState.WaitForInterrupt:
                timer += Time.deltaTime;
                // HandleInterrupt moves the machine out of this state when an interrupt fires;
                // otherwise the run ends after 120 seconds.
                if(timer > 120) // 2 minutes
                {
                    state = ProgramState.End;
                }
                break;
            case ProgramState.End:
                Debug.Log("ProgramController - End");
                this.ProgramCompleted();
                this.state = ProgramState.Idle;
                break;
        }
    }

    public void HideInterruptBreak()
    {
        Debug.Log("interruptPositions.Count = " + interruptPositions.Count);
        // The break stays visible while any When block is recorded.
        if (interruptPositions.Count == 0 )
        {
            interruptBreak.SetActive(false);
        }
    }

    /////////////////////////////////////////////////////////////
    // Save Workspace program
    public void OnSaveButtonPressed()
    {
        // The analytics event is sent before the empty check, so pressing Save on an empty
        // workspace ("NR;IB") is still tagged but saves nothing.
        Analytics.Instance.TagEvent(AnalyticsEvent.save_selected);
        if (this.ToString() == "NR;IB")
        {
            return;
        }
        GameManager.Instance.PlayButtonSfx();

        // if the workspace is a loaded program, then overwrite it
        // otherwise, find an empty slot and save it there
        if (currentProgram != null)
        {
            overwriteSavedProgramPopup.SetActive(true);
        }
        else
        {
            // look for empty slots
            // detect empty slots by looking to see if they contain an empty program
            int i = 0;
            for (; i < Constants.NUM_SAVED_PROGRAMS; i++)
            {
                string program = GameManager.Instance.savedPrograms[i];
                // Stored programs have one leading character before the program string, so the
                // first slot whose remainder is the empty "NR;IB" layout is the one filled.
                if (program.Substring(1) == "NR;IB")
                    break;
            }

            if (i < Constants.NUM_SAVED_PROGRAMS)
            {
                savedProgramContent.programs[i].SaveProgram(this.ToString());
                // Remembering the slot makes the next Save take the overwrite path.
                currentProgram = savedProgramContent.programs[i].gameObject;
            }
            else
            {
                noMoreSpacePopup.SetActive(true);
            }
        }
    }

    public void OnNoMoreSpaceButtonOkPressed()
    {
        GameManager.Instance.PlayButtonSfx();
        noMoreSpacePopup.SetActive(false);
    }

    public void OnOverwriteSavedProgramOkButtonPressed()
    {
        GameManager.Instance.PlayButtonSfx();
        // Requires currentProgram to hold a SavedProgramMenuItem, as it does when the popup was
        // opened by OnSaveButtonPressed.
        currentProgram.GetComponent<SavedProgramMenuItem>().SaveProgram(this.ToString());
        overwriteSavedProgramPopup.SetActive(false);
    }

    public void OnOverwriteSavedProgramCancelButtonPressed()
    {
        GameManager.Instance.PlayButtonSfx();
        overwriteSavedProgramPopup.SetActive(false);
    }

    public void OnTrashButtonPressed()
    {
        GameManager.Instance.PlayPopupSfx();
        clearWorkspacePopup.SetActive(true);
    }

    void ClearWorkspace()
    {
        List<GameObject> toRemove = new List<GameObject>();
        // Only children named "Row" are removed, so the InterruptBreak and the NewRow placeholder
        // stay.
        for (int i = 0; i < content.childCount; i++)
        {
            GameObject child = content.GetChild(i).gameObject;
            if (child.name == "Row")
            {
                toRemove.Add(child);
            }
        }

        // need to remove this way. if DestroyImmediate used inside the previous iteration over the childCount, it skips every 2 item.
        foreach (GameObject row in toRemove)
        {
            DestroyImmediate(row);
        }

        HideClearWorkspacePopup();
        // Clearing the interrupt record before HideInterruptBreak guarantees the break is hidden.
        ClearUIInterrupts();
        HideInterruptBreak();
    }

    public void OnClearWorkspaceOkButtonPressed()
    {
        if (!GameManager.Instance.isMissionMode)
        {
            Analytics.Instance.TagEvent(AnalyticsEvent.clear_selected);
        }
        GameManager.Instance.PlayButtonSfx();
        ClearWorkspace();
        // Clearing currentProgram means the next Save looks for an empty slot, unless a pending
        // program is loaded below.
        this.currentProgram = null;
        if (newProgram != null)
        {
            // newProgram was set by LoadSavedProgram; its sibling index among the menu items
            // selects the slot, and its leading character is dropped before loading.
            string program = GameManager.Instance.savedPrograms[newProgram.transform.GetSiblingIndex()].Substring(1);
            LoadProgram(program);
        }
    }

    public void OnClearWorkspaceCancelButtonPressed()
    {
        GameManager.Instance.PlayButtonSfx();
        HideClearWorkspacePopup();
        // Dropping the pending program cancels the load as well as the clear.
        this.newProgram = null;
    }

    public void HideClearWorkspacePopup()
    {
        clearWorkspacePopup.SetActive(false);
    }

    public void ShowBlockIndicators(int[] blockTypes, GameObject draggedObject)
    {
        // The NewRow placeholder is created from the prefab the first time it is needed.
        if (newRow == null)
        {
            Debug.Log("***************Creating a new row");
            newRow = (GameObject)Instantiate(Resources.Load("Programming/NewRow"));
            newRow.name = "NewRow";
            newRow.transform.SetParent(content, false);
            newRow.transform.SetSiblingIndex(interruptBreak.transform.GetSiblingIndex());
        }

        newRow.transform.SetParent(interruptBreak.transform.parent, false);
        // Rows dragged with the "When" tag get the placeholder after the InterruptBreak, in the
        // interrupt section; any other row gets it just before the break.
        if (draggedObject.tag == "When")
        {
            newRow.transform.SetSiblingIndex(interruptBreak.transform.GetSiblingIndex() + 1);
        }
        else
        {
            newRow.transform.SetSiblingIndex(interruptBreak.transform.GetSiblingIndex());
        }

        this.numBlockIndicators = 0;
        // This collects active transforms at any depth, so rows nested inside group rows are
        // checked too. Every match on "Row" (Row, NewRow and the like) must carry a RowUI.
        Transform[] children = content.transform.GetComponentsInChildren<Transform>(false);
        foreach (Transform child in children)
        {
            if (child.name.Contains("Row"))
            {
                if (child.GetComponent<RowUI>().ShowBlockIndicator(blockTypes))
                {
                    this.numBlockIndicators++;
                }
            }
        }
    }

    public void HideBlockIndicators()
    {
        Transform[] children = content.transform.GetComponentsInChildren<Transform>(false);
        foreach (Transform child in children)
        {
            if (child.name.Contains("Row"))
            {
                child.GetComponent<RowUI>().HideBlockIndicator();
            }
        }
    }

    /////////////////////////////////////////////////////////////
    // Preview blocks

    private void InitPreviewSoundsData()
    {
        // Each expression entry holds ten clip names, except ExpMusic and ExpDance, which hold
        // eight.
        previewExpSounds[BlockID.ExpLaughing] = new string[] { "P056_BabbleBack_070", "P040_BabbleBack_007", "P070_BabbleBack_107", "P080_BabbleBack_089", "P104_BabbleBack_011b", "P106_BabbleBack_033", "P110_BabbleBack_084", "P119_BabbleBack_021b", "P120_BabbleBack_024a", "P023_BabbleBack_073" };
        previewExpSounds[BlockID.ExpHappy] = new string[] { "P058_BabbleBack_015b", "P024_BabbleBack_001", "P028_BabbleBack_027c", "P035_BabbleBack_046", "P039_BabbleBack_086", "P059_BabbleBack_015d", "P061_BabbleBack_048", "P121_BabbleBack_027a", "P149_WakeUp2", "P010_BabbleBack_029b" };
        previewExpSounds[BlockID.ExpSad] = new string[] { "P014_BabbleBack_093", "P007_BabbleBack_024c", "P019_BabbleBack_10b", "P013_BabbleBack_045", "P078_BabbleBack_087", "P079_BabbleBack_088", "P082_BabbleBack_091", "P125_BabbleBack_030c", "P130_BabbleBack_053", "P001_BabbleBack_009b" };
        previewExpSounds[BlockID.ExpSurprise] = new string[] { "P005_BabbleBack_023", "P033_BabbleBack_037", "P036_BabbleBack_047", "P046_BabbleBack_031c", "P099_BabbleBack_103", "P100_BabbleBack_104", "P101_BabbleBack_105", "P129_BabbleBack_050", "P141_GuardMode", "P003_BabbleBack_057" };
        previewExpSounds[BlockID.ExpFearful] = new string[] { "P091_BabbleBack_034a", "P066_BabbleBack_015a", "P067_BabbleBack_015c", "P068_BabbleBack_062", "P094_BabbleBack_098", "P095_BabbleBack_099", "P096_BabbleBack_100", "P102_Droid_Startled03", "P103_Droid_Startled04", "P043_BabbleBack_020a" };
        previewExpSounds[BlockID.ExpAffection] = new string[] { "P159_SFX_Whistle04", "P018_BabbleBack_097", "P052_BabbleBack_028b", "P073_BabbleBack_110", "P113_BabbleBack_016a", "P116_BabbleBack_017", "P118_BabbleBack_021a", "P122_BabbleBack_027b", "P158_SFX_Whistle03", "P012_BabbleBack_052" };
        previewExpSounds[BlockID.ExpRandom] = new string[] { "P128_BabbleBack_036", "P008_BabbleBack_043", "P022_BabbleBack_060", "P030_BabbleBack_030a", "P004_BabbleBack_009a", "P006_BabbleBack_024b", "P032_BabbleBack_031a", "P077_BabbleBack_013b", "P026_BabbleBack_008b", "P042_BabbleBack_019" };
        previewExpSounds[BlockID.ExpMusic] = new string[] { "P169_Cantina_Part2", "P169_Droid_Cantina_1REV", "P169_Cantina_Part2", "P169_Droid_Cantina_1REV", "P169_Cantina_Part2", "P169_Droid_Cantina_1REV", "P169_Cantina_Part2", "P169_Droid_Cantina_1REV" };
        previewExpSounds[BlockID.ExpDance] = new string[] { "P169_Cantina_Part2", "P169_Droid_Cantina_1REV", "P169_Cantina_Part2", "P169_Droid_Cantina_1REV", "P169_Cantina_Part2", "P169_Droid_Cantina_1REV", "P169_Cantina_Part2", "P169_Droid_Cantina_1REV" };
      
        previewUnlockSounds[BlockID.UnlockAlarm] = "P171_Unlock_Alarm";
        previewUnlockSounds[BlockID.UnlockScanner] = "P172_Unlock_Scan";
        previewUnlockSounds[BlockID.UnlockDataProbe] = "P173_Unlock_Interface";
        previewUnlockSounds[BlockID.UnlockCelebratoryDance] = "P174_Unlock_Celebrate";
        previewUnlockSounds[BlockID.UnlockSystemOverload] = "P177_Unlock_Berserk";
        previewUnlockSounds[BlockID.UnlockEscape] = "P176_Unlock_Runaway";
        previewUnlockSounds[BlockID.UnlockProcessorMeltdown] = "P175_Unlock_Overload";

        previewUnlockCharSounds[BlockID.UnlockCharBB8] = "BB8_beeping";
        previewUnlockCharSounds[BlockID.UnlockCharC3PO] = "C-3PO_R2D2";
        previewUnlockCharSounds[BlockID.UnlockCharChewbacca] = "Chewie_roar";
        previewUnlockCharSounds[BlockID.UnlockCharDarthVader] = "Vader_breath";
        previewUnlockCharSounds[BlockID.UnlockCharFinn] = "Finn_Blaster1";
        previewUnlockCharSounds[BlockID.UnlockCharHanSolo] = "HanSolo_mfalcon2";
        previewUnlockCharSounds[BlockID.UnlockCharKylo] = "KyloRen3";
        previewUnlockCharSounds[BlockID.UnlockCharJawa] = "JawaVox_ssa1";
        previewUnlockCharSounds[BlockID.UnlockCharLuke] = "LukeSky_xwing";
        previewUnlockCharSounds[BlockID.UnlockCharObiWan] = "Rey_lightsaber";
        previewUnlockCharSounds[BlockID.UnlockCharPrincessLeia] = "Leia_Artoo";
        previewUnlockCharSounds[BlockID.UnlockCharRey] = "Rey_lightsaber";
    }

    public void PlayExpSound(BlockID blockID, int repeat)
    {
        Debug.Log("repeat : " + repeat);
        // repeat is one-based: a repeat of 1 plays element 0. A value of 0, or one above the array
        // length (10, or 8 for music and dance), throws IndexOutOfRangeException.
        string soundFile = previewExpSounds[blockID][repeat - 1];
        AudioClip audio = Resources.Load("Audio/ToySounds/" + soundFile, typeof(AudioClip)) as AudioClip;
        previewSoundPlayer.clip = audio;
        previewSoundPlayer.Play();
        Debug.Log("Play soundFile : " + soundFile);
    }

    public void PlayUnlockSound(BlockID blockID)
    {
        // Block IDs that are not in the dictionary throw KeyNotFoundException. Unlock sounds load
        // from Audio/ToySounds, and character sounds load from Audio/UnlockChars.
        string soundFile = previewUnlockSounds[blockID];
        AudioClip audio = Resources.Load("Audio/ToySounds/" + soundFile, typeof(AudioClip)) as AudioClip;
        previewSoundPlayer.clip = audio;
        previewSoundPlayer.Play();
        Debug.Log("Play soundFile : " + soundFile);
    }

    public void PlayUnlockCharSound(BlockID blockID)
    {
        string soundFile = previewUnlockCharSounds[blockID];
        AudioClip audio = Resources.Load("Audio/UnlockChars/" + soundFile, typeof(AudioClip)) as AudioClip;
        previewSoundPlayer.clip = audio;
        previewSoundPlayer.Play();
        Debug.Log("Play soundFile : " + soundFile);
    }


    public void PlayMovementSound(BlockID blockID)
    {
        // Rotations use the head-turn clip and shuffles use the shuffle clip; every other block ID
        // falls back to movementSfx.
        switch (blockID)
        {
            case BlockID.RotateRight:
            case BlockID.RotateLeft:
            {
                previewMovementPlayer.clip = headTurnSfx;
            }
            break;

            case BlockID.ShuffleForward:
            case BlockID.ShuffleBackward:
            case BlockID.ShuffleInPlace:
            {
                previewMovementPlayer.clip = shuffleSfx;
            }
            break;

            default:
            {
                previewMovementPlayer.clip = movementSfx;
            }
            break;
        }
        previewMovementPlayer.Play();
    }

    private void InitColSpanPerBlockType()
    {
        // All nine slots of blockTypeSpan are set here, each to 1 or 3.
        this.blockTypeSpan[(int)BlockType.Movement] = 1;
        this.blockTypeSpan[(int)BlockType.Delay] = 3;
        this.blockTypeSpan[(int)BlockType.Loop] = 1;
        this.blockTypeSpan[(int)BlockType.Sound] = 1;
        this.blockTypeSpan[(int)BlockType.Dance] = 3;
        this.blockTypeSpan[(int)BlockType.Light] = 1;
        this.blockTypeSpan[(int)BlockType.When] = 1;
        this.blockTypeSpan[(int)BlockType.Unlockable] = 3;
        this.blockTypeSpan[(int)BlockType.UnlockableChar] = 3;
    }

    /////////////////////////////////////////////////////////////
    // Save Programs
    public override string ToString()
    {
        // Child names are joined with ';' in sibling order: "IB" for the break, "NR" for the
        // placeholder, and the RowController text for rows. For example, a row followed by the
        // placeholder and the break gives "<row>;NR;IB", and an empty workspace gives "NR;IB".
        string programString = string.Empty;

        for (int i = 0; i < content.childCount; i++)
        {
            if (i > 0)
            {
                programString += ";";
            }

            Transform child = content.GetChild(i);
            switch (child.name)
            {
                case "InterruptBreak":
                    programString += "IB";
                    break;
                case "NewRow":
                    programString += "NR";
                    break;
                default:
                    programString += child.GetComponent<RowController>().ToString();
                    break;
            }
        }

        return programString;
    }

    public string GetHintString()
    {
        string program = "new string[]{\"";
        // Removing ";NR;IB" and quoting each token turns "[a];[b];NR;IB" into new
        // string[]{"[a]","[b]"}.
        program += ToString().Replace(";NR;IB", string.Empty).Replace(";", "\",\"");
        program += "\"}";
        return program;
    }

    public int NumOfRows()
    {
        string[] rows = this.ToString().Split(';');
        // The two subtracted tokens are IB and NR. For example, "[a];[b];NR;IB" splits into 4
        // tokens and gives 2.
        return rows.Length - 2;
    }

    public void DeleteSavedProgram(GameObject program)
    {
        SavedProgramMenuItem menuItem = program.GetComponent<SavedProgramMenuItem>();
        menuItem.DeleteProgram();
    }

    /////////////////////////////////////////////////////////////
    // Load Programs
    public void SaveWorkspaceProgram()
    {
        // The stored string is what LoadLastProgram restores on the next Start outside mission
        // mode.
        GameManager.Instance.SetLastProgram(this.ToString());
        Debug.Log(GameManager.Instance.lastProgram);
    }

    public void LoadLastProgram()
    {
        // load last saved program if any
        if (GameManager.Instance.lastProgram != string.Empty)
        {
            LoadProgram(GameManager.Instance.lastProgram);
        }
    }

    public void LoadSavedProgram(GameObject savedProgram)
    {
        GameManager.Instance.PlayClip(putDownSfx);
        newProgram = savedProgram;
        // Logging children 0 and 1 requires at least two children in the content.
        Debug.Log(content.GetChild(0).name + " : " + content.GetChild(1).name);
        Debug.Log(content.childCount);
        if (content.childCount != 2) // Since there is always one InterruptBreak
        {
            clearWorkspacePopup.SetActive(true);
        }
        else
        {
            // Only the break and the placeholder are present, so the saved program loads
            // immediately without the clear prompt.
            string program = GameManager.Instance.savedPrograms[newProgram.transform.GetSiblingIndex()].Substring(1);
            LoadProgram(program);
        }
    }


    public void LoadProgram(string program)
    {
        // When called without a pending newProgram, as LoadLastProgram does, currentProgram
        // becomes null, so a later Save looks for an empty slot.
        this.currentProgram = newProgram;
        this.newProgram = null;

        ClearWorkspace();
        string[] rows = program.Split(';');
        // After ClearWorkspace only the break and the placeholder remain, so putting each token's
        // object at sibling index i rebuilds the saved order.
        for (var i = 0; i < rows.Length; i++)
        {
            string row = rows[i];
            switch (row)
            {
                case "IB":
                    interruptBreak.transform.SetSiblingIndex(i);
                    break;

                case "NR":
                    newRow.transform.SetSiblingIndex(i);
                    break;
                default:
                    // The first and last characters (the row brackets) are removed before the row
                    // text is read.
                    row = row.Substring(1, row.Length - 2);
                    if (row.StartsWith("Loop") || row.StartsWith("When"))
                    {
                        string[] rowData = row.Split(new char[] { ',' });
                        // For Loop and When rows, the first comma-separated field is the group's
                        // action block, as "ID" or "ID:digit". Each later field is a bracketed
                        // inner row whose blocks are loaded in turn.
                        GameObject newGroupRow = LoadNewRow("NewGroupRow", content.gameObject, i);
                        // set the tag of the new group row
                        newGroupRow.tag = row.Substring(0, 4);
                        GameObject action = LoadBlock(rowData[0], 0);
                        action.transform.SetParent(newGroupRow.transform, false);
                        action.transform.SetSiblingIndex(0);
                        for (int j = 1; j < rowData.Length; j++)
                        {
                            row = rowData[j];
                            GameObject r = LoadNewRow("Row", newGroupRow, j);
                            r.transform.SetParent(newGroupRow.transform);
                            r.transform.SetSiblingIndex(j);
                            LoadRowBlocks(row.Substring(1, row.Length - 2), r);
                        }
                        newGroupRow.GetComponent<RowUI>().UpdateBlockTypes();
                    }
                    else
                    {

                        GameObject r = LoadNewRow("Row", content.gameObject, i);
                        LoadRowBlocks(row, r);
                    }
                    break;
            }
        }

        // Forces layout now so the new rows have their sizes within the same frame.
        Canvas.ForceUpdateCanvases();
    }

    public GameObject LoadNewRow(string type, GameObject parent, int siblingIndex)
    {
        GameObject newRow = (GameObject)Instantiate(Resources.Load("Programming/" + type));
        // Every loaded row is named "Row" whatever its prefab, because ToString, ClearWorkspace
        // and GetProgramRows identify rows by that name.
        newRow.name = "Row";
        newRow.transform.SetParent(parent.transform, false);
        newRow.transform.SetSiblingIndex(siblingIndex);
        return newRow;
    }

    public void LoadRowBlocks(string rowData, GameObject parent)
    {
        char[] separator = new char[] { '~' };
        // Blocks inside a row are separated by '~'. Each block is written as "BlockID" or
        // "BlockID:digit"; an empty row ("[]") has none.
        string[] blocks = rowData.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
        for (var j = 0; j < blocks.Length; j++)
        {
            string blockInfo = blocks[j];
            GameObject block = LoadBlock(blockInfo, j);
            // SetParent keeps world transform here, so the scale is reset to 1 afterwards to
            // cancel any change from the parent.
            block.transform.SetParent(parent.transform);
            block.transform.localScale = new Vector3(1, 1, 1);
            block.transform.SetSiblingIndex(j);
        }
        // The parent must carry a RowUI, which refreshes its visuals and block types from the new
        // blocks.
        RowUI rowUI = parent.transform.GetComponent<RowUI>();
        rowUI.UpdateBackgroundImages();
        rowUI.UpdateBlockTypes();
    }

    public GameObject LoadBlock(string blockInfo, int siblingIndex)
    {
        string[] data = blockInfo.Split(':');
        // Enum.Parse throws ArgumentException when the text is not a BlockID name.
        BlockID blockID = (BlockID)System.Enum.Parse(typeof(BlockID), data[0]);
        Block block = GameManager.Instance.GetBlockInfo(blockID);
        // The prefab name comes from the block type, so a When block loads "WhenBlock", the name
        // GetProgramRows looks for.
        string prefabName = block.type.ToString() + "Block";
        GameObject blockItem = (GameObject)Instantiate(Resources.Load("Programming/" + prefabName));
        blockItem.name = prefabName;
        BlockController blockController = blockItem.transform.GetComponent<BlockController>();
        blockController.SetBlockID(blockID);
        if (data.Length > 1)
        {
            blockController.SetDigit(data[1]);
        }
        Sprite actionSprite = Resources.Load<Sprite>("CodeBlocks/" + block.iconImageName);
        blockController.SetActionImage(actionSprite);

        if (block.type == BlockType.When)
        {
            // Loading any When block shows the interrupt break and records the block in
            // interruptPositions.
            interruptBreak.SetActive(true);
            AddUIInterrupt(blockID);
        }

        return blockItem;
    }
}
