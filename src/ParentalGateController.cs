/*
 * Runs a birthdate age gate. Awake fills localized month names and builds the month, day and year
 * dropdown buttons once. OnEnable resets the date and disables Continue. Each pick stores the
 * value, clamps the day to the month and re-runs the age check, which enables Continue once the
 * birthday plus Constants.MIN_AGE years is not after today. Continue opens a confirmation window.
 * Its continue button waits for the click sound and then opens one of two site constants, picked
 * by GameManager's privacy-policy flag. The cancel paths wait for the close sound, then deactivate
 * the gate, restoring settingsMain in SettingsScene.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class ParentalGateController : MonoBehaviour
{
	// dark background for when chosing date

	public GameObject darkOverlay;

	// month

	public GameObject monthButton;
	/// <summary>
	/// Shown in place of monthButton while picking; monthPanel is the parent of the generated month
	/// buttons.
	/// </summary>
	public GameObject monthDropDown;
	public GameObject monthPanel;
	public GameObject monthDropDownPrefab;

	// date

	public GameObject dateButton;
	public GameObject dateDropDown;
	public GameObject datePanel;
	public GameObject dateDropDownPrefab;


	// year

	public GameObject yearButton;
	public GameObject yearDropDown;
	public GameObject yearPanel;
	public GameObject yearDropDownPrefab;

	// continue/cancel buttons

	public GameObject continueButton;
	public GameObject continueButtonText;
	public GameObject cancelButton;

	// audio clip

	public AudioClip buttonPress;


	// settings pages

	public GameObject settingsMain;




	// state

	private int birthMonth;
	/// <summary>
	/// Day of month, kept within the chosen month by MakeDateReal.
	/// </summary>
	private int birthDate;
	private int birthYear;

	public GameObject birthdateWindow;
	public GameObject finalConfirmationWindow;
	public GameObject finalConfWindowContinueButton;
	public GameObject finalConfWindowCancelButton;

	/// <summary>
	/// Keys 1 to 12 map to localized month names and are read both for button labels and for the
	/// month button text.
	/// </summary>
	Dictionary <int, string> monthToString = new Dictionary <int, string> ();
	/// <summary>
	/// February is stored as 28; GetDaysInMonth raises it to 29 in leap years.
	/// </summary>
	Dictionary <int, int> daysInMonth = new Dictionary <int, int> ();

	void Awake ()
	{
		// Fill month dictionary with localized strings
		CreateMonthDictionary ();
		// Fill day/month dictionary
		CreateDaysInMonthDictionary ();
		// The month dictionary must be filled first, because InstantiateMonthDropDown reads
		// monthToString for each button label.
		InstantiateMonthDropDown ();
		InstantiateDateDropDown ();
		InstantiateYearDropDown ();
	}

	void OnEnable ()
	{

		// initialize the birthdate to an invalid one
		InvalidateAge ();
		ResetDisplay ();

		// birthMonth is 1 after InvalidateAge, so this shows the first localized month.
		monthButton.transform.GetChild (0).GetComponent <TextMeshProUGUI> ().text = monthToString [birthMonth];
		dateButton.transform.GetChild (0).GetComponent <TextMeshProUGUI> ().text = birthDate.ToString ();
		yearButton.transform.GetChild (0).GetComponent <TextMeshProUGUI> ().text = birthYear.ToString ();

		// Continue stays disabled until a month, day or year pick passes IsAgeValid.
		SetContinueButtonActive (false);

		if (GameManager.Instance.doOpenPrivacyPolicyWebsite) {
			darkOverlay.SetActive (true);
		}


	}

	void Update ()
	{
		
	}

	/// <summary>
	/// Clears the privacy-policy flag when the gate closes, so the next gate opened without it set
	/// leads to the other website.
	/// </summary>
	void OnDisable()
	{
		// Returns the window to its birthdate view, so the next opening starts from there.
		ResetDisplay();
		// This check must come before the flag is cleared below, or the overlay would stay shown.
		if (GameManager.Instance.doOpenPrivacyPolicyWebsite) {
			darkOverlay.SetActive (false);
		}

		GameManager.Instance.doOpenPrivacyPolicyWebsite = false;
	}

	public void OnContinueClicked() {

		GameManager.Instance.PlayClip (buttonPress);
		// Both scenes move to the confirmation window; any other scene leaves the gate as it is.
		if (Application.loadedLevelName.Equals ("SettingsScene")) {
			// if in settings scene
			birthdateWindow.SetActive (false);
			finalConfirmationWindow.SetActive (true);
		} else if (Application.loadedLevelName.Equals ("MainMenuScene")) {
			// if in the main scene
			birthdateWindow.SetActive (false);
			finalConfirmationWindow.SetActive (true);
		}




	}

	public void OnCancelClicked(){
		if (Application.loadedLevelName.Equals ("MainMenuScene")) {
			Analytics.Instance.TagEventWithOneAttribute (AnalyticsEvent.buy_flow, AnalyticsAttribute.button, AnalyticsValue.step2_birthdate_cancel_button);
		}


		GameManager.Instance.PlayNavCloseSfx ();
		// Started by name; the coroutine waits for the close sound to finish before hiding the
		// gate.
		StartCoroutine ("RestoreSceneAfterCloseAudio");	
	}

	public void OnFinalConfWindowContBtnClicked () {

		GameManager.Instance.PlayClip (buttonPress);

		if (Application.loadedLevelName.Equals ("SettingsScene")) {
			// if in settings scene
			StartCoroutine ("OpenSiteAfterClickAudio");
		} else if (Application.loadedLevelName.Equals ("MainMenuScene")) {
			if (Application.loadedLevelName.Equals ("MainMenuScene")) {
				Analytics.Instance.TagEventWithOneAttribute (AnalyticsEvent.buy_flow, AnalyticsAttribute.button, AnalyticsValue.continued_to_website);
			}
			// if in the main scene
			StartCoroutine ("OpenSiteAfterClickAudio");
		}
	}
	public void OnFinalConfWindowCancelBtnClicked () {
		if (Application.loadedLevelName.Equals ("MainMenuScene")) {
			Analytics.Instance.TagEventWithOneAttribute (AnalyticsEvent.buy_flow, AnalyticsAttribute.button, AnalyticsValue.step3_leave_cancel_button);
		}
		GameManager.Instance.PlayNavCloseSfx ();
		// Unlike the birthdate cancel, this coroutine also hides the confirmation window before
		// deactivating.
		StartCoroutine ("CloseGameObjectAfterCloseAudio");
	}


	public void OnMonthClicked() {
		// Closes any dropdown already open, so only one list shows at a time.
		ResetDisplay ();
		GameManager.Instance.PlayClip (buttonPress);
		monthButton.SetActive (false);
		monthDropDown.SetActive (true);
	}

	public void OnDateClicked() {
		ResetDisplay ();
		GameManager.Instance.PlayClip (buttonPress);
		dateButton.SetActive (false);
		// Refreshes which days show for the current month and year before the list opens.
		DisableInvalidDates ();
		dateDropDown.SetActive (true);
	}

	public void OnYearClicked() {
		ResetDisplay ();
		GameManager.Instance.PlayClip (buttonPress);
		yearButton.SetActive (false);
		yearDropDown.SetActive (true);

	}

	public void OnIndivMonthClicked (int month) {
		GameManager.Instance.PlayClip (buttonPress);
		monthDropDown.SetActive (false);
		monthButton.transform.GetChild(0).GetComponent <TextMeshProUGUI> ().text = monthToString[month];
		monthButton.SetActive (true);
		// Stored before MakeDateReal, which checks the day against the new month. For example, day
		// 31 followed by April (30 days) resets the day to 1.
		birthMonth = month;

		MakeDateReal ();
		UpdateAge ();
	}

	public void OnIndivDateClicked (int date) {
		GameManager.Instance.PlayClip (buttonPress);
		dateDropDown.SetActive (false);
		dateButton.transform.GetChild (0).GetComponent <TextMeshProUGUI> ().text = date.ToString();
		dateButton.SetActive (true);
		birthDate = date;

		MakeDateReal ();
		UpdateAge ();
	}

	/// <summary>
	/// A year change can shorten February. For example, Feb 29 followed by a year not divisible by
	/// 4 gives 28 days, so the day resets to 1.
	/// </summary>
	public void OnIndivYearClicked (int year) {
		GameManager.Instance.PlayClip (buttonPress);
		yearDropDown.SetActive (false);
		yearButton.transform.GetChild (0).GetComponent <TextMeshProUGUI> ().text = year.ToString();
		yearButton.SetActive (true);
		birthYear = year;

		MakeDateReal ();
		UpdateAge ();
	}


	IEnumerator OpenSiteAfterClickAudio () {
		// Waits for the click clip's length so the sound plays before the browser opens and the
		// gate closes.
		yield return new WaitForSeconds (buttonPress.length);
		if (GameManager.Instance.doOpenPrivacyPolicyWebsite) {
			Application.OpenURL (Constants.PRIVACY_POLICY_WEBSITE);
		} else {
			Application.OpenURL (Constants.STAR_WARS_WEBSITE);
		}
		// settingsMain is optional here; the close coroutines touch it only in SettingsScene.
		if (settingsMain != null) {
			settingsMain.SetActive (true);
		}
		// Deactivating runs OnDisable, which resets the display and clears the privacy-policy
		// flag.
		this.gameObject.SetActive (false);
	}

	IEnumerator RestoreSceneAfterCloseAudio() {
		yield return new WaitForSeconds (GameManager.Instance.navCloseSfx.length);
		if (Application.loadedLevelName.Equals ("SettingsScene")) {
			settingsMain.SetActive (true);
		}
		gameObject.SetActive (false);
	}

	IEnumerator CloseGameObjectAfterCloseAudio() {
		yield return new WaitForSeconds (GameManager.Instance.navCloseSfx.length);
		if (Application.loadedLevelName.Equals ("SettingsScene")) {
			settingsMain.SetActive (true);
		}
		finalConfirmationWindow.SetActive (false);
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Only changes which objects show. The stored month, day and year are left as they are.
	/// </summary>
	private void ResetDisplay() {
		birthdateWindow.SetActive (true);
		finalConfirmationWindow.SetActive (false);
		monthDropDown.SetActive (false);
		dateDropDown.SetActive (false);
		yearDropDown.SetActive (false);
		monthButton.SetActive (true);
		dateButton.SetActive (true);
		yearButton.SetActive (true);
	}

	private void InstantiateMonthDropDown () {

		float offset = 50f;
		for (int i = 1; i <= 12; i  ++) {
			GameObject individualButton = Instantiate (monthDropDownPrefab) as GameObject;
			individualButton.transform.SetParent (monthPanel.transform);
			individualButton.GetComponent <RectTransform> ().localScale = new Vector3 (1, 1, 1);
			// Each button sits 50 below the previous one; for example, month 3 goes at y -100.
			individualButton.GetComponent <RectTransform> ().localPosition = new Vector3 (0, -offset*(i-1), 0);
			individualButton.name = i.ToString ();
			individualButton.transform.GetChild (0).GetComponent <TextMeshProUGUI> ().text = monthToString[i];
			individualButton.SetActive (true);
		}
		// Moves the panel back to y 0 so the list starts at its first entry.
		monthPanel.GetComponent <RectTransform> ().localPosition = new Vector3 (monthPanel.GetComponent <RectTransform> ().localPosition.x, 0, monthPanel.GetComponent <RectTransform> ().localPosition.z);

	}

	private void CreateMonthDictionary () {
		
		// The month names come from localization keys, so labels follow the current language.
		monthToString.Add (1, MonoSingleton<LocalizationManager>.Instance.GetLocalizedText ("GLB_JAN"));
		monthToString.Add (2, MonoSingleton<LocalizationManager>.Instance.GetLocalizedText ("GLB_FEB"));
		monthToString.Add (3, MonoSingleton<LocalizationManager>.Instance.GetLocalizedText ("GLB_MARCH"));
		monthToString.Add (4, MonoSingleton<LocalizationManager>.Instance.GetLocalizedText ("GLB_APRIL"));
		monthToString.Add (5, MonoSingleton<LocalizationManager>.Instance.GetLocalizedText ("GLB_MAY"));
		monthToString.Add (6, MonoSingleton<LocalizationManager>.Instance.GetLocalizedText ("GLB_JUNE"));
		monthToString.Add (7, MonoSingleton<LocalizationManager>.Instance.GetLocalizedText ("GLB_JULY"));
		monthToString.Add (8, MonoSingleton<LocalizationManager>.Instance.GetLocalizedText ("GLB_AUG"));
		monthToString.Add (9, MonoSingleton<LocalizationManager>.Instance.GetLocalizedText ("GLB_SEPT"));
		monthToString.Add (10, MonoSingleton<LocalizationManager>.Instance.GetLocalizedText ("GLB_OCT"));
		monthToString.Add (11, MonoSingleton<LocalizationManager>.Instance.GetLocalizedText ("GLB_NOV"));
		monthToString.Add (12, MonoSingleton<LocalizationManager>.Instance.GetLocalizedText ("GLB_DEC"));
	}

	private void CreateDaysInMonthDictionary () {
		daysInMonth.Add (1, 31);
		daysInMonth.Add (2, 28);
		daysInMonth.Add (3, 31);
		daysInMonth.Add (4, 30);
		daysInMonth.Add (5, 31);
		daysInMonth.Add (6, 30);
		daysInMonth.Add (7, 31);
		daysInMonth.Add (8, 31);
		daysInMonth.Add (9, 30);
		daysInMonth.Add (10, 31);
		daysInMonth.Add (11, 30);
		daysInMonth.Add (12, 31);
	}

	private void InstantiateDateDropDown () {

		float offset = 50f;
		// All 31 day buttons are built once; DisableInvalidDates hides the extras for shorter
		// months.
		int maxDaysInMonth = 31;

		for (int i = 1; i <= maxDaysInMonth; i  ++) {
			GameObject individualButton = Instantiate (dateDropDownPrefab) as GameObject;
			individualButton.transform.SetParent (datePanel.transform);
			individualButton.GetComponent <RectTransform> ().localScale = new Vector3 (1, 1, 1);
			individualButton.GetComponent <RectTransform> ().localPosition = new Vector3 (0, -offset*(i-1), 0);
			// Each name is the day number, which DisableInvalidDates parses to decide visibility.
			individualButton.name = i.ToString ();
			individualButton.transform.GetChild (0).GetComponent <TextMeshProUGUI> ().text = i.ToString ();
			individualButton.SetActive (true);
		}
		// The panel height fits every button: 50 times 31 gives 1550.
		Vector2 newSize = new Vector2 (datePanel.GetComponent <RectTransform> ().sizeDelta.x, offset * maxDaysInMonth);
		datePanel.GetComponent <RectTransform> ().sizeDelta = newSize;
		datePanel.GetComponent <RectTransform> ().localPosition = new Vector3 (datePanel.GetComponent <RectTransform> ().localPosition.x, 0, datePanel.GetComponent <RectTransform> ().localPosition.z);

	}

	/*
	Checks the days per month and disables the ones we don't need.
	Handles leap years for Feuary
	*/

	private void DisableInvalidDates () {
		float offset = 50f;

		int daysInMonth = GetDaysInMonth ();

		foreach (Transform child in datePanel.transform) {
			// A child named IndividualDateButton is skipped. Every other child name must parse as
			// an int, or int.Parse throws.
			if (!(child.gameObject.name.Equals ("IndividualDateButton"))) {
				if (int.Parse (child.gameObject.name) > daysInMonth) {
					child.gameObject.SetActive (false);
				} else {
					child.gameObject.SetActive (true);
				}
			}
		}

		// Shrinks the panel to the visible days; April gives 30 times 50, which is 1500.
		Vector2 newSize = new Vector2 (datePanel.GetComponent <RectTransform> ().sizeDelta.x, offset * daysInMonth);
		datePanel.GetComponent <RectTransform> ().sizeDelta = newSize;
	}

	private int GetDaysInMonth () {
		// birthMonth must be 1 to 12, or the dictionary lookup throws.
		int daysInMonth = this.daysInMonth [birthMonth];

		// Feb and leap year

		if (IsLeapYear() && birthMonth == 2) {
			daysInMonth = 29;
		}

		return daysInMonth;
	}

	private bool IsLeapYear () {
		bool isLeapYear;

		// A year counts as leap exactly when it divides by 4.
		if (birthYear % 4 == 0) {
			isLeapYear = true;
		} else {
			isLeapYear = false;
		}

		return isLeapYear;
	}

	private void MakeDateReal () {
		// Acts only when the day is beyond the month's length. It resets the day to 1, not to the
		// last valid day, and moves the day list back to its start.
		if (GetDaysInMonth() < birthDate) {
			birthDate = 1;
			dateButton.transform.GetChild (0).GetComponent <TextMeshProUGUI> ().text = birthDate.ToString ();
			datePanel.GetComponent <RectTransform> ().localPosition = new Vector3 (datePanel.GetComponent <RectTransform> ().localPosition.x, 0, datePanel.GetComponent <RectTransform> ().localPosition.z);
		}
	}

	private void InstantiateYearDropDown () {
		int earliestYear = 1940;


		// Taken from the device clock, so the year list grows as the calendar year advances.
		int currentYear = System.DateTime.Today.Year;

		float offset = 50f;

		for (int i = currentYear; i >= earliestYear; i  --) {
			GameObject individualButton = Instantiate (yearDropDownPrefab) as GameObject;
			individualButton.transform.SetParent (yearPanel.transform);
			individualButton.GetComponent <RectTransform> ().localScale = new Vector3 (1, 1, 1);
			// The newest year sits at y 0 and each older year 50 lower, so the current year is
			// listed first.
			individualButton.GetComponent <RectTransform> ().localPosition = new Vector3 (0, -offset*(currentYear-i), 0);
			individualButton.name = i.ToString ();
			individualButton.transform.GetChild (0).GetComponent <TextMeshProUGUI> ().text = i.ToString ();
			individualButton.SetActive (true);
		}
		// There is one 50-high row per year from the current year back to earliestYear, both
		// inclusive.
		Vector2 newSize = new Vector2 (yearPanel.GetComponent <RectTransform> ().sizeDelta.x, offset * (currentYear - earliestYear + 1));
		yearPanel.GetComponent <RectTransform> ().sizeDelta = newSize;
		yearPanel.GetComponent <RectTransform> ().localPosition = new Vector3 (yearPanel.GetComponent <RectTransform> ().localPosition.x, 0, yearPanel.GetComponent <RectTransform> ().localPosition.z);

	}

	/*
	Checks whether the date provided is valid
	*/
	private void UpdateAge () {
		// IsAgeValid already sets the button itself; this sets the same state again.
		if (IsAgeValid()) {
			SetContinueButtonActive (true);
		} else {
			SetContinueButtonActive (false);
		}
	}

	/*
	Makes the birthdate selected by the user invalid.
	Useful for forcing the user to type in the date manually.
	*/
	private void InvalidateAge () {
		// With this year's Jan 1, the age is zero, so IsAgeValid fails whenever MIN_AGE is above
		// zero.
		birthYear = System.DateTime.Today.Year;
		birthMonth = 1;
		birthDate = 1;
	}

	/*
	Checkst that the provided birthdate is over the minimum required age for this app.
	*/
	private bool IsAgeValid () {
		bool isValid;

		// The DateTime constructor throws on an impossible day, which is why every pick runs
		// MakeDateReal before this.
		DateTime birthday = new DateTime(birthYear, birthMonth, birthDate);
		DateTime today = System.DateTime.Today;

		// The birthday plus MIN_AGE years must be today or earlier. In .NET, AddYears moves Feb 29
		// to Feb 28 when the target year is not leap.
		if (birthday.AddYears(Constants.MIN_AGE) > today) {
			// date is invalid

			isValid = false;
			SetContinueButtonActive (false);

		} else {
			// date is valid
			isValid = true;
			SetContinueButtonActive (true);
		}

		return isValid;
	}

	/*
	Changes the continue button to enabled or disabled depending on the valid flag.
	*/
	private void SetContinueButtonActive (bool val) {
		// Both interactivity and colors change, so a disabled Continue also looks dimmed.
		if (val) {
			continueButton.GetComponent <Button> ().interactable = true;
			continueButton.GetComponent <Image> ().color = Color.white;
			continueButtonText.GetComponent <TextMeshProUGUI> ().color = Color.white;
		} else {
			continueButton.GetComponent <Button> ().interactable = false;
			continueButton.GetComponent <Image> ().color = Constants.DISABLED_DARK_FILL;
			continueButtonText.GetComponent <TextMeshProUGUI> ().color = Constants.DISABLED_COLOR;

		}
	}
}
