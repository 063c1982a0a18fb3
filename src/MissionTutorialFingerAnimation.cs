/*
 * Animates a tutorial finger that travels from near a start object to near an end object and rests
 * there for a second. It then restarts, repeating until the player touches the screen or clicks.
 */
using UnityEngine;

public class MissionTutorialFingerAnimation : MonoBehaviour {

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
	/// Travel speed is 200 units per second; the path fraction is measured against distance.
	/// </summary>
	private float speed = 200;

	/// <summary>
	/// Sets up a fresh path whenever the object becomes active, placing the finger at the start and
	/// hiding the end object and dragging icon.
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
		// Update divides elapsed travel by this length to get the interpolation fraction.
		distance = Vector3.Distance (startingPoint, endingPoint);
		
	}

	void Update(){
		// Any touch, or holding the left mouse button, hides the finger; enabling it again reruns
		// OnEnable.
		if (Input.touchCount > 0 || Input.GetMouseButton (0)) {
			gameObject.SetActive (false);

			Debug.Log("Hiding the Tutorial Finger");
		}
		
		if (!isPausing) {
			// Lerp clamps the fraction at 1. At 200 units per second over a 300-unit path, the
			// finger arrives after 1.5 seconds.
			float fracJourney = ((Time.time - startTime) * speed) / distance;
			gameObject.transform.position = Vector3.Lerp (startingPoint, endingPoint, fracJourney);
			float distanceFromEnding = Vector3.Distance (endingPoint, gameObject.transform.position);
			
			// The end object and icon appear only once the finger has covered a tenth of the way.
			if (fracJourney > 0.1f && !endingObject.activeSelf) {
				draggingIcon.SetActive(true);
				endingObject.SetActive(true);
			}
			
			// Within 5 units of the end, the finger starts a pause timed from startTime.
			if (distanceFromEnding < 5) {
				isPausing = true;
				startTime = Time.time;
			}
		} else {
			// Once the one-second pause ends, the finger resets to the start and hides both
			// objects again.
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
