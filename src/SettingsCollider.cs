using UnityEngine;

/// <summary>
/// Forwards 2D trigger enter and exit to SettingsSceneController, keyed by the other object's name.
/// sceneController must carry that component.
/// </summary>
public class SettingsCollider : MonoBehaviour {

    public GameObject sceneController;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter2D(Collider2D coll) {
        sceneController.GetComponent<SettingsSceneController>().OnEnterCollision(coll.gameObject.name);
    }

    void OnTriggerExit2D(Collider2D coll) {
        sceneController.GetComponent<SettingsSceneController>().OnExitCollision(coll.gameObject.name);
    }
}
