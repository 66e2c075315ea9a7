using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// One tab of a group: the toggles under the same parent form the group, and only one is on.
/// A click raises onClick; the page it opens calls CallClickedAction to show this tab as selected.
/// </summary>
public class UIToggle : MonoBehaviour, IPointerClickHandler
{
    public GameObject objSelected;
    public UnityEvent onClick = new UnityEvent();
    public bool isOn;

    public void OnPointerClick(PointerEventData eventData)
    {
        onClick.Invoke();
    }

    public void CallClickedAction()
    {
        if (transform.parent != null)
        {
            foreach (Transform child in transform.parent)
            {
                UIToggle other = child.GetComponent<UIToggle>();
                if (other != null && other != this)
                {
                    other.SetOn(false);
                }
            }
        }
        SetOn(true);
    }

    private void SetOn(bool on)
    {
        isOn = on;
        if (objSelected != null)
        {
            objSelected.SetActive(on);
        }
    }
}
