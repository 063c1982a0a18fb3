/*
 * Drives one placed block in the program. Awake caches the block's images and digit text, finds
 * the ProgramController under Canvas/Program, and wires the optional digit button to open the
 * digit popup. SetBlockID must run before DetachFromParent, because the drag mask is indexed by
 * the cached blockType. RunBlock only records a mode-specific Init state. BlockCompleted reports
 * true once ToyBlockCompleted, called directly or through StopBlock, sets End.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class BlockController : MonoBehaviour {

    /// <summary>
    /// The field starts at Idle as the first value. In this class RunBlock sets ToyInit or
    /// PreviewInit, and ToyBlockCompleted sets End.
    /// </summary>
    public enum BlockState {			// initial state
        Idle,					// basically no block in ID
        ToyInit,
        ToyRun,
        ToyStop,
        PreviewInit,
        PreviewRun,
        PreviewStop,
        End						// block completed in either toy or preview mode
    }

    public BlockID blockID;
    public BlockType blockType;
    public int repeat;			// default is 1 for Loop blocks

    /// <summary>
    /// Handed to DragRow.DetachBlock, so it should be assigned before DetachFromParent runs.
    /// </summary>
    public PointerEventData eventData;

    protected ProgramController programController;

    protected Image bgImage;
    protected Image actionImage;
    protected Text digit;

    protected BlockState state;

    protected int repeatCount;				// capped by amount block can handle
    protected bool isPaused;
    protected float timer;

    protected SequenceManagerBLE sequenceManager;

    private void Awake() {
        bgImage = transform.GetComponent<Image>();
        actionImage = transform.Find("ActionImage").GetComponent<Image>();
        // Takes the first Text found on this object or its children, so child order decides which
        // label shows the digit.
        digit = GetComponentInChildren<Text>();

        // This is a fixed scene path: if nothing sits there, Find returns null and Awake throws.
        programController = GameObject.Find("Canvas/Program").transform.GetComponent<ProgramController>();

        Transform digitTransform = transform.Find("DigitButton");

        if (digitTransform) {
            Button button = digitTransform.GetComponent<Button>();
            // The lambda reads blockID at click time, so a later SetBlockID still opens the popup
            // for the right block.
            button.onClick.AddListener(() => programController.digitButtonsPanel.GetComponent<DigitButtonsPanel>().ShowDigitsSelectionPopup(blockID));
        }

        sequenceManager = new SequenceManagerBLE();

    }

    #region public

    public void OnDigitButtonPressed() {
        programController.digitButtonsPanel.GetComponent<DigitButtonsPanel>().ShowDigitsSelectionPopup(blockID);
    }

    public void OnDigitSelected(Text newDigit) {
        transform.FindChild("Digits").gameObject.SetActive(false);
        SetDigit(newDigit.text);
    }

    public void SetBlockID(BlockID blockID) {
        this.blockID = blockID;

        Block blockInfo = GameManager.Instance.GetBlockInfo(blockID);
        blockType = blockInfo.type;
    }

    public void SetDigit(string text) {
        digit.text = text;
        // int.Parse throws on non-numeric text, and by then the label has already changed.
        repeat = int.Parse(text);
    }

    public void SetActionImage(Sprite sprite) {
        actionImage.sprite = sprite;
        actionImage.SetNativeSize();
    }

    public void SetBackgroundImage(Sprite sprite) {
        bgImage.sprite = sprite;
        bgImage.SetNativeSize();
    }

    // clean toy block state vars once events are completed
    public void ToyBlockCompleted() {
        // Removing a handler that is not attached does nothing, so StopBlock can reuse this even
        // when nothing was attached.
        sequenceManager.OnSequencesAndPlaylistsEnded -= ToyBlockCompleted;
        state = BlockState.End;
        Debug.Log(blockID + " - toy block completed");
    }

    public bool BlockCompleted() {
        return state == BlockState.End;
    }

    public void RunBlock() {
        Debug.Log("BlockController - RunBlock");
        // Chooses preview or toy from the ProgramController flag. BlockCompleted stays false until
        // End is set.
        state = programController.previewMode ? BlockState.PreviewInit : BlockState.ToyInit;
    }

    public virtual void StopBlock() {
        ToyBlockCompleted();
    }

    public void DetachFromParent() {
        DragRow dragRow = transform.parent.GetComponent<DragRow>();
        // Builds a fresh nine-slot one-hot mask with 1 at the block's type; for example, a Delay
        // block sets index 1. Only the first nine BlockType values fit.
        dragRow.draggedBlockTypes = new int[9];
        dragRow.draggedBlockTypes[(int)blockType] = 1;
        dragRow.DetachBlock(gameObject, eventData);
        Debug.Log("DetachFromParent - " + gameObject.name);
    }

    public override string ToString() {
        // For example, a repeat of 3 gives the BlockID name followed by ":3".
        return blockID.ToString() + ":" + repeat;
    }

    #endregion
}
