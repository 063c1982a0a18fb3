/*
 * When a 2D trigger is entered, parses that trigger object's name as an integer and passes it to
 * CodeBreakingSceneController.DialPointingTo.
 */
using UnityEngine;

public class CodeBreakingDialPointer : MonoBehaviour {

	public GameObject	sceneController;

	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D coll) {
		sceneController.GetComponent<CodeBreakingSceneController>().DialPointingTo( int.Parse(coll.gameObject.name) );
	}
}
