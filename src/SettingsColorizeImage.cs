using UnityEngine;
using UnityEngine.UI;

public class SettingsColorizeImage : MonoBehaviour {

    public GameObject image;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Tints the referenced image with the pressed colour. OnUntouched restores white.
    /// </summary>
    public void OnTouched() {
        image.GetComponent<Image>().color = Constants.NORMAL_BUTTON_PRESSED_COLOR;
    }

    public void OnUntouched() {
        image.GetComponent<Image>().color = Color.white;
    }
}
