/*
 * Shows the Death Star screen. Unlocked pieces appear over the base according to the number of
 * missions completed, and a piece click, relayed through the static DeathStarButton event, swaps
 * to a plans view filled with that piece's sprites. The back button steps from plans to base, or
 * from base out to mission selection once the close sound has played. displayMode records which
 * view is up and is only changed through Display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class DeathStarSceneController : MonoBehaviour
{
	private enum DisplayMode
	{
		BASE,
		PLANS
	}

	private const int NUM_MISSIONS_PER_PIECE = 5;

	private DisplayMode displayMode;

	public GameObject deathStarBase;
	public GameObject[] deathStarPiece;
	public GameObject deathStarPlans;

	public GameObject expandedPiece;
	public GameObject image1;
	public GameObject image2;

	public AudioClip navCloseSfx;
	public AudioClip popupSfx;

	/// <summary>
	/// Maps piece numbers 1 to 8 to their analytics values; it is filled in Start.
	/// </summary>
	Dictionary<int, string> dspDict = new Dictionary<int, string> ();

	void OnEnable ()
	{
		// Subscribing on enable and unsubscribing on disable means only an enabled controller
		// receives piece clicks.
		DeathStarButton.deathStarButtonClickHandler += ClickListener;
	}

	void OnDisable ()
	{
		DeathStarButton.deathStarButtonClickHandler -= ClickListener;
	}

	public void OnBackButtonClicked ()
	{
		switch (displayMode) {
		case DisplayMode.PLANS:
			MonoSingleton<GameManager>.Instance.PlayClip (navCloseSfx);

			RemoveDeathStarPieceHighlights ();
			Display (DisplayMode.BASE);

			break;

		default:
		case DisplayMode.BASE:
			MonoSingleton<GameManager>.Instance.PlayClip (navCloseSfx);
			// The scene load waits for the clip's length, so the close sound plays out before the
			// scene changes.
			StartCoroutine (LoadSceneAfterAudio ("MissionsSelectionScene", navCloseSfx.length));
			break;
		}
	}

	// Use this for initialization
	void Start ()
	{
		int lastCompletedMission = MonoSingleton<GameManager>.Instance.GetLastMissionCompleted ();

		FillDspDictionary ();

		// Integer division: with 5 missions per piece, 12 completed missions unlock 2 pieces, and
		// 4 unlock none.
		int numPieces = lastCompletedMission / NUM_MISSIONS_PER_PIECE;
		
		for (int i = 1; i <= Constants.NUM_DEATH_STAR_PIECES; ++i) {
			if (i <= numPieces) {
				deathStarPiece [i - 1].SetActive (true);
			} else {
				deathStarPiece [i - 1].SetActive (false);
			}
		}

		Display (DisplayMode.BASE);
	}

	void ClickListener (int piece)
	{
		MonoSingleton<GameManager>.Instance.PlayClip (popupSfx);

		// Sprites are looked up by name from the piece number; for example, piece 3 loads
		// DeathStar/DSP_Piece_3_ON. A missing resource gives a null sprite.
		expandedPiece.GetComponent<Image> ().sprite = Resources.Load ("DeathStar/DSP_Piece_" + piece + "_ON", typeof(Sprite)) as Sprite;
		image1.GetComponent<Image> ().sprite = Resources.Load ("DeathStar/DSP_Piece_" + piece + "_Image1", typeof(Sprite)) as Sprite;
		image1.GetComponent<Image> ().SetNativeSize ();
		
		image2.GetComponent<Image> ().sprite = Resources.Load ("DeathStar/DSP_Piece_" + piece + "_Image2", typeof(Sprite)) as Sprite;
		image2.GetComponent<Image> ().SetNativeSize ();

		Display (DisplayMode.PLANS);

		// The piece number must be one of the keys 1 to 8 in dspDict.
		MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.death_star_piece_selected, AnalyticsAttribute.piece, dspDict [piece]);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	void Display (DisplayMode mode)
	{
		switch (mode) {
		case DisplayMode.BASE:
			displayMode = DisplayMode.BASE;

			deathStarBase.SetActive (true);
			deathStarPlans.SetActive (false);
			break;

		case DisplayMode.PLANS:
			displayMode = DisplayMode.PLANS;

			deathStarBase.SetActive (false);
			deathStarPlans.SetActive (true);
			break;
		}
	}

	void RemoveDeathStarPieceHighlights ()
	{
		// Turns off the first child of each piece, which is the child that DeathStarButton.OnTouch
		// shows.
		for (int i = 0; i <= Constants.NUM_DEATH_STAR_PIECES; ++i) {
			if (i < Constants.NUM_DEATH_STAR_PIECES) {
				deathStarPiece [i].transform.GetChild (0).gameObject.SetActive (false);
			}
		}
	}

	IEnumerator LoadSceneAfterAudio (string scene, float length)
	{
		yield return new WaitForSeconds (length);
		Application.LoadLevel (scene);
	}

	void FillDspDictionary ()
	{
		// The count check makes repeated calls do nothing instead of throwing on duplicate keys.
		if (dspDict.Count == 0) {
			dspDict.Add (1, AnalyticsValue.death_star_piece_1);
			dspDict.Add (2, AnalyticsValue.death_star_piece_2);
			dspDict.Add (3, AnalyticsValue.death_star_piece_3);
			dspDict.Add (4, AnalyticsValue.death_star_piece_4);
			dspDict.Add (5, AnalyticsValue.death_star_piece_5);
			dspDict.Add (6, AnalyticsValue.death_star_piece_6);
			dspDict.Add (7, AnalyticsValue.death_star_piece_7);
			dspDict.Add (8, AnalyticsValue.death_star_piece_8);
		}
	}
}
