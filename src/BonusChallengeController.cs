/*
 * Runs the popup shown before a code-breaking mini game. On start it plays a sound and shows the
 * icon of the block unlocked by the current mission. The player can then play, which loads the
 * code-breaking scene, or skip ahead to the next mission. Each exit plays navCloseSfx and loads
 * the next scene only after a delay equal to that clip's length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

public class BonusChallengeController : MonoBehaviour {

    public AudioClip popupSfx;
    public AudioClip navCloseSfx;

    public GameObject rewardIcon;

    void Start () {
        MonoSingleton<GameManager>.Instance.PlayClip(popupSfx);

        int currMission = (MonoSingleton<GameManager>.Instance.GetCurrentMission());
        BlockID rewardBlockID = MonoSingleton<GameManager>.Instance.GetMissionLevelData(currMission).unlockBlock;
        // The sprite path is the MiniGame resources folder plus the character GetCharFromId
        // returns for the mission's unlockBlock; if no sprite has that name, Resources.Load
        // returns null.
        rewardIcon.GetComponent<Image>().sprite = Resources.Load<Sprite>("MiniGame/" + MonoSingleton<GameManager>.Instance.GetCharFromId(rewardBlockID));
    }

	void Update () {

	}

    public void OnPlayButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
        StartCoroutine(LoadSceneAfterAudio("CodeBreakingScene", navCloseSfx.length));
    }

    public void OnSkipButtonClicked()
    {
        int missionId = MonoSingleton<GameManager>.Instance.GetCurrentMission();
        MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.minigame_skipped, AnalyticsAttribute.count, AnalyticsValue.exit_confirmed);

        // The new number is stored only in the else branch, so skipping from the last mission
        // keeps the stored current mission as it was and returns to mission selection.
        missionId++;
        if (missionId > Constants.NUM_MISSIONS) {
            missionId = (Constants.NUM_MISSIONS);
            MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
            StartCoroutine(LoadSceneAfterAudio("MissionsSelectionScene", navCloseSfx.length));
        }
        else {
            MonoSingleton<GameManager>.Instance.SetCurrentMission(missionId);
            MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
            StartCoroutine(LoadSceneAfterAudio("ProgrammingScene", navCloseSfx.length));
        }
    }  

	private IEnumerator LoadSceneAfterAudio(string scene, float length)
	{
        yield return new WaitForSeconds(length);
        Application.LoadLevel(scene);
	}
}
