/*
 * Tints this object's Image with highlightColor while a pointer is over it, and restores the
 * normal color on exit or drop.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DropInTrash : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler 
{
	private Color normalColor;
	public Color highlightColor;
	private Image containerImage;

	void Awake () 
	{
		containerImage = transform.GetComponent<Image>();	// the area i want to change color when i drag something on it
	}

	public void OnEnable()
	{
		// The normal color is captured each time the object is enabled; without an Image, every
		// handler does nothing.
		if (containerImage != null)
			normalColor = containerImage.color;
	}

	public void OnDrop(PointerEventData data)
	{
		if (containerImage != null)
			containerImage.color = normalColor;
	}

	public void OnPointerEnter(PointerEventData data)
	{
		if (containerImage != null)
			containerImage.color = highlightColor;
	}

	public void OnPointerExit(PointerEventData data)
	{
		if (containerImage != null)
			containerImage.color = normalColor;
	}

}
