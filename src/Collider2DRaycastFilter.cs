/*
 * Limits UI raycast hits on this rectangle to points inside its Collider2D, so clicks match the
 * collider's shape rather than the whole rectangle.
 */
using UnityEngine;

/// <summary>
/// This is used to remove the raycast filtering and instead use the objects Collider2D
/// </summary>
[RequireComponent(typeof(RectTransform), typeof(Collider2D))]
public class Collider2DRaycastFilter : MonoBehaviour, ICanvasRaycastFilter
{
    private Collider2D myCollider;

    private RectTransform rectTransform;

    private void Awake()
    {
        myCollider = GetComponent<Collider2D>();

        rectTransform = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Fails when the screen point cannot be projected onto the rectangle's plane; otherwise the
    /// projected world point must lie within the collider.
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 screenPos, Camera eventCamera)
    {
        Vector3 worldPoint = Vector3.zero;

        bool isValid = RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, screenPos, eventCamera, out worldPoint);

        if (isValid)
        {
            isValid = myCollider.OverlapPoint(worldPoint);
        }

        return isValid;
    }
}
