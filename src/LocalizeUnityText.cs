/*
 * Localizes a legacy UI Text: Awake swaps in the manager's fixed fallback font when the active
 * language needs a non-default font, and Start treats the authored text as a key and replaces it
 * with the translation.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeUnityText : MonoBehaviour {
    string stringID;
    string localizedText;
    Text text;
    // Use this for initialization
    void Awake() {
        text = this.GetComponent<Text>();
        print("ERROR: LocalizeUnityText scene " + Application.loadedLevelName + " trying to localize text to an OTF font: " + text);
        if (!MonoSingleton<LocalizationManager>.Instance.GetIsUsingDefaultFont()) {
            text.font = MonoSingleton<LocalizationManager>.Instance.GetCurrentUnityFont();
        }
    }

    // Use this for initialization
    void Start() {
        // Read in Start, after Awake has only changed the font.
        stringID = this.gameObject.GetComponent<Text>().text;
        localizedText = MonoSingleton<LocalizationManager>.Instance.GetLocalizedText(stringID);
        this.gameObject.GetComponent<Text>().text = localizedText;
    }

    // Update is called once per frame
    void Update() {

    }
}
