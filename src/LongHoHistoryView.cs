/*
 * Shows the player's Long Ho bet history in a recycling scroll list. Awake resolves the game id
 * and wires the API handler. Each OnEnable shows the loading object and sends a request using the
 * money type of LongHoMainView. The response stores the list and refills the cells from the top,
 * and OnDisable clears them. Rows read their data through the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LongHoHistoryView : ViewBase
{
    public static LongHoHistoryView Instance;

    public GameEnum Game;
    string gameId;

    public GameObject LoadingObject;

    public LoopVerticalScrollRect scrollHistory;
    LhoHistoryApi historyApi;

    List<LhoHistoryResponse> historyData;
    void Awake()
    {

        gameId = GameHelper.GetGameId(Game);
        Instance = this;
        historyApi = new LhoHistoryApi();
        historyApi.attachViewBase(this);
        historyApi.handler = HistoryResponse;

    }

    void HistoryResponse(List<LhoHistoryResponse> response)
    {
        this.historyData = response;

        scrollHistory.totalCount = response.Count;
        scrollHistory.RefillCells(0);

        LoadingObject.SetActive(false);
    }

    void OnEnable()
    {
        LoadingObject.SetActive(true);
        historyApi.sendRequest(ClientConfigs.User.userId, gameId, LongHoMainView.Instance.moneyType);
    }

    void OnDisable()
    {
        scrollHistory.ClearCells();
    }
    
    /// <summary>
    /// Returns null when the index is at or past the end of the loaded list.
    /// </summary>
    public LhoHistoryResponse GetHistoryDataIndex(int index)
    {
        return index < historyData.Count ? historyData[index] : null;
    }
}
