/*
 * Slides a view's content horizontally within the view's own RectTransform. When the view has a
 * CanvasGroup, it fades that alongside. Show starts the content one width to the left and moves it
 * to x 0. Hide starts at the origin and moves it one width right or left, depending on outRight.
 * Both call the callback when the move tween completes.
 */
using Assets.Scripts.XocDia.Views.Lobby;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/**
 *this class use to animate x of sub panel
 */
public class SimpleAnchorHelper
{
    private RectTransform tranformRect;
    private RectTransform ownerRect;
    /// <summary>
    /// The view's content RectTransform is captured once in the constructor; later changes to
    /// view.content are not seen.
    /// </summary>
    private AnimatableInGroupView view;
    private CanvasGroup canvasGroup;
    private GameObject gameObject;
    private bool outRight;

    public SimpleAnchorHelper(AnimatableInGroupView view, bool outRight)
    {
        this.outRight = outRight;
        this.view = view;
        gameObject = view.gameObject;
        ownerRect = gameObject.GetComponent<RectTransform>();
        tranformRect = view.content;
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
    }

    public void Show(UnityAction callback = null)
    {
        // Example: for a 400-wide owner, content starts at x -400 and ends at 0 after
        // TransformViewDuration.
        tranformRect.anchoredPosition = new Vector2(-ownerRect.rect.width, 0);
        tranformRect.DOAnchorPosX(0, EffectConfigs.TransformViewDuration).OnComplete(() =>
        {
            if(callback!=null)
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
        tranformRect.DOAnchorPosX(outRight? ownerRect.rect.width: -ownerRect.rect.width, EffectConfigs.TransformViewDuration)
           .OnComplete(() =>
           {
               if (callback != null)
               {
                   callback();
               }
           });
    }
}
