/*
 * Static front for shared UI overlays: popups, notifications, tooltips, toasts, the loading
 * indicator and pooled scroll dialogs. Awake stores the scene's component in a static field that
 * every static method reads, so Awake must have run before any of them is called. The loading
 * indicator and screen cover are shown together with a coroutine that hides them after a fixed
 * delay.
 */
using PathologicalGames;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class DialogManager : MonoBehaviour
{
    private static DialogManager instance;
    public PopupDialog popupDialog;
    public PopupNotification popupNotification;
    public ToolTipManager toolTipManager;
    public ToastManager toastManager;

    public GameObject objLoading;
    public GameObject objScreenCover;

    Coroutine loadingCoroutine;
    Coroutine screenCoverCoroutine;

    private void Awake()
    {
        instance = this;
    }

    public static void ShowPopupDialog(PopupDialog.DialogType dialogType, string title, string content, UnityAction okCallback = null, UnityAction cancelCallback = null, string okText = null, string cancelText = null)
    {
        // With no popupDialog assigned the call is silently ignored; the checkbox and notification
        // variants behave the same way.
        if (instance.popupDialog != null)
        {
            instance.popupDialog.ShowDialog(dialogType, title, content, okCallback, cancelCallback, okText, cancelText);
        }
    }

    public static void ShowPopupDialogWithCheckbox(string title, string content, UnityAction<bool> okCallback = null, UnityAction<bool> cancelCallback = null, string okText = null, string cancelText = null)
    {
        if (instance.popupDialog != null)
        {
            instance.popupDialog.ShowDialogWithCheckbox(title, content, okCallback, cancelCallback, okText, cancelText);
        }
    }

    public static void ShowNotification(string content, float timer = 0)
    {
        if (instance.popupNotification != null)
        {
            instance.popupNotification.ShowNotification(content, false, timer);
        }
    }

    public static void ShowLoading(bool isShow = true, bool isLoadingForever = false)
    {
        if (instance.objLoading != null)
        {
            instance.objLoading.SetActive(isShow);
        }
        // Each non-forever show restarts a 10-second timer, so the indicator hides 10 seconds
        // after the last show call; isLoadingForever skips the timer and needs an explicit
        // ShowLoading(false). Hiding does not stop a running timer, which only hides again when it
        // ends.
        if (isShow && !isLoadingForever)
        {
            if (instance.loadingCoroutine != null)
            {
                instance.StopCoroutine(instance.loadingCoroutine);
            }
            instance.loadingCoroutine = instance.StartCoroutine(instance.HideLoading(10));
        }
    }

    IEnumerator HideLoading(float time)
    {
        yield return new WaitForSeconds(time);
        ShowLoading(false);
    }

    public static void ShowTooltip(string tooltip, float time = 0)
    {
        instance.toolTipManager.Show(tooltip, time);
    }

    public static void HideTooltip()
    {
        instance.toolTipManager.Hide();
    }

    public static void ShowToast(string message, Vector3 position)
    {
        instance.toastManager.ShowToast(message, position);
    }

    public static void HideDialog()
    {
        instance.popupDialog.HideDialog();
    }

    /// <summary>
    /// Toggles objLoading and, when shown, restarts a 3-second auto-hide timer kept separately from
    /// the loading timer.
    /// </summary>
    public static void ShowScreenCover(bool isShow)
    {
        if (instance.objLoading != null)
        {
            instance.objLoading.SetActive(isShow);
        }
        if (isShow)
        {
            if (instance.screenCoverCoroutine != null)
            {
                instance.StopCoroutine(instance.screenCoverCoroutine);
            }
            instance.screenCoverCoroutine = instance.StartCoroutine(instance.HideScreenCover(3));
        }
    }

    IEnumerator HideScreenCover(float time)
    {
        yield return new WaitForSeconds(time);
        ShowScreenCover(false);
    }

    public static void ShowReceiveMoney(string message)
    {
        // Each call spawns a new dialog from the ScrollDialog pool rather than reusing one.
        var item = PoolManager.Pools["ScrollDialog"].Spawn("ScrollDialog");
        item.GetComponent<ScrollDialog>().ShowDialogCanDespawn(message);
    }
}
