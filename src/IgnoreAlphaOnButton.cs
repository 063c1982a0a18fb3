using UnityEngine;
using UnityEngine.UI;



public class IgnoreAlphaOnButton : MonoBehaviour {
	public float alphaThreshold = 0.95f;

	// Use this for initialization
	void Start () {
		// Taps land only where the sprite's alpha is at least this value, so clicks on transparent
		// areas pass through; Unity needs the texture readable for this to work.
		gameObject.GetComponent<Image>().eventAlphaThreshold = alphaThreshold;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
