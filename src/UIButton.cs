using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// Button whose click event fires only while it is enabled; a disabled button is greyed out.
/// </summary>
public class UIButton : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent _onClick = new UnityEvent();

    private bool isEnable = true;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isEnable)
        {
            _onClick.Invoke();
        }
    }

    public void SetEnableUIButton(bool enable)
    {
        isEnable = enable;
        GrayScale grayScale = GetComponent<GrayScale>();
        if (grayScale == null)
        {
            grayScale = gameObject.AddComponent<GrayScale>();
        }
        grayScale.SetGrayScale(!enable);
    }
}
