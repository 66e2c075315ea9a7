/*
 * Loads the player's mini-poker history each time the view is enabled and feeds it to a recycling
 * scroll list. OnEnable shows the loading indicator and requests history for the user, the game id
 * and MiniPokerMainView's current moneyType. HistoryResponse stores the list, sizes the scroll
 * list and refills its cells, which then pull records by index through GetHistoryDataIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.XocDia.Controllers.Api.HIS;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network.HIS;

public class MiniPokerHistoryView : ViewBase
{
    public static MiniPokerHistoryView Instance;

    public GameObject LoadingObject;
    public LoopVerticalScrollRect scrollHistory;
    List<HIS3_Response> historyData;

    public GameEnum Game;

    string gameId;
    PKMHistoryApi historyApi;

    private void Awake()
    {
        gameId = GameHelper.GetGameId(Game);
        Instance = this;
        historyApi = new PKMHistoryApi();
        historyApi.attachViewBase(this);
        historyApi.handler = HistoryResponse;
    }

    void HistoryResponse(List<HIS3_Response> response)
    {
        historyData = response;
        scrollHistory.totalCount = response.Count;
        scrollHistory.RefillCells();
        LoadingObject.SetActive(false);
    }

    void OnEnable()
    {
        LoadingObject.SetActive(true);
        historyApi.sendRequest(new object[]
        {
            ClientConfigs.User.userId, gameId, MiniPokerMainView.Instance.moneyType
        });
    }

    private void OnDisable()
    {
        scrollHistory.ClearCells();
    }

    public HIS3_Response GetHistoryDataIndex(int index)
    {
        // An index at or past the end yields null.
        return index < historyData.Count ? historyData[index] : null;
    }
}
