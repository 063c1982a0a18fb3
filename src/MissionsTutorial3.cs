/*
 * Turns the finger hint on each time this step becomes active.
 */
using UnityEngine;

public class MissionsTutorial3 : MonoBehaviour {

    public GameObject fingerHint;

	void OnEnable() {
		fingerHint.SetActive(true);
	}

}
