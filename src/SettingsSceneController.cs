/*
 * Runs the settings screen: it switches between the main, privacy-policy and help windows through
 * settingsState, toggles app sound through AudioListener.volume and a saved mute flag, and lists
 * and applies languages. The first time the help window opens, its scrollable panel is built from
 * a table of localization keys, sprite names and spacer markers. Clicking a help tab disables the
 * tabs and the ScrollRect, and a Scroll coroutine moves the panel and then calls EnableHelpButtons
 * to restore them. Collision callbacks highlight tabs as sections pass. Returning to the main menu
 * and choosing a language both load a scene only after the button's clip length has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class SettingsSceneController : MonoBehaviour {

	/// <summary>
	/// Labels starting with this prefix name a sprite in Resources/Settings, not text; the prefix
	/// is stripped before loading.
	/// </summary>
	public const string IMAGE_PREFIX = "Image_";
	/// <summary>
	/// Label marker that produces a blank spacer row instead of a text item.
	/// </summary>
	public const string LINE_SPACER = "LINE_SPACER";

	/// <summary>
	/// Must equal the row count of the label table in CreateTroubleshootingText and the length of
	/// sectionItems.
	/// </summary>
	public const int NUM_TROUBLESHOOTING_SECTIONS = 7;
	private const float SECTION_HEIGHT = 26;
	private const float ITEM_HEIGHT = 26;
	private const float BULLET_MARGIN = 35;
	private const float BULLET_SHIFT = 0;
	private const float PANEL_DRIVE_POS = 1243;
	/// <summary>
	/// Header objects are named "Section" + index, so these targets are the headers of sections 0
	/// and 3; Scroll, OnEnterCollision and SetAboutYPosition match on these names.
	/// </summary>
	private const string TROUBLESHOOTING_TOP_TARGET = "Section0";
	private const string TROUBLESHOOTING_ABOUT_TARGET = "Section3";

	public float SCROLL_SPEED = 0;
	/// <summary>
	/// Scroll divides elapsed time by this, so with 2 the panel is halfway after 1 second and
	/// arrives after 2.
	/// </summary>
	public float SCROLL_DURATION_SEC = 2;

	public AudioClip navCloseSfx;
	public AudioClip buttonPressSfx;

	// Sound
	public GameObject soundsButton;
	public GameObject soundsButtonIcon;
	public GameObject soundsButtonText;
	public Sprite audioOnSprite;
	public Sprite audioOffSprite;

	// First screen
	public GameObject settingsMain;

	// Second screen
	public GameObject settingsPrivacyPolicy;

	// Third screen
	public GameObject settingsRalreliaSite;

	// Fourth screen
	public GameObject settingsHelp;
	public GameObject uiImagePrefab;
	public GameObject settingsPrivacyPolicyText;
	public GameObject parentalGate;
	public GameObject settingsHelpTroubleshootingButton;
	public GameObject settingsHelpAboutButton;
	public GameObject settingsHelpFaqButton;
	/// <summary>
	/// Header object for each section, filled by InstantiateTroubleshootingSectionHeader.
	/// </summary>
	public GameObject[] troubleshootingSection;
	/// <summary>
	/// Indexed [section, label index]; Start sizes the second dimension to the largest sectionItems
	/// entry, so shorter sections leave unused slots null.
	/// </summary>
	public GameObject[,] troubleshootingItem;
	public GameObject settingsTroubleshootingText;

	public GameObject troubleshootingSectionPrefab;
	public GameObject troubleshootingItemPrefab;
	public GameObject troubleshootingItemBulletPrefab;
	public GameObject troubleshootingPanel;
	public GameObject lineSpacerPrefab;
	private float currPanelPos;
	private float prevPanelPos;
	/// <summary>
	/// How many labels each section consumes; each entry must not exceed the length of the matching
	/// row in the label table.
	/// </summary>
	private int[] sectionItems;
	private bool isBelowDriveSection = false;
	/// <summary>
	/// Keeps the help content from being instantiated twice within one scene load.
	/// </summary>
	private bool isTextAlreadyInstantiated = false;
	/// <summary>
	/// Panel Y offset that brings the about header into view; written by SetAboutYPosition.
	/// </summary>
	private float aboutYPosition;

	private enum Direction {
		UP,
		DOWN
	};

	// Fifth screen - language options
	public GameObject languagesSection;
	public GameObject languageButton;
	public GameObject invisibleLanguageButtonForTouching;
	public GameObject languagesMenu;
	public GameObject languagesMenuPanel;
	public GameObject languageMenuItemPrefab;

	/// <summary>
	/// Child indices inside a language menu item prefab, one text child per script; English (index
	/// 0) holds the Latin-script label.
	/// </summary>
	private enum SettingsLanguageMenuItem {
		English,
		Cyrillic,
		Korean,
		ChineseSimplified,
		ChineseTraditional,
		Japanese
	}
	/// <summary>
	/// Maps each native language name, which is also a menu item's object name, to the id passed to
	/// GameManager.SetAppLanguage.
	/// </summary>
	private Dictionary<string, string> englishNameOfLanguage;


	private enum SettingsState {
		MAIN,
		PRIVACY_POLICY,
		RALRELIA_SITE,
		HELP
	}
	private SettingsState settingsState;

	/// <summary>
	/// Counters and start time for the hidden unlock sequence; see OnTroubleshootingButtonClicked.
	/// </summary>
	private int consPressTroubleButton = 0;
	private int consPressAboutButton = 0;
	private float startTimeEasterEgg;

	// Use this for initialization
	void Start() {
		settingsState = SettingsState.MAIN;
		// Must be filled before any SetLanguage call, which looks names up here.
		LoadDictionaryEnglishNamesOfLanguages();

		// Set sounds depending on how much volume is set to.
		// Technically, it should be saved as its own value in player prefs.
		if (AudioListener.volume == 0) {
			SetAudio(false);
		} else {
			SetAudio(true);
		}

		// Set troubleshooting texts.
		sectionItems = new int[] {11, 5, 5, 4, 4, 4, 4};
		troubleshootingSection = new GameObject[NUM_TROUBLESHOOTING_SECTIONS];

		// Calculate total number of possible troubleshooting items
		int arrCols = 0;
		// Finds the largest count (11 here) to use as the second array dimension.
		for (int i = 0; i < NUM_TROUBLESHOOTING_SECTIONS; i++) {
			if (sectionItems[i] > arrCols) {
				arrCols = sectionItems[i];
			}
		}
		troubleshootingItem = new GameObject[NUM_TROUBLESHOOTING_SECTIONS, arrCols];

		// If User is directed here by the Pairing Button being pressed.
		if (GameManager.Instance.GetIsPairingHelpClicked()) {
			// Opens help directly; OnHelpButtonClicked clears the pairing flag and skips the click
			// sound in this case.
			OnHelpButtonClicked();
		}

		SetButtonTextFromCurrentLanguage();
	}

	// Update is called once per frame
	void Update() {

	}

	public void OnBackButtonClicked() {
		GameManager.Instance.PlayClip(navCloseSfx);
		switch (settingsState) {
		case SettingsState.MAIN:
			// Waiting the clip length lets the close sound finish before the scene changes.
			StartCoroutine(LoadSceneAfterAudio("MainMenuScene", navCloseSfx.length));
			break;

		default:
			// Any sub-window returns to the main window instead of leaving the scene.
			settingsState = SettingsState.MAIN;

			// Deactivate all windows.
			DeactivateWindows();

			// Activate main settings window.
			settingsMain.SetActive(true);
			break;
		}
	}

	public void OnAppSoundsButtonClicked() {
		// The on/off state is read from the icon's sprite name; if the on-sprite is not named
		// "Settings_VolumeOn", every press takes the unmute branch.
		if (soundsButtonIcon.GetComponent<Image>().sprite.name.Equals("Settings_VolumeOn")) {
			SetAudio(false);
			// Saved preference; Start in this class derives the state from AudioListener.volume
			// instead.
			PlayerPrefsX.SetBool("MuteSetting", true);
			PlayerPrefs.Save();
			Analytics.Instance.TagEvent(AnalyticsEvent.mute_selected);
		} else {
			GameManager.Instance.PlayClip(buttonPressSfx);
			SetAudio(true);
			PlayerPrefsX.SetBool("MuteSetting", false);
			PlayerPrefs.Save();
		}
	}

	public void OnLanguageButtonClicked() {
		GameManager.Instance.PlayClip(buttonPressSfx);

		// Remove language menu, display list of languages to select from
		languageButton.SetActive(false);
		// The invisible touch area is hidden with the button so it cannot reopen the menu while
		// the list is shown.
		invisibleLanguageButtonForTouching.SetActive(false);
		DisplayLanguageMenu();
	}

	public void SetLanguage(string name) {
		// name must be a key of englishNameOfLanguage, such as a menu item's object name; any
		// other string throws KeyNotFoundException.
		GameManager.Instance.SetAppLanguage(englishNameOfLanguage[name]);
		GameManager.Instance.PlayClip(buttonPressSfx);

		// Update all texts that may be in the PairingPopupCanvas
		GameObject popupGameObject = GameObject.Find("PairingPopupCanvas");
		if (popupGameObject) {
			foreach (LocalizeTextMeshProUGUI item in popupGameObject.transform.GetComponentsInChildren<LocalizeTextMeshProUGUI>(true)) {
				item.UpdateText();
			}
		}

		// Reloading this scene after the click sound rebuilds its texts, including the language
		// button label from SetButtonTextFromCurrentLanguage.
		StartCoroutine(LoadSceneAfterAudio("SettingsScene", buttonPressSfx.length));
	}

	public void OnPrivacyPolicyButtonClicked() {
		GameManager.Instance.PlayClip(buttonPressSfx);
		settingsState = SettingsState.PRIVACY_POLICY;

		// Deactivate all windows.
		DeactivateWindows();

		// Activate Privacy Policy window.
		settingsPrivacyPolicy.SetActive(true);
		Analytics.Instance.TagEvent(AnalyticsEvent.privacy_policy_selected);
	}

	public void OnHelpButtonClicked() {
		// The pairing flag is consumed here so a later normal visit does not reopen help
		// automatically; no click sound since no button was pressed.
		if (GameManager.Instance.GetIsPairingHelpClicked()) {
			GameManager.Instance.SetIsPairingHelpClicked(false);
		} else {
			GameManager.Instance.PlayClip(buttonPressSfx);
		}
		settingsState = SettingsState.HELP;

		// Deactivate all windows.
		DeactivateWindows();

		// Activate Help window.
		settingsHelp.SetActive(true);
		Analytics.Instance.TagEvent(AnalyticsEvent.settings_help_selected);

		// Highlight button.
		HighlightTroubleshootingButton();

		// Set up Troubleshooting scroll.
		troubleshootingPanel.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
		settingsTroubleshootingText.GetComponent<ScrollRect>().inertia = false;
		settingsTroubleshootingText.SetActive(true);

		StartCoroutine(EnableInertia());

		if (!isTextAlreadyInstantiated) {
			isTextAlreadyInstantiated = true;
			CreateTroubleshootingText();
		}

		// Opening help restarts the hidden press sequence from zero.
		if (Constants.ENABLE_UNLOCK_MISSIONS) {
			consPressTroubleButton = 0;
			consPressAboutButton = 0;
		}
	}

	/// <summary>
	/// settingsState stays MAIN while the parental gate shows, so the back button from here loads
	/// MainMenuScene.
	/// </summary>
	public void OnRalreliaSiteButtonClicked() {
		GameManager.Instance.PlayClip(buttonPressSfx);

		// Deactivate Main window.
		settingsMain.SetActive(false);

		// Display Parental Gate.
		parentalGate.SetActive(true);
		Analytics.Instance.TagEvent(AnalyticsEvent.ralrelia_site_selected);
	}

	public void OnTroubleshootingButtonTouched() {
		// Pressing darkens all tabs; the click handler then highlights one.
		DarkenAllHelpButtons();
	}

	public void OnTroubleshootingButtonClicked() {
		// Tabs and scrolling stay disabled until the Scroll coroutine ends and calls
		// EnableHelpButtons.
		DisableHelpButtons();
		GameManager.Instance.PlayClip(buttonPressSfx);

		// With CONSEC_PRESS_REQD of 3, for example: T,T,T sets the trouble counter to 3; A,A,A
		// raises the about counter to 3 and resets the trouble counter; T,T,T again restarts the
		// timer on its first press and on the third unlocks if less than MAX_SEC_EASTER_EGG
		// seconds passed since that first press. Both counters reset either way.
		if (Constants.ENABLE_UNLOCK_MISSIONS) {
			consPressTroubleButton++;

			if (consPressTroubleButton == 1) {
				startTimeEasterEgg = Time.time;
			}
			if (consPressTroubleButton == Constants.CONSEC_PRESS_REQD && consPressAboutButton == Constants.CONSEC_PRESS_REQD) {
				consPressTroubleButton = 0;
				consPressAboutButton = 0;

				// Unlock all missions and blocks if the required presses happened within the time limit.
				float timeDifference = Time.time - startTimeEasterEgg;
				if (timeDifference < Constants.MAX_SEC_EASTER_EGG) {
					// Code to unlock missions.
					UnlockAllMissions();
				}
			}
		}

		HighlightTroubleshootingButton();
		// Scroll calls EnableHelpButtons when done, re-enabling the tabs.
		StartCoroutine("Scroll", TROUBLESHOOTING_TOP_TARGET);
	}

	public void OnAboutButtonTouched() {
		DarkenAllHelpButtons();
	}

	public void OnAboutButtonClicked() {
		DisableHelpButtons();
		GameManager.Instance.PlayClip(buttonPressSfx);

		if (Constants.ENABLE_UNLOCK_MISSIONS) {
			// About presses only count after exactly the required troubleshooting presses; any
			// other about press restarts the whole sequence.
			if (consPressTroubleButton == Constants.CONSEC_PRESS_REQD) {
				consPressAboutButton++;

				if (consPressAboutButton == Constants.CONSEC_PRESS_REQD) {
					// Clearing the trouble counter requires a fresh run of troubleshooting
					// presses, which also restarts the timer.
					consPressTroubleButton = 0;
				}
			} else {
				consPressTroubleButton = 0;
				consPressAboutButton = 0;
			}
		}

		HighlightAboutButton();
		StartCoroutine("Scroll", TROUBLESHOOTING_ABOUT_TARGET);
	}

	public void OnFaqButtonTouched() {
		DarkenAllHelpButtons();
	}

	public void OnFaqButtonClicked() {
		DisableHelpButtons();
		GameManager.Instance.PlayClip(buttonPressSfx);
		HighlightFaqButton();
		// Applies the new button colors in the same frame.
		Canvas.ForceUpdateCanvases();
		// No scroll follows to enable the buttons again.
		EnableHelpButtons();
	}

	public void OnResetButtonClicked() {
		GameManager.Instance.PlayClip(buttonPressSfx);
		// Resets saved mission progress to zero and re-initializes block data.
		PlayerPrefs.SetInt("LastMissionCompleted", 0);
		PlayerPrefs.Save();
		GameManager.Instance.InitBlocksData();
	}

	public void OnCodeBreakingButtonClicked() {
		GameManager.Instance.PlayClip(buttonPressSfx);
		GameManager.Instance.SetCurrentMission(5);
		// Loads immediately, without waiting for the click sound.
		Application.LoadLevel("CodeBreakingScene");
	}

	/// <summary>
	/// Hides every window, including the troubleshooting text, so callers then activate just one.
	/// </summary>
	private void DeactivateWindows() {
		settingsTroubleshootingText.SetActive(false);
		settingsMain.SetActive(false);
		settingsPrivacyPolicy.SetActive(false);
		settingsRalreliaSite.SetActive(false);
		settingsHelp.SetActive(false);
	}

	private void CreateTroubleshootingText() {
		// Passed to each instantiate method but never read; the code sets no positions, children
		// are only parented in label order.
		float nextYPos = 0;

		// Hardcode text for now.
		string[][] labels = new string[NUM_TROUBLESHOOTING_SECTIONS][] {
			new string[] {
				LINE_SPACER,
				"HELP_TRB_01_HEAD",
				LINE_SPACER,
				"HELP_TRB_01_01",
				IMAGE_PREFIX + "Settings_Help_TurnOn",
				"HELP_TRB_01_02",
				LINE_SPACER,
				"HELP_TRB_01_03",
				LINE_SPACER,
				"HELP_TRB_01_04",
				IMAGE_PREFIX + "Settings_Help_HoldNear"
			},
			new string[] {
				LINE_SPACER,
				"HELP_TRB_02_HEAD",
				LINE_SPACER,
				"HELP_TRB_02_01",
				IMAGE_PREFIX + "Settings_Help_BattLocation"
			},
			new string[] {
				LINE_SPACER,
				"HELP_TRB_03_HEAD",
				LINE_SPACER,
				"HELP_TRB_03_01",
				LINE_SPACER
			},
			new string[] {
				LINE_SPACER,
				"GLB_DRIVE",
				LINE_SPACER,
				"HELP_ABT_01_01"
			},
			new string[] {
				LINE_SPACER,
				"GLB_PROGRAMMING",
				LINE_SPACER,
				"HELP_ABT_02_01"
			},
			new string[] {
				LINE_SPACER,
				"GLB_MISSIONS",
				LINE_SPACER,
				"HELP_ABT_03_01"
			},
			new string[] {
				LINE_SPACER,
				"GLB_GALLERY",
				LINE_SPACER,
				"HELP_ABT_04_01"
			}
		};

		// Index 1 is always treated as the section header whatever its text, so each row keeps its
		// heading key second. Other labels go by prefix: "Image_Settings_Help_TurnOn" loads sprite
		// "Settings/Settings_Help_TurnOn", LINE_SPACER adds a blank row, anything else becomes a
		// text item holding the key.
		for (int i = 0; i < NUM_TROUBLESHOOTING_SECTIONS; i++) {
			for (int j = 0; j < sectionItems[i]; j++) {
				if (j == 1) {
					InstantiateTroubleshootingSectionHeader(i, nextYPos, labels[i][1]);
				} else if (labels[i][j].StartsWith(IMAGE_PREFIX)) {
					InstantiateTroubleshootingImage(i, j, nextYPos, labels[i][j].Substring(IMAGE_PREFIX.Length));
				} else if (labels[i][j].Equals(LINE_SPACER)) {
					InstantiateLineSpacerPrefab();
				} else {
					InstantiateTroubleshootingItem(i, j, nextYPos, labels[i][j]);
				}
			}
		}

		// Runs after all objects exist so the about header can be found.
		SetAboutYPosition();
	}

	private void SetAboutYPosition() {
		// Get bottom of About Section
		aboutYPosition = GameObject.Find(TROUBLESHOOTING_ABOUT_TARGET).GetComponent<RectTransform>().localPosition.y;
		aboutYPosition = -aboutYPosition - 40;
	}

	private void InstantiateLineSpacerPrefab() {
		GameObject line_spacer = Instantiate(lineSpacerPrefab) as GameObject;
		// Spacers are not stored in any array; they exist only as panel children.
		line_spacer.transform.SetParent(troubleshootingPanel.transform);
		line_spacer.name = "line_spacer";
		// A single space rather than empty text, so the spacer still lays out as one line.
		line_spacer.GetComponent<TextMeshProUGUI>().text = " ";
		// SetParent keeps world scale by default, which can change the local scale; this restores
		// 1.
		line_spacer.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
		Canvas.ForceUpdateCanvases();
	}

	private void InstantiateTroubleshootingSectionHeader(int sectionIndex, float nextYPos, string text) {
		troubleshootingSection[sectionIndex] = Instantiate(troubleshootingSectionPrefab) as GameObject;
		troubleshootingSection[sectionIndex].transform.SetParent(troubleshootingPanel.transform);
		// This name is the target matched by Find, Scroll and the collision callbacks.
		troubleshootingSection[sectionIndex].name = "Section" + sectionIndex;
		troubleshootingSection[sectionIndex].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
		troubleshootingSection[sectionIndex].GetComponent<TextMeshProUGUI>().text = text;
		troubleshootingSection[sectionIndex].GetComponent<TextMeshProUGUI>().color = Constants.BLUE_TEXT_TMPRO;
		Canvas.ForceUpdateCanvases();
		// Rebuilds the text mesh now so its size is current before later items are added.
		troubleshootingSection[sectionIndex].GetComponent<TextMeshProUGUI>().ForceMeshUpdate();
	}

	private void InstantiateTroubleshootingImage(int sectionIndex, int itemIndex, float nextYPos, string spriteName) {
		troubleshootingItem[sectionIndex, itemIndex] = Instantiate(uiImagePrefab) as GameObject;
		// Resources.Load returns null when no sprite exists at that path, leaving the image
		// without a sprite.
		Sprite img = Resources.Load<Sprite>("Settings/" + spriteName);
		troubleshootingItem[sectionIndex, itemIndex].GetComponent<UnityEngine.UI.Image>().sprite = img;
		// Sizes the image rect to the sprite's pixel dimensions.
		troubleshootingItem[sectionIndex, itemIndex].GetComponent<UnityEngine.UI.Image>().SetNativeSize();
		troubleshootingItem[sectionIndex, itemIndex].transform.SetParent(troubleshootingPanel.transform);
		troubleshootingItem[sectionIndex, itemIndex].name = "Section" + sectionIndex + "Item" + itemIndex;
		troubleshootingItem[sectionIndex, itemIndex].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
	}

	private void InstantiateTroubleshootingItem(int sectionIndex, int itemIndex, float nextYPos, string text) {
		troubleshootingItem[sectionIndex, itemIndex] = Instantiate(troubleshootingItemPrefab) as GameObject;
		troubleshootingItem[sectionIndex, itemIndex].transform.SetParent(troubleshootingPanel.transform);
		troubleshootingItem[sectionIndex, itemIndex].name = "Section" + sectionIndex + "Item" + itemIndex;
		troubleshootingItem[sectionIndex, itemIndex].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
		troubleshootingItem[sectionIndex, itemIndex].GetComponent<TextMeshProUGUI>().text = text;
		Canvas.ForceUpdateCanvases();
		// Uses this section's header, which already exists because index 0 of each row is a spacer
		// and index 1 is the header.
		troubleshootingSection[sectionIndex].GetComponent<TextMeshProUGUI>().ForceMeshUpdate();
		troubleshootingItem[sectionIndex, itemIndex].SetActive(true);
	}

	/// <summary>
	/// Each highlight darkens all three tabs, then sets one tab's normal color; ColorBlock is a
	/// struct, so it must be copied, changed and assigned back.
	/// </summary>
	private void HighlightTroubleshootingButton() {
		DarkenAllHelpButtons();

		Button helpButton = settingsHelpTroubleshootingButton.GetComponent<Button>();
		ColorBlock cb = helpButton.colors;
		cb.normalColor = Constants.HIGHLIGHT_BLUE_FILL;
		helpButton.colors = cb;

		Canvas.ForceUpdateCanvases();
	}

	private void HighlightAboutButton() {
		DarkenAllHelpButtons();

		Button helpButton = settingsHelpAboutButton.GetComponent<Button>();
		ColorBlock cb = helpButton.colors;
		cb.normalColor = Constants.HIGHLIGHT_BLUE_FILL;
		helpButton.colors = cb;

		Canvas.ForceUpdateCanvases();
	}

	private void HighlightFaqButton() {
		DarkenAllHelpButtons();

		Button helpButton = settingsHelpFaqButton.GetComponent<Button>();
		ColorBlock cb = helpButton.colors;
		cb.normalColor = Constants.HIGHLIGHT_BLUE_FILL;
		helpButton.colors = cb;

		Canvas.ForceUpdateCanvases();
	}

	/************************************
	 *       5th screen, Languages      *
	 ************************************/
	private void DisplayLanguageMenu() {
		// Get the total number supported, 
		// then create the menu items dynamically.
		float diff = 0;
		// Items are placed manually 92 units apart: item i at y = -92 * i, so item 3 sits at -276.
		GameObject[] languageMenuItem = new GameObject[Constants.NUM_LANGUAGES];
		languagesMenu.SetActive(true);
		for (int i = 0; i < Constants.NUM_LANGUAGES; i++) {
			languageMenuItem[i] = Instantiate(languageMenuItemPrefab) as GameObject;
			languageMenuItem[i].transform.SetParent(languagesMenuPanel.transform);
			diff = -(i * (92));	// Height of menu item
			languageMenuItem[i].transform.localPosition = new Vector3(0, diff, 0);
			languageMenuItem[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			// Indices 0 to 13 use the English child only; 14 to 18 hide it and show the child for
			// their script. Each object name is a key of englishNameOfLanguage.
			switch (i) {
			case 0:
				languageMenuItem[i].name = "DANSK";
				break;
			case 1:
				languageMenuItem[i].name = "DEUTSCH";
				break;
			case 2:
				languageMenuItem[i].name = "ENGLISH";
				break;
			case 3:
				languageMenuItem[i].name = "ESPAÑOL";
				break;
			case 4:
				languageMenuItem[i].name = "FRANÇAIS";
				break;
			case 5:
				languageMenuItem[i].name = "ITALIANO";
				break;
			case 6:
				languageMenuItem[i].name = "NEDERLANDS";
				break;
			case 7:
				languageMenuItem[i].name = "NORSK";
				break;
			case 8:
				languageMenuItem[i].name = "POLSKI";
				break;
			case 9:
				languageMenuItem[i].name = "PORTUGUÊS";
				break;
			case 10:
				languageMenuItem[i].name = "PORTUGUÊS DO BRASIL";
				break;
			case 11:
				languageMenuItem[i].name = "SUOMI";
				break;
			case 12:
				languageMenuItem[i].name = "SVENSKA";
				break;
			case 13:
				languageMenuItem[i].name = "TÜRKÇE";
				break;
			case 14:
				languageMenuItem[i].name = "РУССКИЙ ЯЗЫК";
				languageMenuItem[i].transform.GetChild((int)SettingsLanguageMenuItem.English).gameObject.SetActive(false);
				languageMenuItem[i].transform.GetChild((int)SettingsLanguageMenuItem.Cyrillic).gameObject.SetActive(true);
				languageMenuItem[i].transform.GetChild((int)SettingsLanguageMenuItem.Cyrillic).GetComponent<TextMeshProUGUI>().text = languageMenuItem[i].name;
				break;
			case 15:
				languageMenuItem[i].name = "한국어";
				languageMenuItem[i].transform.GetChild((int)SettingsLanguageMenuItem.English).gameObject.SetActive(false);
				languageMenuItem[i].transform.GetChild((int)SettingsLanguageMenuItem.Korean).gameObject.SetActive(true);
				languageMenuItem[i].transform.GetChild((int)SettingsLanguageMenuItem.Korean).GetComponent<TextMeshProUGUI>().text = languageMenuItem[i].name;
				break;
			case 16:
				languageMenuItem[i].name = "中文(简体)";
				languageMenuItem[i].transform.GetChild((int)SettingsLanguageMenuItem.English).gameObject.SetActive(false);
				languageMenuItem[i].transform.GetChild((int)SettingsLanguageMenuItem.ChineseSimplified).gameObject.SetActive(true);
				languageMenuItem[i].transform.GetChild((int)SettingsLanguageMenuItem.ChineseSimplified).GetComponent<TextMeshProUGUI>().text = languageMenuItem[i].name;
				break;
			case 17:
				languageMenuItem[i].name = "中文(繁體)";
				languageMenuItem[i].transform.GetChild((int)SettingsLanguageMenuItem.English).gameObject.SetActive(false);
				languageMenuItem[i].transform.GetChild((int)SettingsLanguageMenuItem.ChineseTraditional).gameObject.SetActive(true);
				languageMenuItem[i].transform.GetChild((int)SettingsLanguageMenuItem.ChineseTraditional).GetComponent<TextMeshProUGUI>().text = languageMenuItem[i].name;
				break;
			case 18:
				languageMenuItem[i].name = "日本語";
				languageMenuItem[i].transform.GetChild((int)SettingsLanguageMenuItem.English).gameObject.SetActive(false);
				languageMenuItem[i].transform.GetChild((int)SettingsLanguageMenuItem.Japanese).gameObject.SetActive(true);
				languageMenuItem[i].transform.GetChild((int)SettingsLanguageMenuItem.Japanese).GetComponent<TextMeshProUGUI>().text = languageMenuItem[i].name;
				break;
			}
			// Set name in English.
			languageMenuItem[i].transform.GetChild((int)SettingsLanguageMenuItem.English).GetComponent<TextMeshProUGUI>().text = languageMenuItem[i].name;
		}
	}

	/// <summary>
	/// Only colors change; interactable state is left as it is.
	/// </summary>
	private void DarkenAllHelpButtons() {
		Button helpButton = settingsHelpTroubleshootingButton.GetComponent<Button>();
		ColorBlock cb = helpButton.colors;
		cb.normalColor = Constants.UNSELECTED_DARK_FILL;
		helpButton.colors = cb;

		helpButton = settingsHelpAboutButton.GetComponent<Button>();
		cb = helpButton.colors;
		cb.normalColor = Constants.UNSELECTED_DARK_FILL;
		helpButton.colors = cb;

		helpButton = settingsHelpFaqButton.GetComponent<Button>();
		cb = helpButton.colors;
		cb.normalColor = Constants.UNSELECTED_DARK_FILL;
		helpButton.colors = cb;

		Canvas.ForceUpdateCanvases();
	}

	/// <summary>
	/// AudioListener.volume is global, so this mutes or restores all game audio, not just this
	/// scene's.
	/// </summary>
	private void SetAudio(bool val) {
		TextMeshProUGUI text = soundsButtonText.GetComponent<TextMeshProUGUI>();
		if (val) {
			soundsButtonIcon.GetComponent<Image>().sprite = audioOnSprite;
			text.text = LocalizationManager.Instance.GetLocalizedText("STNGS_APP_SOUNDS_ON");
			AudioListener.volume = 1f;
		} else {
			soundsButtonIcon.GetComponent<Image>().sprite = audioOffSprite;
			text.text = LocalizationManager.Instance.GetLocalizedText("STNGS_APP_SOUNDS_OFF");
			AudioListener.volume = 0f;
		}
	}

	private IEnumerator LoadSceneAfterAudio(string scene, float length) {
		// WaitForSeconds uses scaled time, so the wait follows Time.timeScale.
		yield return new WaitForSeconds(length);
		Application.LoadLevel(scene);
	}

	/// <summary>
	/// Samples every 0.05 seconds with t = elapsed / SCROLL_DURATION_SEC. Example: startY 760, endY
	/// 0, duration 2 gives 380 after 1 second; Lerp clamps t at 1, so the panel reaches endY and
	/// the 10-unit test ends the loop. An unknown stopName skips both branches and re-enables the
	/// buttons at once.
	/// </summary>
	private IEnumerator Scroll(string stopName) {
		// Have to delay by 50ms, else it doesn't display right.
		yield return new WaitForSeconds(0.05f);

		float startTime = Time.time;
		// The starting point is fixed when the scroll begins, so the movement is a straight line
		// from there to the target.
		float startY = troubleshootingPanel.transform.localPosition.y;
		float endY;
		float newY;
		if (stopName.Equals(TROUBLESHOOTING_TOP_TARGET)) {
			endY = 0;
			while (Mathf.Abs(troubleshootingPanel.transform.localPosition.y - endY) > 10) {
				newY = Mathf.Lerp(startY, endY, (Time.time - startTime) / SCROLL_DURATION_SEC);
				troubleshootingPanel.transform.localPosition = new Vector3(troubleshootingPanel.transform.localPosition.x, newY, troubleshootingPanel.transform.localPosition.z);
				yield return new WaitForSeconds(0.05f);
			}
		} else if (stopName.Equals(TROUBLESHOOTING_ABOUT_TARGET)) {
			// Recalculate just in case
			SetAboutYPosition();
			// The about target is a positive offset that moves the panel up to reveal the lower
			// section.
			endY = aboutYPosition;
			while (Mathf.Abs(troubleshootingPanel.transform.localPosition.y - endY) > 10) {
				newY = Mathf.Lerp(startY, endY, (Time.time - startTime) / SCROLL_DURATION_SEC);
				troubleshootingPanel.transform.localPosition = new Vector3(troubleshootingPanel.transform.localPosition.x, newY, troubleshootingPanel.transform.localPosition.z);
				yield return new WaitForSeconds(0.05f);
			}
		}
		EnableHelpButtons();
	}

	/// <summary>
	/// Reaching Section0 or Section3 highlights the matching tab; Section3 returns early so it
	/// never changes isBelowDriveSection, while Section2 clears and Section4 sets it.
	/// </summary>
	public void OnEnterCollision(string s) {
		if (s.Equals(TROUBLESHOOTING_TOP_TARGET)) {
			HighlightTroubleshootingButton();
		} else if (s.Equals(TROUBLESHOOTING_ABOUT_TARGET)) {
			HighlightAboutButton();
			return;
		}

		if (s.Equals("Section2")) {
			isBelowDriveSection = false;
		} else if (s.Equals("Section4")) {
			isBelowDriveSection = true;
		}
	}

	/// <summary>
	/// Leaving any section darkens all tabs; leaving Section3 flips isBelowDriveSection.
	/// </summary>
	public void OnExitCollision(string s) {
		DarkenAllHelpButtons();

		if (s.Equals(TROUBLESHOOTING_ABOUT_TARGET)) {
			if (isBelowDriveSection) {
				isBelowDriveSection = false;
			} else {
				isBelowDriveSection = true;
			}
			return;
		}
	}

	private void DisableHelpButtons() {
		// Only the troubleshooting and about tabs are disabled; the FAQ button stays interactable.
		settingsHelpTroubleshootingButton.GetComponent<Button>().interactable = false;
		settingsHelpAboutButton.GetComponent<Button>().interactable = false;
		settingsTroubleshootingText.GetComponent<ScrollRect>().inertia = false;
		// Zero deceleration and sensitivity plus a disabled ScrollRect keep drags, momentum and
		// the wheel from moving the panel while Scroll runs.
		settingsTroubleshootingText.GetComponent<ScrollRect>().decelerationRate = 0;
		settingsTroubleshootingText.GetComponent<ScrollRect>().scrollSensitivity = 0;
		settingsTroubleshootingText.GetComponent<ScrollRect>().enabled = false;
	}

	private void EnableHelpButtons() {
		settingsHelpTroubleshootingButton.GetComponent<Button>().interactable = true;
		settingsHelpAboutButton.GetComponent<Button>().interactable = true;
		// Tabs are usable at once, but scrolling returns only after EnableScrolling's staged
		// delays.
		StartCoroutine("EnableScrolling");
	}

	private IEnumerator EnableScrolling() {
		yield return new WaitForSeconds(0.05f);
		// ScrollRect discards its velocity while inertia is off, so the off step clears any stored
		// momentum before inertia, deceleration 0.8 and sensitivity 1 are restored.
		settingsTroubleshootingText.GetComponent<ScrollRect>().enabled = true;
		settingsTroubleshootingText.GetComponent<ScrollRect>().inertia = true;
		yield return new WaitForSeconds(0.05f);
		settingsTroubleshootingText.GetComponent<ScrollRect>().inertia = false;
		yield return new WaitForSeconds(0.05f);
		settingsTroubleshootingText.GetComponent<ScrollRect>().inertia = true;
		settingsTroubleshootingText.GetComponent<ScrollRect>().decelerationRate = 0.8f;
		settingsTroubleshootingText.GetComponent<ScrollRect>().scrollSensitivity = 1;
	}

	private void LoadDictionaryEnglishNamesOfLanguages() {
		englishNameOfLanguage = new Dictionary<string, string>();

		// Dictionary.Add throws on a duplicate key, so each native name may appear only once;
		// Start calls this once.
		englishNameOfLanguage.Add("DANSK", "danish");
		englishNameOfLanguage.Add("DEUTSCH", "german");
		englishNameOfLanguage.Add("ENGLISH", "english");
		englishNameOfLanguage.Add("ESPAÑOL", "spanish");
		englishNameOfLanguage.Add("FRANÇAIS", "french");
		englishNameOfLanguage.Add("ITALIANO", "italian");
		englishNameOfLanguage.Add("NEDERLANDS", "dutch");
		englishNameOfLanguage.Add("NORSK", "norwegian");
		englishNameOfLanguage.Add("POLSKI", "polish");
		englishNameOfLanguage.Add("PORTUGUÊS", "portuguese_portugal");
		englishNameOfLanguage.Add("PORTUGUÊS DO BRASIL", "portuguese_brazil");
		englishNameOfLanguage.Add("SUOMI", "finnish");
		englishNameOfLanguage.Add("SVENSKA", "swedish");
		englishNameOfLanguage.Add("TÜRKÇE", "turkish");
		englishNameOfLanguage.Add("РУССКИЙ ЯЗЫК", "russian");
		englishNameOfLanguage.Add("한국어", "korean");
		englishNameOfLanguage.Add("中文(简体)", "chinese_simplified");
		englishNameOfLanguage.Add("中文(繁體)", "chinese_traditional");
		englishNameOfLanguage.Add("日本語", "japanese");
	}

	private void UnlockAllMissions() {
		// Marks every mission as completed and unlocks blocks for that count.
		GameManager.Instance.SetLastMissionCompleted(Constants.NUM_MISSIONS);
		GameManager.Instance.UnlockBlocksBasedOnMissionsCompleted(Constants.NUM_MISSIONS);
	}

	private void SetButtonTextFromCurrentLanguage() {
		// The default also covers any language id not listed, showing the same key as english.
		string languageCodename = "STNGS_LANG_03";
		switch (LocalizationManager.Instance.currentLanguage) {
		case "danish":
			languageCodename = "STNGS_LANG_01";
			break;
		case "german":
			languageCodename = "STNGS_LANG_02";
			break;
		case "english":
			languageCodename = "STNGS_LANG_03";
			break;
		case "spanish":
			languageCodename = "STNGS_LANG_04";
			break;
		case "french":
			languageCodename = "STNGS_LANG_05";
			break;
		case "italian":
			languageCodename = "STNGS_LANG_06";
			break;
		case "dutch":
			languageCodename = "STNGS_LANG_07";
			break;
		case "norwegian":
			languageCodename = "STNGS_LANG_08";
			break;
		case "polish":
			languageCodename = "STNGS_LANG_09";
			break;
		case "portuguese_portugal":
			languageCodename = "STNGS_LANG_10";
			break;
		case "portuguese_brazil":
			languageCodename = "STNGS_LANG_11";
			break;
		case "finnish":
			languageCodename = "STNGS_LANG_12";
			break;
		case "swedish":
			languageCodename = "STNGS_LANG_13";
			break;
		case "turkish":
			languageCodename = "STNGS_LANG_14";
			break;
		case "russian":
			languageCodename = "STNGS_LANG_15";
			break;
		case "korean":
			languageCodename = "STNGS_LANG_16";
			break;
		case "chinese_simplified":
			languageCodename = "STNGS_LANG_17";
			break;
		case "chinese_traditional":
			languageCodename = "STNGS_LANG_18";
			break;
		case "japanese":
			languageCodename = "STNGS_LANG_19";
			break;
		}
		// The language button's first child holds its label.
		languageButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetLocalizedText(languageCodename);
	}

	private IEnumerator EnableInertia() {
		// Restores the inertia that OnHelpButtonClicked turned off while resetting the panel.
		yield return new WaitForSeconds(0.5f);
		settingsTroubleshootingText.GetComponent<ScrollRect>().inertia = true;
	}
}
