/*
 * Lets the user drag a saved program's button onto the trash to delete it. Each drag start creates
 * a floating copy of objPrefab that follows the pointer. A release over the trash shrinks the copy
 * by a tenth per frame, then asks ProgramController to delete the saved program this component
 * sits on, clearing currentProgram if it was this one. A release anywhere else just removes the
 * copy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

[RequireComponent(typeof(Image))]
public class DragProgram : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler
{
	public GameObject objPrefab = null;

	public Boolean dragOnSurfaces = true;

	/// <summary>
	/// Unlike DragMe, there is no check for an existing icon, and no split between horizontal and
	/// vertical drags; every drag start makes a new copy.
	/// </summary>
	public GameObject m_DraggingIcon = null;
	private RectTransform m_DraggingPlane = null;

    private GameObject canvas, program;
	private ProgramController programController;
    private bool shrink = false;
    private Vector3 shrinkValue = new Vector3(0.1f, 0.1f, 0.1f);

    private void Start()
    {
        canvas = GameObject.Find("Canvas");
        program = canvas.transform.Find("Program").gameObject;
        programController = program.GetComponent<ProgramController>();
    }

	public void OnBeginDrag(PointerEventData eventData)
	{
        if (canvas == null) return;
        m_DraggingIcon = (GameObject)Instantiate(objPrefab);
        m_DraggingIcon.transform.SetParent(canvas.transform, false);
        m_DraggingIcon.transform.SetAsLastSibling();

        CanvasGroup canvasGroup = m_DraggingIcon.AddComponent<CanvasGroup>();
        canvasGroup.blocksRaycasts = false;

        Image image = m_DraggingIcon.transform.GetChild(0).gameObject.GetComponent<Image>();
        image.sprite = transform.GetChild(0).gameObject.GetComponent<Image>().sprite;

        if (dragOnSurfaces)
            m_DraggingPlane = transform as RectTransform;
        else
            m_DraggingPlane = canvas.transform as RectTransform;

        SetDraggedPosition(eventData);
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (m_DraggingIcon != null)
		{
			SetDraggedPosition(eventData);
		}
	}

	void SetDraggedPosition(PointerEventData eventData)
	{
		if (dragOnSurfaces && eventData.pointerEnter != null && eventData.pointerEnter.transform as RectTransform != null)
			m_DraggingPlane = eventData.pointerEnter.transform as RectTransform;

		var rt = m_DraggingIcon.GetComponent<RectTransform>();
		Vector3 globalMousePos;
		if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, eventData.position, eventData.pressEventCamera, out globalMousePos))
		{
			rt.position = globalMousePos;
			rt.rotation = m_DraggingPlane.rotation;
		} 
	}

    public void OnEndDrag(PointerEventData eventData)
    {
        // The trash is tested before the icon, so a drop on the trash starts the shrink whether or
        // not a copy exists.
        var trash = GameObject.Find("Canvas/Buttons/TrashButton").GetComponent<Collider2D>();
        if (trash.OverlapPoint(eventData.position))
        {
            GameManager.Instance.PlayClip(programController.trashSfx);
            shrink = true;
        }
        else if (m_DraggingIcon != null)
        {
        	Destroy(m_DraggingIcon);
        } 

    }

    void Update()
    {
        if (shrink)
        {
        	Debug.Log("in shrink");
            // With the 0.1 step, a copy at scale 1 reaches the threshold in about nine frames.
            if (m_DraggingIcon.transform.localScale.y > 0.1f)
            {
                m_DraggingIcon.transform.localScale -= shrinkValue;
            }
            else
            {
                Destroy(m_DraggingIcon);
                // Deletion waits until the shrink finishes, and passes this button's GameObject so
                // the controller knows which saved program to remove.
                programController.DeleteSavedProgram(gameObject);
                // This keeps currentProgram from still pointing at the deleted program's button.
                if (programController.currentProgram == gameObject)
                    programController.currentProgram = null;
                shrink = false;
            }
        }
    }

}
