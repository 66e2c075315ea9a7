/*
 * Room type picker. OnEnable refreshes both balance labels from ClientConfigs.User each time the
 * page becomes active. OnMoneySelected records the chosen type, and accept hands it to the
 * callback given to ShowSelectRoom.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SelectRoomView : MonoBehaviour
{
    public UIPage page;
    public Text txtMoney;
    public Text txtMoneyK;

    private UnityAction<int> selectedCallback;
    private int moneyType;

    private void OnEnable()
    {
        txtMoney.text = StringClass.FormatFormMoney(ClientConfigs.User.money);
        txtMoneyK.text = StringClass.FormatFormMoney(ClientConfigs.User.money_k);
    }

    public void ShowSelectRoom(UnityAction<int> callback)
    {
        selectedCallback = callback;
        page.ShowPage();
    }

    public void OnMoneySelected(int moneyType)
    {
        this.moneyType = moneyType;
    }

    public void OnBtnAcceptClicked()
    {
        if (selectedCallback != null)
        {
            selectedCallback(moneyType);
        }
    }
}
