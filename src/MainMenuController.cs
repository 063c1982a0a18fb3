/*
 * Runs the main menu. It starts background music, shows the build version, and every
 * BLE_UPDATE_SEC seconds polls the BLE manager to tint the Drive and Gallery buttons as enabled or
 * greyed. Each mode button stops the music, plays a load sound, loads its scene and tags a
 * mode_selected analytics event, plus a first_mode_selected event guarded by a GameManager flag.
 * Drive and Gallery need a connected toy; without one they add a not-connected popup to the Canvas
 * instead. The buy-toy buttons step from an ad popup to a parental gate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;

public class MainMenuController : MonoBehaviour {

    /// <summary>
    /// Polling period in seconds for CheckBlePeriodically, so the button tint can lag the real
    /// connection state by up to this long.
    /// </summary>
    private const float BLE_UPDATE_SEC = 1f;

    public GameObject driveButton;
    public GameObject galleryButton;
    public GameObject buildText;
    public GameObject adPopup;
    public GameObject parentalGate;
    public AudioClip backgroundSfx;
    public GameObject toyNotConnectedPopupPrefab;

    void Start () {
        // PlayerPrefs.GetFloat returns 0 when AppVersion was never stored, so the label would then
        // read v0.
        buildText.GetComponent<Text>().text = "v" + PlayerPrefs.GetFloat("AppVersion").ToString();

        MonoSingleton<GameManager>.Instance.PlayBackgroundMusic(backgroundSfx);

        StartCoroutine(CheckBlePeriodically(BLE_UPDATE_SEC));
        MonoSingleton<KnobSfxManager>.Instance.EnableSFX();

        // The GameManager flag lets this block run only on the first menu visit while the flag
        // stays set. ble_connected_at_launch is tagged only if a toy is already connected at that
        // moment, and a later connection does not set IsConnectedToToyThisSession here.
        if (!MonoSingleton<GameManager>.Instance.GetWasInMainMenuBefore())
        {
            MonoSingleton<GameManager>.Instance.SetWasInMainMenuBefore(true);

            if (MonoSingleton<BLEManager>.Instance.IsConnectedToToy())
            {
                MonoSingleton<GameManager>.Instance.SetIsConnectedToToyThisSession(true);
                MonoSingleton<Analytics>.Instance.TagEvent(AnalyticsEvent.ble_connected_at_launch);
            }
        }
    }

    void Update () {

    }

    void OnDestroy()
    {
        StopCoroutine(CheckBlePeriodically(BLE_UPDATE_SEC));
    }

    public void OnDriveButtonPressed()
    {
        if (MonoSingleton<BLEManager>.Instance.IsConnectedToToy())
        {
            MonoSingleton<GameManager>.Instance.StopBackgroundMusic();
            MonoSingleton<GameManager>.Instance.PlayModeLoadSfx();
            Application.LoadLevel("DriveScene");
            MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.mode_selected, AnalyticsAttribute.mode, AnalyticsValue.drive);

            // The same guard is repeated in every mode handler. Whichever button the player
            // presses first records first_mode_selected with its own mode value, and later presses
            // skip it.
            if (!MonoSingleton<GameManager>.Instance.GetIsFirstModeSelected())
            {
                MonoSingleton<GameManager>.Instance.SetIsFirstModeSelected(true);
                MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.first_mode_selected, AnalyticsAttribute.mode, AnalyticsValue.drive);
            }
        }
        else
        {
            // Without a toy the menu stays open. The prefab copy is parented to the object named
            // Canvas with worldPositionStays false so it keeps its prefab layout, and
            // SetAsLastSibling draws it above the other Canvas children.
            GameObject ToyNotConnectedPopup = Instantiate(toyNotConnectedPopupPrefab) as GameObject;
            ToyNotConnectedPopup.transform.SetParent(GameObject.Find("Canvas").transform, false);
            ToyNotConnectedPopup.transform.SetAsLastSibling();
        }
    }

    public void OnProgrammingButtonPressed()
    {
        // ProgrammingScene is also loaded by the mission windows in this document, which do not
        // touch this flag; clearing it here marks the visit as free programming.
        MonoSingleton<GameManager>.Instance.isMissionMode = false;
        MonoSingleton<GameManager>.Instance.StopBackgroundMusic();
        MonoSingleton<GameManager>.Instance.PlayModeLoadSfx();
        Application.LoadLevel("ProgrammingScene");
        MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.mode_selected, AnalyticsAttribute.mode, AnalyticsValue.programming);

        if (!MonoSingleton<GameManager>.Instance.GetIsFirstModeSelected())
        {
            MonoSingleton<GameManager>.Instance.SetIsFirstModeSelected(true);
            MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.first_mode_selected, AnalyticsAttribute.mode, AnalyticsValue.programming);
        }
    }

    public void OnMissionsButtonPressed()
    {
        MonoSingleton<GameManager>.Instance.StopBackgroundMusic();
        MonoSingleton<GameManager>.Instance.PlayModeLoadSfx();
        Application.LoadLevel("MissionsSelectionScene");
        MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.mode_selected, AnalyticsAttribute.mode, AnalyticsValue.missions);

        if (!MonoSingleton<GameManager>.Instance.GetIsFirstModeSelected())
        {
            MonoSingleton<GameManager>.Instance.SetIsFirstModeSelected(true);
            MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.first_mode_selected, AnalyticsAttribute.mode, AnalyticsValue.missions);
        }
    }

    public void OnGalleryButtonPressed()
    {
        if (MonoSingleton<BLEManager>.Instance.IsConnectedToToy())
        {
            MonoSingleton<GameManager>.Instance.StopBackgroundMusic();
            MonoSingleton<GameManager>.Instance.PlayModeLoadSfx();
            Application.LoadLevel("GalleryScene");
            MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.mode_selected, AnalyticsAttribute.mode, AnalyticsValue.gallery);

            if (!MonoSingleton<GameManager>.Instance.GetIsFirstModeSelected())
            {
                MonoSingleton<GameManager>.Instance.SetIsFirstModeSelected(true);
                MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.first_mode_selected, AnalyticsAttribute.mode, AnalyticsValue.gallery);
            }
        }
        else
        {
            GameObject ToyNotConnectedPopup = Instantiate(toyNotConnectedPopupPrefab) as GameObject;
            ToyNotConnectedPopup.transform.SetParent(GameObject.Find("Canvas").transform, false);
            ToyNotConnectedPopup.transform.SetAsLastSibling();
        }
    }

    public void OnSettingsButtonPressed()
    {
        MonoSingleton<GameManager>.Instance.StopBackgroundMusic();
        // Settings plays the nav-open sound instead of the mode-load sound, but analytics still
        // counts it as a mode.
        MonoSingleton<GameManager>.Instance.PlayNavOpenSfx();
        Application.LoadLevel("SettingsScene");
        MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.mode_selected, AnalyticsAttribute.mode, AnalyticsValue.settings);

        if (!MonoSingleton<GameManager>.Instance.GetIsFirstModeSelected())
        {
            MonoSingleton<GameManager>.Instance.SetIsFirstModeSelected(true);
            MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.first_mode_selected, AnalyticsAttribute.mode, AnalyticsValue.settings);
        }
    }

    public void OnBuyToyButtonPressed()
    {
        // Buying does not leave the menu: it only shows adPopup, and it is counted both as a mode
        // selection and as a buy_link_selected event.
        MonoSingleton<GameManager>.Instance.PlayPopupSfx();
        adPopup.SetActive(true);
        MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.mode_selected, AnalyticsAttribute.mode, AnalyticsValue.buy_toy);
        MonoSingleton<Analytics>.Instance.TagEvent(AnalyticsEvent.buy_link_selected);

        if (!MonoSingleton<GameManager>.Instance.GetIsFirstModeSelected())
        {
            MonoSingleton<GameManager>.Instance.SetIsFirstModeSelected(true);
            MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.first_mode_selected, AnalyticsAttribute.mode, AnalyticsValue.buy_toy);
        }
    }

    public void OnCancelBuyToyButtonPressed()
    {
        // Closing the ad is tagged as the first step of the buy_flow event.
        MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.buy_flow, AnalyticsAttribute.button, AnalyticsValue.step1_ad_close_button);
        MonoSingleton<GameManager>.Instance.PlayNavCloseSfx();
        adPopup.SetActive(false);
    }

    public void OnBuySmartR2D2ButtonPressed()
    {
        // This only swaps adPopup for parentalGate and opens nothing else.
        MonoSingleton<GameManager>.Instance.PlayPopupSfx();
        adPopup.SetActive(false);
        parentalGate.SetActive(true);
    }

    private IEnumerator LoadSceneAfterAudio(string scene, float length)
    {
        yield return new WaitForSeconds(length);
        Application.LoadLevel(scene);
    }

    /// <summary>
    /// Checks the connection at once and then every period seconds, so the tint is right from Start
    /// instead of after the first wait. The loop never ends by itself.
    /// </summary>
    private IEnumerator CheckBlePeriodically(float period)
    {
        while (true)
        {
            if (MonoSingleton<BLEManager>.Instance.IsConnectedToToy())
            {
                EnableBleButtons(true);
            }
            else
            {
                EnableBleButtons(false);
            }

            yield return new WaitForSeconds(period);
        }
    }

    /// <summary>
    /// The tint is only visual; OnDriveButtonPressed and OnGalleryButtonPressed still check the
    /// connection themselves.
    /// </summary>
    private void EnableBleButtons(bool val)
    {
        SetButton(driveButton, val);
        SetButton(galleryButton, val);
    }

    /// <summary>
    /// Tints only direct children of the button that carry a TextMeshProUGUI or an Image: white
    /// when enabled, Constants.DISABLED_COLOR otherwise. The button's own components and deeper
    /// descendants are left unchanged.
    /// </summary>
    private void SetButton(GameObject button, bool val)
    {
        Color buttonColor;
        if (val == true)
        {
            buttonColor = Color.white;
        }
        else
        {
            buttonColor = Constants.DISABLED_COLOR;
        }
        foreach (Transform child in button.transform)
        {
            if (child.GetComponent<TextMeshProUGUI>() != null)
            {
                child.GetComponent<TextMeshProUGUI>().color = buttonColor;
            }
            if (child.GetComponent<Image>() != null)
            {
                child.GetComponent<Image>().color = buttonColor;
            }
        }
    }
}
