/*
 * One row in the mail list: it shows the title, greys the row out once the mail is read, and on
 * click asks MailView to open the detail page.
 */
using Assets.Scripts.XocDia.Controllers.Api.TML;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.XocDia.Network.TML;
using UnityEngine;
using UnityEngine.UI;

public class MailItemView : MonoBehaviour
{
    public Text txtMailTitle;

    public UIButton btnRead;
    public GrayScale grayScale;

    private Mail mail;
    private int index;

    
    private MailView mailView;

    public void OnMailClicked()
    {
        mailView.ShowMailDetail(this, mail);
        // The row is greyed as soon as it is clicked, without waiting for the read request's
        // reply.
        UpdateMailReadStatus(1);
    }

    private void UpdateMailReadStatus(int status)
    {
        // Status 0 shows the row in colour; any other status greys it.
        if(status == 0)
        {
            this.grayScale.SetGrayScale(false);
        } else
        {
            this.grayScale.SetGrayScale(true);
        }
    }

    internal void InitData(MailView mailView, int index, Mail data)
    {
        this.mailView = mailView;
        this.index = index;
        mail = data;
        txtMailTitle.text = mail.title;
        UpdateMailReadStatus(data.status);
    }
}
