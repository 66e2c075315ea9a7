/*
 * Lists mails of the selected MailType for the current user and opens a mail's detail page. Every
 * enable or type change hides the list and the empty text, shows loading and requests that type.
 * OnMailResponse despawns previous rows and spawns one pooled MailItemView per mail.
 * TestSpecialOffer mails are the exception: they are written as text lines into specialOfferStats
 * instead. A row click goes through ShowMailDetail, and disabling the view asks the lobby to
 * refresh its mail state.
 */
using Assets.Scripts.XocDia.Controllers.Api.TML;
using Assets.Scripts.XocDia.Controllers.Entity;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.XocDia.Network.TML;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MailView : ViewBase
{
    public UIPage thisPage;
    public MailDetailView mailDetaiPage;

    /// <summary>
    /// The selected category; its int value is the type sent with the mail request.
    /// </summary>
    public MailType mailType;

    public GameObject objLoading;
    public Transform mailsContainer;

    public GameObject txtInfoNoMail;
    public GameObject objScrollMail;

    public Text specialOfferStats;

    private GetMailsApi getMailsApi;

    private ReadMailApi readMailApi;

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

        // A second API marks mails as read; only ShowMailDetail sends it.
        readMailApi = new ReadMailApi();
        readMailApi.attachViewBase(this);
        readMailApi.handler += new OnResponse<EmptyResponse>(OnReadMailResponse);
    }

    private void RequestMails()
    {
        objScrollMail.SetActive(false);
        objLoading.SetActive(true);
        txtInfoNoMail.SetActive(false);
        getMailsApi.sendRequest(ClientConfigs.User.userId, (int)mailType);
    }

    private void OnMailResponse(List<Mail> response)
    {
        mailData = response;
        ClearMailContainer();
        objLoading.SetActive(false);
        if (response != null && response.Count > 0)
        {
            // For TestSpecialOffer no rows are spawned, so the scroll area stays hidden as
            // RequestMails left it.
            if(mailType != MailType.TestSpecialOffer)
            {
                objScrollMail.SetActive(true);
                for (int i = 0; i < response.Count; i++)
                {
                    Transform newItem = PoolManager.Pools["Mail"].Spawn("MailItem", mailsContainer);
                    newItem.SetAsLastSibling();
                    MailItemView item = newItem.GetComponent<MailItemView>();
                    item.InitData(this, i, response[i]);
                    this.mailObjects.Add(newItem);
                }
            } else
            {
                var contents = "";
                for (int i = 0; i < response.Count; i++)
                {
                    // Each mail adds one line, so title "A" with point 3 and num 10 gives "A:
                    // 3/10".
                    contents += response[i].title + ": " + response[i].point + "/" + response[i].num + "\n";
                }
                specialOfferStats.text = contents;
            }
        }
        else
        {
            txtInfoNoMail.SetActive(true);
        }
    }

    private void OnReadMailResponse(EmptyResponse response)
    {
        
    }

    protected override void OnEnable()
    {
        RequestMails();
    }

    public void OnBtnMailSystemClicked()
    {
        // Each category button refetches only when the type actually changes, so pressing the
        // current category sends nothing.
        if (mailType != MailType.System)
        {
            mailType = MailType.System;
            RequestMails();
        }
    }
    public void OnBtnMailPersonalClicked()
    {
        if (mailType != MailType.Personal)
        {
            mailType = MailType.Personal;
            RequestMails();
        }
    }
    public void OnBtnMailEventsClicked()
    {
        if (mailType != MailType.Events)
        {
            mailType = MailType.Events;
            RequestMails();
        }
    }
    public void OnBtnMailSpecialOfferClicked()
    {
        if (mailType != MailType.SpecialOffer)
        {
            mailType = MailType.SpecialOffer;
            RequestMails();
        }
    }
    public void OnBtnMailTestSpecialOfferClicked()
    {
        if (mailType != MailType.TestSpecialOffer)
        {
            mailType = MailType.TestSpecialOffer;
            RequestMails();
        }
    }
    internal void ShowMailDetail(MailItemView itemMail, Mail mailData)
    {
        // Mails of type 4 open without a read request.
        if(mailData.type != 4)
            readMailApi.sendRequest(mailData.id, mailData.type);
        // The view switches to the detail page before the page is filled with this mail's content.
        thisPage.ShowOtherPage(mailDetaiPage);
        mailDetaiPage.ShowMailDetail(mailData);
    }

    private void ClearMailContainer()
    {
        for (int i = 0; i < mailObjects.Count; i++)
        {
            PoolManager.Pools["Mail"].Despawn(mailObjects[i]);
        }
        mailObjects.Clear();
    }

    private void OnDisable()
    {
        // The lobby is refreshed on disable only when its instance exists.
        if (LobbyMainView.Instance != null)
        {
            LobbyMainView.Instance.UpdateMail();
        }
    }
}
