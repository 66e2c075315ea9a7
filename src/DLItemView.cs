/*
 * Fills one row of the DL list and handles its two buttons: one opens the row's fbLink, the other
 * opens the shop link built for the current user.
 */
using Assets.Scripts.XocDia.Controllers.Api.DLI;
using Assets.Scripts.XocDia.Network.DLI;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DLItemView : MonoBehaviour
{
    public Text stt;
    public Text txtDLContent;
    public Text uId;

    private DLI0_Response dl;
    private DLView dlView;

    internal void InitData(DLView mailView, int index, DLI0_Response data)
    {
        dl = data;
        // Rows are numbered from one, so index 0 shows "1".
        stt.text = (index + 1).ToString();
        txtDLContent.text = data.displayName + "\nSĐT: " + data.phone2;
        uId.text = data.userId;
    }

    public void OnBtnFacebookClicked()
    {
        Application.OpenURL(dl.fbLink);
    }

    public void OnBtnChuyenClicked()
    {
        // userId, sessionId
        string url = ServerConfigs.ActiveConfig.shop_link.Replace("{0}", ClientConfigs.User.userId).Replace("{1}", ClientConfigs.User.sessionId);
        // The placeholders come from the logged-in user, not from this row: a shop_link of
        // "x?u={0}&s={1}" with userId "7" and sessionId "ab" opens "x?u=7&s=ab".
        Application.OpenURL(url);
    }
}
