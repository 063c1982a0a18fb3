/*
 * Drive screen for the robot. Hold-to-drive buttons start DrivingManager in a direction, head
 * buttons step the head between left, center and right through BLEManager, and expression buttons
 * play high-level sequences through a SequenceManagerBLE. Update sends a keepalive every 2
 * seconds. Releasing the last held motion button stops the robot, but not before it has driven
 * MIN_MOVEMENT_SEC; if motion has not begun yet, Update waits for it to start and then schedules
 * the stop. Expression playback turns knob sounds off until the sequence player reports its end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class DriveSceneController : MonoBehaviour
{
	private enum MotionButton
	{
		FORWARD = 0,
		BACKWARD = 1,
		MOVE_RIGHT = 2,
		MOVE_LEFT = 3
	}
	
	/// <summary>
	/// Matches the MotionButton values 0 to 3, which index isMotionButtonPressedArray.
	/// </summary>
	private const int NUM_MOVEMENT_BUTTONS = 4;
	/// <summary>
	/// Seconds between the keepalive messages sent from Update.
	/// </summary>
	private const float KEEPALIVE_TX_INTERVAL = 2f;
	
	/// <summary>
	/// Shortest drive, in seconds, before a release is allowed to stop the robot.
	/// </summary>
	private float MIN_MOVEMENT_SEC = 0.5f;
	
	public AudioClip navCloseSfx;
	public AudioClip buttonPressSfx;
	public AudioClip buttonMovePressSfx;
	public AudioClip buttonMoveLoopSfx;
	public AudioClip buttonMoveReleaseSfx;
	
	public GameObject r2d2;
	public GameObject background;
	public GameObject canvas;
	public GameObject animationScrollView;
	public GameObject helpButton;
	public GameObject moreHelpButton;
	public GameObject helpCloseButton;
	
	public GameObject rightButton;
	
	private float keepaliveTimer;
	private BLECodes.HeadPositions headPos;
	/// <summary>
	/// True while a motion button is held; CheckForHoldAfterSfx reads it after the press sound has
	/// played.
	/// </summary>
	private bool isMotionButtonPressed;
	/// <summary>
	/// One flag per MotionButton, so releasing one button can hand driving back to another button
	/// that is still held.
	/// </summary>
	private bool[] isMotionButtonPressedArray;
	private SequenceManagerBLE sequencePlayer;
	/// <summary>
	/// Set when a release came before any driven time was reported; Update then schedules the stop
	/// once motion begins.
	/// </summary>
	private bool waitStopUntilMovementStarts;
	/// <summary>
	/// Last head position requested through SetHeadPos.
	/// </summary>
	private BLECodes.HeadPositions currentHeadTarget;
	/// <summary>
	/// True after a head click until a drive or expression button is used. While it is set, a click
	/// first resends currentHeadTarget if the reported head position differs from it.
	/// </summary>
	private bool isHeadRotationClicked = false;
	
	// Use this for initialization
	void Start ()
	{
		isMotionButtonPressedArray = new bool[NUM_MOVEMENT_BUTTONS];
		for (int i = 0; i < NUM_MOVEMENT_BUTTONS; ++i) {
			isMotionButtonPressedArray [i] = false;
		}
		
		keepaliveTimer = 0;
		// Sends a head command only when the head is not already reported at center.
		if (MonoSingleton<BLEManager>.Instance.GetHeadPosition () != BLECodes.HeadPositions.CENTER) {
			SetHeadPos (BLECodes.HeadPositions.CENTER);
		}
		
		sequencePlayer = new SequenceManagerBLE ();
		// Removed again in OnDestroy.
		sequencePlayer.OnSequencesAndPlaylistsEnded += SequencePlaybackFinished;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// SEND KEEPALIVE MESSAGE
		if (keepaliveTimer <= 0) {
			// The timer is reset before sending: it starts at 0, so the first keepalive goes out
			// on the first frame and then about every 2 seconds.
			keepaliveTimer = KEEPALIVE_TX_INTERVAL;
			MonoSingleton<BLEManager>.Instance.SendKeepalive ();
		}
		keepaliveTimer -= Time.deltaTime;
		
		// CHECK FOR WAIT_TO_STOP TIMEOUT
		if (waitStopUntilMovementStarts) {
			float driveTimer = MonoSingleton<DrivingManager>.Instance.GetDrivenDuration ();
			
			// Motion has begun, so the stop is scheduled now; for example, with 0.2 s already
			// driven, StopMovement waits the remaining 0.3 s.
			if (driveTimer > 0) {
				waitStopUntilMovementStarts = false;
				// Started by name so that PlayMotionButtonPressed can cancel it with
				// StopCoroutine("StopMovement").
				StartCoroutine ("StopMovement", driveTimer);
			}
		}
	}
	
	void OnDestroy ()
	{
		// Sequences and driving are stopped only when the BLEManager instance is non-null.
		if (MonoSingleton<BLEManager>.Instance != null) {
			// Same flag value that PlayMotionButtonReleased uses for a long drive.
			MonoSingleton<BLEManager>.Instance.StopSequencesWithFlags (28);
			MonoSingleton<DrivingManager>.Instance.StopDriving ();
		}
		
		sequencePlayer.OnSequencesAndPlaylistsEnded -= SequencePlaybackFinished;
	}
	
	public void OnBackButtonClicked ()
	{
		MonoSingleton<GameManager>.Instance.PlayClip (navCloseSfx);
		StartCoroutine (LoadSceneAfterAudio ("MainMenuScene", navCloseSfx.length));
	}
	
	public void OnHelpButtonClicked ()
	{	
		SetHelpScreen (true);
	}
	
	public void OnHelpCloseButtonClicked ()
	{
		SetHelpScreen (false);
	}
	
	public void OnHeadRotateLeftClicked ()
	{
		// A repeat click while the reported position differs from the last target resends that
		// target instead of stepping further.
		if ((MonoSingleton<BLEManager>.Instance.GetHeadPosition () != currentHeadTarget) && isHeadRotationClicked == true) {
			SetHeadPos (currentHeadTarget);
			return;
		}
		isHeadRotationClicked = true;
		// LEFT goes to CENTER, CENTER goes to RIGHT, and RIGHT stays RIGHT.
		switch (MonoSingleton<BLEManager>.Instance.GetHeadPosition ()) {
		case BLECodes.HeadPositions.LEFT:
			SetHeadPos (BLECodes.HeadPositions.CENTER);
			break;
		case BLECodes.HeadPositions.CENTER:
			SetHeadPos (BLECodes.HeadPositions.RIGHT);
			break;
		case BLECodes.HeadPositions.RIGHT:
			SetHeadPos (BLECodes.HeadPositions.RIGHT);
			break;
			
		default:
			break;
		}
	}
	
	public void OnHeadRotateRightClicked ()
	{
		// Mirror of OnHeadRotateLeftClicked: RIGHT goes to CENTER, CENTER goes to LEFT, and LEFT
		// stays LEFT.
		if ((MonoSingleton<BLEManager>.Instance.GetHeadPosition () != currentHeadTarget) && isHeadRotationClicked == true) {
			SetHeadPos (currentHeadTarget);
			return;
		}
		isHeadRotationClicked = true;
		switch (MonoSingleton<BLEManager>.Instance.GetHeadPosition ()) {
		case BLECodes.HeadPositions.RIGHT:
			SetHeadPos (BLECodes.HeadPositions.CENTER);
			break;
		case BLECodes.HeadPositions.CENTER:
			SetHeadPos (BLECodes.HeadPositions.LEFT);
			break;
		case BLECodes.HeadPositions.LEFT:
			SetHeadPos (BLECodes.HeadPositions.LEFT);
			break;
			
		default:
			break;
		}
	}
	
	/// <summary>
	/// Each drive press sets its flag, cancels any pending stop through PlayMotionButtonPressed,
	/// asks DrivingManager to drive with 1000f, and clears a pending wait-to-stop.
	/// </summary>
	public void OnFwdButtonPressed ()
	{
		isHeadRotationClicked = false;
		isMotionButtonPressedArray[(int)MotionButton.FORWARD] = true;
		PlayMotionButtonPressed ();
		MonoSingleton<DrivingManager>.Instance.StartDriving (DrivingManager.DriveDirection.FORWARD, 1000f);
		// Cleared so that a stop waiting on movement from an earlier release is not scheduled
		// against this new drive.
		waitStopUntilMovementStarts = false;
	}
	
	public void OnFwdButtonReleased ()
	{
		isHeadRotationClicked = false;
		isMotionButtonPressedArray[(int)MotionButton.FORWARD] = false;
		// If another direction is still held, CheckOtherMovementButtons restarts it and no stop
		// happens.
		if (CheckOtherMovementButtons () == false) {
			PlayMotionButtonReleased ();
		}
	}
	
	public void OnBwdButtonPressed ()
	{
		isHeadRotationClicked = false;
		isMotionButtonPressedArray[(int)MotionButton.BACKWARD] = true;
		PlayMotionButtonPressed ();
		MonoSingleton<DrivingManager>.Instance.StartDriving (DrivingManager.DriveDirection.BACKWARD, 1000f);
		waitStopUntilMovementStarts = false;
	}
	
	public void OnBwdButtonReleased ()
	{
		isHeadRotationClicked = false;
		isMotionButtonPressedArray[(int)MotionButton.BACKWARD] = false;
		if (CheckOtherMovementButtons () == false) {
			PlayMotionButtonReleased ();
		}
	}
	
	public void OnLeftButtonPressed ()
	{
		isHeadRotationClicked = false;
		isMotionButtonPressedArray[(int)MotionButton.MOVE_LEFT] = true;
		PlayMotionButtonPressed ();
		MonoSingleton<DrivingManager>.Instance.StartDriving (DrivingManager.DriveDirection.FORWARD_LEFT, 1000f);
		waitStopUntilMovementStarts = false;
	}
	
	public void OnLeftButtonReleased ()
	{
		isHeadRotationClicked = false;
		isMotionButtonPressedArray[(int)MotionButton.MOVE_LEFT] = false;
		if (CheckOtherMovementButtons () == false) {
			PlayMotionButtonReleased ();
		}
	}
	
	public void OnRightButtonPressed ()
	{
		isHeadRotationClicked = false;
		isMotionButtonPressedArray[(int)MotionButton.MOVE_RIGHT] = true;
		PlayMotionButtonPressed ();
		MonoSingleton<DrivingManager>.Instance.StartDriving (DrivingManager.DriveDirection.FORWARD_RIGHT, 1000f);
		waitStopUntilMovementStarts = false;
	}
	
	public void OnRightButtonReleased ()
	{
		isHeadRotationClicked = false;
		isMotionButtonPressedArray[(int)MotionButton.MOVE_RIGHT] = false;
		if (CheckOtherMovementButtons () == false) {
			PlayMotionButtonReleased ();
		}
	}
	
	public void OnHappyButtonClicked ()
	{
		isHeadRotationClicked = false;
		MonoSingleton<GameManager>.Instance.PlayClip (buttonPressSfx);
		
		// The first use of each expression plays one fixed entry from its sequence list and marks
		// the expression as used; later presses pick a random sequence.
		if (MonoSingleton<GameManager>.Instance.IsExpressionFirstPressed (Constants.EXPRESSION_HAPPY)) {
			sequencePlayer.StartSequence (BLECodes.SequenceType.HIGH_LEVEL, BLECodes.GetRandomDriveSequence (BLECodes.DriveSequence.Happy));
		}
		else {
			MonoSingleton<GameManager>.Instance.SetIsExpressionFirstPressed (Constants.EXPRESSION_HAPPY);
			sequencePlayer.StartSequence (BLECodes.SequenceType.HIGH_LEVEL, BLECodes.DriveSequence_Happy[6]);
		}
		
		// Knob sounds stay off until SequencePlaybackFinished turns them back on.
		MonoSingleton<KnobSfxManager>.Instance.DisableSFX ();
		// Updates only the local headPos; currentHeadTarget and BLEManager are left unchanged.
		headPos = BLECodes.HeadPositions.CENTER;

		MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.drive_expressions_selected, AnalyticsAttribute.expressions, AnalyticsValue.happy);
	}
	
	public void OnSadButtonClicked ()
	{
		isHeadRotationClicked = false;
		MonoSingleton<GameManager>.Instance.PlayClip (buttonPressSfx);
		
		if (MonoSingleton<GameManager>.Instance.IsExpressionFirstPressed (Constants.EXPRESSION_SAD)) {
			sequencePlayer.StartSequence (BLECodes.SequenceType.HIGH_LEVEL, BLECodes.GetRandomDriveSequence (BLECodes.DriveSequence.Sad));
		}
		else {
			MonoSingleton<GameManager>.Instance.SetIsExpressionFirstPressed (Constants.EXPRESSION_SAD);
			sequencePlayer.StartSequence (BLECodes.SequenceType.HIGH_LEVEL, BLECodes.DriveSequence_Sad[0]);
		}
		
		MonoSingleton<KnobSfxManager>.Instance.DisableSFX ();
		headPos = BLECodes.HeadPositions.CENTER;

		MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.drive_expressions_selected, AnalyticsAttribute.expressions, AnalyticsValue.sad);
	}
	
	public void OnSurpriseButtonClicked ()
	{
		isHeadRotationClicked = false;
		MonoSingleton<GameManager>.Instance.PlayClip (buttonPressSfx);
		
		if (MonoSingleton<GameManager>.Instance.IsExpressionFirstPressed (Constants.EXPRESSION_SURPRISE)) {
			sequencePlayer.StartSequence (BLECodes.SequenceType.HIGH_LEVEL, BLECodes.GetRandomDriveSequence (BLECodes.DriveSequence.Surprise));
		}
		else {
			MonoSingleton<GameManager>.Instance.SetIsExpressionFirstPressed (Constants.EXPRESSION_SURPRISE);
			sequencePlayer.StartSequence (BLECodes.SequenceType.HIGH_LEVEL, BLECodes.DriveSequence_Surprise[5]);
		}
		
		MonoSingleton<KnobSfxManager>.Instance.DisableSFX ();
		headPos = BLECodes.HeadPositions.CENTER;

		MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.drive_expressions_selected, AnalyticsAttribute.expressions, AnalyticsValue.surprise);
	}
	
	public void OnDanceButtonClicked ()
	{
		isHeadRotationClicked = false;
		MonoSingleton<GameManager>.Instance.PlayClip (buttonPressSfx);
		
		if (MonoSingleton<GameManager>.Instance.IsExpressionFirstPressed (Constants.EXPRESSION_DANCE)) {
			sequencePlayer.StartSequence (BLECodes.SequenceType.HIGH_LEVEL, BLECodes.GetRandomDriveSequence (BLECodes.DriveSequence.Dance));
		}
		else {
			MonoSingleton<GameManager>.Instance.SetIsExpressionFirstPressed (Constants.EXPRESSION_DANCE);
			sequencePlayer.StartSequence (BLECodes.SequenceType.HIGH_LEVEL, BLECodes.DriveSequence_Dance[1]);
		}
		
		MonoSingleton<KnobSfxManager>.Instance.DisableSFX ();
		headPos = BLECodes.HeadPositions.CENTER;

		MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.drive_expressions_selected, AnalyticsAttribute.expressions, AnalyticsValue.dance);
	}
	
	public void OnAffectionButtonClicked ()
	{
		isHeadRotationClicked = false;
		MonoSingleton<GameManager>.Instance.PlayClip (buttonPressSfx);
		
		if (MonoSingleton<GameManager>.Instance.IsExpressionFirstPressed (Constants.EXPRESSION_AFFECTION)) {
			sequencePlayer.StartSequence (BLECodes.SequenceType.HIGH_LEVEL, BLECodes.GetRandomDriveSequence (BLECodes.DriveSequence.Affectionate));
		}
		else {
			MonoSingleton<GameManager>.Instance.SetIsExpressionFirstPressed (Constants.EXPRESSION_AFFECTION);
			sequencePlayer.StartSequence (BLECodes.SequenceType.HIGH_LEVEL, BLECodes.DriveSequence_Affection[8]);
		}
		
		MonoSingleton<KnobSfxManager>.Instance.DisableSFX ();
		headPos = BLECodes.HeadPositions.CENTER;

		MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.drive_expressions_selected, AnalyticsAttribute.expressions, AnalyticsValue.affection);
	}
	
	public void OnLaughingButtonClicked ()
	{		
		isHeadRotationClicked = false;
		MonoSingleton<GameManager>.Instance.PlayClip (buttonPressSfx);
		
		if (MonoSingleton<GameManager>.Instance.IsExpressionFirstPressed (Constants.EXPRESSION_LAUGHING)) {
			sequencePlayer.StartSequence (BLECodes.SequenceType.HIGH_LEVEL, BLECodes.GetRandomDriveSequence (BLECodes.DriveSequence.Laughing));
		}
		else {
			MonoSingleton<GameManager>.Instance.SetIsExpressionFirstPressed (Constants.EXPRESSION_LAUGHING);
			sequencePlayer.StartSequence (BLECodes.SequenceType.HIGH_LEVEL, BLECodes.DriveSequence_Laughing[6]);
		}
		
		MonoSingleton<KnobSfxManager>.Instance.DisableSFX ();
		headPos = BLECodes.HeadPositions.CENTER;

		MonoSingleton<Analytics>.Instance.TagEventWithOneAttribute(AnalyticsEvent.drive_expressions_selected, AnalyticsAttribute.expressions, AnalyticsValue.laughing);
	}
	
	void SetHelpScreen (bool isHelpActive)
	{
		if (isHelpActive) {
			// Help mode dims the robot, background and animation list to a quarter of their color
			// and alpha, and disables every Button under the canvas.
			r2d2.GetComponent<Image> ().color = new Color (0.25f, 0.25f, 0.25f, 0.25f); 
			background.GetComponent<SpriteRenderer> ().color = new Color (0.25f, 0.25f, 0.25f, 0.25f);
			animationScrollView.GetComponent<Image> ().color = new Color (0.25f, 0.25f, 0.25f, 0.25f);
		} else {
			r2d2.GetComponent<Image> ().color = Color.white;
			background.GetComponent<SpriteRenderer> ().color = Color.white;
			animationScrollView.GetComponent<Image> ().color = Color.white;
		}
		
		Button[] buttons = canvas.GetComponentsInChildren<Button> ();
		foreach (Button b in buttons) {
			b.interactable = !isHelpActive;
		}

		// This runs after the blanket disable, so the close and more-help buttons become usable
		// while help is shown.
		helpButton.SetActive (!isHelpActive);
		helpButton.GetComponent<Button> ().interactable = !isHelpActive;
		
		helpCloseButton.SetActive (isHelpActive);
		helpCloseButton.GetComponent<Button> ().interactable = isHelpActive;

		moreHelpButton.SetActive (isHelpActive);
		moreHelpButton.GetComponent<Button> ().interactable = isHelpActive;
	}
	
	void SetHeadPos (BLECodes.HeadPositions pos)
	{
		// Keeps headPos and currentHeadTarget in step with the command sent.
		headPos = pos;
		MonoSingleton<BLEManager>.Instance.SetHeadPosition (headPos);
		currentHeadTarget = pos;
	}
	
	void PlayMotionButtonPressed ()
	{
		// Cancels a stop scheduled by an earlier release so it cannot halt the new drive.
		StopCoroutine ("StopMovement");
		isMotionButtonPressed = true;
		// After the press sound's length, CheckForHoldAfterSfx calls PlayMotionButtonLooping if
		// the button is still held.
		StartCoroutine (CheckForHoldAfterSfx (buttonMovePressSfx.length));
	}
	
	void PlayMotionButtonLooping ()
	{
	}
	
	void PlayMotionButtonReleased ()
	{
		// Three cases by driven time d. If d <= 0, the stop is deferred to Update. If d is below
		// 0.5 s, the rest is waited out; for example, d = 0.2 waits 0.3 s. Otherwise BLEManager
		// stops sequences with flags 28 at once.
		float driveTimer = MonoSingleton<DrivingManager>.Instance.GetDrivenDuration ();
		
		if (driveTimer <= 0) {
			waitStopUntilMovementStarts = true;
		}
		
		else if (MonoSingleton<DrivingManager>.Instance.GetDrivenDuration () < MIN_MOVEMENT_SEC) {
			StartCoroutine ("StopMovement", MonoSingleton<DrivingManager>.Instance.GetDrivenDuration ());
		}
		
		else {
			MonoSingleton<BLEManager>.Instance.StopSequencesWithFlags (28);
		}
		
		isMotionButtonPressed = false;
		
		MonoSingleton<GameManager>.Instance.StopAllAudio ();
	}
	
	IEnumerator CheckForHoldAfterSfx (float length)
	{
		yield return new WaitForSeconds (length);
		
		if (isMotionButtonPressed) {
			PlayMotionButtonLooping ();
		}
	}
	
	IEnumerator LoadSceneAfterAudio (string scene, float length)
	{
		yield return new WaitForSeconds (length);
		Application.LoadLevel (scene);
	}
	
	bool CheckOtherMovementButtons ()
	{
		bool isAnotherMovementPressed = false;
		
		// Scans in enum order and resumes only the first held button, so forward takes priority,
		// then backward, right and left.
		for (int i = 0; i < NUM_MOVEMENT_BUTTONS; ++i) {
			if (isMotionButtonPressedArray [i] == true) {
				isAnotherMovementPressed = true;
				
				switch ((MotionButton)i) {
				case MotionButton.FORWARD:
					// Re-pressing restarts driving in that direction and cancels any pending stop.
					OnFwdButtonPressed ();
					break;
				case MotionButton.BACKWARD:
					OnBwdButtonPressed ();
					break;
				case MotionButton.MOVE_LEFT:
					OnLeftButtonPressed ();
					break;
				case MotionButton.MOVE_RIGHT:
					OnRightButtonPressed ();
					break;
				}
			}
			
			if (isAnotherMovementPressed) {
				break;
			}
		}
		
		return isAnotherMovementPressed;
	}
	
	IEnumerator StopMovement (float timeElapsed)
	{
		// Waits MIN_MOVEMENT_SEC minus the time already driven, so the whole drive lasts about 0.5
		// s.
		yield return new WaitForSeconds (MIN_MOVEMENT_SEC - timeElapsed);
		MonoSingleton<DrivingManager>.Instance.StopDriving ();
	}

	/// <summary>
	/// Called by the sequence player when its sequences and playlists end; it re-enables the knob
	/// sounds that the expression buttons turned off.
	/// </summary>
	public void SequencePlaybackFinished ()
	{
		MonoSingleton<KnobSfxManager>.Instance.EnableSFX();
	}
}
