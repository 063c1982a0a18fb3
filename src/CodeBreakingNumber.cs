using UnityEngine;

/// <summary>
/// A number button inside a digit column of the code-breaking game.
/// </summary>
public class CodeBreakingNumber : MonoBehaviour {

	public	GameObject	sceneController;

	GameObject			numberMenu;

	/// <summary>
	/// The controller is looked up by name at start, replacing any Inspector value, so the scene
	/// object must be named CodeBreakingSceneController.
	/// </summary>
	void Start () {

		// Find the scene controller
		sceneController = GameObject.Find("CodeBreakingSceneController");

		// ...always reset its scale when this loads
		this.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

	}
	
	void Update () {
	
	}

	public void OnButtonEnter()
	{
	}
	
	public void OnButtonTouched()
	{
	}

	public void OnButtonExit()
	{
	}
	
	public void OnButtonReleased()
	{
	}

	public void OnClick()
	{
		// The guessed digit has to be stored before the controller combines the final guess.
		SetSelectedNumber();
		sceneController.GetComponent<CodeBreakingSceneController>().SetFinalGuessedNumber();
	}

	public void SetSelectedNumber()
	{
		string	digitSlotName;
		int		digit, number;
		
		// Find the number of this btn, which is the number it displays
		number = int.Parse(this.gameObject.name);
		
		// Determine the guess digit
		digitSlotName  = this.gameObject.transform.parent.gameObject.transform.parent.name;
		// Reads the single character after "Digit", so only digit slots 0 to 9 parse; "Digit2"
		// yields 2.
		digit = int.Parse( digitSlotName.Substring("Digit".Length, 1) );
		
		// Set the selected number and guessed digit
		sceneController.GetComponent<CodeBreakingSceneController>().SetGuessedCode(digit, number);
	}
}
