/*
 * Runs the missions scene. It finds the Canvas and the instruction objects by name, shows an intro
 * popup when the current mission has localized intro text, and turns a finished mission into
 * analytics events plus exactly one result window. MissionComplete is the entry point for results:
 * ShowMissionResultWindow picks a failed, final, no-reward or normal completion prefab, and
 * ShowWindow places the chosen prefab on the Canvas. The hint controller stays inactive while the
 * intro popup is up, and CloseMission1IntroPopup turns it back on.
 */
using UnityEngine;

// Scene controller for MissionsScene. It handles displaying of mission results, and back button hit to indicate user is done with current mission,
public class MissionsSceneController : PMSceneController
{
	public GameObject missionCompleteFinalWindowPrefab;
	public GameObject missionCompleteWindowPrefab;
	public GameObject missionCompleteNoRewardWindowPrefab;
	public GameObject missionFailedWindowPrefab;
	public GameObject bonusChallengeWindowPrefab;

	private GameObject missionInstructionsController; 
	
	public GameObject missionInstructionsWindow;

	public GameObject deathStarBackButton;

	public GameObject mission1IntroductionPopupPrefab;
	
	private GameObject canvas;

// Overridden Monobehavior methods (Unity 3D scripting API)

	public void Start()
	{
		canvas = GameObject.Find("Canvas");
		
		// This is the name Unity gives an instantiated copy of the prefab, so it is found only if
		// that clone exists and is active when Start runs.
		missionInstructionsController = GameObject.Find("MissionInstructions(Clone)");
		missionInstructionsWindow = GameObject.Find("MissionInstructionsWindow");

		string missionIntroID = "MISSION_" + GameManager.Instance.GetCurrentMission() + "_INTRO";
		string missionIntro = LocalizationManager.Instance.GetLocalizedText(missionIntroID);
		// An empty localized intro means no popup. Otherwise the hint controller is switched off,
		// so hints wait until CloseMission1IntroPopup enables it again.
		if(!missionIntro.Equals(""))
		{
			missionInstructionsController.SetActive(false);
			ShowWindow(mission1IntroductionPopupPrefab);
		}
	}

	public void OnDestroy()
	{
		// Time.timeScale is global and outlives the scene, so it is reset to normal speed when
		// this controller is destroyed.
		Time.timeScale = 1.0f;
	}
	
// Functionality

	public void MissionComplete()
	{
		// Analytics
		if (BLEManager.Instance.IsConnectedToToy())
		{
			Analytics.Instance.TagEventWithOneAttribute(AnalyticsEvent.connected_when_mission_completed, AnalyticsAttribute.connected, AnalyticsValue.yes);
		}
		else
		{
			Analytics.Instance.TagEventWithOneAttribute(AnalyticsEvent.connected_when_mission_completed, AnalyticsAttribute.connected, AnalyticsValue.no);
		}

		ShowMissionResultWindow();
	}

	// Shows window if mission was a success or shows a window if the mission failed
	private void ShowMissionResultWindow()
	{		
		int currentMission = GameManager.Instance.GetCurrentMission();

		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();

		// The success and failure branches send the same connected and level attributes; only the
		// event name differs.
		if (GameManager.Instance.GetIsMissionSuccessful())
		{
			if (BLEManager.Instance.IsConnectedToToy())
			{
				dict.Add(AnalyticsAttribute.connected, AnalyticsValue.yes);
			}
			else
			{
				dict.Add(AnalyticsAttribute.connected, AnalyticsValue.no);
			}
			
			dict.Add(AnalyticsAttribute.level, currentMission.ToString());
			Analytics.Instance.TagEventWithAttributes(AnalyticsEvent.mission_succeeded, dict);


			// The last mission (current number equal to NUM_MISSIONS) always gets the final
			// window, whatever its reward. Any earlier mission whose level data has Reward.None
			// gets the no-reward window.
			if (currentMission == Constants.NUM_MISSIONS)
			{
				// Show window
				ShowWindow(missionCompleteFinalWindowPrefab);
			}
			else
			{
				// No reward condition
				if (GameManager.Instance.GetMissionLevelData(currentMission).reward == Reward.None)
				{
					ShowWindow(missionCompleteNoRewardWindowPrefab);
				}
				else
				{
					ShowWindow(missionCompleteWindowPrefab);
				}
			}
		}
		else
		{
			if (BLEManager.Instance.IsConnectedToToy())
			{
				dict.Add(AnalyticsAttribute.connected, AnalyticsValue.yes);
			}
			else
			{
				dict.Add(AnalyticsAttribute.connected, AnalyticsValue.no);
			}
			
			dict.Add(AnalyticsAttribute.level, currentMission.ToString());
			Analytics.Instance.TagEventWithAttributes(AnalyticsEvent.mission_failed, dict);
			
			ShowWindow(missionFailedWindowPrefab);
		}		
	}
	
	private void ShowWindow(GameObject prefab)
	{
		GameObject window = Instantiate(prefab) as GameObject;
		
		// SetParent keeps the world transform by default. The scale and position are therefore
		// reset afterwards, so the window sits at the Canvas centre at its own size.
		window.transform.SetParent(canvas.transform);
		window.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		window.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		
		window.SetActive(true);
	}

	// Called from DeathStarController (Death Star mission popup)
	public void ShowBonusChallengeWindow()
	{
		ShowWindow(bonusChallengeWindowPrefab);
	}

	// Mission Instruction Button
	public void OnMissionInstructionsButtonClicked()
	{
		// Enabling a closed window starts its hologram from OnEnable; only an open one is replayed
		// here.
		bool isWindowOpen = missionInstructionsWindow.activeInHierarchy;
		missionInstructionsWindow.SetActive(true);
		if (isWindowOpen)
			StartCoroutine(missionInstructionsWindow.GetComponent<MissionsInstructionsWindowController>().DisplayHologram());
	}

	// Called in an on click event
	public void OnMissionSceneControllerBackButtonClicked()
	{
		GameManager.Instance.PlayNavCloseSfx();
		
		// Hide Popups
		GameObject[] popups = GameObject.FindGameObjectsWithTag("DeathStarPopup");
		
		// FindGameObjectsWithTag returns only active objects, so popups that are already hidden
		// are not touched.
		foreach(GameObject popup in popups)
		{
			popup.SetActive(false);
		}

		deathStarBackButton.SetActive(false);
	}

	public void CloseMission1IntroPopup()
	{
		// Undoes the SetActive(false) from Start that hid the hint controller while the intro
		// popup was shown.
		missionInstructionsController.SetActive(true);
	}

}
