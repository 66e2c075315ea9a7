/*
 * Drives a personal-info popup with four tabs. Each tab handler marks its UIToggle through
 * CallClickedAction, then shows one content object and hides the other four. Only the CaNhan and
 * GiftCode handlers open the dialog when it is inactive, so they can be called while the popup is
 * closed. The VIP and ChangeInfo handlers only switch content inside it.
 */
using UnityEngine;

public class LobbyPopUpPersonal : UIPopUp
{
    public UIToggle tabCaNhan;
    public UIToggle tabVIP;
    public UIToggle tabChangeInfo;
    public UIToggle tabGiftCode;
    public GameObject objCaNhan;
    public GameObject objChangeAvatar;
    public GameObject objVIP;
    public GameObject objChangeInfo;
    public GameObject objGiftCode;

    public void OnBtnCaNhanClicked()
    {
        // if dialog not open
        if (!gameObject.activeSelf)
            ShowDialog();
        tabCaNhan.CallClickedAction();
        objCaNhan.SetActive(true);
        // objChangeAvatar is hidden by every tab handler here, and none of these handlers shows
        // it.
        objChangeAvatar.SetActive(false);
        objVIP.SetActive(false);
        objChangeInfo.SetActive(false);
        objGiftCode.SetActive(false);
    }

    public void OnBtnVIPClicked()
    {
        // Unlike the CaNhan and GiftCode handlers, this one does not call ShowDialog.
        tabVIP.CallClickedAction();
        objCaNhan.SetActive(false);
        objChangeAvatar.SetActive(false);
        objVIP.SetActive(true);
        objChangeInfo.SetActive(false);
        objGiftCode.SetActive(false);
    }

    public void OnBtnChangeInfoClicked()
    {
        tabChangeInfo.CallClickedAction();
        objCaNhan.SetActive(false);
        objChangeAvatar.SetActive(false);
        objVIP.SetActive(false);
        objChangeInfo.SetActive(true);
        objGiftCode.SetActive(false);
    }

    public void OnBtnGiftCodeClicked()
    {
        // if dialog not open
        if (!gameObject.activeSelf)
            ShowDialog();
        tabGiftCode.CallClickedAction();
        objCaNhan.SetActive(false);
        objChangeAvatar.SetActive(false);
        objVIP.SetActive(false);
        objChangeInfo.SetActive(false);
        objGiftCode.SetActive(true);
    }
}
