using UnityEngine;
using TMPro;

public class SettingsColorizeText : MonoBehaviour {

    public GameObject text;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// The text is tinted when pressed. OnUntouched leaves the pressed colour in place.
    /// </summary>
    public void OnTouched() {
        text.GetComponent<TextMeshProUGUI>().color = Constants.NORMAL_BUTTON_PRESSED_COLOR;
    }

    public void OnUntouched() {

    }
}
