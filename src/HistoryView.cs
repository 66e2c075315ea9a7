/*
 * Holds the two history tabs and the shared list of history records that the history panels fill
 * and the row views read by index. Each time it is enabled, it resets to the history tab with the
 * master-history panel hidden.
 */
using Assets.Scripts.XocDia.Network.HIS;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HistoryView : UIPopUp
{
    public Toggle tgTabHistory;
    public Toggle tgTabMasterHistory;

    public GameObject panelHistory;
    public GameObject panelMasterHistory;

    public static HistoryView Instance;
    
    private List<HIS0_Response> lstHistory;

    protected override void AwakeView()
    {

        base.AwakeView();
        Instance = this;
    }

    void OnEnable()
    {
        tgTabMasterHistory.isOn = false;
        tgTabHistory.isOn = true;

        panelMasterHistory.SetActive(false);
        panelHistory.SetActive(true);

    }

    public void SetData(List<Assets.Scripts.XocDia.Network.HIS.HIS0_Response> data)
    {
        // Stores the list reference as given, so the panel whose response arrived last supplies
        // the rows.
        lstHistory = data;
    }

    public HIS0_Response GetDataIndex(int index)
    {
        // Throws if SetData has not been called yet or if index is outside the list.
        return lstHistory[index];
    }




}
