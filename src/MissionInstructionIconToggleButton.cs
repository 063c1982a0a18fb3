/*
 * Each press of the toggle button swaps a mission's instruction panel with its icon and plays the
 * shared button sound first. isShowingInstruction records which of the two is showing, starting
 * with the instruction.
 */
using UnityEngine;

public class MissionInstructionIconToggleButton : MonoBehaviour {

	public GameObject instruction;
	public GameObject icon;
	public GameObject toggleButton;

	private bool isShowingInstruction = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnToggleButtonClicked() {
		MonoSingleton<GameManager>.Instance.PlayButtonSfx ();
		if (isShowingInstruction) {
			isShowingInstruction = false;
			instruction.SetActive(false);
			icon.SetActive(true);
		} 
		else {
			isShowingInstruction = true;
			instruction.SetActive(true);
			icon.SetActive(false);
		}
	}
}
