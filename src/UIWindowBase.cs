using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A window the player drags by hand while this component is enabled. Its CanvasGroup is used to
/// fade it.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class UIWindowBase : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    private Vector3 offset;

    public void OnBeginDrag(PointerEventData eventData)
    {
        offset = transform.position - new Vector3(eventData.position.x, eventData.position.y, 0);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!enabled)
        {
            return;
        }
        transform.position = new Vector3(eventData.position.x, eventData.position.y, 0) + offset;
    }
}
