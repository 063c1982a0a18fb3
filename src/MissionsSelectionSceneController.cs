/*
 * Builds the mission grid on start and handles navigation out of it. Each button is named by its
 * mission number and styled from GameManager's last completed mission. Every exit plays a clip
 * first, then a coroutine waits the clip's length before loading the next scene, so the sound
 * plays out before the scene changes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MissionsSelectionSceneController : MonoBehaviour {
	public GameObject buttonPrefab;
    public GameObject buttonParent;

    public AudioClip navCloseSfx;
    public AudioClip navOpenSfx;

    void Start() {
        CreatePanelOfButtons();
    }

    void Update() {
    }

    public void OnBackButtonClicked() {
		MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
        StartCoroutine(LoadSceneAfterAudio("MainMenuScene", navCloseSfx.length));
    }

    public void OnDeathStarButtonPressed() {
		MonoSingleton<GameManager>.Instance.PlayClip(navOpenSfx);
        StartCoroutine(LoadSceneAfterAudio("DeathStarScene", navOpenSfx.length));
    }

    public void SetMission(int mission) {
		// The mission and the mission-mode flag are set before the delayed load, so both are in
		// place when ProgrammingScene starts.
		MonoSingleton<GameManager>.Instance.SetCurrentMission(mission);
		MonoSingleton<GameManager>.Instance.isMissionMode = true;
		MonoSingleton<GameManager>.Instance.PlayClip(navOpenSfx);
        StartCoroutine(LoadSceneAfterAudio("ProgrammingScene", navOpenSfx.length));
    }

    void CreatePanelOfButtons() {
        int i;
        // Runs 1 through NUM_MISSIONS inclusive, matching the 1-based numbers that
        // MissionPanelButton parses back from the names.
        for (i = 1; i <= Constants.NUM_MISSIONS; i++) {
            GameObject newButton = (GameObject)Instantiate(buttonPrefab);
            newButton.transform.SetParent(buttonParent.transform);
            // SetParent keeps the world transform by default, so the local scale may not be 1
            // afterwards; it is reset here.
            newButton.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            newButton.name = i.ToString();
            SetProperMissionGraphic(newButton, i);
       }
    }

    void SetProperMissionGraphic(GameObject button, int mission) {
        bool isTrophyMission = false;
        // Every fifth mission gets the yellow trophy styling; for example, 10 % 5 == 0 while 9 % 5
        // == 4.
        if (mission % 5 == 0) {
            isTrophyMission = true;
        }
        // Three states. For example, with last completed 4, missions 1–4 show as completed,
        // mission 5 is the unlocked next one (yellow, since 5 is a multiple of 5), and 6 onward
        // are locked and not interactable.
        if (mission <= MonoSingleton<GameManager>.Instance.GetLastMissionCompleted()) {
            button.GetComponent<Button>().interactable = true;
            if (isTrophyMission) {
                button.GetComponent<Image>().sprite = Resources.Load<Sprite>("Missions/MissionsMenu_TrophyYellowBTN");
                ColorBlock cb = button.GetComponent<Button>().colors;
                cb.pressedColor = Constants.YELLOW_BUTTON_PRESSED_COLOR;
                button.GetComponent<Button>().colors = cb;
            }
            else {
                button.GetComponent<Image>().sprite = Resources.Load<Sprite>("Missions/MissionsMenu_TrophyBTN");
            }
        }
        else if (mission == (MonoSingleton<GameManager>.Instance.GetLastMissionCompleted() + 1)) {
            button.GetComponent<Button>().interactable = true;
            if (isTrophyMission) {
                button.GetComponent<Image>().sprite = Resources.Load<Sprite>("Missions/MissionsMenu_UnlockedYellowBTN");
                ColorBlock cb = button.GetComponent<Button>().colors;
                cb.pressedColor = Constants.YELLOW_BUTTON_PRESSED_COLOR;
                button.GetComponent<Button>().colors = cb;
            }
            else {
                button.GetComponent<Image>().sprite = Resources.Load<Sprite>("Missions/MissionsMenu_UnlockedBTN");
            }
        }
        else { 
            button.GetComponent<Button>().interactable = false;
            if (isTrophyMission) {
                button.GetComponent<Image>().sprite = Resources.Load<Sprite>("Missions/MissionsMenu_LockedYellowBTN");
                ColorBlock cb = button.GetComponent<Button>().colors;
                cb.pressedColor = Constants.YELLOW_BUTTON_PRESSED_COLOR;
                button.GetComponent<Button>().colors = cb;
            }
            else {
                button.GetComponent<Image>().sprite = Resources.Load<Sprite>("Missions/MissionsMenu_LockedBTN");
            }
        }
    }

	IEnumerator LoadSceneAfterAudio(string scene, float length) {
		// WaitForSeconds uses scaled time, so the delay stretches if Time.timeScale is below 1.
		yield return new WaitForSeconds(length);
		Application.LoadLevel(scene);
	}
	
}
