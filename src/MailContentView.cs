/*
 * Hosts the mail content page in the lobby. It sets the tab captions and the subtitle from the
 * mail_cashout server setting and forwards Show and Hide to its TabButtonManager. The static
 * Instance points at the last instance whose AwakeView ran. A NhanMailApi, created on first use,
 * sends the receive request for a mail and shows the server's message as a notification when the
 * reply comes back.
 */
using Assets.Scripts.XocDia.Controllers.Api.TML;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.XocDia.Network.TML;
using Assets.Scripts.XocDia.Views.Lobby;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;
using Assets.Scripts.XocDia.Controllers.Entity;

public class MailContentView : BaseContentView
{
    public static MailContentView Instance;

    public GameObject objLoading;

    public Text txtDoiThuong;
    public Text tmpDoiThuong;
    
    /// <summary>
    /// Starts at 0, so a first OnTabChange(0) returns early and leaves the subtitle untouched.
    /// </summary>
    int currentIndex;
    private TabButtonManager tab;
    private NhanMailApi api;
    /// <summary>
    /// Id of the last mail sent with the receive request.
    /// </summary>
    string mailReadId;
    public override string GetContentTitle()
    {
        return "Thư";
    }

    protected override void AwakeView()
    {
        base.AwakeView();
        Instance = this;
        tab = GetComponent<TabButtonManager>();
        tab.callback = OnTabIndexChange;
        // Only the second caption depends on mail_cashout; the first caption is the same in both
        // branches.
        if (ServerConfigs.ActiveConfig.mail_cashout)
        {
            txtDoiThuong.text = "Hệ thống";
            tmpDoiThuong.text = "Đổi thưởng";
        }
        else
        {
            txtDoiThuong.text = "Hệ thống";
            tmpDoiThuong.text = "Cá nhân";
        }
    }

    private void OnTabIndexChange(Selection arg0, int arg1)
    {
        
    }


    void OnNhanMailClick(Mail mail)
    {
        // The API is built on the first click and reused for later clicks.
        initApiNhan();
        mailReadId = mail.id;
            api.sendRequest(mail.id, mail.type);

    }

    public void OnTabChange(int TabIndex)
    {
        LogManager.LogError("onItemChange " + TabIndex);

        // Selecting the tab that is already current skips the subtitle update.
        if (currentIndex == TabIndex)
        {
            return;
        }
        currentIndex = TabIndex;

        // Tab 0 always gets the "Hệ thống" subtitle; any other tab gets the subtitle that matches
        // the second tab caption set in AwakeView.
        if (currentIndex == 0)
        {
            subTitleView.SetTitle("Hệ thống");

        }
        else if (ServerConfigs.ActiveConfig.mail_cashout)
        {
            subTitleView.SetTitle("Đổi thưởng");

        }
        else
        {
            subTitleView.SetTitle("Cá nhân");

        }
    }
    void initApiNhan()
    {
        if (this.api == null)
        {
            this.api = new NhanMailApi();
            this.api.attachViewBase(this);
            this.api.handler = new OnResponse<NhanMailResponse>(OnNhanMailResponse);
        }
    }

    private void OnNhanMailResponse(NhanMailResponse response)
    {
        // The loading indicator is hidden before the message appears, and the response's message
        // is shown in every case.
        DialogManager.ShowLoading(false, false);
        DialogManager.ShowNotification(response.message);
    }

    public override void Show(UnityAction callback = null)
    {
        tab.Show(callback);
    }

    public override void Hide(UnityAction callback = null)
    {
        tab.Hide(callback);
    }
}
