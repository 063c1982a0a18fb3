/*
 * Shifts the R2D2 graphic sideways for the screen's aspect ratio on wake, then lines up the help
 * label with it.
 */
using UnityEngine;

public class DriveSceneR2D2 : MonoBehaviour {

	public DriveHelpOverlayController helpController;

	void Awake ()
	{
		repositionOnSquareScreens ();
		helpController.RepositionR2D2Text (gameObject);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void repositionOnSquareScreens ()
	{
		float squareScreenShift = 29f;
		float aspectRatio = (float)Screen.width / (float)Screen.height;
		
		var position = gameObject.transform.localPosition;
		float diff = (aspectRatio - 1.7786666f);
		// At about 1.7787 the shift is 0; at 4:3, which is 1.3333, diff is -0.4453, giving +29, so
		// x moves right by 29.
		float horizontalShift = (squareScreenShift * diff / -0.44533324f);
		float toPosition = (gameObject.transform.localPosition.x + horizontalShift);
		gameObject.transform.localPosition = new Vector3 (toPosition, position.y, position.z);
	}
}
