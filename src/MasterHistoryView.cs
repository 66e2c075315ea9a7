/*
 * Loads the master history whenever its panel is shown, stores it in HistoryView's shared list,
 * then rebuilds the looping scroll list whose cells read that list by index. The API object is
 * created and wired to HistoryResponse in AwakeView, and a new request is sent on every enable.
 */
using Assets.Scripts.XocDia.Controllers.Api;
using Assets.Scripts.XocDia.Controllers.Api.HIS;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network.HIS;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MasterHistoryView : ViewBase
{
    public LoopVerticalScrollRect scrollHistory;

    MasterHistoryApi historyApi;

    protected override void AwakeView()
    {
        base.AwakeView();

        historyApi = new MasterHistoryApi();
        historyApi.attachViewBase(this);
        historyApi.handler = HistoryResponse;
    }

    void OnEnable()
    {
        // Relies on historyApi created in AwakeView; the request is keyed by user, game and bet
        // type.
        historyApi.sendRequest(ClientConfigs.User.userId, ClientConfigs.GameId, ClientConfigs.BetType);
    }

    void HistoryResponse(List<HIS0_Response> lstHistory)
    {
        HistoryView.Instance.SetData(lstHistory);
        // totalCount is set from the new list before RefillCells, so the rebuilt cells ask only
        // for indices inside it.
        scrollHistory.totalCount = lstHistory.Count;
        scrollHistory.RefillCells();


    }

}
