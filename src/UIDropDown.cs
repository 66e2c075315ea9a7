/*
 * Opens and closes a panel by tweening the container height between minHeight and maxHeight and
 * fading its CanvasGroup, each over 0.1 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIDropDown : ViewBase
{
    public RectTransform Container;
    public CanvasGroup canvasGroup;
    public int minHeight;
    public int maxHeight;

    float tweenTime = 0.1f;
    public void ShowDialog()
    {
        Container.sizeDelta = new Vector2(Container.sizeDelta.x, minHeight);
        canvasGroup.alpha = 0;
        gameObject.SetActive(true);
        Container.DOSizeDelta(new Vector2(Container.sizeDelta.x, maxHeight), tweenTime);
        canvasGroup.DOFade(1,tweenTime);
    }
    public void HideDialog()
    {
        // Hiding is ignored while a container tween is still running, such as during opening.
        if (DOTween.IsTweening(Container))
            return;
        Container.DOSizeDelta(new Vector2(Container.sizeDelta.x, minHeight), tweenTime);
        // Deactivation waits for the fade to finish so the collapse stays visible.
        canvasGroup.DOFade(0,tweenTime).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });

    }
}
