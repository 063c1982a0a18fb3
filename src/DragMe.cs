/*
 * Lets the user drag a block from a scrolling palette into the program area. A drag that starts
 * mostly horizontally creates a floating copy of objPrefab that follows the pointer, shows drop
 * indicators while over the program, and on release is either destroyed or shrunk into the trash.
 * A drag that starts mostly vertically is forwarded to the enclosing ScrollRect instead. Whether
 * m_DraggingIcon is null is what tells OnDrag and OnEndDrag which of the two modes a drag is in.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

[RequireComponent(typeof(Image))]
public class DragMe : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler
{
	public GameObject objPrefab = null;

	public Boolean dragOnSurfaces = true;

	private GameObject m_DraggingIcon = null;
	private RectTransform m_DraggingPlane = null;

    private bool isInWorkspace = false;
    private GameObject canvas, program;
	private ProgramController programController;
    public BlockID draggedBlockID;
    /// <summary>
    /// Flags indexed by the BlockType cast to int. SetDraggedBlock only ever sets entries to 1, so
    /// flags from earlier calls stay set, and a type value above 8 would fall outside the array.
    /// </summary>
    public int[] blockTypes = new int[9];

    private void Start()
    {
        canvas = GameObject.Find("Canvas");
        program = canvas.transform.Find("Program").gameObject;
        programController = program.GetComponent<ProgramController>();
    }

    public void SetDraggedBlock(BlockID blockID, BlockType type)
    {
        draggedBlockID = blockID;
        blockTypes[(int) type] = 1;
    }
		
	public void OnBeginDrag(PointerEventData eventData)
	{
        // Start has not run yet, so there is no canvas to parent an icon to.
        if (canvas == null) return;

        // After Destroy, Unity's overloaded equality makes the field compare equal to null, so new
        // drags resume once the old icon is gone. While an icon is still shrinking toward the
        // trash, new drags are ignored.
        if (m_DraggingIcon != null) return;

        // For example, a delta of (5, 2) starts a block drag, while (1, 4) scrolls the palette.
        if (Math.Abs(eventData.delta.x) > Math.Abs(eventData.delta.y))
        {
            m_DraggingIcon = (GameObject)Instantiate(objPrefab);
            m_DraggingIcon.transform.SetParent(canvas.transform, false);
            m_DraggingIcon.transform.SetAsLastSibling();

            CanvasGroup canvasGroup = m_DraggingIcon.AddComponent<CanvasGroup>();
            // With raycasts off, pointerEnter reports what lies under the icon rather than the
            // icon itself.
            canvasGroup.blocksRaycasts = false;

            CircleCollider2D circleCollider = m_DraggingIcon.AddComponent<CircleCollider2D>();
            circleCollider.radius = 15;

            Image image = m_DraggingIcon.transform.GetChild(0).gameObject.GetComponent<Image>();
            image.sprite = transform.GetChild(0).gameObject.GetComponent<Image>().sprite;

            // The sprite name marks trigger blocks, and OnDrag uses this tag to refuse a second
            // copy of the same trigger.
            if(image.sprite.name.Contains("Icon_When_")){
            	m_DraggingIcon.tag = "When";
            }

            if (dragOnSurfaces)
                m_DraggingPlane = transform as RectTransform;
            else
                m_DraggingPlane = canvas.transform as RectTransform;

            SetDraggedPosition(eventData);
        }
        else
        {
            canvas.GetComponentInChildren<AnchorsController>().StopScroll();
            // The panel's auto-scroll is stopped first, then the drag is replayed on the
            // ScrollRect as if it had started there.
            GetComponentInParent<ScrollRect>().SendMessage("OnBeginDrag", eventData); 
        } 
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (m_DraggingIcon != null)
		{
			SetDraggedPosition(eventData);
            if (RectTransformUtility.RectangleContainsScreenPoint(program.transform as RectTransform, eventData.position, eventData.pressEventCamera))
            {
                // Indicators are shown only on entering the program area, not on every frame
                // inside it.
                if (!isInWorkspace)
                {

                	// The flag below is still set, so a duplicate trigger block is not rechecked
                	// until it leaves and re-enters.
                	if(m_DraggingIcon.tag == "When" && programController.UIInterruptExists(draggedBlockID)){
                		Debug.Log("Already have this when block in program");
                	} else {
                		programController.ShowBlockIndicators(blockTypes, m_DraggingIcon);
                	}

                }
                isInWorkspace = true;
            }
            else
            {
                if (isInWorkspace)
                    programController.HideBlockIndicators();
                isInWorkspace = false;
            }
		}
        else 
        {
            GetComponentInParent<ScrollRect>().SendMessage("OnDrag", eventData); 
        }
	}

	void SetDraggedPosition(PointerEventData eventData)
	{
		// The drag plane follows whichever UI surface is under the pointer.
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

    private bool shrink = false;
    private Vector3 shrinkValue = new Vector3(0.1f, 0.1f, 0.1f);

    public void OnEndDrag(PointerEventData eventData)
    {
        if (m_DraggingIcon != null)
        {
            var trash = GameObject.Find("Canvas/Buttons/TrashButton").GetComponent<Collider2D>();
            // The pointer's screen position is tested directly against the trash collider.
            if (trash.OverlapPoint(eventData.position))
            {
                GameManager.Instance.PlayClip(programController.trashSfx);
                shrink = true;
            }
            else
            {
                Destroy(m_DraggingIcon);
            }
            programController.HideBlockIndicators();
        }
        else 
        {
            GetComponentInParent<ScrollRect>().SendMessage("OnEndDrag", eventData); 
        }
    }

    /// <summary>
    /// Each frame takes 0.1 off every axis, so from scale 1 the icon is destroyed after about nine
    /// frames.
    /// </summary>
    void Update()
    {
        if (shrink)
        {
            if (m_DraggingIcon.transform.localScale.y > 0.1f)
            {
                m_DraggingIcon.transform.localScale -= shrinkValue;
            }
            else
            {
                Destroy(m_DraggingIcon);
                shrink = false;
            }
        }
    }

}
