/*
 * Popup menu of shortcuts to mini games and customer support. Each button opens its target through
 * TopManager or LobbyMainView when present and then closes the popup. BtnMiniGame is hidden while
 * the menu is open.
 */
using UnityEngine;

public class DragMiniGameView : UIPopUp
{
    public GameObject BtnMiniGame;

    public void OnBtnCSKHClicked()
    {
        // With the support flag off, the user goes to the in-app mail page; with it on,
        // ClientConfigs.FacebookLink opens in the browser.
        if (!ServerConfigs.ActiveConfig.support)
        {
            if (LobbyMainView.Instance != null)
            {
                LobbyMainView.Instance.pageMail.ShowPage();
            }
        }
        else
        {
            Application.OpenURL(ClientConfigs.FacebookLink);
        }
        HideDialog();
    }

    public void OnBtnTaiXiuClicked()
    {
        if(TopManager.Instance != null)
            TopManager.Instance.ShowGameMiniTaiXiu();
        HideDialog();
    }

    public void OnBtnMiniPokerClicked()
    {
        if (TopManager.Instance != null)
            TopManager.Instance.ShowGameMiniPoker();
        HideDialog();
    }

    public void OnBtnVQMMClicked()
    {
        if (TopManager.Instance != null)
            TopManager.Instance.ShowGameVQMM();
        HideDialog();
    }

    public void OnBtnMiniSLotClicked(int index)
    {
        if (TopManager.Instance != null)
            TopManager.Instance.ShowGameSlot33(index);
        HideDialog();
    }

    void OnEnable()
    {
        BtnMiniGame.SetActive(false);
    }

    void OnDisable()
    {
        BtnMiniGame.SetActive(true);
    }
}
