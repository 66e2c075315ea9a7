/*
 * Tweens this object's local position to the target's local position over timeToMove seconds; it
 * lands on the same spot only when both share a parent space.
 */
using DG.Tweening;
using UnityEngine;

public class MoveObject : MonoBehaviour
{
    private RectTransform rectTransform;
    public float timeToMove = 0.2f;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void MoveToObject(GameObject target)
    {
        transform.DOLocalMove(target.transform.localPosition, timeToMove);
    }
}
