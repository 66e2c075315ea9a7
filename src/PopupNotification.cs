/*
 * Slides a notification banner from NormalTop to ShowingTop, holds it for its lifetime, slides it
 * back and deactivates it, with isTweening blocking overlapping calls.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupNotification : MonoBehaviour
{
    public RectTransform rectTransform;

    public Text lbContent;

    private bool isTweening;

    public int NormalTop = 100;

    public int ShowingTop = -100;

    public void ShowNotification(string content, bool isForceTween = false, float lifeTime = 0f)
    {
        // A call made while a banner is animating is dropped unless forced; a forced call kills
        // the running tweens and restarts from NormalTop.
        if (!isForceTween && isTweening)
        {
            return;
        }

        this.isTweening = true;

        // A lifeTime of zero or less uses the configured default.
        float showingTime = lifeTime > 0 ? lifeTime : EffectConfigs.NotificationLifeTime;

        this.lbContent.text = content;
        this.rectTransform.DOKill();
        this.rectTransform.anchoredPosition = new Vector2(this.rectTransform.anchoredPosition.x, NormalTop);
        gameObject.SetActive(true);
        this.rectTransform.DOAnchorPosY(ShowingTop, EffectConfigs.NotificationTweenTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            this.rectTransform.DOAnchorPosY(NormalTop, EffectConfigs.NotificationTweenTime).SetDelay(showingTime).OnComplete(() =>
            {
                gameObject.SetActive(false);
                isTweening = false;
            });
        });
    }
}
