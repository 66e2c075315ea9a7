/*
 * Shows a short message at a given position: ShowToast activates the object and starts a coroutine
 * that sets the text, fades in over 0.3 seconds, waits 2 seconds, then fades out and deactivates
 * the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ToastManager : MonoBehaviour
{

    public Text toolTipText;
    public CanvasGroup ToolTipCanvasGroup;
    private Canvas canvas;

    void Awake()
    {
        canvas = GetComponentInParent<Canvas>();

    }

    private IEnumerator Show(string message, Vector2 position)
    {
        LogManager.Log("ShowToast");
        toolTipText.text = message;
        ToolTipCanvasGroup.DOFade(1, 0.3f);
        this.gameObject.transform.position = position;
        yield return new WaitForSeconds(2);
        Hide();
    }

    private void Hide()
    {
        ToolTipCanvasGroup.DOFade(0, 0.3f).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
    }

    public void ShowToast(string message, Vector2 position)
    {
        // Activation comes first because Unity cannot start a coroutine on an inactive object.
        this.gameObject.SetActive(true);
        StartCoroutine(Show(message, position));
    }

}
