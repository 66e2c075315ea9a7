/*
 * Slides a view's content vertically within the view's own RectTransform and fades its CanvasGroup
 * when one is present. Show brings the content from one height above down to y 0. Hide moves it
 * from 0 to +height when outDown is true, which is the default, and to -height otherwise. The
 * callback runs when the move tween completes.
 */
using Assets.Scripts.XocDia.Views.Lobby;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/**
 *this class use to animate y of sub panel
 */

public class SimpleAnchorYHelper
{
    private RectTransform tranformRect;
    private RectTransform ownerRect;
    private AnimatableInGroupView view;
    private CanvasGroup canvasGroup;
    private GameObject gameObject;
    private bool outDown;

    public SimpleAnchorYHelper(AnimatableInGroupView view, bool outDown = true)
    {
        this.outDown = outDown;
        this.view = view;
        gameObject = view.gameObject;
        ownerRect = gameObject.GetComponent<RectTransform>();
        tranformRect = view.content;
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
    }

    public void Show(UnityAction callback = null)
    {
        // Example: for a 300-high owner, content starts at y 300 and tweens to 0.
        tranformRect.anchoredPosition = new Vector2(0, ownerRect.rect.height);
        tranformRect.DOAnchorPosY(0, EffectConfigs.TransformViewDuration).OnComplete(() =>
        {
            if (callback != null)
            {
                callback();
            }
        });

        if (canvasGroup != null)
        {
            canvasGroup.alpha = 0;
            canvasGroup.DOFade(1, EffectConfigs.TransformViewDuration);
        }
    }

    public void Hide(UnityAction callback = null)
    {
        if (canvasGroup != null)
        {
            // Alpha is reset to 1 first so the fade runs from fully visible even if a Show fade is
            // still going.
            canvasGroup.alpha = 1;
            canvasGroup.DOFade(0, EffectConfigs.TransformViewDuration);
        }
        tranformRect.anchoredPosition = new Vector2(0, 0);
        tranformRect.DOAnchorPosY(outDown ? ownerRect.rect.height : -ownerRect.rect.height, EffectConfigs.TransformViewDuration)
           .OnComplete(() =>
           {
               if (callback != null)
               {
                   callback();
               }
           });
    }
}
