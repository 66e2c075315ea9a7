/*
 * Header bar for a signed-in player. Show slides it from anchored Y 80 to getAnchorYTranform, and
 * Hide slides it back to 80 and then deactivates it. A mail push sets the new-mail badge and
 * stores the state in ClientConfigs.HasNewMail, which OnEnable reads back so the badge survives
 * deactivation. It also runs a looping scrolling notification line and handles invite, fan page
 * and support buttons.
 */
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network.TML;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Assets.Scripts.XocDia.Views.Lobby;

public class TopLoggedView : ViewBase
{
    private RectTransform rectTransform;
    protected bool show;
    public Text notifiText;
    public GameObject objNewMail;
    public UserInviteView userInviteView;
    public float speedMove = 100;
    private MailPushApi mailPushApi;
    private string message;
    private bool tweening;

    protected override void AwakeView()
    {
        rectTransform = GetComponent<RectTransform>();
        // Starts parked at the hidden Y of 80, the same value Hide moves to.
        rectTransform.anchoredPosition = new Vector2(0, 80);

        mailPushApi = new MailPushApi(this, MailPush);
    }

    void MailPush(TML3_Push response)
    {
        // Any positive total means unread mail; zero or less clears both the flag and the badge.
        if (response.total > 0)
        {
            ClientConfigs.HasNewMail = true;
            objNewMail.SetActive(true);
        }
        else
        {
            ClientConfigs.HasNewMail = false;
            objNewMail.SetActive(false);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (ClientConfigs.HasNewMail)
        {
            objNewMail.SetActive(true);
        }
        else
        {
            objNewMail.SetActive(false);
        }
    }

    public void OnBtnInviteFriendClicked()
    {
        // Without an active Facebook session the player logs in first, and the success handler
        // then opens the invite dialog.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            userInviteView.ShowDialog();
        }
        else
        {
            FBHelper.Login(HandleLoginSuccess, HandleLoginError);
        }
    }

    private void HandleLoginSuccess(string accessToken)
    {
        userInviteView.ShowDialog();
    }

    private void HandleLoginError(string message)
    {
        DialogManager.ShowNotification(message, 0);
    }

    protected virtual float getAnchorYTranform()
    {
        return 0;
    }

    public override void Show(UnityAction callback = null)
    {
        gameObject.SetActive(true);
        rectTransform.DOAnchorPosY(getAnchorYTranform(), EffectConfigs.TransformViewDuration).SetEase(Ease.Linear).OnComplete(() =>
        {
            show = true;
            if (callback != null)
            {
                callback();
            }
        });
    }

    public override void Hide(UnityAction callback = null)
    {
        rectTransform.DOAnchorPosY(80, EffectConfigs.TransformViewDuration).SetEase(Ease.Linear).OnComplete(() =>
        {
            show = false;
            gameObject.SetActive(false);
            if (callback != null)
            {
                callback();
            }
        });
    }

    public virtual void OnMainContentChange(string title)
    {
        if (string.IsNullOrEmpty(title))
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public void OnFanpageClicked()
    {
        if (ServerConfigs.ActiveConfig.support)
        {
            Application.OpenURL("https://www.messenger.com/t/examplefanpage");
        }
        else
        {
            Application.OpenURL(ClientConfigs.FacebookLink);
        }
    }

    void SetNotificationText(string responseMessage)
	{
		message = responseMessage;
		// Only the first call starts the loop. Later calls just replace message, which
		// TweenMessage reads at the start of its next pass.
		if (!tweening)
		{
			tweening = true;
			Singleton<IEnumeratorHelper>.Instance.StartCoroutine(TweenMessage());
		}
	}

	/// <summary>
	/// Each pass puts the text at x 400, waits one second, scrolls it left to minus (width + 400)
	/// at speedMove units per second, then starts over. For width 600 and speedMove 100 the path is
	/// 1000, so the scroll takes 10 seconds. The loop runs on the shared IEnumeratorHelper, not on
	/// this view.
	/// </summary>
	IEnumerator TweenMessage()
    {
		notifiText.transform.localPosition = new Vector2(400, notifiText.transform.localPosition.y);
        notifiText.text = message;
        yield return new WaitForSeconds(1f);
        var pathMoveLength = notifiText.GetComponent<RectTransform>().rect.width + 400;
		notifiText.transform.DOLocalMoveX(-pathMoveLength, pathMoveLength / speedMove).SetEase(Ease.Linear).OnComplete(() =>
		{
            Singleton<IEnumeratorHelper>.Instance.StartCoroutine(TweenMessage());
        });
    }

    public void UpdateNotificationText()
    {
        string notificationText = string.Empty;
        foreach (var serverMessage in ClientConfigs.NotifyMessage)
        {
            // The wide spacing separates messages, and TrimEnd drops the spacing after the last
            // one. An empty list yields an empty string.
            notificationText += serverMessage.message + "                       ";
        }
        SetNotificationText(notificationText.TrimEnd());
    }

    public void OnBtnSupportClicked()
    {
        Application.OpenURL("tel://" + ClientConfigs.Hotline.Replace(".", string.Empty));
    }

    public void ShowInviteView()
    {
        userInviteView.ShowDialog();
    }
}
