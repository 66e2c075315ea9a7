/*
 * Shows a tooltip near the mouse, or a toast at a given world position, fading the canvas group in
 * and out over 0.3 seconds. Show converts the mouse position to world space through the parent
 * canvas's camera.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ToolTipManager : MonoBehaviour
{
    public Text toolTipText;
    public CanvasGroup ToolTipCanvasGroup;
    private Canvas canvas;

    private void Awake()
    {
        canvas = GetComponentInParent<Canvas>();
    }

    private Canvas GetCanvas()
    {
        // The canvas is looked up again here if Awake found none.
        if (canvas == null)
        {
            canvas = GetComponentInParent<Canvas>();
        }
        return canvas;
    }

    public void Show(string text, float timeHide = 0)
    {
        gameObject.SetActive(true);
        toolTipText.text = text;

        ToolTipCanvasGroup.DOFade(1.0f, 0.3f);

        Vector3 pos = Input.mousePosition;
        // Lifts the anchor 50 pixels above the cursor before converting to world space.
        pos += new Vector3(0, 50, 0);
        Vector2 vec = GetCanvas().worldCamera.ScreenToWorldPoint(pos);

        gameObject.transform.position = vec;

        if (timeHide > 0)
        {
            // Invoke finds Hide by name, so renaming Hide stops the auto-hide; a timeHide of 0 or
            // less leaves the tooltip up.
            Invoke("Hide", timeHide);
        }
    }

    public void Hide()
    {
        ToolTipCanvasGroup.DOFade(0, 0.3f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    public void ShowToast(string message, Vector2 position)
    {
        LogManager.Log("ShowToast", LType.LogInfo);

        toolTipText.text = message;

        ToolTipCanvasGroup.DOFade(1.0f, 0.3f);

        gameObject.transform.position = position;
    }
}
