using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Arranges the popup's buttons: three in their editor positions, or two centred when the finished
/// mission was the last one.
/// </summary>
public class CodeBreakingSuccessPopupController : MonoBehaviour
{
	public GameObject menuButton;
	public GameObject deathStarButton;
	public GameObject nextButton;

	Vector2 menuButtonOriginalPos;
	Vector2 deathStarButtonOriginalPos;
	Vector2 nextButtonOriginalPos;

	// Use this for initialization
	void Start ()
	{
		// Captured before any move so the three-button layout can always be restored from the
		// editor positions.
		menuButtonOriginalPos = menuButton.GetComponent<RectTransform> ().anchoredPosition;
		deathStarButtonOriginalPos = deathStarButton.GetComponent<RectTransform> ().anchoredPosition;
		nextButtonOriginalPos = nextButton.GetComponent<RectTransform> ().anchoredPosition;

		if (MonoSingleton<GameManager>.Instance.GetCurrentMission () == Constants.NUM_MISSIONS) {

			// if current mission was the last mission (including the bonus mission)
			// hide the "NextButton", and move the other two buttons closer
			// together
			nextButton.SetActive (false);

			// Places the two remaining buttons symmetrically at x = -100 and x = 100 around the
			// centre.
			menuButton.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-100f, 0f);
			menuButton.SetActive (true);
			
			deathStarButton.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (100f, 0f);
			deathStarButton.SetActive (true);

		} else {

			menuButton.GetComponent<RectTransform> ().anchoredPosition = menuButtonOriginalPos;
			menuButton.SetActive (true);
			
			deathStarButton.GetComponent<RectTransform> ().anchoredPosition = deathStarButtonOriginalPos;
			deathStarButton.SetActive (true);
			
			nextButton.GetComponent<RectTransform> ().anchoredPosition = nextButtonOriginalPos;
			nextButton.SetActive (true);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
