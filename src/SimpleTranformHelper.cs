/*
 * Slides a whole view horizontally through the view's moveX. Show activates it, places it at inPos
 * and moves it to origin. Hide moves it to outPos and deactivates it before calling the callback.
 * AwakeView must run before Show or Hide, since it fills the object and position fields.
 */
using UnityEngine;
using UnityEngine.Events;

/**
 *this class use to animate x of sub panel
 */
public class SimpleTranformHelper
{
    private float parentWith;
    private float origin;
    private float inPos;
    private float outPos;
    private RectTransform tranformRect;
    private ViewBase view;
    private GameObject gameObject;

    public SimpleTranformHelper(ViewBase view)
    {
        this.view = view;
    }

    public void AwakeView()
    {
        gameObject = view.gameObject;
        tranformRect = gameObject.GetComponent<RectTransform>();
        parentWith = gameObject.GetComponent<RectTransform>().rect.width;
        // parentWith is read from the same RectTransform, so both widths are equal; for a width of
        // 400, inPos is -400 and outPos is 400.
        inPos = -(tranformRect.rect.width + parentWith) / 2;
        outPos = -inPos;
    }

    public void Show(UnityAction callback = null)
    {
        gameObject.SetActive(true);
        tranformRect.transform.localPosition = new Vector2(inPos, tranformRect.transform.localPosition.y);
        // origin keeps its default of 0, so Show ends at local x 0.
        view.moveX(tranformRect, origin, EffectConfigs.TransformViewDuration, 0, callback);
    }

    public void Hide(UnityAction callback = null)
    {
        view.moveX(tranformRect, outPos, EffectConfigs.TransformViewDuration, 0, () =>
        {
            gameObject.SetActive(false);
            if (callback != null)
            {
                callback();
            }
        });
    }
}
