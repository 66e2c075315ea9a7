/*
 * Lists DL entries for a chosen location, one pooled row per entry. Enabling the view requests
 * location 0, and a button passes another location to the same RequestDL. RequestDL hides the list
 * and the empty text and shows a loading indicator until OnDLResponse arrives. The response
 * despawns the previous rows, then either spawns new ones or shows the empty text.
 */
using Assets.Scripts.XocDia.Controllers.Api.DLI;
using Assets.Scripts.XocDia.Controllers.Api.TML;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.XocDia.Network.DLI;
using Assets.Scripts.XocDia.Network.TML;
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DLView : ViewBase
{
    public UIPage thisPage;
    public GameObject objLoading;

    public GameObject txtInfoNoDL;
    public GameObject objScroll;
    public Transform dlContainer;


    private GetDLApi getDLApi;

    /// <summary>
    /// Rows spawned from the "DL" pool; ClearDLContainer returns them before each new list is
    /// built.
    /// </summary>
    private List<Transform> dlObjects = new List<Transform>();

    // Use this for initialization
    private void Awake()
    {
        getDLApi = new GetDLApi();
        getDLApi.attachViewBase(this);
        getDLApi.handler = new OnResponse<List<DLI0_Response>>(OnDLResponse);
    }

    protected override void OnEnable()
    {
        RequestDL(0);
    }

    public void OnBtnDLClicked(int location)
    {
        RequestDL(location);
    }

    /// <summary>
    /// Hiding the list while loading keeps rows from the previous location off screen until they
    /// are replaced.
    /// </summary>
    private void RequestDL(int location)
    {
        objScroll.SetActive(false);
        objLoading.SetActive(true);
        txtInfoNoDL.SetActive(false);
        getDLApi.sendRequest(location);
    }

    private void OnDLResponse(List<DLI0_Response> response)
    {
        ClearDLContainer();
        objLoading.SetActive(false);
        if (response != null && response.Count > 0)
        {
            objScroll.SetActive(true);
            for (int i = 0; i < response.Count; i++)
            {
                Transform newItem = PoolManager.Pools["DL"].Spawn("DLItem", dlContainer);
                newItem.SetAsLastSibling();
                DLItemView item = newItem.GetComponent<DLItemView>();
                // Passing i lets the row show its position, numbered from one.
                item.InitData(this, i, response[i]);
                this.dlObjects.Add(newItem);
            }
        }
        else
        {
            txtInfoNoDL.SetActive(true);
        }
    }

    private void ClearDLContainer()
    {
        for (int i = 0; i < dlObjects.Count; i++)
        {
            PoolManager.Pools["DL"].Despawn(dlObjects[i]);
        }
        dlObjects.Clear();
    }
}
