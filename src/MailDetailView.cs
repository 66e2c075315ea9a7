/*
 * Shows one mail's title, message and attached gold, silver and EXP rewards, and sends a receive
 * request for it. ShowMailDetail stores the mail, hides every reward line and the receive button,
 * then shows the ones the mail's items call for. OnMailNhanClick sends the stored mail's id and
 * type. The response hides the receive button and shows the server's message.
 */
using Assets.Scripts.XocDia.Controllers.Api.TML;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.XocDia.Network.TML;
using UnityEngine;
using UnityEngine.UI;

public class MailDetailView : UIPage
{
    public Text txtMailTitle;
    public Text txtMailContent;
    // gift intem
    public Text txtGold;
    public Text txtSilver;
    public Text txtExp;
    public GameObject objItemGold;
    public GameObject objItemSilver;
    public GameObject objItemEXP;
    public GameObject btnReceive;

    private Mail mail;
    private NhanMailApi nhanMailApi;

    private void Awake()
    {
        nhanMailApi = new NhanMailApi();
        nhanMailApi.attachViewBase(this);
        nhanMailApi.handler = new OnResponse<Assets.Scripts.XocDia.Controllers.Api.TML.NhanMailResponse>(OnMailResponse);
    }

    private void OnMailResponse(Assets.Scripts.XocDia.Controllers.Api.TML.NhanMailResponse response)
    {
        btnReceive.SetActive(false);
        DialogManager.ShowLoading(false, false);
        DialogManager.ShowNotification(response.message);

    }

    public void ShowMailDetail(Mail mail)
    {
        this.mail = mail;
        txtMailContent.text = mail.title + "\n\n" + mail.message;

        // Everything is hidden first because the page is reused; without this, rewards from the
        // previously shown mail would stay visible.
        objItemGold.SetActive(false);
        objItemSilver.SetActive(false);
        objItemEXP.SetActive(false);
        btnReceive.SetActive(false);

        if (mail.items != null && mail.items.Count > 0)
        {
            // The button appears for any non-empty item list, even when no item has type 0, 1 or
            // 2.
            btnReceive.SetActive(true);
            foreach(var item in mail.items)
            {
                // Types other than 0, 1 and 2 are ignored. If two items share a type, the later
                // value is shown: gold 100 then gold 50 shows "+50".
                switch (item.type)
                {
                    case 0: // gold
                        objItemGold.SetActive(true);
                        txtGold.text = "+"+item.value;
                        break;
                    case 1: // silver
                        objItemSilver.SetActive(true);
                        txtSilver.text = "+" + item.value;
                        break;
                    case 2: // exp
                        objItemEXP.SetActive(true);
                        txtExp.text = "+" + item.value;
                        break;
                }
            }
        }
    }

    public void OnMailNhanClick()
    {
        // Uses the mail stored by ShowMailDetail, so that method must run first.
        nhanMailApi.sendRequest(mail.id,mail.type);
    }
}
