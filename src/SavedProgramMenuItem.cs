/*
 * Drives one slot in the saved-programs menu: it shows the slot's icon, greys the slot out and
 * turns off dragging when it is disabled, and hands save and delete requests to the GameManager
 * keyed by the slot's sibling index. Saving stores the icon character followed by the program
 * text, closes the inspector panel, reopens the menu and blinks the icon. The blink coroutine
 * turns dragging off until it finishes. Awake must run before SetIcon or EnableItem, since both
 * use the components it caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SavedProgramMenuItem : MonoBehaviour {

    private Image background;
    private Image icon;

    private DragProgram dragProgram;

    /// <summary>
    /// Icon character; SaveProgram puts it in front of the program text, so the first character of
    /// the stored string always names the icon.
    /// </summary>
    private char imageIndex;

    // Use this for initialization
    private void Awake() {
        background = GetComponent<Image>();
        // The icon Image is taken from the first child, separate from the background Image on this
        // object.
        icon = transform.GetChild(0).GetComponent<Image>();
        dragProgram = GetComponent<DragProgram>();
    }

    // Use this for initialization
    void Start() {
        transform.localScale = new Vector3(1, 1, 1);
    }

    public void SetIcon(char index) {
        imageIndex = index;
        // The sprite path is built from the stored character, e.g. index '3' loads
        // CodeBlocks/SavedProgram_Icon_3.
        icon.sprite = Resources.Load<Sprite>("CodeBlocks/SavedProgram_Icon_" + imageIndex);
    }

    public bool IsEnabled() {
        return dragProgram.enabled;
    }

    public void EnableItem(bool enable) {
        if (enable) {
            icon.color = Color.white;
            dragProgram.enabled = true;
            background.color = Color.white;
        } else {
            icon.color = Constants.DISABLED_COLOR;
            dragProgram.enabled = false;
            background.color = Constants.DISABLED_COLOR;
        }
    }

    /// <summary>
    /// The sibling index is the slot number in the GameManager, so reordering the children changes
    /// which stored program each slot writes.
    /// </summary>
    public void SaveProgram(string program) {
        EnableItem(true);

        // store saved program string in GameManager
        MonoSingleton<GameManager>.Instance.SetUserProgram(gameObject.transform.GetSiblingIndex(), imageIndex + program);

        // close popup panel (inspector)
        transform.parent.parent.parent.GetChild(0).gameObject.SetActive(false);
        // show saved programs menu
        transform.parent.parent.gameObject.SetActive(true);

        // animate the current icon to signify the save
        StartCoroutine("Blink");
    }

    public void DeleteProgram() {
        // A blink still running would enable the emptied slot again.
        StopCoroutine("Blink");
        EnableItem(false);

        // delete saved program string in GameManager
        MonoSingleton<GameManager>.Instance.DeleteUserProgram(gameObject.transform.GetSiblingIndex());

        transform.parent.GetComponent<SavedProgramsScrollviewContent>().UpdatePrograms();
    }

    public void BlinkIcon() {
        StartCoroutine("Blink");
    }

    /// <summary>
    /// Runs three grey/white cycles of 0.25 s per step, 1.5 s in all. Dragging stays off throughout
    /// and is switched on at the end whatever its state was before.
    /// </summary>
    IEnumerator Blink() {
        dragProgram.enabled = false;
        icon.color = Constants.DISABLED_COLOR;
        background.color = Constants.DISABLED_COLOR;
        yield return new WaitForSeconds(0.25f);
        icon.color = Color.white;
        background.color = Color.white;
        yield return new WaitForSeconds(0.25f);
        icon.color = Constants.DISABLED_COLOR;
        background.color = Constants.DISABLED_COLOR;
        yield return new WaitForSeconds(0.25f);
        icon.color = Color.white;
        background.color = Color.white;
        yield return new WaitForSeconds(0.25f);
        icon.color = Constants.DISABLED_COLOR;
        background.color = Constants.DISABLED_COLOR;
        yield return new WaitForSeconds(0.25f);
        icon.color = Color.white;
        background.color = Color.white;
        yield return new WaitForSeconds(0.25f);
        dragProgram.enabled = true;
    }
}
