/*
 * Activates the finger hint object each time this component is enabled.
 */
using UnityEngine;

public class MissionsTutorial1 : MonoBehaviour {

    public GameObject fingerHint;

	void OnEnable() {
		fingerHint.SetActive(true);
	}

	void Update () {
	}

}
