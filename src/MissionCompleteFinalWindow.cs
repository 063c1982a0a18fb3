/*
 * Controls a mission-complete window that plays a completion sound at half volume and offers
 * replay, menu, plans and an image button that opens a popup. Menu and Plans first check for a
 * connected toy; if there is one, they hand over to MissionsSceneController's bonus challenge
 * window instead of loading a scene. Scene loads and the replay hide wait until navCloseSfx has
 * had time to play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

public class MissionCompleteFinalWindow : MonoBehaviour {

    public AudioClip allMissionsCompletedSfx;
    public AudioClip navCloseSfx;

    private GameObject missionsSceneController;
    public GameObject deathStarImageButton;
    public GameObject deathStarPopup;
    private GameObject backButton;

	void Start ()
    {
        missionsSceneController = GameObject.Find("MissionsSceneController(Clone)");
        // backButton is the first child of the controller's first child, so that hierarchy order
        // must stay fixed. OnDeathStarImageButtonClicked shows it together with the popup.
        backButton = missionsSceneController.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;

        MonoSingleton<GameManager>.Instance.PlayClip(allMissionsCompletedSfx, 0.5f);
	}

	void Update () {
	
	}

    public void OnReplayButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
        // Replay only hides this window once the clip has had time to play; the scene stays
        // loaded.
        StartCoroutine(RemoveWindowAfterAudio(navCloseSfx.length));    
    }

    public void OnMenuButtonClicked()
    {
        if (ShouldOpenBonusChallengeWindow())
        {
            missionsSceneController.GetComponent<MissionsSceneController>().ShowBonusChallengeWindow();
        }
        else {
            MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
            StartCoroutine(LoadSceneAfterAudio("MissionsSelectionScene", navCloseSfx.length));            
        }
    }

    public void OnPlansButtonClicked()
    {
        if (ShouldOpenBonusChallengeWindow())
        {
            missionsSceneController.GetComponent<MissionsSceneController>().ShowBonusChallengeWindow();
        }
        else
        {
            MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
            StartCoroutine(LoadSceneAfterAudio("DeathStarScene", navCloseSfx.length));
        }
    }

    public void OnDeathStarImageButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
        deathStarPopup.SetActive(true);
        backButton.SetActive(true);
    }

    /// <summary>
    /// Only the toy connection is checked here; whether the mission is a mini game plays no part.
    /// </summary>
    private bool ShouldOpenBonusChallengeWindow() {
        bool result = false;
        if (MonoSingleton<BLEManager>.Instance.IsConnectedToToy()) {
            result = true;
        }
        return result;
    }

    private IEnumerator LoadSceneAfterAudio(string scene, float length)
	{
        yield return new WaitForSeconds(length);
        Application.LoadLevel(scene);
	}

    private IEnumerator RemoveWindowAfterAudio(float length)
    {
        yield return new WaitForSeconds(length);
        gameObject.SetActive(false);
    }

}
