/*
 * Shows a message at a local position. ShowToast activates the object and starts a coroutine that
 * fades the canvas group in over 0.3 seconds and waits 2 seconds. It then fades the group out and
 * deactivates the object.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ToastManagerLobby : MonoBehaviour
{
    public Text toolTipText;
    public CanvasGroup ToolTipCanvasGroup;

    private Canvas canvas;

    private void Awake()
    {
        canvas = GetComponentInParent<Canvas>();
    }

    private IEnumerator Show(string message, Vector2 position)
    {
        LogManager.Log("ShowToast", LType.LogInfo);

        toolTipText.text = message;

        ToolTipCanvasGroup.DOFade(1.0f, 0.3f);

        // The position is local to the parent, unlike ToolTipManager.ShowToast, which sets a world
        // position.
        gameObject.transform.localPosition = position;

        yield return new WaitForSeconds(2f);

        Hide();
    }

    private void Hide()
    {
        ToolTipCanvasGroup.DOFade(0, 0.3f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    public void ShowToast(string message, Vector2 position)
    {
        gameObject.SetActive(true);
        StartCoroutine(Show(message, position));
    }
}
