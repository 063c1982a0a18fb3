/*
 * Shows why a mission failed. Start plays the fail sound at half volume and reads the failure mode
 * from GameManager. SetFailString turns that mode into a localization key and tags the matching
 * analytics failure type, then ShowFailingBlock fills the text and, when allowed, the failing
 * block's icon. Replay hides the window after navCloseSfx, and Menu loads mission selection after
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Mission failure window. It shows the reason for the failure, and also the block at fault unless
/// the cause was too many blocks or the block at fault is the any-sound wildcard, which has no icon.
/// </summary>
public class MissionFailedWindowController : MonoBehaviour {

    public AudioClip failSfx;
    public AudioClip navCloseSfx;

    public GameObject text;
    public GameObject failingIcon;

    private MissionFailureModes failureMode;
    /// <summary>
    /// Holds a localization key, except for SUCCESS_NO_ERROR_FOUND, and ShowFailingBlock translates
    /// it.
    /// </summary>
    private string failString = string.Empty;

	void Start () 
    {
        MonoSingleton<GameManager>.Instance.PlayClip(failSfx, 0.5f);
        failureMode = MonoSingleton<GameManager>.Instance.GetCurrentMissionFailureMode();
        //set the fail string before calling show failing block because that method needs the value of failstring for the text
        SetFailString(failureMode);
        ShowFailingBlock(failureMode != MissionFailureModes.TOO_MANY_BLOCKS && MonoSingleton<GameManager>.Instance.GetMissionFailingBlockID() != BlockID.MISSIONAnySoundBlock);
	}

	void Update () 
    {
	}

    public void OnReplayButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
        StartCoroutine(RemoveWindowAfterAudio(navCloseSfx.length));
    }

    public void OnMenuButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
        StartCoroutine(LoadSceneAfterAudio("MissionsSelectionScene", navCloseSfx.length));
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

    /// <summary>
    /// When showBlock is false, the icon's parent object is hidden and the sprite is cleared so no
    /// earlier icon lingers. The message text is set in both cases.
    /// </summary>
    private void ShowFailingBlock(bool showBlock)
    {
        if (showBlock)
        {
            BlockID failingBlockID = MonoSingleton<GameManager>.Instance.GetMissionFailingBlockID();
            Block failingBlock = MonoSingleton<GameManager>.Instance.GetBlockInfo(failingBlockID);
            // Icons load from the CodeBlocks resources folder by the block's iconImageName.
            failingIcon.GetComponent<Image>().sprite = Resources.Load<Sprite>("CodeBlocks/" + failingBlock.iconImageName);
            failingIcon.transform.parent.gameObject.SetActive(true);
        }
        else {
            failingIcon.GetComponent<Image>().sprite = null;
            failingIcon.transform.parent.gameObject.SetActive(false);
        }
        text.GetComponent<TextMeshProUGUI>().text = MonoSingleton<LocalizationManager>.Instance.GetLocalizedText(failString);
    }

    private void SetFailString(MissionFailureModes failureMode) {
        // Each listed mode maps to one MISS_FAIL_COND key and one analytics failure type, and some
        // modes share them. MISSING_INTERRUPT and BLOCK_MISSING_OR_MISPLACED both use
        // MISS_FAIL_COND_1. SAME_BLOCK_SHOULD_BE_DIFFERENT reuses MISS_FAIL_COND_2 and
        // used_incorrectly from INVALID_REPETITION_VALUE. A mode not listed leaves failString
        // unchanged and tags nothing.
        switch (failureMode) {
            case MissionFailureModes.TOO_MANY_BLOCKS:
                failString = "MISS_FAIL_COND_4";
                MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.mission_failure_type, AnalyticsAttribute.type, AnalyticsValue.too_many_blocks);
                break;
            case MissionFailureModes.BLOCK_MISSING_OR_MISPLACED:
            case MissionFailureModes.MISSING_INTERRUPT:
                failString = "MISS_FAIL_COND_1";
                MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.mission_failure_type, AnalyticsAttribute.type, AnalyticsValue.missing_or_misplaced);
                break;
            case MissionFailureModes.INVALID_REPETITION_VALUE:
                failString = "MISS_FAIL_COND_2";
                MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.mission_failure_type, AnalyticsAttribute.type, AnalyticsValue.used_incorrectly);
                break;
            case MissionFailureModes.INTERRUPT_NOT_TRIGGERED:
                failString = "MISS_FAIL_COND_3";
                MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.mission_failure_type, AnalyticsAttribute.type, AnalyticsValue.not_detected);
                break;
            // This case stores a literal message instead of a key and tags no analytics event.
            case MissionFailureModes.SUCCESS_NO_ERROR_FOUND:
                failString = "No error found";
                break;
            case MissionFailureModes.EXTRANEOUS_BLOCKS_USED:
                failString = "MISS_FAIL_COND_5";
                MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.mission_failure_type, AnalyticsAttribute.type, AnalyticsValue.unexpected_block);
                break;
            case MissionFailureModes.SAME_BLOCK_SHOULD_BE_DIFFERENT:
                failString = "MISS_FAIL_COND_2";
                MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.mission_failure_type, AnalyticsAttribute.type, AnalyticsValue.used_incorrectly);
                break;
        }

    }
}
