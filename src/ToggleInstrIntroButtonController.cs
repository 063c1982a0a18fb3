/*
 * Hides this button on start when the current mission has no intro text. It builds the key
 * MISSION_<n>_INTRO (for example, mission 7 gives MISSION_7_INTRO) and deactivates itself if the
 * localized result is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleInstrIntroButtonController : MonoBehaviour {
    
    int mission;
    string stringID;
    string localizedText;
    // Use this for initialization
    void Start() {
        
		mission = MonoSingleton<GameManager>.Instance.GetCurrentMission();
        stringID = "MISSION_" + mission + "_INTRO";
		localizedText = MonoSingleton<LocalizationManager>.Instance.GetLocalizedText(stringID);
        if (localizedText.Equals(string.Empty)) {
            Debug.Log("localizedText is empty, should not display more button");
            gameObject.SetActive(false);
        }
    }
}
