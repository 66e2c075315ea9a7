/*
 * A clickable UI toggle: clicks flip the checked state once SetEnable(true) has been called, and
 * SetChecked grays the Image out while unchecked, then reports the new state and id through
 * OnCheckChange.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


public class CheckableButton : MonoBehaviour, IPointerClickHandler
{
    public UnityAction<bool, int> OnCheckChange;

    public int id;

    Material disableMaterial;

    Image image;

    public bool isCheck = true;

    /// <summary>
    /// Defaults to false, so clicks do nothing until SetEnable(true).
    /// </summary>
    private bool enable;


    public virtual void Awake()
    {
        image = GetComponent<Image>();
    }

    public void SetEnable(bool enable)
    {
        this.enable = enable;
    }

    public virtual void OnPointerClick(PointerEventData e)
    {
        if (enable)
        {
            SetChecked(!isCheck);
        }
    }

    public void SetChecked(bool check)
    {
        // Passing the current value changes nothing and raises no event.
        if (check != isCheck)
        {
            isCheck = check;
            if (isCheck)
            {
                image.material = null;
            }
            else
            {
                if (disableMaterial == null)
                {
                    // Loaded on the first uncheck and kept for later ones.
                    disableMaterial = Resources.Load<Material>("Shaders/GrayScale/GrayScale");
                }
                // Fetches the Image here if Awake has not set it yet.
                if (image == null)
                {
                    image = GetComponent<Image>();
                }

                image.material = disableMaterial;

            }
            if(OnCheckChange != null)
            {
                OnCheckChange(check, id);
            }
        }
    }
}
