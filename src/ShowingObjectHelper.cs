/*
 * Slides a content panel across one width of its owner and, if a CanvasGroup is set, fades it
 * alongside, both over EffectConfigs.TransformViewDuration. Show always enters from the left; Hide
 * leaves to the left or, with outRight, to the right. Each invokes its callback when the slide
 * tween completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class ShowingObjectHelper : ViewBase
{
    public RectTransform ownerRect;
    public RectTransform contentRect;
    public CanvasGroup canvasGroup;
    public bool outRight = false;
    /// <summary>
    /// Overrides the base OnEnable with nothing, so no base enable behaviour runs.
    /// </summary>
    protected override void OnEnable()
    {
    }
    public void Show(UnityAction callback = null)
    {
        // Starts one owner width off to the left, e.g. width 800 gives x = -800, then tweens to 0.
        contentRect.anchoredPosition = new Vector2(-ownerRect.rect.width, 0);
        contentRect.DOAnchorPosX(0, EffectConfigs.TransformViewDuration).OnComplete(() => { callback?.Invoke(); });
        if (canvasGroup != null)
        {
            canvasGroup.alpha = 0;
            canvasGroup.DOFade(1, EffectConfigs.TransformViewDuration);
        }
    }
    public virtual void Hide(UnityAction callback = null)
    {
        if (canvasGroup != null)
        {
            canvasGroup.alpha = 1;
            canvasGroup.DOFade(0, EffectConfigs.TransformViewDuration);
        }
        contentRect.anchoredPosition = new Vector2(0, 0);
        contentRect.DOAnchorPosX(outRight ? ownerRect.rect.width : -ownerRect.rect.width, EffectConfigs.TransformViewDuration).OnComplete(() => { callback?.Invoke(); });
    }
}
