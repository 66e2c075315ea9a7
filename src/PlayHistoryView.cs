/*
 * Follows the same flow as the master history panel but through HistoryApi. Each enable requests
 * the history for the user, game and bet type, and the response replaces HistoryView's shared list
 * and refills the scroll list.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api.HIS;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network.HIS;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayHistoryView : ViewBase
{
    public LoopVerticalScrollRect scrollHistory;

    HistoryApi historyApi;

    protected override void AwakeView()
    {
        base.AwakeView();

        historyApi = new HistoryApi();
        historyApi.attachViewBase(this);
        historyApi.handler = HistoryResponse;
    }

    void OnEnable()
    {
        historyApi.sendRequest(ClientConfigs.User.userId, ClientConfigs.GameId, ClientConfigs.BetType);
    }

    void HistoryResponse(List<HIS0_Response> lstHistory)
    {
        // Writes the same shared list that MasterHistoryView writes, so the rows show whichever
        // response arrived last.
        HistoryView.Instance.SetData(lstHistory);
        scrollHistory.totalCount = lstHistory.Count;
        scrollHistory.RefillCells();


    }

}
