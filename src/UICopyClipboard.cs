/*
 * Copies a label's text to the clipboard when the pointer goes down and shows a tooltip confirming
 * it. The tooltip stays up while the pointer is held and is hidden on release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UICopyClipboard : MonoBehaviour,
    IPointerDownHandler, IPointerUpHandler
{
    public Text textObject;
    public Text textMeshObject;

    public virtual void OnPointerDown(PointerEventData e)
    {
        string copyString = string.Empty;
        if (textObject != null && !string.IsNullOrEmpty(textObject.text))
        {
            copyString = textObject.text;
        }
        // When both labels have text, textMeshObject wins because it is checked last.
        if (textMeshObject != null && !string.IsNullOrEmpty(textMeshObject.text))
        {
            copyString = textMeshObject.text;
        }
        Debug.LogError("OnPointerDown: " + copyString);
        // With both labels empty nothing is copied or shown, though OnPointerUp still hides the
        // tooltip.
        if (!string.IsNullOrEmpty(copyString))
        {
            DialogManager.ShowTooltip(copyString + "\nCopied to clipboard");
            Clipboard.SetText(copyString);
        }

    }

    public virtual void OnPointerUp(PointerEventData e)
    {
        Debug.LogError("OnPointerUp");
        DialogManager.HideTooltip();
    }
}
