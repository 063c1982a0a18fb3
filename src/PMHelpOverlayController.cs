/*
 * Controls the help overlay on the programming screen. Each time it is shown, it picks which help
 * callouts to display. In mission mode, the wording depends on whether the mission intro is open.
 * In free programming, it depends on whether the block palette or the saved-programs list is
 * visible. Hiding the overlay resets the saved-program callouts so the next OnEnable chooses
 * again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PMHelpOverlayController : MonoBehaviour {

  public GameObject blocksScrollview;
  public GameObject programmingBlocks;

  public GameObject savedPrograms;
  public GameObject save;
  public GameObject openSavedPrograms;

  public GameObject missionInstructions;
  public GameObject instruction;
  public GameObject hint;
  public GameObject missionDetails;

  public GameObject preview;
  public GameObject trash;
  public GameObject sendToToy;

  public TextMeshProUGUI backButton;

  private Vector3 previewPosition;

  private MissionsInstructionsController missionsInstructionsController;

  void Start() {
    if (MonoSingleton<GameManager>.Instance.isMissionMode) {
      missionInstructions.SetActive(true);
      // In mission mode the back button label is the localized menu text.
      backButton.text = MonoSingleton<LocalizationManager>.Instance.GetLocalizedText("MG_HELP_MENU");
    }
  }

  public void AdjustForWidescreen() {
      Debug.Log("AdjustForWidescreen");
      // These are fixed positions and sizes for a wider layout; nothing here calls this method.
      missionInstructions.GetComponent<RectTransform>().localPosition = new Vector3(639, -18f, 0f);
      missionInstructions.GetComponent<RectTransform>().sizeDelta = new Vector2(341, 513);
      hint.GetComponent<RectTransform>().localPosition = new Vector3(-30, 158f, 0f);
  }

  void OnEnable() {
    if (MonoSingleton<GameManager>.Instance.isMissionMode) {
      // Relies on an instantiated mission-instructions object sitting under Canvas by this exact
      // path. If it is missing, Find returns null and the GetComponent call throws.
      GameObject missionInstructionsWindow = GameObject.Find("Canvas/MissionInstructions(Clone)/MissionInstructionsWindow");
      MissionsInstructionsWindowController missionInstructionsWindowController = missionInstructionsWindow.GetComponent<MissionsInstructionsWindowController>();
      // While the mission intro is open, the two labels swap texts and the hint callout is hidden.
      // Once the intro is closed, the labels swap back and the hint is shown.
      if (missionInstructionsWindowController.introParent.activeSelf) {
        // This path assumes the callout keeps its text as the first child of its second child.
        TextMeshProUGUI text = instruction.transform.GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>();
        text.text = MonoSingleton<LocalizationManager>.Instance.GetLocalizedText("MISS_HELP_DETAILS");
        text = missionDetails.transform.GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>();
        text.text = MonoSingleton<LocalizationManager>.Instance.GetLocalizedText("GLB_INST");
        hint.SetActive(false);
      } else {
        TextMeshProUGUI text = instruction.transform.GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>();
        text.text = MonoSingleton<LocalizationManager>.Instance.GetLocalizedText("GLB_INST");
        text = missionDetails.transform.GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>();
        text.text = MonoSingleton<LocalizationManager>.Instance.GetLocalizedText("MISS_HELP_DETAILS");
        hint.SetActive(true);
      }
    } else {
      // Only the help that matches what is on screen is shown: block help when the palette is
      // visible, saved-program help otherwise.
      if (blocksScrollview.activeSelf) {
        programmingBlocks.SetActive(true);
        savedPrograms.SetActive(false);
      } else {
        programmingBlocks.SetActive(false);
        savedPrograms.SetActive(true);
      }
      save.SetActive(true);
      openSavedPrograms.SetActive(true);
    }
  }

  void OnDisable() {
    // Clearing these here lets OnEnable decide afresh next time.
    savedPrograms.SetActive(false);
    save.SetActive(false);
  }

  public void OnCloseButtonPressed() {
    MonoSingleton<GameManager>.Instance.PlayButtonSfx();
    // Deactivating the overlay also triggers OnDisable.
    gameObject.SetActive(false);
    programmingBlocks.SetActive(false);
  }

  public void OnMoreHelpButtonPressed() {
    // The workspace program is saved before the scene change so it is not lost when this scene
    // unloads.
    GameObject.Find("Canvas/Program").GetComponent<ProgramController>().SaveWorkspaceProgram();
    MonoSingleton<GameManager>.Instance.PlayButtonSfx();
    Application.LoadLevel("SettingsScene");
  }
}
