/*
 * Shows a modal dialog with a scale-and-fade animation and routes its OK and Cancel buttons to
 * whichever callbacks the last show call supplied. Both public show methods fill the labels, store
 * one pair of callbacks and null the other pair, then call the private ShowDialog, which also
 * clears isHiding. A button click sets isHiding and picks the plain callback, else the checkbox
 * callback, else none. It hands that choice to a HideDialog overload, which runs the callback only
 * after the hide animation finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class PopupDialog : MonoBehaviour
{
    public enum DialogType
    {
        OK,
        OK_CANCEL
    }

    // Buttons
    public CanvasGroup canvasGroup;
    public Toggle tgDontShowAgain;
    public GameObject btnCancel;

    // Labels
    public Text lbTitle;
    public Text lbContent;
    public Text lbOK, lbCancel;
    public RectTransform dialog;

    // Callbacks
    UnityAction actionOkCallback;
    UnityAction actionCancelCallback;
    UnityAction<bool> actionOkWithCheckboxCallback;
    UnityAction<bool> actionCancelWithCheckboxCallback;

    private Color originalColor;

    // Set once a button starts hiding the dialog; cleared when it is shown again.
    private bool isHiding;

    // Animations
    Vector3 scaleInVector = new Vector3(0.3f, 0.3f, 1);
    float scaleIn = 0.3f;

    public void ShowDialogWithCheckbox(string title,
            string content,
            UnityAction<bool> okCallback,
            UnityAction<bool> cancelCallback,
            string okText = null,
            string cancelText = null)
    {
        tgDontShowAgain.gameObject.SetActive(true);
        // The checkbox is reset on every show, so the value later passed to the callbacks reflects
        // only this showing.
        tgDontShowAgain.isOn = false;
        btnCancel.SetActive(true);
        lbTitle.text = title;
        lbContent.text = content;
        // Null or empty button texts fall back to fixed default labels.
        lbOK.text = string.IsNullOrEmpty(okText) ? "Đồng ý" : okText;
        lbCancel.text = string.IsNullOrEmpty(cancelText) ? "Đóng" : cancelText;

        actionOkWithCheckboxCallback = okCallback;
        actionCancelWithCheckboxCallback = cancelCallback;
        // The plain callbacks are cleared so ones left from an earlier show cannot win in the
        // click handlers, which check them first.
        actionOkCallback = null;
        actionCancelCallback = null;

        ShowDialog();
    }

    public void ShowDialog(DialogType dialogType, string title, string content, UnityAction okCallback, UnityAction cancelCallback, string okText = null, string cancelText = null)
    {
        tgDontShowAgain.gameObject.SetActive(false);
        if (dialogType == DialogType.OK)
        {
            btnCancel.SetActive(false);
        }
        else
        {
            btnCancel.SetActive(true);
        }
        lbTitle.text = title;
        lbContent.text = content;
        lbOK.text = string.IsNullOrEmpty(okText) ? "Đồng ý" : okText;
        lbCancel.text = string.IsNullOrEmpty(cancelText) ? "Đóng" : cancelText;

        actionOkCallback = okCallback;
        actionCancelCallback = cancelCallback;
        actionOkWithCheckboxCallback = null;
        actionCancelWithCheckboxCallback = null;

        ShowDialog();
    }

    void Awake()
    {
    }

    private void ShowDialog()
    {
        // Start state for the tween: transparent and at 0.3 scale, growing to full size with an
        // overshooting ease while fading in over 0.4 seconds.
        this.canvasGroup.alpha = 0;
        isHiding = false;
        gameObject.SetActive(true);
        this.dialog.localScale = this.scaleInVector;
        this.dialog.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        this.canvasGroup.DOFade(1, 0.4f);
    }

    public void HideDialog(UnityAction hideCallback)
    {
        // Snaps to fully shown first so the hide tween always starts from full size and opacity.
        this.canvasGroup.alpha = 1;
        this.dialog.localScale = Vector3.one;
        this.canvasGroup.DOFade(0, 0.4f);
        this.dialog.transform.DOScale(this.scaleInVector, 0.4f).SetEase(Ease.InBack).OnComplete(() =>
        {
            // The object is deactivated before the callback runs, so a callback that shows the
            // dialog again ends up with it active.
            gameObject.SetActive(false);
            if (hideCallback != null)
            {
                hideCallback();
            }
        });
    }

    public void HideDialog(UnityAction<bool> hideCallback)
    {
        this.canvasGroup.alpha = 1;
        this.dialog.localScale = Vector3.one;
        this.canvasGroup.DOFade(0, 0.4f);
        this.dialog.transform.DOScale(this.scaleInVector, 0.4f).SetEase(Ease.InBack).OnComplete(() =>
        {
            gameObject.SetActive(false);
            if (hideCallback != null)
            {
                // The checkbox state is read when the animation completes, not at the moment of
                // the click.
                hideCallback(this.tgDontShowAgain.isOn);
            }
        });
    }

    public void HideDialog()
    {
        this.canvasGroup.alpha = 1;
        this.dialog.localScale = Vector3.one;
        this.canvasGroup.DOFade(0, 0.4f);
        this.dialog.transform.DOScale(this.scaleInVector, 0.4f).SetEase(Ease.InBack).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    #region COMPONENTS_BUTTON
    public void OnBtnOKClicked()
    {
        // Ignores repeat clicks during the hide animation so a callback cannot fire twice;
        // ShowDialog clears the flag.
        if (isHiding)
        {
            return;
        }
        isHiding = true;
        if (actionOkCallback != null)
        {
            HideDialog(actionOkCallback);
        }
        else if (actionOkWithCheckboxCallback != null)
        {
            HideDialog(actionOkWithCheckboxCallback);
        }
        else
        {
            HideDialog();
        }
    }

    public void OnBtnCancelClicked()
    {
        if (isHiding)
        {
            return;
        }
        isHiding = true;
        if (actionCancelCallback != null)
        {
            HideDialog(actionCancelCallback);
        }
        else if (actionCancelWithCheckboxCallback != null)
        {
            HideDialog(actionCancelWithCheckboxCallback);
        }
        else
        {
            HideDialog();
        }
    }
    #endregion
}
