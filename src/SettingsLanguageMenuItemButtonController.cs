using UnityEngine;

public class SettingsLanguageMenuItemButtonController : MonoBehaviour {

    private GameObject settingsSceneController;

	// Use this for initialization
	void Start () {
        // Looks up the controller by exact object name once in Start. OnClick fails if the lookup
        // found nothing.
        settingsSceneController = GameObject.Find("SettingsSceneController");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnClick() {
        // The button's GameObject name is passed as the language identifier, so item names must
        // match what SetLanguage expects.
        settingsSceneController.GetComponent<SettingsSceneController>().SetLanguage(gameObject.name);
    }
}
