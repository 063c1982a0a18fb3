/*
 * Help overlay for the drive scene. It places its two labels at the R2D2 and expressions objects,
 * and each button handler plays the button sound before opening, closing or loading settings.
 */
using UnityEngine;

public class DriveHelpOverlayController : MonoBehaviour
{
	public GameObject r2d2Text;
	public GameObject expressionsText;

	/// <summary>
	/// Only localPosition is copied, so the label lines up only when both objects share the same
	/// parent space.
	/// </summary>
	public void RepositionExpressionsText (GameObject expressions)
	{
		expressionsText.transform.localPosition = expressions.transform.localPosition;
	}

	public void RepositionR2D2Text (GameObject r2d2)
	{
		r2d2Text.transform.localPosition = r2d2.transform.localPosition;
	}

	public void OnHelpButtonPressed ()
	{
		MonoSingleton<Analytics>.Instance.TagEvent(AnalyticsEvent.drive_help_selected);
		MonoSingleton<GameManager>.Instance.PlayButtonSfx ();
		gameObject.SetActive (true);
	}
	
	public void OnCloseButtonPressed ()
	{
		MonoSingleton<GameManager>.Instance.PlayButtonSfx ();
		gameObject.SetActive(false);
	}
	
	public void OnMoreHelpButtonPressed ()
	{
		MonoSingleton<GameManager>.Instance.PlayButtonSfx ();
		Application.LoadLevel ("SettingsScene");
	}
}
