using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Highlights this area only when the dragged object carries a sprite. On drop the colour is
/// restored, and nothing else happens yet.
/// </summary>
public class DropMe : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
	private Color normalColor;
	public Color highlightColor = Color.yellow;
	private GameObject originalObj;
	private Image containerImage;


	// Sibling component can have the other Image
	void Awake()
	{ 
		// Without an Image, enter, exit and drop do nothing.
		containerImage = transform.GetComponent<Image>(); // the area i want to change color when i drag something on it
	}

	public void OnEnable()
	{
		if (containerImage != null)
			normalColor = containerImage.color;
	}
	
	public void OnDrop(PointerEventData data)
	{
		if (containerImage == null)
			return;
		
		containerImage.color = normalColor;	//change back
		Sprite dropSprite = GetDropSprite(data);
		if (dropSprite != null)
		{
		}
		
	}
	
	public void OnPointerEnter(PointerEventData data)
	{
		if (containerImage == null)
			return;
		
		Sprite dropSprite = GetDropSprite(data);
		if (dropSprite != null)
		{
			containerImage.color = highlightColor;
		}
	}
	
	public void OnPointerExit(PointerEventData data)
	{
		if (containerImage == null)
			return;
		
		containerImage.color = normalColor;
	}

	private Sprite GetDropSprite(PointerEventData data)
	{
		originalObj = data.pointerDrag; // GameObject that is currently being dragged
		if (originalObj == null)
			return null;

		// The dragged object needs at least one child, because GetChild(0) throws when there are
		// none.
		Image dragImage = originalObj.transform.GetChild(0).gameObject.GetComponent<Image>(); //We use the child dragging image for our sprite
		if (dragImage == null)
			return null;
		return dragImage.sprite;

	}
}
