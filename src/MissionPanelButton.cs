/*
 * Turns a mission button's GameObject name into a mission number. A tap passes that number to the
 * selection scene controller. A long press, when unlocking is enabled, records it as the last
 * completed mission and reloads the selection scene.
 */
using UnityEngine;

public class MissionPanelButton : MonoBehaviour {
    public GameObject sceneController;

    void Start() {
        sceneController = GameObject.Find("MissionsSelectionSceneController");
    }

    void Update() {
    }

    public void OnClick() {
        // The name parses as an integer because CreatePanelOfButtons names each button with its
        // mission number.
        sceneController.GetComponent<MissionsSelectionSceneController>().SetMission(int.Parse(gameObject.name));
    }

    public void OnLongClick() {
        if(Constants.ENABLE_UNLOCK_MISSIONS) {
			MonoSingleton<GameManager>.Instance.PlayButtonSfx();
            MonoSingleton<GameManager>.Instance.SetLastMissionCompleted(int.Parse(gameObject.name));
            Application.LoadLevel("MissionsSelectionScene");
        }
    }
}
