using UnityEngine;

public class MissionTutorial2FingerAnimation : MonoBehaviour {

	private const float SEC_PAUSE = 1;
	
	public GameObject fingerImage;
	public GameObject startingObject;
	public GameObject endingObject;
	public GameObject draggingIcon;

	private Vector3 startingPoint;
	private Vector3 endingPoint;
	private float startTime;
	private float distance;
	private bool isPausing;
	/// <summary>
	/// The finger moves 200 units per second along its path.
	/// </summary>
	private float speed = 200;

	/// <summary>
	/// Both path points are recomputed each time the finger is enabled, so a re-shown finger
	/// follows the current target positions. Each point is offset by (-30, +30) from its target.
	/// The end object and dragging icon start hidden.
	/// </summary>
	void OnEnable()
	{
		startingPoint = new Vector3 ();
		startingPoint.x = startingObject.transform.position.x + (-30);
		startingPoint.y = startingObject.transform.position.y + 30;
		startingPoint.z = startingObject.transform.position.z;
		gameObject.transform.position = startingPoint;
		endingPoint = new Vector3 ();
		endingPoint.x = endingObject.transform.position.x+ (-30);
		endingPoint.y = endingObject.transform.position.y + 30;
		endingPoint.z = endingObject.transform.position.z;
		endingObject.SetActive (false);
		draggingIcon.SetActive (false);

		startTime = Time.time;
		distance = Vector3.Distance (startingPoint, endingPoint);
		
	}

	void Update(){
		// A touch or a held left mouse button deactivates the finger, but the rest of this frame
		// still runs.
		if (Input.touchCount > 0 || Input.GetMouseButton (0)) {
			gameObject.SetActive (false);
		}
		
		if (!isPausing) {
			// For example, with a distance of 400 the fraction reaches 1 after 2 seconds;
			// Vector3.Lerp clamps it there, holding the finger at the end point.
			float fracJourney = ((Time.time - startTime) * speed) / distance;
			gameObject.transform.position = Vector3.Lerp (startingPoint, endingPoint, fracJourney);
			float distanceFromEnding = Vector3.Distance (endingPoint, gameObject.transform.position);
			
			// The end object and icon are revealed once 10% of the path is covered, and the
			// activeSelf check makes that happen once per pass.
			if (fracJourney > 0.1f && !endingObject.activeSelf) {
				draggingIcon.SetActive(true);
				endingObject.SetActive(true);
			}
			
			// Arrival counts as being within 5 units of the end. startTime is reused as the pause
			// clock.
			if (distanceFromEnding < 5) {
				isPausing = true;
				startTime = Time.time;
			}
		} else {
			// After SEC_PAUSE seconds the finger jumps back to the start and the reveal is undone,
			// so the next pass repeats it.
			if (Time.time - startTime > SEC_PAUSE) {
				isPausing = false;
				startTime = Time.time;
				gameObject.transform.position = startingPoint;
				draggingIcon.SetActive(false);
				endingObject.SetActive(false);
			}
		}
	}
}
