/*
 * Once, on the first Update, scales the attached TextMeshPro font size by a constant ratio when
 * the GameManager's screen size is below the small-screen threshold.
 */
using UnityEngine;

public class EnlargeTextOnSmallScreens : MonoBehaviour {
    bool hasBeenUpdated = false;

	void Awake () {
	}
	
	// Update is called once per frame
	void Update () {
        if (!hasBeenUpdated) {
            hasBeenUpdated = true;
            if (MonoSingleton<GameManager>.Instance.GetScreenSize() < Constants.SMALL_SCREEN_SIZE) {
                this.gameObject.GetComponent<TMPro.TextMeshProUGUI>().fontSize = this.gameObject.GetComponent<TMPro.TextMeshProUGUI>().fontSize * Constants.TEXT_RESIZE_RATIO;
                // Auto sizing would recompute the size and discard the scaled value.
                this.gameObject.GetComponent<TMPro.TextMeshProUGUI>().enableAutoSizing = false;
            }
        }
	}
}
