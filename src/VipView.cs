/*
 * Lists VIP entries fetched through the mail API with a fixed type argument of 6, one pooled
 * VipItemView per entry. Each enable hides the list, shows loading and sends the request for the
 * current user. The response despawns the previous rows from the "VipMail" pool and spawns new
 * ones. Each new row gets thisPage so its click can open the cash-in page.
 */
using Assets.Scripts.XocDia.Controllers.Api.TML;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.XocDia.Network.TML;
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VipView : ViewBase
{
    public UIPage thisPage;
    public GameObject objLoading;
    public Transform mailsContainer;
    public GameObject objScrollMail;


    private GetMailsApi getMailsApi;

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
        getMailsApi.sendRequest(ClientConfigs.User.userId, 6);
    }

    private void OnMailResponse(List<Mail> response)
    {
        mailData = response;
        ClearMailContainer();
        objLoading.SetActive(false);
        // With a null or empty list the scroll area stays hidden as RequestMails left it, and no
        // empty message is shown.
        if (response != null && response.Count > 0)
        {          
                objScrollMail.SetActive(true);
                for (int i = 0; i < response.Count; i++)
                {
                    Transform newItem = PoolManager.Pools["VipMail"].Spawn("VipMailItem", mailsContainer);
                    newItem.SetAsLastSibling();
                    VipItemView item = newItem.GetComponent<VipItemView>();
                    item.InitData(thisPage, response[i]);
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
            // Rows go back to the same "VipMail" pool they were spawned from.
            PoolManager.Pools["VipMail"].Despawn(mailObjects[i]);
        }
        mailObjects.Clear();
    }
}
