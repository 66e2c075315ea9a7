using System.Collections.Generic;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Network;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base of the game's views. Awake and Start forward to AwakeView and StartView; the view keeps the
/// controllers attached to it and tells them when it is enabled, disabled or destroyed.
/// </summary>
public class ViewBase : MonoBehaviour
{
    private readonly List<ControllerBase> controllers = new List<ControllerBase>();

    protected virtual void Awake()
    {
        AwakeView();
    }

    protected virtual void Start()
    {
        StartView();
    }

    protected virtual void AwakeView()
    {
    }

    protected virtual void StartView()
    {
    }

    protected virtual void OnEnable()
    {
        foreach (ControllerBase controller in controllers.ToArray())
        {
            controller.ActiveChange(true);
        }
    }

    protected virtual void OnDisable()
    {
        foreach (ControllerBase controller in controllers.ToArray())
        {
            controller.ActiveChange(false);
        }
    }

    protected virtual void OnDestroy()
    {
        foreach (ControllerBase controller in controllers.ToArray())
        {
            controller.OnDestroy();
        }

        controllers.Clear();
    }

    internal void AddController(ControllerBase controller)
    {
        if (!controllers.Contains(controller))
        {
            controllers.Add(controller);
        }
    }

    public virtual void Show(UnityAction callback = null)
    {
        gameObject.SetActive(true);
        if (callback != null)
        {
            callback();
        }
    }

    public virtual void Hide(UnityAction callback = null)
    {
        gameObject.SetActive(false);
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Default handling of a failed request: the loading spinner goes and the server's message is
    /// shown.
    /// </summary>
    public virtual void handleErrorMessage(string code, int type, ErrorMessage errorMessage)
    {
        string message = errorMessage != null && !string.IsNullOrEmpty(errorMessage.message) ? errorMessage.message : ApiErrorConfig.Message.UNKNOW;
        LogManager.LogError("Request " + code + "/" + type + " failed: " + (errorMessage != null ? errorMessage.code : 0) + " " + message);
        DialogManager.ShowLoading(false);
        DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", message);
    }

    /// <summary>
    /// Slides rect to anchored x after delay; callback runs when it arrives.
    /// </summary>
    public void moveX(RectTransform rect, float x, float duration, float delay, UnityAction callback)
    {
        rect.DOAnchorPosX(x, duration).SetDelay(delay).OnComplete(() =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }
}
