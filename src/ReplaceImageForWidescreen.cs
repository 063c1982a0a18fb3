/*
 * On start, when GameManager's aspect ratio exceeds Constants.WIDESCREEN, swaps in the widescreen
 * sprite, resizes the image to that sprite's native size, and moves it to x = newX while keeping y
 * and z.
 */
using UnityEngine;

public class ReplaceImageForWidescreen : MonoBehaviour {
    public Sprite widescreenImage;
    public float newX;

    void Start() {
		if(MonoSingleton<GameManager>.Instance.GetAspectRatio() > Constants.WIDESCREEN) {
	        gameObject.GetComponent<UnityEngine.UI.Image>().sprite = widescreenImage;
			gameObject.GetComponent<UnityEngine.UI.Image>().SetNativeSize();
	        gameObject.GetComponent<RectTransform>().localPosition = new Vector3(newX, gameObject.GetComponent<RectTransform>().localPosition.y, gameObject.GetComponent<RectTransform>().localPosition.z);      
	    }
	}
}
