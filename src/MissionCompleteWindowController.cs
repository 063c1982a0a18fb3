/*
 * Sets up the window shown when a mission is passed and routes its four buttons. Start plays a
 * success sound and collapses the layout to three buttons for missions below 5. For mini-game
 * missions it shows the deathStar image and a localized acquired-piece message. Rewards are shown
 * for other missions always, and for mini-game missions only without a toy. With a toy connected
 * on a mini-game mission, Menu, Plans and Next open the bonus challenge window through
 * MissionsSceneController; otherwise each exit plays navCloseSfx and acts after the clip's length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

public class MissionCompleteWindowController : MonoBehaviour {

    public AudioClip successSfx;
    public AudioClip navCloseSfx;
    public GameObject deathStarImageButton;
    public GameObject deathStarText;
    public GameObject rewardImages;
    public GameObject rewardIcon;
    /// <summary>
    /// Public, but Start overwrites it by looking up the MissionsSceneController clone by name.
    /// </summary>
    public GameObject missionsSceneController;
    public GameObject deathStarPopup;
    public GameObject deathStarPopupBackButton;
    public GameObject replayButton;
    public GameObject menuButton;
    public GameObject plansButton;
    public GameObject nextButton;
    private GameObject backButton;

    /// <summary>
    /// X positions for a four-button row, 110 units apart and centred on 0, used when a reward is
    /// shown.
    /// </summary>
    private float REPLAY_BTN_XPOS_WITH_REWARD = -165.0f;
    private float MENU_BTN_XPOS_WITH_REWARD = -55.0f;
    private float PLANS_BTN_XPOS_WITH_REWARD = 55.0f;
    private float NEXT_BTN_XPOS_WITH_REWARD = 165.0f;
    private int currentMission;

	void Start ()
    {
        currentMission = (MonoSingleton<GameManager>.Instance.GetCurrentMission());

        missionsSceneController = GameObject.Find("MissionsSceneController(Clone)");
        backButton = missionsSceneController.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;

        MonoSingleton<GameManager>.Instance.PlayClip(successSfx, 0.5f);

        // RemoveDSPButton runs before ShowRewardImages. So for a mission below 5 that shows a
        // reward, Replay and Next move back out to -165 and 165, Menu stays at 0, and Plans stays
        // hidden.
        if (currentMission < 5)
        {
            RemoveDSPButton();
        }

        if (MonoSingleton<GameManager>.Instance.GetMissionLevelData(currentMission).isMiniGame)
        {
            deathStarImageButton.SetActive(true);
            deathStarText.SetActive(true);

            // Integer division picks the piece message. Say there are 20 missions and 4 pieces:
            // the divisor is 5, so mission 10 gives 2 and the key MISS_DS_ACQUIRED2. If
            // NUM_MISSIONS is less than NUM_DEATH_STAR_PIECES, the divisor is 0 and the division
            // throws.
            int mdsId = currentMission / (Constants.NUM_MISSIONS / Constants.NUM_DEATH_STAR_PIECES);
            string deathStarString = MonoSingleton<LocalizationManager>.Instance.GetLocalizedText("MISS_DS_ACQUIRED") + " " + MonoSingleton<LocalizationManager>.Instance.GetLocalizedText("MISS_DS_ACQUIRED" + mdsId);
            deathStarText.GetComponent<TextMeshProUGUI>().text = deathStarString;

            //if ble is not connected we show the rewards because they aren't shown in the bank
            if (!MonoSingleton<BLEManager>.Instance.IsConnectedToToy())
            {
                ShowRewardImages();
            }
        }
        else {
            ShowRewardImages();
        }
	}

	void Update () {
	
	}

    public void OnReplayButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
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
    
    public void OnNextButtonClicked()
    {
        if (ShouldOpenBonusChallengeWindow())
        {
            missionsSceneController.GetComponent<MissionsSceneController>().ShowBonusChallengeWindow();
        }
        else {
            // Next advances one mission, clamped to NUM_MISSIONS, so on the last mission it
            // reloads ProgrammingScene for that same mission.
            int missionId = (MonoSingleton<GameManager>.Instance.GetCurrentMission() + 1);
            if (missionId > Constants.NUM_MISSIONS)
            {
                missionId = (Constants.NUM_MISSIONS);
            }
           
            MonoSingleton<GameManager>.Instance.SetCurrentMission(missionId);
            MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
            StartCoroutine(LoadSceneAfterAudio("ProgrammingScene", navCloseSfx.length));
        }
    }

    public void OnDeathStarImageButtonClicked()
    {
        MonoSingleton<GameManager>.Instance.PlayClip(navCloseSfx);
        deathStarPopup.SetActive(true);
        backButton.SetActive(true);
    }

    /// <summary>
    /// True only for a mini-game mission with a toy connected, which is the case where Start does
    /// not call ShowRewardImages.
    /// </summary>
    private bool ShouldOpenBonusChallengeWindow() {
        bool result = false;
        if (MonoSingleton<GameManager>.Instance.GetMissionLevelData(currentMission).isMiniGame && MonoSingleton<BLEManager>.Instance.IsConnectedToToy()) {
            result = true;
        }
        return result;
    }

    private void ShowRewardImages() {
        // From Start, this branch is reached for mini-game missions only when no toy was found.
        // The inner check repeats that test, and in that case Plans is shown whatever the mission
        // number.
        if (MonoSingleton<GameManager>.Instance.GetMissionLevelData(currentMission).isMiniGame)
        {
            // The rewards move 50 units down from where they are.
            float xPos = rewardImages.transform.localPosition.x;
            float yPos = rewardImages.transform.localPosition.y + -50f;
            float zPos = rewardImages.transform.localPosition.z;
            rewardImages.transform.localPosition = new Vector3(xPos, yPos, zPos);

            if (!MonoSingleton<BLEManager>.Instance.IsConnectedToToy()) {
                replayButton.GetComponent<RectTransform>().localPosition = new Vector3(REPLAY_BTN_XPOS_WITH_REWARD, 0.0f, 0.0f);
                menuButton.SetActive(true);
                plansButton.SetActive(true);
                nextButton.GetComponent<RectTransform>().localPosition = new Vector3(NEXT_BTN_XPOS_WITH_REWARD, 0.0f, 0.0f);
            }
        }
        else if (MonoSingleton<GameManager>.Instance.GetMissionLevelData(currentMission).reward != Reward.None)
        {
            // The Reward value is cast straight to BlockID, so each reward must have the same
            // numeric value as its block in BlockID.
            BlockID iconBlockID = (BlockID)MonoSingleton<GameManager>.Instance.GetMissionLevelData(currentMission).reward;

            Block iconBlock = MonoSingleton<GameManager>.Instance.GetBlockInfo(iconBlockID);
            rewardIcon.GetComponent<Image>().sprite = Resources.Load<Sprite>("CodeBlocks/" + iconBlock.iconImageName);
            rewardImages.SetActive(true);
            replayButton.GetComponent<RectTransform>().localPosition = new Vector3(REPLAY_BTN_XPOS_WITH_REWARD, 0.0f, 0.0f);
            menuButton.SetActive(true);
            // missions below 5 keep the Plans button hidden
            plansButton.SetActive(currentMission >= 5);
            nextButton.GetComponent<RectTransform>().localPosition = new Vector3(NEXT_BTN_XPOS_WITH_REWARD, 0.0f, 0.0f);
        }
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

    private void RemoveDSPButton() {
        plansButton.SetActive(false);
        // Only x changes and each button keeps its y and z, so the three remaining buttons sit at
        // -115, 0 and 115.
        replayButton.GetComponent<RectTransform>().localPosition = new Vector3(-115.0f, replayButton.GetComponent<RectTransform>().localPosition.y, replayButton.GetComponent<RectTransform>().localPosition.z);
        menuButton.GetComponent<RectTransform>().localPosition = new Vector3(0.0f, menuButton.GetComponent<RectTransform>().localPosition.y, menuButton.GetComponent<RectTransform>().localPosition.z);
        nextButton.GetComponent<RectTransform>().localPosition = new Vector3(115.0f, nextButton.GetComponent<RectTransform>().localPosition.y, nextButton.GetComponent<RectTransform>().localPosition.z);
    }

}
