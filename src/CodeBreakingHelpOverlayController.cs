/*
 * Shows and hides its own help panel, playing the button sound each time; the more-help button
 * loads SettingsScene.
 */
using UnityEngine;

public class CodeBreakingHelpOverlayController : MonoBehaviour {

	public CodeBreakingHelpOverlayController() {}

	public void OnHelpButtonPressed()
	{
		// Only opening the panel is tagged; closing sends no analytics event.
		MonoSingleton<Analytics>.Instance.TagEvent( AnalyticsEvent.minigame_help );
		MonoSingleton<GameManager>.Instance.PlayButtonSfx();
		this.gameObject.SetActive(true);
	}

	public void OnCloseButtonPressed()
	{
		MonoSingleton<GameManager>.Instance.PlayButtonSfx();
		gameObject.SetActive(false);
	}

	public void OnMoreHelpButtonPressed()
	{
		MonoSingleton<GameManager>.Instance.PlayButtonSfx();
		Application.LoadLevel("SettingsScene");
	}
}
