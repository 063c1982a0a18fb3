/*
 * Loops a finger hint dragging from a block in the blocks menu to endingObject. OnEnable scrolls
 * the content back to the origin and starts FindObjects. FindObjects waits for the menu's
 * children, takes the first child of the first child of MenuScrollviews/Blocks, and sets the start
 * point, end point and distance. Update stays idle while distance is 0, then moves the finger,
 * reveals the dragging icon and target after 10% of the way, pauses a second at the end and starts
 * over.
 */
using UnityEngine;
using System.Collections;

public class MissionsTutorial1FingerAnimation : MonoBehaviour {
    
	const float SEC_PAUSE = 1f;
    public GameObject fingerImage;
    public GameObject startingObject;
    public GameObject endingObject;
    public GameObject draggingIcon;
    public GameObject contentScrollWindow;
    /// <summary>
    /// Speed is in world units per second; for example, a 400-unit distance takes 2 seconds per
    /// pass.
    /// </summary>
    float speed = 200f;
    Vector3 startingPoint;
    Vector3 endingPoint;
    float startTime;
    float distance;
    bool isPausing;

	void OnEnable() {
		contentScrollWindow = GameObject.Find("Content");

		contentScrollWindow.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);

		// Resetting distance on every enable keeps Update idle until FindObjects has recomputed
		// the points.
		distance = 0;
		StartCoroutine("FindObjects");
	}
    
	/// <summary>
	/// Until FindObjects sets distance it stays 0, and the finger waits.
	/// </summary>
	void Update() {
        if (distance == 0) {
            return;
        }
        if(isPausing == false) {
            float distanceCovered = (Time.time - startTime) * speed;
            // Vector3.Lerp clamps the fraction to [0,1], so a frame that overshoots still leaves
            // the finger exactly on the end point.
            float fracJourney = distanceCovered / distance;
            gameObject.transform.position = Vector3.Lerp(startingPoint, endingPoint, fracJourney);
            float distanceFromEnding = Vector3.Distance(endingPoint, gameObject.transform.position);

            if ((fracJourney > 0.1) && endingObject.activeSelf == false) {
                draggingIcon.SetActive(true);
                endingObject.SetActive(true);
            }
            // Arriving within 5 units starts the pause and restarts the clock for the SEC_PAUSE
            // wait.
            if (distanceFromEnding < 5) {
                isPausing = true;
                startTime = Time.time;
            }      
        }
        else {
            // After the pause the finger jumps back and both icons hide, so the next pass reveals
            // them again at 10%.
            if ((Time.time - startTime) > SEC_PAUSE) {
                isPausing = false;
                startTime = Time.time;
                gameObject.transform.position = startingPoint;
                draggingIcon.SetActive(false);
                endingObject.SetActive(false);
            }
        }
	}

	IEnumerator FindObjects() {
		// This local startTime shadows the field, so the polling timeout does not disturb the
		// animation clock.
		float startTime = Time.time;

		startingObject = GameObject.Find("MenuScrollviews/Blocks");
		// Polls every 0.05 s until Blocks has a child, giving up after about 2 s.
		while ((startingObject.transform.childCount == 0) && ((Time.time - startTime) < 2)) {
			yield return new WaitForSeconds(0.05f);
		}
		startingObject = startingObject.transform.GetChild(0).gameObject;

		startTime = Time.time;
		while ((startingObject.transform.childCount == 0) && ((Time.time - startTime) < 2)) {
			yield return new WaitForSeconds(0.05f);
		}
		startingObject = startingObject.transform.GetChild(0).gameObject;
		
		startingPoint = new Vector3();
        // Both points use the same offset (x − 30, y + 30), so the path runs parallel to the line
        // between the two objects.
        startingPoint.x = startingObject.transform.position.x + -30;
		startingPoint.y = startingObject.transform.position.y + 30;
		startingPoint.z = startingObject.transform.position.z;
		gameObject.transform.position = startingPoint;

		endingPoint = new Vector3();
		endingPoint.x = endingObject.transform.position.x + -30;
		endingPoint.y = endingObject.transform.position.y + 30;
		endingPoint.z = endingObject.transform.position.z;

		endingObject.SetActive (false);
		draggingIcon.SetActive(false);
		startTime = Time.time;
		// Setting distance last is what releases Update, and startTime is reset just before it so
		// the first pass starts at fraction 0.
		distance = Vector3.Distance(startingPoint, endingPoint);
		yield return new WaitForSeconds(0.01f);
		
	}
}
