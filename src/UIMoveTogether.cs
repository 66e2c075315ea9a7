/*
 * While its own object is dragged, moves every target transform by the same local-position change
 * each frame, so they follow it. A drag only counts if the raycast hit an object with the same
 * name as this one.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIMoveTogether : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IEventSystemHandler
{
	private void Awake()
	{
		this.m_transform = base.gameObject.transform;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (eventData.pointerCurrentRaycast.gameObject)
		{
			if (eventData.pointerCurrentRaycast.gameObject.name == base.name)
			{
				// Records the start point; LateUpdate then applies each frame's delta and advances
				// oldPos.
				this.oldPos = this.m_transform.localPosition;
				this._isDragging = true;
			}
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		this._isDragging = false;
	}

	private void LateUpdate()
	{
		if (this._isDragging)
		{
			// For example, moving from x = 10 to x = 14 adds 4 to each target's x.
			Vector3 vector = this.m_transform.localPosition - this.oldPos;
			foreach (Transform transform in this.targets)
			{
				if (transform != null)
				{
					transform.localPosition += vector;
				}
			}
			this.oldPos = this.m_transform.localPosition;
		}
	}

	public Transform[] targets;

	private bool _isDragging;

	private Transform m_transform;

	private Vector3 oldPos;
}
