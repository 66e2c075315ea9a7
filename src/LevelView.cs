/*
 * Lists level entries fetched through the mail API with a fixed type argument of 7, using pooled
 * LevelItemView rows. Every enable hides the list, shows the loading indicator and sends a request
 * for the current user. The response despawns the previous rows and spawns one per entry. When the
 * list is null or empty, the scroll area stays hidden as RequestMails left it.
 */
using Assets.Scripts.XocDia.Controllers.Api.TML;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.XocDia.Network.TML;
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;

public class LevelView : ViewBase
{
    public GameObject objLoading;
    public Transform mailsContainer;
    public GameObject objScrollMail;

    private GetMailsApi getMailsApi;

    /// <summary>
    /// The last response received, stored as returned even when null.
    /// </summary>
    private List<Mail> mailData;

    private List<Transform> mailObjects = new List<Transform>();

    // Use this for initialization
    private void Awake()
    {
        getMailsApi = new GetMailsApi();
        getMailsApi.attachViewBase(this);
        getMailsApi.handler = new OnResponse<List<Mail>>(OnMailResponse);
    }

    private void RequestMails()
    {
        objScrollMail.SetActive(false);
        objLoading.SetActive(true);
        getMailsApi.sendRequest(ClientConfigs.User.userId, 7);
    }

    private void OnMailResponse(List<Mail> response)
    {
        mailData = response;
        // Clearing happens on the response, not on enable, so old rows stay in the hidden list
        // until the new data arrives.
        ClearMailContainer();
        objLoading.SetActive(false);
        if (response != null && response.Count > 0)
        {
            objScrollMail.SetActive(true);
            for (int i = 0; i < response.Count; i++)
            {
                Transform newItem = PoolManager.Pools["LevelMail"].Spawn("LevelMailItem", mailsContainer);
                newItem.SetAsLastSibling();
                LevelItemView item = newItem.GetComponent<LevelItemView>();
                item.InitData(response[i]);
                this.mailObjects.Add(newItem);
            }
        }
    }

    protected override void OnEnable()
    {
        RequestMails();
    }

    private void ClearMailContainer()
    {
        for (int i = 0; i < mailObjects.Count; i++)
        {
            PoolManager.Pools["LevelMail"].Despawn(mailObjects[i]);
        }
        mailObjects.Clear();
    }
}
