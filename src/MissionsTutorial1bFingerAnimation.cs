/*
 * Loops a finger hint dragging from the fourth child of the first child of MenuScrollviews/Blocks
 * to endingObject. OnEnable resets the content scroll and starts FindObjects, which polls until
 * the menu is populated and then sets the points and distance. Update stays idle until then, then
 * slides the finger along the path, shows the dragging icon and target once past 10%, holds a
 * second at the end and restarts from the start point.
 */
using UnityEngine;
using System.Collections;

public class MissionsTutorial1bFingerAnimation : MonoBehaviour {
    
	const float SEC_PAUSE = 1f;
    public GameObject fingerImage;
    public GameObject startingObject;
    public GameObject endingObject;
    public GameObject draggingIcon;
    public GameObject contentScrollWindow;
    /// <summary>
    /// With this speed of 200 units per second, a 600-unit path takes 3 seconds.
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

		// Zeroing distance here means a re-enabled hint never animates along the points of an
		// earlier layout.
		distance = 0;
		StartCoroutine("FindObjects");
	}
    
	// Update is called once per frame
	void Update() {
        // Distance is 0 until FindObjects finishes, and the finger waits.
        if (distance == 0) {
            return;
        }
        if(isPausing == false) {
            float distanceCovered = (Time.time - startTime) * speed;
            // The fraction can exceed 1 on a late frame; Lerp clamps it, so the finger never
            // passes the end point.
            float fracJourney = distanceCovered / distance;
            gameObject.transform.position = Vector3.Lerp(startingPoint, endingPoint, fracJourney);
            float distanceFromEnding = Vector3.Distance(endingPoint, gameObject.transform.position);

            if ((fracJourney > 0.1) && endingObject.activeSelf == false) {
                draggingIcon.SetActive(true);
                endingObject.SetActive(true);
            }
            // Arriving within 5 units flips into the pause, and the reused startTime now measures
            // the pause length.
            if (distanceFromEnding < 5) {
                isPausing = true;
                startTime = Time.time;
            }      
        }
        else {
            // Once SEC_PAUSE has passed, everything returns to the start state, so the loop
            // repeats indefinitely.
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
		// This local startTime hides the field, keeping the up-to-2-second polling separate from
		// the animation timing.
		float startTime = Time.time;
		startingObject = GameObject.Find("MenuScrollviews/Blocks");
		// Waits in 0.05 s steps, for at most about 2 s, until the first level of Blocks has
		// children.
		while ((startingObject.transform.childCount == 0) && ((Time.time - startTime) < 2)) {
			yield return new WaitForSeconds(0.05f);
		}
		startingObject = startingObject.transform.GetChild(0).gameObject;

		startTime = Time.time;
		while ((startingObject.transform.childCount == 0) && ((Time.time - startTime) < 2)) {
			yield return new WaitForSeconds(0.05f);
		}
		// GetChild(3) picks the fourth block; the index follows the block order in the menu.
		startingObject = startingObject.transform.GetChild(3).gameObject;

		startingPoint = new Vector3();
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
		// Update starts moving the finger only once distance is set here, after both points are
		// ready.
		distance = Vector3.Distance(startingPoint, endingPoint);
		yield return new WaitForSeconds(0.01f);
		
	}
}
