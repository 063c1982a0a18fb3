using UnityEngine;

public class DriveSceneAnimationMenu : MonoBehaviour {

	public GameObject menuGraphic;

	public DriveHelpOverlayController helpController;

	/// <summary>
	/// Runs in Awake so the help captions get the shifted position before the first frame.
	/// </summary>
	void Awake ()
	{
		repositionOnSquareScreens ();
		helpController.RepositionExpressionsText (gameObject);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Slides the menu by 65 units per 0.4453 of aspect ratio below 1.7787; at 1.3333 the shift is
	/// about +65, so x moves by -65, the other way from DriveSceneR2D2.
	/// </summary>
	void repositionOnSquareScreens ()
	{
		float squareScreenShift = 65f;
		float aspectRatio = (float)Screen.width / (float)Screen.height;
		
		var position = gameObject.GetComponent<RectTransform> ().localPosition;
		float diff = (aspectRatio - 1.7786666f);
		float horizontalShift = (squareScreenShift * diff / -0.44533324f);
		float toPosition = (gameObject.GetComponent<RectTransform> ().localPosition.x - horizontalShift);
		gameObject.GetComponent<RectTransform> ().localPosition = new Vector3 (toPosition, position.y, position.z);
		// The menu graphic is given the same position as this object.
		menuGraphic.GetComponent<RectTransform> ().localPosition = new Vector3 (toPosition, position.y, position.z);
	}
}
