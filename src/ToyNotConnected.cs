/*
 * Removes its own game object when the OK button handler is called.
 */
using UnityEngine;

public class ToyNotConnected : MonoBehaviour {

    public void OnOkButtonPressed() {
        Destroy(this.gameObject);
    }
}
