/*
 * Drives a settings window that shows a privacy-policy link and a user agreement split into
 * numbered sections. Enabling the window scrolls the panel back to the top and turns scroll
 * inertia off for half a second. Clicking a section's button opens only that section and hides its
 * button. Update then waits until the section's text is localized and its height has stopped
 * changing before it records the height. When a later section was opened, Update also moves the
 * panel by the height of the section that was open before. The other button flags the website
 * request on GameManager and shows the parental gate.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using System.Collections;

public class SettingsPrivacyPolicyController : MonoBehaviour
{
  /// <summary>
  /// Sections run from 1 to 13, so each section array needs at least 14 entries; index 0 is never
  /// touched, and a sectionDisplayed of 0 means no section is open yet.
  /// </summary>
  private const int NUM_USER_AGREEMENT_SECTIONS = 13;

  public GameObject parentalGate;
  public GameObject darkOverlay;
  public GameObject settingsPrivacyPolicyWindow;
  private bool hasUpdatedWindow = false;
  public GameObject panel;
  public GameObject privacyPolicyText_GridLayout;
  public GameObject[] userAgreementText;
  public GameObject[] userAgreementTextSpacer;
  public GameObject[] userAgreementMoreButton;
  private float heightOfDisplayedSection;
  private float previousFrameHeight;
  private bool isTextLocalized;
  private int sectionDisplayed = 0;
  private bool doNeedToUpdatePosition = false;
  private float yPosWhenMoreClicked;
  
  void OnEnable()
  {
    // Inertia stays off while the panel is snapped back to the top, and EnableInertia turns it on
    // again after 0.5 seconds.
    privacyPolicyText_GridLayout.GetComponent<ScrollRect>().inertia = false;
    panel.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
    StartCoroutine(EnableInertia());
    settingsPrivacyPolicyWindow.SetActive(true);
  }

	void Update () {
    // The text still holds a "USER_AG_" key until it is localized, so the height is not measured
    // before then.
    if (!isTextLocalized && sectionDisplayed != 0 && !userAgreementText[sectionDisplayed].GetComponent<TMPro.TextMeshProUGUI>().text.Contains("USER_AG_"))
    {
      // The layout counts as settled once the height is equal on two frames in a row.
      if (previousFrameHeight == userAgreementText[sectionDisplayed].GetComponent<RectTransform>().sizeDelta.y)
      {
        isTextLocalized = true;
        if (doNeedToUpdatePosition)
        {
          panel.GetComponent<RectTransform>().localPosition = new Vector3(
            panel.GetComponent<RectTransform>().localPosition.x,
            yPosWhenMoreClicked - heightOfDisplayedSection,
            panel.GetComponent<RectTransform>().localPosition.z);
        }
        heightOfDisplayedSection = userAgreementText[sectionDisplayed].GetComponent<RectTransform>().sizeDelta.y;
      }
      else
      {
        previousFrameHeight = userAgreementText[sectionDisplayed].GetComponent<RectTransform>().sizeDelta.y;
      }
    }
  }

  public void OnMoreButtonClicked()
  {
    MonoSingleton<GameManager>.Instance.PlayPopupSfx();
    MonoSingleton<GameManager>.Instance.doOpenPrivacyPolicyWebsite = true;
    parentalGate.SetActive(true);
  }

  public void OnUserAgreementMoreButtonClicked(int section)
  {
    // Opening an earlier section, or the same one again, leaves the panel where it is.
    if (section > sectionDisplayed)
    {
      yPosWhenMoreClicked = panel.GetComponent<RectTransform>().localPosition.y;
      doNeedToUpdatePosition = true;
    }
    else
    {
      doNeedToUpdatePosition = false;
    }
    sectionDisplayed = section;
    MonoSingleton<GameManager>.Instance.PlayButtonSfx();
    CloseAllUserAgreementSections();
    EnableAllUserAgreementMoreButtons();
    userAgreementText[section].SetActive(true);
    userAgreementTextSpacer[section].SetActive(true);
    userAgreementMoreButton[section].SetActive(false);
    // This makes Update measure the newly opened section.
    isTextLocalized = false;
  }

  private void CloseAllUserAgreementSections()
  {
    for (int i = 1; i <= NUM_USER_AGREEMENT_SECTIONS; i++)
    {
      // Null slots are skipped, so a missing section does not stop the loop.
      if (userAgreementText[i] != null)
        userAgreementText[i].SetActive(false);
      if (userAgreementTextSpacer[i] != null)
        userAgreementTextSpacer[i].SetActive(false);
    }
  }

  private void EnableAllUserAgreementMoreButtons()
  {
    for (int i = 1; i <= NUM_USER_AGREEMENT_SECTIONS; i++)
    {
      if (userAgreementMoreButton[i] != null)
        userAgreementMoreButton[i].SetActive(true);
    }
  }

  private IEnumerator EnableInertia()
  {
    yield return new WaitForSeconds(.5f);
    privacyPolicyText_GridLayout.GetComponent<ScrollRect>().inertia = true;
  }
}
