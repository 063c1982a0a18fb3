/*
 * Fills the introductory popup for the current mission. Awake stores the mission number and sets
 * the intro text. Start then builds a row of block icons from that mission's
 * instructionsTopImageNames, except for mission 4, which shows a separate prebuilt icon group. The
 * OK button restores normal time scale, hides the popup and tells the scene's
 * MissionsSceneController to close it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Mission1IntroductionPopupController : MonoBehaviour {

    public GameObject okButton;
    public TextMeshProUGUI intro;
    public Transform iconsT;
    public Transform iconsT_Mission4_SpecialCase;
    public GameObject introIconPrefab;

    private GameObject missionsSceneController;
    private int mission;


	void Awake ()
    {
        mission = MonoSingleton<GameManager>.Instance.GetCurrentMission();
        // For mission 3 the text becomes MISSION_3_INTRO.
        intro.text = "MISSION_" + mission+"_INTRO";
	}

	void Start ()
    {
        // The controller is found by its clone name, so it must already exist, with exactly this
        // name, when Start runs.
        missionsSceneController = GameObject.Find("MissionsSceneController(Clone)");
        if (mission == 4)
        {
            iconsT.gameObject.SetActive(false);
            iconsT_Mission4_SpecialCase.gameObject.SetActive(true);
        }
        else
        {
            // missions is indexed directly by the mission number.
            string[] iconImages = MonoSingleton<GameManager>.Instance.missions[mission].instructionsTopImageNames;
            Debug.Log(iconImages);
            if (iconImages != null)
            {
                for (int i = 0; i < iconImages.Length; ++i)
                {
                    Debug.Log(iconImages[i]);
                    GameObject iconGameObject = Instantiate(introIconPrefab) as GameObject;
                    iconGameObject.transform.SetParent(iconsT);
                    // SetParent without worldPositionStays false adjusts local scale to keep world
                    // scale, so the scale is reset to 1 afterwards.
                    iconGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    iconGameObject.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("CodeBlocks/" + iconImages[i]);
                    iconGameObject.transform.GetChild(0).GetComponent<Image>().SetNativeSize();

                    // For mission 6, each icon also shows its VariableSelector child.
                    if (mission == 6)
                    {
                        iconGameObject.transform.GetChild(0).FindChild("VariableSelector").gameObject.SetActive(true);
                    }
                }
            }
        }
	}

    public void OnClickOKButton()
    {
        Time.timeScale = 1f;
        MonoSingleton<GameManager>.Instance.PlayNavCloseSfx();
        gameObject.SetActive(false);
        missionsSceneController.GetComponent<MissionsSceneController>().CloseMission1IntroPopup();
    }
}
