/*
 * Drives the main menu, the birth-date gate and the settings scene without a display: scene
 * objects are built in code, their handler methods are called directly, and the tests check which
 * scene loaded, which analytics events and URLs were recorded and what was stored in preferences.
 * The helpers near the top create GameObjects under parents, wire the gate's three date lists and
 * its buttons, and send taps through the Button component, so a button's interactable and active
 * state decides whether a tap does anything. OpenSettings subscribes to sceneLoaded before it
 * triggers the scene change, so the settings objects exist as soon as the scene is entered. The
 * shared settings field is reassigned on every settings load. Time moves forward only through Run,
 * so timed UI work finishes before the assertions read it.
 */
using System;
using System.Linq;
using Headless;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuSettingsTests : AppTest
{
    /// <summary>
    /// Every text built by Localized gets this font.
    /// </summary>
    readonly TextMeshProFont font = new TextMeshProFont { name = "BEBASNEUE REGULAR SDF GLOW" };
    /// <summary>
    /// Set by the sceneLoaded callback in OpenSettings on each settings load. After a reload it
    /// points at the new controller, while a local variable still holds the destroyed one.
    /// </summary>
    SettingsSceneController settings;

    static GameObject Obj(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // With a null parent the object stays at the root. Passing false keeps the object's local
        // transform values instead of its world position.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A button or label whose first child holds its text.</summary>
    static GameObject Labeled(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        // The label is a child named Text, so Label can find it whether the parent is a button or
        // a list entry.
        Obj("Text", go, typeof(TextMeshProUGUI));
        return go;
    }

    /// <summary>
    /// Passing true includes inactive children, so labels inside closed dropdowns and inactive
    /// templates are still found.
    /// </summary>
    static TextMeshProUGUI Label(GameObject go) { return go.GetComponentInChildren<TextMeshProUGUI>(true); }

    /// <summary>
    /// Returns the same object so it can wrap a creation call inline.
    /// </summary>
    static GameObject Inactive(GameObject go) { go.SetActive(false); return go; }

    /// <summary>A text whose authored content is a localization key, as the scene's texts are.</summary>
    GameObject Localized(string name, GameObject parent, string key)
    {
        GameObject go = Obj(name, parent, typeof(TextMeshProUGUI));
        // The authored text is the raw key. The privacy test checks that LocalizeTextMeshProUGUI
        // replaced it with the localized string.
        go.GetComponent<TextMeshProUGUI>().text = key;
        go.GetComponent<TextMeshProUGUI>().font = font;
        go.AddComponent<LocalizeTextMeshProUGUI>();
        return go;
    }

    /// <summary>A tap on a button: it clicks only while the button is interactable.</summary>
    static void Tap(GameObject button) { button.GetComponent<Button>().OnPointerClick(new PointerEventData(null)); }

    static void ConnectToy()
    {
        // Marks the toy as in range. Half a second of run time lets the BLE manager connect, and
        // the assert confirms the connection before any test relies on it.
        BluetoothLEHardwareInterface.toyInRange = true;
        Run(0.5f);
        Assert.True(BLEManager.Instance.IsConnectedToToy());
    }

    /// <summary>The birth-date gate as a scene holds it: inactive until a screen opens it.</summary>
    static ParentalGateController Gate(GameObject canvas, GameObject settingsMain)
    {
        // The gate starts inactive, so every window built under it is inactive in the hierarchy
        // until the gate is opened. This is why the tests check isActiveAndEnabled.
        GameObject go = Inactive(Obj("ParentalGate", canvas));
        ParentalGateController gate = go.AddComponent<ParentalGateController>();
        // The dark overlay hangs under the canvas, not under the gate, so it is shown and hidden
        // on its own. The site test expects it to be off after a cancel.
        gate.darkOverlay = Inactive(Obj("DarkOverlay", canvas));
        gate.birthdateWindow = Obj("BirthdateWindow", go);
        // Starts hidden. A successful continue swaps it in and hides the birth-date window.
        gate.finalConfirmationWindow = Inactive(Obj("FinalConfirmationWindow", go));
        gate.monthButton = Labeled("MonthButton", gate.birthdateWindow);
        gate.monthDropDown = Inactive(Obj("MonthDropDown", gate.birthdateWindow));
        gate.monthPanel = Obj("MonthPanel", gate.monthDropDown);
        // Pick later looks up list entries in this panel by their number used as the child name,
        // so the entries the gate makes from this template are expected to sit beside it in the
        // same panel.
        gate.monthDropDownPrefab = ListButton("IndividualMonthButton", gate.monthPanel);
        gate.dateButton = Labeled("DateButton", gate.birthdateWindow);
        gate.dateDropDown = Inactive(Obj("DateDropDown", gate.birthdateWindow));
        gate.datePanel = Obj("DatePanel", gate.dateDropDown);
        gate.dateDropDownPrefab = ListButton("IndividualDateButton", gate.datePanel);
        gate.yearButton = Labeled("YearButton", gate.birthdateWindow);
        gate.yearDropDown = Inactive(Obj("YearDropDown", gate.birthdateWindow));
        gate.yearPanel = Obj("YearPanel", gate.yearDropDown);
        gate.yearDropDownPrefab = ListButton("IndividualYearButton", gate.yearPanel);
        gate.continueButton = Obj("ContinueButton", gate.birthdateWindow, typeof(Image), typeof(Button));
        // Tap goes through the Button's onClick, so the continue handler has to be registered
        // here. While the button is not interactable, a tap never reaches it.
        gate.continueButton.GetComponent<Button>().onClick.AddListener(gate.OnContinueClicked);
        gate.continueButtonText = Obj("Text", gate.continueButton, typeof(TextMeshProUGUI));
        gate.cancelButton = Obj("CancelButton", gate.birthdateWindow, typeof(Button));
        gate.finalConfWindowContinueButton = Obj("ContinueButton", gate.finalConfirmationWindow, typeof(Button));
        gate.finalConfWindowCancelButton = Obj("CancelButton", gate.finalConfirmationWindow, typeof(Button));
        gate.buttonPress = new AudioClip();
        // The main menu passes null here. The settings scene passes its main panel, which the site
        // test expects to be active again once the gate finishes.
        gate.settingsMain = settingsMain;
        return gate;
    }

    /// <summary>A list button's template, its click wired to its script as the template holds it.</summary>
    static GameObject ListButton(string name, GameObject panel)
    {
        GameObject go = Inactive(Labeled(name, panel));
        // The Button's click is wired to the entry's own ParentalGateDropDownButton, so copies of
        // this template tapped by Pick run that script.
        go.AddComponent<Button>().onClick.AddListener(go.AddComponent<ParentalGateDropDownButton>().OnClick);
        return go;
    }

    /// <summary>A tap on the list button of that number.</summary>
    static void Pick(GameObject panel, int number) { Tap(panel.transform.Find(number.ToString()).gameObject); }

    /// <summary>Picks a birth date from the three lists, year first, as a user would.</summary>
    static void EnterBirthDate(ParentalGateController gate, DateTime date)
    {
        // Each list is opened with its Clicked handler before picking, because Button ignores
        // clicks while its object is inactive and the dropdowns start inactive.
        gate.OnYearClicked();
        Pick(gate.yearPanel, date.Year);
        gate.OnMonthClicked();
        Pick(gate.monthPanel, date.Month);
        gate.OnDateClicked();
        Pick(gate.datePanel, date.Day);
    }

    static MainMenuController MainMenu()
    {
        // The root is named Canvas because the not-connected popups are expected to be parented to
        // it.
        GameObject canvas = Obj("Canvas", null);
        return Build<MainMenuController>("MainMenuController", m =>
        {
            m.driveButton = Labeled("DriveButton", canvas);
            m.galleryButton = Labeled("GalleryButton", canvas);
            m.buildText = Obj("BuildText", canvas, typeof(Text));
            m.adPopup = Inactive(Obj("AdPopup", canvas));
            m.parentalGate = Gate(canvas, null).gameObject;
            m.backgroundSfx = new AudioClip();
            // Built through a factory so that each blocked press can instantiate its own popup.
            // The first test expects two popups from two presses.
            m.toyNotConnectedPopupPrefab = EngineLoop.Prefab(() => new GameObject("ToyNotConnectedPopup", typeof(ToyNotConnected)));
        });
    }

    /// <summary>The settings scene's objects, built when the scene loads.</summary>
    SettingsSceneController Settings()
    {
        // A fresh canvas is made on each load, because loading a scene destroys the previous one.
        GameObject canvas = Obj("Canvas", null);
        return Build<SettingsSceneController>("SettingsSceneController", s =>
        {
            s.navCloseSfx = new AudioClip();
            s.buttonPressSfx = new AudioClip();
            s.settingsMain = Obj("SettingsMain", canvas);
            s.soundsButton = Obj("SoundsButton", s.settingsMain, typeof(Button));
            s.soundsButtonIcon = Obj("Icon", s.soundsButton, typeof(Image));
            s.soundsButtonText = Obj("Text", s.soundsButton, typeof(TextMeshProUGUI));
            s.audioOnSprite = new Sprite { name = "Settings_VolumeOn" };
            s.audioOffSprite = new Sprite { name = "Settings_VolumeOff" };
            s.languageButton = Labeled("LanguageButton", s.settingsMain);
            s.invisibleLanguageButtonForTouching = Obj("InvisibleLanguageButton", s.settingsMain);
            s.languagesMenu = Inactive(Obj("LanguagesMenu", canvas));
            s.languagesMenuPanel = Obj("Panel", s.languagesMenu);
            // Each item carries six texts with only the first active. The language test expects
            // the Japanese item to show its sixth text holding the language's own name, so the
            // item chooses its text per language.
            s.languageMenuItemPrefab = EngineLoop.Prefab(() =>
            {
                GameObject item = new GameObject("LanguageMenuItem", typeof(SettingsLanguageMenuItemButtonController));
                for (int i = 0; i < 6; i++) Obj("Text" + i, item, typeof(TextMeshProUGUI)).SetActive(i == 0);
                return item;
            });
            // Starts hidden until the site button opens the gate.
            s.settingsRalreliaSite = Inactive(Obj("SettingsSite", canvas));
            s.parentalGate = Gate(canvas, s.settingsMain).gameObject;

            s.settingsPrivacyPolicy = Inactive(Obj("SettingsPrivacyPolicy", canvas));
            SettingsPrivacyPolicyController privacy = s.settingsPrivacyPolicy.AddComponent<SettingsPrivacyPolicyController>();
            privacy.settingsPrivacyPolicyWindow = s.settingsPrivacyPolicy;
            privacy.parentalGate = s.parentalGate;
            privacy.darkOverlay = s.parentalGate.GetComponent<ParentalGateController>().darkOverlay;
            privacy.privacyPolicyText_GridLayout = Obj("PrivacyPolicyText", s.settingsPrivacyPolicy, typeof(ScrollRect));
            privacy.panel = Obj("Panel", privacy.privacyPolicyText_GridLayout);
            // The arrays are sized 14 but only indices 1 to 13 are filled, so section numbers
            // passed to OnUserAgreementMoreButtonClicked run from 1 to 13 and index 0 stays null.
            privacy.userAgreementText = new GameObject[14];
            privacy.userAgreementTextSpacer = new GameObject[14];
            privacy.userAgreementMoreButton = new GameObject[14];
            for (int i = 1; i <= 13; i++)
            {
                privacy.userAgreementMoreButton[i] = Obj("More" + i, privacy.panel, typeof(Button));
                // The "00" format pads the number, so section 5 gets the key USER_AG_05, which is
                // the key the privacy test compares against.
                privacy.userAgreementText[i] = Inactive(Localized("Text" + i, privacy.panel, "USER_AG_" + i.ToString("00")));
                privacy.userAgreementTextSpacer[i] = Inactive(Obj("Spacer" + i, privacy.panel));
            }

            s.settingsHelp = Inactive(Obj("SettingsHelp", canvas));
            s.settingsHelpTroubleshootingButton = Obj("TroubleshootingButton", s.settingsHelp, typeof(Button));
            s.settingsHelpAboutButton = Obj("AboutButton", s.settingsHelp, typeof(Button));
            s.settingsHelpFaqButton = Obj("FaqButton", s.settingsHelp, typeof(Button));
            s.settingsTroubleshootingText = Inactive(Obj("TroubleshootingText", canvas, typeof(ScrollRect)));
            s.troubleshootingPanel = Obj("Panel", s.settingsTroubleshootingText);
            s.troubleshootingSectionPrefab = EngineLoop.Prefab(() =>
            {
                // Section headers get a 2D collider so SettingsCollider's trigger can be sent one
                // of them, as the help test does with Section0.
                GameObject header = Localized("Section", null, "");
                header.AddComponent<BoxCollider2D>();
                return header;
            });
            s.troubleshootingItemPrefab = EngineLoop.Prefab(() => Localized("Item", null, ""));
            s.lineSpacerPrefab = EngineLoop.Prefab(() => new GameObject("LineSpacer", typeof(TextMeshProUGUI)));
            s.uiImagePrefab = EngineLoop.Prefab(() => new GameObject("Image", typeof(Image)));
        });
    }

    /// <summary>Launches the app and goes to the settings scene (from the main menu unless told otherwise).</summary>
    SettingsSceneController OpenSettings(Action leave = null)
    {
        Launch();
        // Registered before the scene change is triggered, so Settings() builds the scene's
        // objects as it loads and stores them in the settings field.
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "SettingsScene") settings = Settings(); };
        (leave ?? (() => MainMenu().OnSettingsButtonPressed()))();
        // 0.2 s of run time lets the scene load finish before its name is checked.
        Run(0.2f);
        Assert.Equal("SettingsScene", Application.loadedLevelName);
        return settings;
    }

    [Fact]
    public void ModeButtonsLoadTheirScenesDriveAndGalleryOnlyWithTheToy()
    {
        // Set before Launch so the app starts without a toy.
        BluetoothLEHardwareInterface.toyInRange = false;
        Launch();
        MainMenuController menu = MainMenu();
        Run(0.1f);
        // Without the toy, the Drive label is drawn in the disabled colour.
        Assert.Equal(Constants.DISABLED_COLOR, Label(menu.driveButton).color);
        // Both presses leave the main menu in place, and each one spawns a not-connected popup
        // instead of loading a scene.
        menu.OnDriveButtonPressed();
        menu.OnGalleryButtonPressed();
        Run(0.1f);
        Assert.Equal("MainMenuScene", Application.loadedLevelName);
        ToyNotConnected[] popups = Object.FindObjectsOfType<ToyNotConnected>();
        Assert.Equal(2, popups.Length);
        Assert.All(popups, p => Assert.Equal("Canvas", p.transform.parent.name));
        // Pressing OK on each popup removes it. After the run none are left.
        foreach (ToyNotConnected popup in popups) popup.OnOkButtonPressed();
        Run(0.1f);
        Assert.Empty(Object.FindObjectsOfType<ToyNotConnected>());

        // Order matters: the mode_selected events are compared in this order, and the first entry
        // must be the one reported as first_mode_selected.
        var modes = new (Action<MainMenuController> press, string scene, string mode)[]
        {
            (m => m.OnProgrammingButtonPressed(), "ProgrammingScene", AnalyticsValue.programming),
            (m => m.OnMissionsButtonPressed(), "MissionsSelectionScene", AnalyticsValue.missions),
            (m => m.OnSettingsButtonPressed(), "SettingsScene", AnalyticsValue.settings),
            (m => m.OnDriveButtonPressed(), "DriveScene", AnalyticsValue.drive),
            (m => m.OnGalleryButtonPressed(), "GalleryScene", AnalyticsValue.gallery),
        };
        // Connecting makes Drive and Gallery load like the other modes.
        ConnectToy();
        foreach (var mode in modes)
        {
            // A new menu is built every round, because each press loaded another scene and
            // destroyed the previous menu.
            menu = MainMenu();
            Run(0.1f);
            Assert.Equal(Color.white, Label(menu.driveButton).color);
            mode.press(menu);
            Run(0.1f);
            Assert.Equal(mode.scene, Application.loadedLevelName);
            // Unity's bool conversion is false for a destroyed object, so this checks that the
            // scene change destroyed the menu.
            Assert.False(menu);
        }
        Assert.Equal(modes.Select(m => m.mode), Prime31.Localytics.events.Where(e => e.name == AnalyticsEvent.mode_selected).Select(e => e.attributes[AnalyticsAttribute.mode]));
        Assert.Equal(AnalyticsValue.programming, Prime31.Localytics.events.Single(e => e.name == AnalyticsEvent.first_mode_selected).attributes[AnalyticsAttribute.mode]);
    }

    [Fact]
    public void BuyToyGoesThroughTheGateToTheProductSite()
    {
        Launch();
        MainMenuController menu = MainMenu();
        // Buy toy shows the ad popup. Its buy button hides the popup and opens the gate.
        menu.OnBuyToyButtonPressed();
        Assert.True(menu.adPopup.activeSelf);
        menu.OnBuySmartR2D2ButtonPressed();
        Assert.False(menu.adPopup.activeSelf);
        ParentalGateController gate = menu.parentalGate.GetComponent<ParentalGateController>();
        Assert.True(gate.isActiveAndEnabled);
        // The month list starts on January.
        Assert.Equal("January", Label(gate.monthButton).text);
        // Twenty years ago passes the age check comfortably.
        EnterBirthDate(gate, DateTime.Today.AddYears(-20));
        Tap(gate.continueButton);
        Assert.True(gate.finalConfirmationWindow.activeSelf);
        Assert.False(gate.birthdateWindow.activeSelf);
        // Confirming on the final window opens the site and closes the gate after the run.
        gate.OnFinalConfWindowContBtnClicked();
        Run(0.1f);
        Assert.Equal(new[] { Constants.STAR_WARS_WEBSITE }, Application.openedURLs);
        Assert.False(gate.gameObject.activeSelf);
        Assert.Contains(Prime31.Localytics.events, e => e.name == AnalyticsEvent.buy_flow && e.attributes[AnalyticsAttribute.button] == AnalyticsValue.continued_to_website);
    }

    [Fact]
    public void GateLetsOnlyThirteenAndOverContinue()
    {
        Launch();
        MainMenuController menu = MainMenu();
        menu.OnBuySmartR2D2ButtonPressed();
        ParentalGateController gate = menu.parentalGate.GetComponent<ParentalGateController>();
        Button continueButton = gate.continueButton.GetComponent<Button>();
        Assert.False(continueButton.interactable);
        // Today's date minus 13 years is an exact thirteenth birthday and passes. One day later
        // makes the person 12 years and 364 days old, so continue stays disabled.
        DateTime thirteenthBirthday = DateTime.Today.AddYears(-13);
        EnterBirthDate(gate, thirteenthBirthday.AddDays(1));
        Assert.False(continueButton.interactable);
        // The tap is ignored because the button is not interactable, so the final window stays
        // hidden.
        Tap(gate.continueButton);
        Assert.False(gate.finalConfirmationWindow.activeSelf);
        EnterBirthDate(gate, thirteenthBirthday);
        Assert.True(continueButton.interactable);
        Assert.Equal(thirteenthBirthday.Year.ToString(), Label(gate.yearButton).text);

        // Choose January 31, then switch to April. April has 30 days, so the day falls back to 1
        // and entry 31 is hidden when the date list reopens.
        gate.OnMonthClicked();
        Pick(gate.monthPanel, 1);
        gate.OnDateClicked();
        Pick(gate.datePanel, 31);
        gate.OnMonthClicked();
        Pick(gate.monthPanel, 4);
        Assert.Equal("April", Label(gate.monthButton).text);
        Assert.Equal("1", Label(gate.dateButton).text);
        gate.OnDateClicked();
        Assert.False(gate.datePanel.transform.Find("31").gameObject.activeSelf);
        Assert.True(gate.datePanel.transform.Find("30").gameObject.activeSelf);

        // Cancel closes the gate without opening a URL and records the step-2 cancel event.
        gate.OnCancelClicked();
        Run(0.1f);
        Assert.False(gate.gameObject.activeSelf);
        Assert.Empty(Application.openedURLs);
        Assert.Contains(Prime31.Localytics.events, e => e.name == AnalyticsEvent.buy_flow && e.attributes[AnalyticsAttribute.button] == AnalyticsValue.step2_birthdate_cancel_button);
    }

    [Fact]
    public void PrivacySectionsExpandAndMoreGoesThroughTheGateToThePrivacyAddress()
    {
        SettingsSceneController settings = OpenSettings();
        settings.OnPrivacyPolicyButtonClicked();
        Assert.False(settings.settingsMain.activeSelf);
        SettingsPrivacyPolicyController privacy = settings.settingsPrivacyPolicy.GetComponent<SettingsPrivacyPolicyController>();
        // Section 3 is expanded and then section 5. Afterwards only section 5 stays open, with its
        // text and spacer shown and its More button hidden, while section 3 shows its More button
        // again.
        privacy.OnUserAgreementMoreButtonClicked(3);
        privacy.OnUserAgreementMoreButtonClicked(5);
        // Expansion is given run time before its state is read.
        Run(0.2f);
        Assert.False(privacy.userAgreementText[3].activeSelf);
        Assert.True(privacy.userAgreementMoreButton[3].activeSelf);
        Assert.True(privacy.userAgreementText[5].activeSelf);
        Assert.True(privacy.userAgreementTextSpacer[5].activeSelf);
        Assert.False(privacy.userAgreementMoreButton[5].activeSelf);
        // The shown text is the localized string, not the key that Localized wrote.
        Assert.Equal(LocalizationManager.Instance.GetLocalizedText("USER_AG_05"), privacy.userAgreementText[5].GetComponent<TextMeshProUGUI>().text);
        Assert.DoesNotContain("USER_AG_", privacy.userAgreementText[5].GetComponent<TextMeshProUGUI>().text);

        // More opens the same gate and shows the dark overlay.
        privacy.OnMoreButtonClicked();
        ParentalGateController gate = settings.parentalGate.GetComponent<ParentalGateController>();
        Assert.True(gate.darkOverlay.activeSelf);
        EnterBirthDate(gate, DateTime.Today.AddYears(-30));
        Tap(gate.continueButton);
        gate.OnFinalConfWindowContBtnClicked();
        Run(0.1f);
        Assert.Equal(new[] { Constants.PRIVACY_POLICY_WEBSITE }, Application.openedURLs);
    }

    [Fact]
    public void SiteButtonGoesThroughTheGateToTheSiteEvenAfterTheGateWasOpenedForPrivacy()
    {
        SettingsSceneController settings = OpenSettings();
        ParentalGateController gate = settings.parentalGate.GetComponent<ParentalGateController>();
        settings.OnPrivacyPolicyButtonClicked();
        // The gate is opened from the privacy screen and then cancelled. This checks that
        // cancelling hides the overlay and does not block a later use of the gate.
        settings.settingsPrivacyPolicy.GetComponent<SettingsPrivacyPolicyController>().OnMoreButtonClicked();
        gate.OnCancelClicked();
        Run(0.1f);
        Assert.False(gate.darkOverlay.activeSelf);
        settings.OnBackButtonClicked();
        Assert.True(settings.settingsMain.activeSelf);

        // The expected URL is the site, not the privacy address, so the destination follows the
        // screen that opened the gate most recently.
        settings.OnRalreliaSiteButtonClicked();
        Assert.False(settings.settingsMain.activeSelf);
        Assert.True(gate.isActiveAndEnabled);
        // An exact thirteenth birthday is enough to continue.
        EnterBirthDate(gate, DateTime.Today.AddYears(-13));
        Tap(gate.continueButton);
        gate.OnFinalConfWindowContBtnClicked();
        Run(0.1f);
        Assert.Equal(new[] { Constants.STAR_WARS_WEBSITE }, Application.openedURLs);
        // After the URL opens, the settings main panel returns and the gate closes.
        Assert.True(settings.settingsMain.activeSelf);
        Assert.False(gate.gameObject.activeSelf);
    }

    [Fact]
    public void ChoosingALanguageStoresItReloadsTheTableAndTheSettings()
    {
        SettingsSceneController first = OpenSettings();
        Assert.Equal("English", Label(first.languageButton).text);
        first.OnLanguageButtonClicked();
        // Opening the language list hides the language button. The list's items appear after a
        // run, one per language.
        Assert.False(first.languageButton.activeSelf);
        Run(0.1f);
        Assert.Equal(Constants.NUM_LANGUAGES, first.languagesMenuPanel.transform.childCount);
        // Items are named after the language as it is shown in its own script.
        Transform japanese = first.languagesMenuPanel.transform.Find("日本語");
        Assert.Equal("日本語", japanese.GetChild(5).GetComponent<TextMeshProUGUI>().text);
        Assert.True(japanese.GetChild(5).gameObject.activeSelf);
        // Picking an item stores the language and reloads the settings scene.
        japanese.GetComponent<SettingsLanguageMenuItemButtonController>().OnClick();
        Run(0.2f);

        Assert.Equal("japanese", PlayerPrefs.GetString("AppLanguage"));
        Assert.Equal("japanese", LocalizationManager.Instance.currentLanguage);
        Assert.False(LocalizationManager.Instance.GetIsUsingDefaultFont());
        // The first controller was destroyed by the reload. The settings field now holds the one
        // that the sceneLoaded callback built.
        Assert.False(first);
        Assert.Equal("日本語", Label(settings.languageButton).text);
        Assert.Equal("サウンド オン", settings.soundsButtonText.GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void MuteTurnsSoundOffAndOnWithItsLabelAndIsStored()
    {
        SettingsSceneController settings = OpenSettings();
        // Muting sets the listener volume to 0, switches the label and icon, and records the mute
        // event.
        settings.OnAppSoundsButtonClicked();
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("Sound off", settings.soundsButtonText.GetComponent<TextMeshProUGUI>().text);
        Assert.Same(settings.audioOffSprite, settings.soundsButtonIcon.GetComponent<Image>().sprite);
        Assert.Contains(Prime31.Localytics.events, e => e.name == AnalyticsEvent.mute_selected);

        // After a restart the mute state comes back from stored preferences, and the label matches
        // it at once.
        Restart();
        settings = OpenSettings();
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("Sound off", settings.soundsButtonText.GetComponent<TextMeshProUGUI>().text);
        settings.OnAppSoundsButtonClicked();
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("Sound on", settings.soundsButtonText.GetComponent<TextMeshProUGUI>().text);
        Assert.Same(settings.audioOnSprite, settings.soundsButtonIcon.GetComponent<Image>().sprite);
        // Unmuting stores the setting as false.
        Assert.False(PlayerPrefsX.GetBool("MuteSetting"));
    }

    [Fact]
    public void MoreHelpLandsOnSettingsWhoseHelpShowsItsSections()
    {
        // The drive help overlay's more-help button is the path into settings here, instead of the
        // main menu.
        SettingsSceneController settings = OpenSettings(() => Build<DriveHelpOverlayController>("DriveHelpOverlay").OnMoreHelpButtonPressed());
        settings.OnHelpButtonClicked();
        Run(0.1f);
        Assert.False(settings.settingsMain.activeSelf);
        Assert.True(settings.settingsHelp.activeSelf);
        // Help sections are named Section0, Section1 and so on, and their items SectionNItemM,
        // with text taken from the localization table.
        Assert.Equal("Connecting to your toy", GameObject.Find("Section0").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("Drive", GameObject.Find("Section3").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(LocalizationManager.Instance.GetLocalizedText("HELP_ABT_01_01"), GameObject.Find("Section3Item3").GetComponent<TextMeshProUGUI>().text);
        Assert.NotNull(GameObject.Find("Section0Item4").GetComponent<Image>().sprite);
        Assert.NotNull(GameObject.Find("Section1Item4").GetComponent<Image>().sprite);
        Button troubleshooting = settings.settingsHelpTroubleshootingButton.GetComponent<Button>();
        Button about = settings.settingsHelpAboutButton.GetComponent<Button>();
        // On opening, Troubleshooting is the highlighted button.
        Assert.Equal(Constants.HIGHLIGHT_BLUE_FILL, troubleshooting.colors.normalColor);

        // About is disabled while the panel scrolls to its section and re-enabled within 2.5 s. It
        // then takes the highlight, and the panel ends between y -40 and -30.
        settings.OnAboutButtonClicked();
        Assert.False(about.interactable);
        Run(2.5f);
        Assert.True(about.interactable);
        Assert.Equal(Constants.HIGHLIGHT_BLUE_FILL, about.colors.normalColor);
        Assert.Equal(Constants.UNSELECTED_DARK_FILL, troubleshooting.colors.normalColor);
        Assert.InRange(settings.troubleshootingPanel.transform.localPosition.y, -40f, -30f);

        SettingsCollider collider = Build<SettingsCollider>("SettingsCollider", c => c.sceneController = settings.gameObject);
        // Calls the trigger handler directly with Section0's collider, which moves the highlight
        // back to Troubleshooting.
        EngineLoop.Send(collider, "OnTriggerEnter2D", GameObject.Find("Section0").GetComponent<Collider2D>());
        Assert.Equal(Constants.HIGHLIGHT_BLUE_FILL, troubleshooting.colors.normalColor);
        Assert.Equal(Constants.UNSELECTED_DARK_FILL, about.colors.normalColor);

        // FAQ leaves the help buttons and the scroll view usable.
        settings.OnFaqButtonClicked();
        // After 0.2 s, About stays interactable and the scroll view stays enabled.
        Run(0.2f);
        Assert.True(about.interactable);
        Assert.True(settings.settingsTroubleshootingText.GetComponent<ScrollRect>().enabled);
    }
}
