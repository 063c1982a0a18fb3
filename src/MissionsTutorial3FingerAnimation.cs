/*
 * Loops a drag hint from the fourteenth child of the first child of MenuScrollviews/Blocks to an
 * assigned endingObject. OnEnable computes both points and the distance at once, without waiting
 * for the menu. Update moves the finger at 200 units per second and shows the dragging icon and
 * target after 10% of the way. After a one-second pause at the end, it resets to the start and
 * asks MissionsInstructionsController to show the finger-scroll hint. Any touch or mouse press
 * ends the tutorial.
 */
using UnityEngine;

public class MissionsTutorial3FingerAnimation : MonoBehaviour {
	const float SEC_PAUSE = 1f;
	public GameObject missionsInstructionsController;
    public GameObject fingerImage;
    public GameObject startingObject;
    public GameObject endingObject;
    public GameObject draggingIcon;
    float speed = 200f;
    Vector3 startingPoint;
    Vector3 endingPoint;
    float startTime;
    float distance;
    bool isPausing;

	void OnEnable() {

		startingObject = GameObject.Find("MenuScrollviews/Blocks");
		startingObject = startingObject.transform.GetChild(0).gameObject;
		// GetChild(13) is the fourteenth child, so this index depends on the order of blocks in
		// the menu.
		startingObject = startingObject.transform.GetChild(13).gameObject;
		startingPoint = new Vector3();
		startingPoint.x = startingObject.transform.position.x + -30;
		startingPoint.y = startingObject.transform.position.y + 30;
		startingPoint.z = startingObject.transform.position.z;
		gameObject.transform.position = startingPoint;
		
		endingPoint = new Vector3();
		endingPoint.x = endingObject.transform.position.x + -30;
		endingPoint.y = endingObject.transform.position.y + 30;
		endingPoint.z = endingObject.transform.position.z;
		
		// The target stays hidden until Update sees the finger 10% along.
		endingObject.SetActive (false);
		draggingIcon.SetActive(false);
		startTime = Time.time;
		distance = Vector3.Distance(startingPoint, endingPoint);
		

	}

	void Update() {
        //hit with finger/click mouse
		if (Input.touchCount > 0 || Input.GetMouseButton(0)) {
			missionsInstructionsController.GetComponent<MissionsInstructionsController>().ResetContentScrollWindow();
			missionsInstructionsController.GetComponent<MissionsInstructionsController>().DisableAllTutorials();
            this.gameObject.SetActive(false);
		}

        if(isPausing == false) {
            float distanceCovered = (Time.time - startTime) * speed;
            float fracJourney = distanceCovered / distance;
            gameObject.transform.position = Vector3.Lerp(startingPoint, endingPoint, fracJourney);
            float distanceFromEnding = Vector3.Distance(endingPoint, gameObject.transform.position);

            if ((fracJourney > 0.1) && endingObject.activeSelf == false) {
                draggingIcon.SetActive(true);
                endingObject.SetActive(true);
            }
            if (distanceFromEnding < 5) {
                isPausing = true;
                startTime = Time.time;
            }      
        }
        else {
            if ((Time.time - startTime) > SEC_PAUSE) {
                isPausing = false;
                startTime = Time.time;
                gameObject.transform.position = startingPoint;
                draggingIcon.SetActive(false);
                endingObject.SetActive(false);

				// This call is made at the end of every pass, once per loop, not only after the
				// first.
				missionsInstructionsController.GetComponent<MissionsInstructionsController>().ShowFingerScroll();


            }
        }
	}


    

}
