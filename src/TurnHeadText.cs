/*
 * Sizes the two dotted lines so they evenly fill what the text and the two brackets leave of a
 * fixed 373-unit width.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnHeadText : MonoBehaviour
{
	private const float bracketWidth = 8f;
	private const float totalWidth = 373.0f;

	public RectTransform textContainer;
	public GameObject leftDotLine;
	public GameObject rightDotLine;

	// Use this for initialization
	void Start ()
	{
		Invoke ("ResizeDotLines", 0.01f);
	}

	void ResizeDotLines ()
	{
		// For example, a 200-wide text leaves 373 - 16 - 200 = 157, so each line gets 78.5.
		float newWidth = totalWidth - 2 * bracketWidth - textContainer.rect.width;
		leftDotLine.GetComponent<LayoutElement> ().minWidth = newWidth / 2.0f;
		rightDotLine.GetComponent<LayoutElement> ().minWidth = newWidth / 2.0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
