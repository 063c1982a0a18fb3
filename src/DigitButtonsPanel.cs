/*
 * Pops up a row of digit buttons beside the block button that opened it, lets the user pick one,
 * and hands the chosen text to that block's BlockController.SetDigit. Awake turns each child of
 * digitsBackground into a button. ShowDigitsSelectionPopup must run while the block's button is
 * the EventSystem's selected object, because it stores that object in digitButton, which
 * DigitButtonPressed later reads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class DigitButtonsPanel : MonoBehaviour
{
    public Sprite leftBlueDigitsBackground;
    public Sprite rightBlueDigitsBackground;
    public Sprite leftYellowDigitsBackground;
    public Sprite rightYellowDigitsBackground;
    private GameObject digitButton, canvas;
    public GameObject digitsBackgroundButton;
    public Image digitsBackground;
    /// <summary>
    /// One slot per digit child; the panel needs exactly nine children under digitsBackground.
    /// </summary>
    GameObject[] digits = new GameObject[9];

    private void Awake()
    {
        var i = 0;
        foreach (Transform child in digitsBackground.transform)
        {
            var button = child.gameObject.AddComponent<Button>();
            // Every listener calls the same method; DigitButtonPressed finds which digit was hit
            // through the EventSystem's selected object, not through the closure.
            button.onClick.AddListener(() => DigitButtonPressed());
            digits[i++] = child.gameObject;
        }

        canvas = GameObject.Find("Canvas");
    }

    public void ShowDigitsSelectionPopup(BlockID blockID)
    {
        GameManager.Instance.PlayButtonSfx();

        digitsBackgroundButton.SetActive(true);
        gameObject.SetActive(true);

        for (var i = 0; i < digits.Length; i++)
        {
            // && binds tighter than ||, so for ExpMusic, RotateLeft and RotateRight only indexes 0
            // and 1 stay visible, for ExpDance indexes 0 to 7, and for any other block all nine.
            if ((blockID == BlockID.ExpMusic
                || blockID == BlockID.RotateLeft
                || blockID == BlockID.RotateRight)
                && i > 1
                || blockID == BlockID.ExpDance
                && i > 7)
            {
                digits[i].SetActive(false);
            }
            else
            {
                digits[i].SetActive(true);
            }
        }
        
        // Forces layout first so the selected button's position, read next, reflects this frame's
        // changes.
        Canvas.ForceUpdateCanvases();
        // The null camera maps positions as a screen-space overlay canvas does.
        var screenPoint = RectTransformUtility.WorldToScreenPoint(null, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.position);
        digitButton = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;

        Vector3 worldPoint;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(canvas.transform as RectTransform, new Vector2(screenPoint.x, screenPoint.y), null, out worldPoint))
        {
            transform.position = worldPoint; 
        }

        // On the left half the strip sits to the right of the button. On the right half it is
        // shifted left by its own width, so a width of 400 gives x = 67 - 400 = -333, keeping it
        // on screen.
        if (screenPoint.x < Screen.width / 2)
        {
            // Buttons whose parent is named LoopBlock get the yellow style; every other block gets
            // blue.
            if (digitButton.transform.parent.gameObject.name == "LoopBlock")
            {
                digitsBackground.sprite = leftYellowDigitsBackground;
                SetDigitsColor(Constants.YELLOW_TEXT);
            }
            else 
            {
                digitsBackground.sprite = leftBlueDigitsBackground;
                SetDigitsColor(Constants.BLUE_HIGHLIGHT);
            }
            digitsBackground.gameObject.transform.localPosition = new Vector3(-63.0f, 0, 0);
        }
        else
        {
            if (digitButton.transform.parent.gameObject.name == "LoopBlock")
            {
                digitsBackground.sprite = rightYellowDigitsBackground;
                SetDigitsColor(Constants.YELLOW_TEXT);
            }
            else 
            {
                digitsBackground.sprite = rightBlueDigitsBackground;
                SetDigitsColor(Constants.BLUE_HIGHLIGHT);
            }
            RectTransform rectTransform = digitsBackground.gameObject.GetComponent<RectTransform>();
            digitsBackground.gameObject.transform.localPosition = new Vector3(67.0f - (rectTransform.rect.width), 0, 0);
        }
    }

    public void HideDigitsSelectionPopup()
    {
        digitsBackgroundButton.SetActive(false);
        gameObject.SetActive(false);
    }

    private void SetDigitsColor(Color c)
    {
        for (var i = 0; i < digits.Length; i++)
        {
            digits[i].GetComponent<TextMeshProUGUI>().color = c;
        }
    }

    public void DigitButtonPressed()
    {
        GameManager.Instance.PlayButtonSfx();
        string digit = EventSystem.current.currentSelectedGameObject.transform.GetComponent<TMPro.TextMeshProUGUI>().text;
        // The recorded button's parent must carry a BlockController, which receives the digit as
        // text.
        digitButton.transform.parent.GetComponent<BlockController>().SetDigit(digit);
        HideDigitsSelectionPopup();
    }
}
