/*
 * A tab that toggles its selected state when its UIButton is clicked. Selection shows a background
 * and outline, and each change is reported to a selection callback.
 */
using Assets.Scripts.XocDia.Views.Lobby;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TabButton : MonoBehaviour, Selection
{
    public GameObject backgroundSelected;
    public Text name;

    public static Color Selected = Color.white;
    public static Color Normal = Color.white;

    private bool selected;
    private Outline outline;
    private SelectionChange selectionChange;
    private bool needUpdate;

    private void Awake()
    {
        outline = name.GetComponent<Outline>();
        UIButton button = GetComponent<UIButton>();
        button._onClick.AddListener(toogle);

        // The awake flag paints the starting state without calling the selection callback.
        invalidate(selected, true);
    }

    private void Start()
    {
    }

    public void toogle()
    {
        bool select = !selected;
        setSelected(select);
    }

    public void setSelected(bool select)
    {
        // Setting the same state again is ignored, so the callback fires only on real changes.
        if (selected == select)
        {
            return;
        }
        selected = select;
        invalidate(select);
    }

    private void invalidate(bool select, bool awake = false)
    {
        backgroundSelected.SetActive(select);
        // Selected and Normal are both white, so the text colour looks the same in either state.
        name.color = !select ? Selected : Normal;
        if (outline != null)
        {
            outline.enabled = select;
        }
        if (selectionChange != null && !awake)
        {
            selectionChange(this);
        }
    }

    public void setSelectionChange(SelectionChange callback)
    {
        selectionChange = callback;
    }


}
