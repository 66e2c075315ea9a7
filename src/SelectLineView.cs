/*
 * Manages a popup of line toggles for a slot machine. Buttons bulk-set the toggles by index
 * parity, and accepting collects the indices of the toggles that are on. An empty set is refused
 * with an OK dialog; otherwise the indices go to the view given to SetTarget and the popup hides.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectLineView : MonoBehaviour
{
    public UIPopUp popUpView;
    public List<Toggle> lstLine;
    private SlotMachineMainView slotMachineMainView;
    public void SetTarget(SlotMachineMainView target)
    {
        slotMachineMainView = target;
    }

    public void OnDeSelectAllLineClicked()
    {
        foreach (var item in lstLine)
        {
            item.isOn = false;
        }
    }
    /// <summary>
    /// Even indices go on and odd ones go off. With five toggles, indices 0, 2 and 4 (the first,
    /// third and fifth) end up on.
    /// </summary>
    public void OnSelectAllOddLineClicked()
    {
        for (int i = 0; i < lstLine.Count; i++)
        {
            if (i % 2 == 0)
            {
                lstLine[i].isOn = true;
            }
            else
            {
                lstLine[i].isOn = false;
            }
        }
    }
    /// <summary>
    /// This is the opposite parity: with five toggles, only indices 1 and 3 end up on.
    /// </summary>
    public void OnSelectAllEvenLineClicked()
    {
        for (int i = 0; i < lstLine.Count; i++)
        {
            if (i % 2 == 0)
            {
                lstLine[i].isOn = false;
            }
            else
            {
                lstLine[i].isOn = true;
            }
        }
    }
    public void OnBtnAcceptChangeClicked()
    {
        var lstResult = GetLinesSelected();
        // An empty selection keeps the popup open. A non-empty one needs SetTarget to have been
        // called first.
        if (lstResult.Count == 0)
        {
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", "Quý khách phải chọn ít nhất 1 line.", null, null, null, null);
        }
        else
        {
            slotMachineMainView.UpdateLineSelected(lstResult);
            popUpView.HideDialog();
        }
    }

    internal void ShowDialog()
    {
        popUpView.ShowDialog();
    }

    /// <summary>
    /// Indices are zero-based and in lstLine order, so toggles on at positions 1 and 3 give [1, 3].
    /// </summary>
    internal List<int> GetLinesSelected()
    {
        List<int> lstLines = new List<int>();
        for (int i = 0; i < lstLine.Count; i++)
        {
            if (lstLine[i].isOn)
            {
                lstLines.Add(i);
            }
        }
        return lstLines;
    }

    internal void SelectAllLine()
    {
        for (int i = 0; i < lstLine.Count; i++)
        {
            lstLine[i].isOn = true;
        }
    }
}
