/*
 * Drives the programming scene's toolbar. It sets up mission-mode helpers and starts program runs
 * to the toy or as a preview. While a run is active, it hides the rest of the UI. The red text
 * color on the send or preview button acts as the running flag: pressing a red button stops the
 * run, IsExecutingProgram reads the color, and the one-second connection poll is skipped so it
 * does not repaint that color. Scene objects are looked up by path under Canvas in Start, so other
 * methods need Start to have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PMSceneController : MonoBehaviour {
  /// <summary>
  /// Seconds between checks of the toy connection.
  /// </summary>
  private const float SEC_POLL = 1f;

  public AnchorsController anchorController;
  public GameObject saveButton;
  public Button sendToToyButton;
  public Button previewButton;
  private GameObject scrollviews;
  private GameObject anchors;
  private GameObject buttons;

  public GameObject helpOverlay;

  public GameObject missionInstructionControllerPrefab;
  public GameObject missionsSceneControllerPrefab;
  private GameObject missionsSceneController;
  public MissionsInstructionsController missionInstructionController;

  public GameObject missionsExitPopupPrefab;
  public GameObject toyNotConnectedPopupPrefab;

  private float lastTimePolled = 0;

  private ProgramController programController;

  void OnEnable() {
    // Single touch is enforced only while this scene is active and is restored on disable.
    Input.multiTouchEnabled = false;
  }

  void OnDisable() {
    Input.multiTouchEnabled = true;
  }

  void Start() {
    anchorController.InitButtons();
    if (MonoSingleton<GameManager>.Instance.isMissionMode) {
      saveButton.SetActive(false);
      // Mission helpers exist only in mission mode; outside it, missionsSceneController stays
      // null.
      missionInstructionController = ((GameObject) Instantiate(missionInstructionControllerPrefab)).GetComponent<MissionsInstructionsController>();
      missionsSceneController = (GameObject) Instantiate(missionsSceneControllerPrefab);
    }

    programController = GameObject.Find("Canvas/Program").transform.GetComponent<ProgramController>();
    scrollviews = GameObject.Find("Canvas/MenuScrollviews");
    anchors = GameObject.Find("Canvas/Anchors");
    buttons = GameObject.Find("Canvas/Buttons");

    MonoSingleton<BLEManager>.Instance.SetLEDColor(BLECodes.LED_COLOR.RED);

    lastTimePolled = Time.time;
    // Sets the send button once right away instead of waiting for the first poll.
    UpdateSendAndPreviewButtons();
  }
  void Update() {
    if (!IsExecutingProgram()) {
      // do not override UI color while we're executing a program
      if ((Time.time - lastTimePolled) > SEC_POLL) {
        lastTimePolled = Time.time;
        UpdateSendAndPreviewButtons();
      }
    }
  }

  public void OnBackButtonPressed() {
    MonoSingleton<GameManager>.Instance.PlayButtonSfx();
    if (MonoSingleton<GameManager>.Instance.isMissionMode) {
      GameObject missionsExitPopup = (GameObject) Instantiate(missionsExitPopupPrefab);
      // The popup is placed under Canvas and moved to the last sibling so it draws above the rest
      // of the UI.
      missionsExitPopup.transform.SetParent(GameObject.Find("Canvas").transform, false);
      missionsExitPopup.transform.SetAsLastSibling();
    } else {
      programController.SaveWorkspaceProgram();
      Application.LoadLevel("MainMenuScene");
    }
  }

  public void OnSendToToyButtonPressed() {
    missionInstructionController.StopFingerHints();
    TextMeshProUGUI buttonText = sendToToyButton.GetComponentInChildren<TextMeshProUGUI>();
    // Red text means a run is in progress, so this press stops it instead of starting another.
    if (buttonText.color == Constants.RED_TEXT) {
      ResetSendToToyButton();
      programController.StopProgram();
    } else {
      if (!MonoSingleton<GameManager>.Instance.isMissionMode) {
    	MonoSingleton<Analytics>.Instance.TagEvent(AnalyticsEvent.sent_to_toy_selected);
      }

      SetText(buttonText, MonoSingleton<LocalizationManager>.Instance.GetLocalizedText("GLB_STOP"), Constants.RED_TEXT, Constants.RED_TEXT);
      sendToToyButton.image.sprite = Resources.Load<Sprite>("Programming/ProgMode_SendToToyBTN_Stop");
      // false marks a run on the toy, as opposed to the preview run, which passes true.
      programController.ExecuteProgram(false);
      // Everything but this button is hidden so it stays the only way to stop the run.
      HideButtons(sendToToyButton);
    }
    MonoSingleton<GameManager>.Instance.PlayButtonSfx();
  }

  public void ResetSendToToyButton() {
    TextMeshProUGUI buttonText = sendToToyButton.GetComponentInChildren<TextMeshProUGUI>();
    // The yellow text also clears the red running flag that IsExecutingProgram checks.
    SetText(buttonText, MonoSingleton<LocalizationManager>.Instance.GetLocalizedText("GLB_SEND_TO_TOY"), Constants.YELLOW_TEXT, Constants.YELLOW_TEXT);
    sendToToyButton.image.sprite = Resources.Load<Sprite>("Programming/ProgMode_SendToToyBTN");
    ShowButtons(sendToToyButton);
  }

  public void OnMissionInstructionButtonPressed() {
    if (MonoSingleton<GameManager>.Instance.isMissionMode) {
	  	missionsSceneController.GetComponent<MissionsSceneController>().OnMissionInstructionsButtonClicked();
    }
	}

	public void OnHelpButtonPressed() {
    MonoSingleton<GameManager>.Instance.PlayButtonSfx();

    helpOverlay.SetActive(true);
    if (MonoSingleton<GameManager>.Instance.isMissionMode) {
      MonoSingleton<Analytics>.Instance.TagEvent(AnalyticsEvent.mission_help);
    } else {
      MonoSingleton<Analytics>.Instance.TagEvent(AnalyticsEvent.programming_help);
    }

    Debug.Log(programController.GetHintString());
  }

  public void ResetPreviewButton() {
    TextMeshProUGUI buttonText = previewButton.GetComponentInChildren<TextMeshProUGUI>();
    // White text with a blue glow is the idle look that replaces the red running state.
    SetText(buttonText, MonoSingleton<LocalizationManager>.Instance.GetLocalizedText("GLB_PREVIEW"), Color.white, Constants.BLUE_HIGHLIGHT);
    SetButton(previewButton, Constants.BLUE_NORMAL_FILL, Constants.BLUE_OUTLINE, Constants.HIGHLIGHT_BLUE_FILL);
    ShowButtons(previewButton);
  }

  public void OnPreviewButtonPressed() {
    missionInstructionController.StopFingerHints();
    TextMeshProUGUI buttonText = previewButton.GetComponentInChildren<TextMeshProUGUI>();
    if (buttonText.color == Constants.RED_TEXT) {
      ResetPreviewButton();
      programController.StopProgram();
    } else {
      if (!MonoSingleton<GameManager>.Instance.isMissionMode) {
        // Preview analytics are sent only outside mission mode.
        TagAnalyticPreviewPressed();
      }

      SetText(buttonText, MonoSingleton<LocalizationManager>.Instance.GetLocalizedText("GLB_STOP"), Constants.RED_TEXT, Constants.RED_TEXT);
      SetButton(previewButton, Constants.RED_NORMAL_FILL, Constants.RED_OUTLINE, Constants.RED_PRESSED_FILL);
      programController.ExecuteProgram(true);
      HideButtons(previewButton);
    }
    MonoSingleton<GameManager>.Instance.PlayButtonSfx();
  }


  private void SetButton (Button btn, Color fillColor, Color outlineColor, Color pressedColor) {
    ColorBlock btn_colors = previewButton.colors;
    btn_colors.normalColor = fillColor;
    btn_colors.highlightedColor = fillColor;
    btn_colors.pressedColor = pressedColor;
    previewButton.colors = btn_colors;
    previewButton.transform.GetChild(0).GetComponent<Image>().color = outlineColor;
  }

  private void SetText (TextMeshProUGUI textMesh, string text, Color textColor, Color glowColor) {
    textMesh.text = text;
    textMesh.color = textColor;
    textMesh.outlineColor = glowColor;
    // This writes to the shared font material, so the glow color reaches every text that uses that
    // material.
    textMesh.fontSharedMaterial.SetColor(ShaderUtilities.ID_UnderlayColor, glowColor);
  }

  public void HideButtons(Button button) {
    // Hides every sibling in Buttons except the pressed one, plus the block palettes and anchors,
    // so the program cannot be edited during a run.
    foreach (Transform childButton in buttons.transform) {
      if (childButton.gameObject != button.gameObject) {
        childButton.gameObject.SetActive(false);
      }
    }
    scrollviews.SetActive(false);
    anchors.SetActive(false);
  }

  public void ShowButtons(Button button) {
    foreach (Transform childButton in buttons.transform) {
      // In mission mode the save button stays hidden, matching Start.
      if (childButton.gameObject.name == "SaveButton" && MonoSingleton<GameManager>.Instance.isMissionMode) {
      } else {
        childButton.gameObject.SetActive(true);
      }
    }
    scrollviews.SetActive(true);
    anchors.SetActive(true);
  }

  private void UpdateSendAndPreviewButtons() {
    // Enables or dims the send button to match the toy connection; the preview button is not
    // touched here.
    if (MonoSingleton<BLEManager>.Instance.IsConnectedToToy()) {
      if (sendToToyButton != null) {
        sendToToyButton.interactable = true;
        sendToToyButton.GetComponentInChildren<TextMeshProUGUI>().color = Constants.YELLOW_TEXT;
      }
    } else {
      if (sendToToyButton != null) {
        sendToToyButton.interactable = false;
        sendToToyButton.GetComponentInChildren<TextMeshProUGUI>().color = Constants.DISABLED_YELLOW_TEXT;
      }
    }
  }

  private void TagAnalyticPreviewPressed() {
    MonoSingleton<Analytics>.Instance.TagEvent(AnalyticsEvent.preview_selected);
    // Records whether a toy was connected when preview was chosen.
    if (MonoSingleton<BLEManager>.Instance.IsConnectedToToy()) {
      MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.connected_when_preview_selected, AnalyticsAttribute.connected, AnalyticsValue.yes);
    } else {
      MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.connected_when_preview_selected, AnalyticsAttribute.connected, AnalyticsValue.no);
    }
  }

  private bool IsExecutingProgram() {
    // one of the two buttons are in execution mode they will show "STOP!" (as red text)
    if (previewButton != null && previewButton.IsActive()) {
      if (previewButton.GetComponentInChildren<TextMeshProUGUI>().color == Constants.RED_TEXT) {
        return true;
      }
    } else if (sendToToyButton != null && sendToToyButton.IsActive()) {
      if (sendToToyButton.GetComponentInChildren<TextMeshProUGUI>().color == Constants.RED_TEXT) {
        return true;
      }
    }
    return false;
  }
}
