/*
 * Plays a one-time drag hint while auto-scrolling the block menu. OnEnable resets the content,
 * captures start and end points from the sixth and first children of the first child of
 * MenuScrollviews/Blocks, and starts ScrollBlocks. ScrollBlocks moves the content up until it
 * passes y 1350 and then asks MissionsInstructionsController to show the drag-to panel. Update
 * moves the finger toward the end and hides it a second after arrival. On any touch or mouse
 * press, Update resets the scroll, disables all tutorials and deactivates this object.
 */
using UnityEngine;
using System.Collections;

public class MissionsTutorial2FingerAnimation : MonoBehaviour {
	const float SEC_PAUSE = 1f;
    const float CONTENT_Y_FOR_HAPPY_ICON = 1350;

	public GameObject missionsInstructionsController;
    public GameObject fingerImage;
    public GameObject startingObject;
    public GameObject endingObject;
    public GameObject draggingIcon;
    public GameObject contentScrollWindow;
    float speed = 600f;
    /// <summary>
    /// The content moves 20 units per 0.04 s step, about 500 units per second.
    /// </summary>
    float scrollingDelta = 20;
    Vector3 contentScrollWindowStartPos;
    Vector3 startingPoint;
    Vector3 endingPoint;
    float startTime;
    float distance;
    bool isPausing;

	void OnEnable() {

     
        contentScrollWindow = GameObject.Find("Content");

        contentScrollWindow.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);

        startingObject = GameObject.Find("MenuScrollviews/Blocks");
        startingObject = startingObject.transform.GetChild(0).gameObject;
		startingObject = startingObject.transform.GetChild (5).gameObject;
		// Points are captured once, right after the content is reset and before ScrollBlocks moves
		// it, so they are the blocks' positions at scroll 0.
		startingPoint = new Vector3();
        startingPoint.x = startingObject.transform.position.x + -30;
        startingPoint.y = startingObject.transform.position.y + 30;
        startingPoint.z = startingObject.transform.position.z;
        gameObject.transform.position = startingPoint;

        endingObject = GameObject.Find("MenuScrollviews/Blocks");
        endingObject = endingObject.transform.GetChild(0).gameObject;
        endingObject = endingObject.transform.GetChild(0).gameObject;
        endingPoint = new Vector3();
        endingPoint.x = endingObject.transform.position.x + -30;
        endingPoint.y = endingObject.transform.position.y + 30;
        endingPoint.z = endingObject.transform.position.z;

        draggingIcon.SetActive(false);
        startTime = Time.time;
        distance = Vector3.Distance(startingPoint, endingPoint);
        fingerImage.SetActive(true);
        isPausing = false;

        StartCoroutine(ScrollBlocks());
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

            // The reveal is keyed on draggingIcon, since this class never deactivates
            // endingObject; it runs once, when the finger first passes 10%.
            if ((fracJourney > 0.1) && draggingIcon.activeSelf == false) {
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
                                
                // isPausing stays true, so after the pause the finger is hidden for good instead
                // of restarting the pass.
                fingerImage.SetActive(false);
                
            }
        }
	}
    
    void OnDisable() {
        StopCoroutine(ScrollBlocks());
    }

    IEnumerator ScrollBlocks() {
        // Example: if localPosition.y starts at 0, the loop runs 68 times and stops at 1360, the
        // first value above 1350, after about 2.7 s.
        while (contentScrollWindow.transform.localPosition.y <= CONTENT_Y_FOR_HAPPY_ICON) {
            contentScrollWindow.transform.localPosition = new Vector3(contentScrollWindow.transform.localPosition.x, (contentScrollWindow.transform.localPosition.y + scrollingDelta), contentScrollWindow.transform.localPosition.z);
            yield return new WaitForSeconds(0.04f);
        }
		missionsInstructionsController.GetComponent<MissionsInstructionsController> ().ShowDragToPanel();
    }
}
