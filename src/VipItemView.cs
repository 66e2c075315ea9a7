/*
 * Shows one VIP entry's title, message, formatted money amount and active marker. Clicking it
 * opens the cash-in page through CashInViewManager, passing the page the entry was built with.
 */
using Assets.Scripts.XocDia.Network.TML;
using UnityEngine;
using UnityEngine.UI;

public class VipItemView : MonoBehaviour
{
    public Text txtMailTitle;
    public Text txtMailContent;
    public Text txtMoney;
    public GameObject objActive;

    /// <summary>
    /// The page passed to the cash-in manager on click; InitData sets it.
    /// </summary>
    UIPage mainPage;

    public void OnMailClicked()
    {
        CashInViewManager.Instance.ShowPageCashIn(mainPage);
    }

    private void UpdateMailReadStatus(int status)
    {

    }

    internal void InitData(UIPage mainPage, Mail data)
    {
        this.mainPage = mainPage;
        txtMailTitle.text = data.title;
        txtMailContent.text = data.message;
        txtMoney.text = StringClass.FormatMoney(data.money);
        objActive.SetActive(data.isActive);
    }
}
