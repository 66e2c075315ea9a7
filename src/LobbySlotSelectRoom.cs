/*
 * Shows the user's two balances and lets them pick a money type before a slot game opens.
 * OnInitPopUp stores the slot index and a callback, then shows the page. Accepting sends
 * (slotIndex, moneyType) to the callback and hides the page.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LobbySlotSelectRoom : UIPage
{
    public Text txtGold;
    public Text txtSilver;
    /// <summary>
    /// This is not reset between openings, so it keeps the last selection (0 until one is made).
    /// </summary>
    int moneyType;
    int slotIndex;
    UnityAction<int, int> callback;

    protected override void OnEnable()
    {
        txtGold.text = StringClass.FormatFormMoney(ClientConfigs.User.money);
        txtSilver.text = StringClass.FormatFormMoney(ClientConfigs.User.money_k);
    }

    internal void OnInitPopUp(int index, UnityAction<int, int> showGameSlotMachine)
	{
        slotIndex = index;
        callback = showGameSlotMachine;
        ShowPage();
    }

    public void OnBtnMoneyTypeSelected(int moneyType)
    {
        this.moneyType = moneyType;
    }

    public void OnBtnAcceptClicked()
    {
        if (callback != null) callback(slotIndex, moneyType);
        HidePage();
    }
}
