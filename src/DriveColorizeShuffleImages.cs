using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tints child 0 while the button is held and sets it back to white on release.
/// </summary>
public class DriveColorizeShuffleImages : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnTouched ()
	{
		transform.GetChild (0).GetComponent<Image>().color = Constants.NORMAL_BUTTON_PRESSED_COLOR;
	}

	public void OnUntouched ()
	{
		transform.GetChild (0).GetComponent<Image> ().color = Color.white;
	}
}
