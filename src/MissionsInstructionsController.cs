/*
 * Drives the finger hints of the mission tutorial. Start docks this object under the Canvas just
 * below Popups, records where the scroll Content sits in the programming scene, and moves some
 * hints for widescreen. The instructions window calls DisplayingHologram as it opens, and the
 * public Show methods switch between hints. Each Show method first calls DisableAllTutorials, so
 * the five hints never overlap. RemovedHologram and the hologram coroutine show hints only when
 * ProgramController.tutorialDisabled is false, and only for missions 1 and 2.
 */
using UnityEngine;
using System.Collections;

public class MissionsInstructionsController : MonoBehaviour 
{
	public AudioClip popupSfx;

	public GameObject missionInstructions;

	public GameObject tutorial1;
	public GameObject tutorial1b;
	public GameObject tutorial1c;
	public GameObject tutorial2;
	public GameObject tutorial3;

	public GameObject contentScrollWindow;

	public GameObject program;

	private Vector3 contentScrollWindowStartPos	= new Vector3();
	
	// Use this for initialization
	void Start() 
	{
		program = GameObject.Find("Program");

		// Content is looked up only in the programming scene. In any other scene
		// contentScrollWindow keeps its Inspector value, and the stored start position stays the
		// zero vector, which ResetContentScrollWindow would then restore.
		if (Application.loadedLevelName == "ProgrammingScene")
		{
			contentScrollWindow = GameObject.Find("Content");
			contentScrollWindowStartPos = contentScrollWindow.transform.localPosition;
		}

		gameObject.transform.SetParent(GameObject.Find("Canvas").transform);
		// After SetParent this object is the Canvas's last child. Moving it to the index Popups
		// holds places it just before Popups, so popups draw over it.
		gameObject.transform.SetSiblingIndex(GameObject.Find("Canvas/Popups").transform.GetSiblingIndex());
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);

		//place tutorial 1c at the top right corner of the screen
		tutorial1c.transform.position = new Vector2(Screen.width,Screen.height);

		//Instructions to move the Hologram image up if we are on a widescreen
		if(GameManager.Instance.GetAspectRatio() > Constants.WIDESCREEN)
		{
			//move the instructions
			gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(gameObject.GetComponent<RectTransform>().anchoredPosition3D.x, -7, gameObject.GetComponent<RectTransform>().anchoredPosition3D.z);

			//move tutorial 1 & 1b
			tutorial1.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition3D = new Vector3(tutorial1.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition3D.x, 175, 0);
			tutorial1b.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition3D = new Vector3(tutorial1b.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition3D.x, 175.5f, 0);
		}

		missionInstructions.SetActive(true);
	}

	

	public void RemovedHologram()
	{
		// Mission 1 brings up the first hint, mission 2 brings up the scrolling hint, and any
		// other mission shows nothing.
		if(!program.GetComponent<ProgramController>().tutorialDisabled)
		{
			if(GameManager.Instance.GetCurrentMission() == 1)
			{
				DisableAllTutorials();
				tutorial1.SetActive(true);
			}
			else if(GameManager.Instance.GetCurrentMission() == 2)
			{
				ShowFingerScroll();
			}			
		}

	}	

	public void DisplayingHologram()
	{
		// The coroutine is started by its name, so StopCoroutine with the same string can stop it.
		StartCoroutine("DisplayHologramWhenScenePopulated");
	}

	public void ShowFingerScroll()
	{
				// Content is moved back to the position recorded in Start before the scroll hint
				// appears.
				ResetContentScrollWindow();
				DisableAllTutorials();
				tutorial2.SetActive(true);
	}

	public void ShowDragToPanel()
	{
		DisableAllTutorials();
		tutorial3.SetActive(true);
	}

	public void ResetContentScrollWindow()
	{
		contentScrollWindow.transform.localPosition = contentScrollWindowStartPos;
	}

	public void DisableAllTutorials()
	{
		tutorial1.SetActive(false);
		tutorial1b.SetActive(false);
		tutorial1c.SetActive(false);
		tutorial2.SetActive(false);
		tutorial3.SetActive(false);
	}

	public void ShowDraggingLeftTurnBlock()
	{
		DisableAllTutorials();
		tutorial1b.SetActive(true);
	}

	public void ShowTappingSendToToyButton()
	{
		DisableAllTutorials();
		tutorial1c.SetActive(true);
	}

	public void StopFingerHints()
	{
		DisableAllTutorials();
	}	
	
	private IEnumerator DisplayHologramWhenScenePopulated() 
	{		
		yield return new WaitForSeconds(0.05f); //give the scene time to populate
		GameManager.Instance.PlayNavOpenSfx();

		// The coroutine polls every 0.05 s until program is non-null, and only then reads its
		// ProgramController.
		while(program == null)
		{
			yield return new WaitForSeconds(0.05f); //give the scene time to populate
		}

		if (!program.GetComponent<ProgramController>().tutorialDisabled)
		{
			if (GameManager.Instance.GetCurrentMission() == 1)
			{
				DisableAllTutorials();
				tutorial1.SetActive(true);
			}
		}
	}
}
