/*
 * Confirms leaving a mission early. OK tags a mission_exitearly event with the toy connection
 * state and the mission number, then plays the button sound and loads mission selection once the
 * clip's length has passed. Cancel plays the same sound and destroys the window at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

public class MissionExitWindowController : MonoBehaviour {

    public GameObject okButton;
    public GameObject cancelButton;
    public AudioClip buttonPress;

	void Start () {
	
	}

	void Update () {
	
	}

    public void OnClickOKButton()
    {
        int mission = MonoSingleton<GameManager>.Instance.GetCurrentMission();

        //send ANALYTICS
        Dictionary<string, string> attributes = new Dictionary<string, string>();
        if (MonoSingleton<BLEManager>.Instance.IsConnectedToToy()) {
            attributes.Add(AnalyticsAttribute.connected, AnalyticsValue.yes);
        }
        else {
            attributes.Add(AnalyticsAttribute.connected, AnalyticsValue.no);
        }
        // The level attribute is the mission number as text, for example "3".
        attributes.Add(AnalyticsAttribute.level, mission.ToString());
        MonoSingleton<Analytics>.Instance.TagEventWithAttributes(AnalyticsEvent.mission_exitearly, attributes);
        //call coroutine to load selection scene after buttonPress is played
        StartCoroutine(LoadSelectionScene());
    }

    public void OnClickCancelButton()
	{
        MonoSingleton<GameManager>.Instance.PlayClip(buttonPress);
        Destroy(gameObject);
	}

    private IEnumerator LoadSelectionScene() {
        MonoSingleton<GameManager>.Instance.PlayClip(buttonPress);
        // The load waits for the full clip length so the press sound is heard before the scene
        // changes.
        yield return new WaitForSeconds(buttonPress.length);
        Application.LoadLevel("MissionsSelectionScene");
    }
}
