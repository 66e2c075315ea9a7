/*
 * Top bar container that picks which child header to show. confirmLogin activates the signed-in
 * view when ClientConfigs.User is set and the sign-in view otherwise. Show runs it before sliding
 * the bar from Y 80 down to -50.
 */
using Assets.Scripts.XocDia.Controllers.Api.LGI;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.PushApi;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TopPanelView : ViewBase
{
    public static TopPanelView Instance;
    private RectTransform rectTransform;
    public TopLoggedView topLoggedView;
    public TopNotLoggedView topNotLoggedView;
    protected bool show;

    protected override void AwakeView()
    {
        // Instance points at the most recently awakened panel.
        Instance = this;
        rectTransform = GetComponent<RectTransform>();
        rectTransform.anchoredPosition = new Vector2(0, 80);
    }

    public override void Show(UnityAction callback = null)
    {
        gameObject.SetActive(true);
        confirmLogin(ClientConfigs.User);
        rectTransform.DOAnchorPosY(-50, EffectConfigs.TransformViewDuration).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// Slides back to 80 and deactivates the bar, so the next Show starts from the parked position.
    /// </summary>
    public override void Hide(UnityAction callback = null)
    {
        rectTransform.DOAnchorPosY(80, EffectConfigs.TransformViewDuration).SetEase(Ease.Linear).OnComplete(() =>
        {
            gameObject.SetActive(false);
            if (callback != null)
            {
                callback();
            }
        });
    }

    public void confirmLogin(User user)
    {
        if (user != null)
        {
            topLoggedView.gameObject.SetActive(true);
            topNotLoggedView.gameObject.SetActive(false);
        }
        else
        {
            topLoggedView.gameObject.SetActive(false);
            topNotLoggedView.gameObject.SetActive(true);
        }
    }

   protected override void OnEnable()
    {
        base.OnEnable();
    }

    
    public void OnMainContentChange(string title)
    {
    }

   

    public void UpdateNotificationText()
    {
        topLoggedView.UpdateNotificationText();
    }

    public void ShowInviteView()
    {
        topLoggedView.ShowInviteView();
    }

    /// <summary>
    /// Hiding and then showing again re-runs confirmLogin, which swaps in the signed-in header
    /// after a login completes.
    /// </summary>
    internal void UpdateHasUser()
    {
        Hide(()=> { Show(); });
    }
}
