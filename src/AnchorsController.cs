using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

public class Anchor : MonoBehaviour {

    public Vector2 StartPosition { get; set; }                          // position of menu anchor-target block in Blocks and Saved Programs scrollviews

    public Sprite onImage;
    public Sprite offImage;

    // public methods

    public void SetSelected() {
        gameObject.GetComponent<Button>().image.sprite = onImage;
    }

    public void SetOff() {
        gameObject.GetComponent<Button>().image.sprite = offImage;
    }

}

public class AnchorsController : MonoBehaviour {

    /// <summary>
    /// Pixel height of one block button, used to derive the start offsets below.
    /// </summary>
    private const float BLOCK_HEIGHT = 98f;			                    // height of a block in pixels

    private float buttonSpacing;			                            // space between Block buttons

    public Anchor[] anchors;                                            // anchor buttons

    public RectTransform anchorsContent;					            // Content container of Anchors ScrollView

    public GameObject blocksScrollview;                                 // GameObject of Blocks ScrollView
    public GameObject savedProgramsScrollview;                          // GameObject of Saved Programs ScrollView

    public AudioClip quickScrollSfx;                                    // sfx

    private Vector2 targetPosition;                                     // target position for Anchors ScrollView Content container

    private bool autoScrolling;                                         // flag for whether Anchors ScrollView is auto-scrolling

    // public methods

    // initialize anchors' positions
    public void InitButtons() {
        // remove the Sound and Dance categories in the Mission Mode
        if (GameManager.Instance.isMissionMode) {
            // Index 4 and 5 are hidden in mission mode and their StartPosition stays unset, left
            // at its default of zero.
            anchors[4].gameObject.SetActive(false);
            anchors[5].gameObject.SetActive(false);
        }

        buttonSpacing = blocksScrollview.GetComponentInChildren<VerticalLayoutGroup>().spacing;

        anchors[0].StartPosition = Vector2.zero;
        // Each offset is block rows times the block height plus one spacing per row.
        anchors[1].StartPosition = new Vector2(0, 11 * BLOCK_HEIGHT + 11 * buttonSpacing);
        anchors[2].StartPosition = new Vector2(0, 22 * BLOCK_HEIGHT + 22 * buttonSpacing);
        anchors[3].StartPosition = new Vector2(0, 29 * BLOCK_HEIGHT + 29 * buttonSpacing);
        if (!GameManager.Instance.isMissionMode) {
            anchors[4].StartPosition = new Vector2(0, 36 * BLOCK_HEIGHT + 36 * buttonSpacing);
            anchors[5].StartPosition = new Vector2(0, 50 * BLOCK_HEIGHT + 50 * buttonSpacing);
        }

        SetButtonImage(anchors[0]);
    }

    // init selected anchor sprite
    private void SetButtonImage(Anchor a) {
        foreach (Anchor anchor in anchors)
            anchor.SetOff();
        a.SetSelected();
    }

    // respond to Block button press
    public void OnBlocksAnchorPressed() {
        // The pressed anchor's GameObject name must be its integer index in anchors.
        int i = int.Parse(EventSystem.current.currentSelectedGameObject.name);
        GameManager.Instance.PlayClip(quickScrollSfx);
        SetButtonImage(anchors[i]);

        // Any earlier scroll is cancelled before the new one starts.
        StopScroll();
        StartCoroutine("ScrollToPosition", anchors[i].StartPosition);

        blocksScrollview.SetActive(true);
        savedProgramsScrollview.SetActive(false);
    }

    // respond to Saved Programs button press
    public void OnSavedProgramPressed() {
        if (!GameManager.Instance.isMissionMode)
            Analytics.Instance.TagEvent(AnalyticsEvent.open_saved_program_selected);

        SetButtonImage(anchors[5]);

        blocksScrollview.SetActive(false);
        savedProgramsScrollview.SetActive(true);
    }

    // scroll to the view of the target Block button's group 
    private IEnumerator ScrollToPosition(Vector2 newPosition) {
        float timer = 0;
        targetPosition = newPosition;

        autoScrolling = true;
        // timer grows each frame, so the Lerp factor rises toward 1 and the content eases to the
        // target, snapping exactly once the factor reaches 1.
        while (Vector2.Distance(anchorsContent.anchoredPosition, targetPosition) > 0.05f) {
            timer += Time.deltaTime * 0.75f;
            anchorsContent.anchoredPosition = Vector2.Lerp(anchorsContent.anchoredPosition, targetPosition, timer);
            yield return new WaitForEndOfFrame();
        }
        autoScrolling = false;
    }

    // stop scrolling to the view of the target Block button's group
    public void StopScroll() {
        StopCoroutine("ScrollToPosition");
        autoScrolling = false;
        targetPosition = anchorsContent.anchoredPosition;
    }

    // update the anchors in response to the Blocks ScrollView Content movement
    public void UpdateAnchor() {
        // While auto-scrolling, highlighting stays on the pressed anchor.
        if (!autoScrolling) {
            for (int i = 1; i < anchors.Length; i++) {
                // Highlights the last anchor whose start is at or above the current position; past
                // the final start nothing changes. Anchors hidden in mission mode end the list.
                if (anchorsContent.anchoredPosition.y < anchors[i].StartPosition.y || !anchors[i].gameObject.activeSelf) {
                    SetButtonImage(anchors[i - 1]);
                    return;
                }
            }
        }
    }
}
