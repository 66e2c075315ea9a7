/*
 * Drop-down row that stores an id and a selection callback through InitData and shows the display
 * name. On click it passes the stored id to the callback when one is set.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DropDownItemView : MonoBehaviour
{

    public Text txtInfo;

    string itemId;

    private UnityAction<string> onItemSelected;

    internal void InitData(string itemId, string itemName, UnityAction<string> onItemSelected)
    {
        this.itemId = itemId;
        this.onItemSelected = onItemSelected;
        txtInfo.text = itemName;
    }

    public void OnItemClicked()
    {
        if (onItemSelected != null)
        {
            onItemSelected(itemId);
        }
    }

}
