/*
 * Shows this object's Image while its button is touched and hides it when the pointer exits.
 */
using UnityEngine;
using UnityEngine.UI;




public class CodeBreakingNumberMenu : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void OnButtonTouched()
	{
		GetComponent<Image>().enabled = true;
	}
	
	public void OnButtonExit()
	{
		GetComponent<Image>().enabled = false;
	}
}
