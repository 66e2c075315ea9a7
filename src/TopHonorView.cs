/*
 * Loads and shows a leaderboard. ShowTopHonorByGameId sends a request through a lazily created
 * TopHonorApi. Its handler, TopHonorResponse, despawns the previous rows, spawns one pooled row
 * per entry, fills each row by index and opens the popup. The loading indicator goes on before the
 * request and off once the rows are drawn.
 */
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api.Top;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.XocDia.Network.CRT;
using PathologicalGames;
using UnityEngine;

public class TopHonorView : ViewBase
{
    /// <summary>
    /// Set by Awake, so it refers to the most recently awakened view.
    /// </summary>
    public static TopHonorView Instance;
    public UIPopUp topHonorView;
    public Transform scrollViewContainer;
    private TopHonorApi topHonorApi;
    private List<Transform> itemObjects = new List<Transform>();

    void Awake()
    {
        Instance = this;
        InitAPI();
    }

    private void InitAPI()
    {
        // The null check lets both Awake and ShowTopHonorByGameId call this, while the API and its
        // handler are created only once.
        if (topHonorApi == null)
        {
            topHonorApi = new TopHonorApi();
            topHonorApi.attachViewBase(this);
            topHonorApi.handler = TopHonorResponse;
        }
    }

    public void ShowTopHonorByGameId(string gameId, string subGameId = "")
    {
        InitAPI();
        // A null or empty gameId does nothing, and no loading indicator is shown.
        if (!string.IsNullOrEmpty(gameId))
        {
            DialogManager.ShowLoading(true, false);
            topHonorApi.sendRequest(new object[]{ClientConfigs.User.userId, gameId, subGameId});
        }
    }

    private void TopHonorResponse(List<TopHonorResponse> response)
    {
        ClearItemContainer();
        for (int i = 0; i < response.Count; i++)
        {
            Transform obj =
                PoolManager.Pools["TopHonor"].Spawn("TopHonorsView", scrollViewContainer);
            // Moving each row to the end keeps the rows in response order, even when the pool
            // hands back reused objects.
            obj.SetAsLastSibling();
            var playerControl = obj.GetComponent<TopHonorsPlayerItemView>();
            playerControl.SetUpData(response[i], i);
            itemObjects.Add(obj);
        }

        topHonorView.ShowDialog();
        DialogManager.ShowLoading(false, false);
    }

    private void ClearItemContainer()
    {
        // itemObjects records the spawned rows, so the next response can return them to the
        // "TopHonor" pool before refilling.
        for (var i = 0; i < itemObjects.Count; i++)
            PoolManager.Pools["TopHonor"].Despawn(itemObjects[i]);
        itemObjects.Clear();
    }
}
