/*
 * Blinks a finger hint on and off each second while this object is enabled. When BLEManager
 * reports a connected toy, it first moves the hint to y = −65.
 */
using UnityEngine;
using System.Collections;

public class MissionsTutorial1cFingerAnimation : MonoBehaviour {
	const float SEC_PAUSE = 1f;
    public GameObject fingerImage;

    void OnEnable() {
		if(MonoSingleton<BLEManager>.Instance.IsConnectedToToy()) {
			fingerImage.GetComponent<RectTransform>().localPosition = new Vector3(fingerImage.GetComponent<RectTransform>().localPosition.x, -65, fingerImage.GetComponent<RectTransform>().localPosition.z);
		}

		StartCoroutine("StartBlinking");
	}
    
	// Update is called once per frame
	void Update() {
	}
    
	IEnumerator StartBlinking() {
		// This loop never ends by itself; Unity stops the coroutine when this object is disabled.
		while(true) {
			fingerImage.SetActive(true);
			yield return new WaitForSeconds(SEC_PAUSE);
			fingerImage.SetActive(false);
			yield return new WaitForSeconds(SEC_PAUSE);
		}
	}
}
