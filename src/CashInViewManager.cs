/*
 * Routes the shop and payout buttons to the right page. A static Instance, set in Awake, lets
 * other code call it. The cash-in entry picks a page or an external shop URL from the user's
 * active config. Bank transfer falls back to the bank-details form when the user's bank data is
 * incomplete.
 */
using UnityEngine;

public class CashInViewManager : MonoBehaviour
{
	public static CashInViewManager Instance;

	public UIPage PageCashIn;

	public UIPage PageCashInCard;

	public UIPage PageBuySilver;

	public UIPage PageCashInIAP;

	public UIPage PageCashInSMS;

	public UIPage PageTransferGold;

	public UIPage PageCashOut;

	public UIPage PageBankTransfer;

	public UIPage PageDL;

	void Awake()
	{
		Instance = this;
	}

	internal void ShowPageCashIn()
	{
		// A missing active config, or none_iap false, shows the main cash-in page; with none_iap
		// set, cashin_card chooses the card page, and otherwise the browser opens shop_link.
		if (ClientConfigs.User.activeConfig == null || !ClientConfigs.User.activeConfig.none_iap)
		{
			PageCashIn.ShowPage();
		}
        else if (ClientConfigs.User.activeConfig.cashin_card)
        {
            PageCashInCard.ShowPage();
        }
        else
        {
            // The placeholder {0} is replaced by the user id and {1} by the session id before the
            // URL is opened.
            string urlService = ServerConfigs.ActiveConfig.shop_link.Replace("{0}", ClientConfigs.User.userId).Replace("{1}", ClientConfigs.User.sessionId);

            Application.OpenURL(urlService);
        }
	}

    internal void ShowPageCashInCard()
    {
        PageCashInCard.ShowPage();
    }

    internal void ShowPageCashInIAP()
    {
        PageCashInIAP.ShowPage();
    }

    internal void ShowPageCashIn(UIPage mainPage)
	{
		mainPage.ShowOtherPage(PageCashIn);
	}

	internal void ShowPageBuySilver()
	{
		PageBuySilver.ShowPage();
	}

    internal void ShowPageDL()
    {
        PageDL.ShowPage();
    }

	/// <summary>
	/// The cash-out page's "Chuyển Ring" button: the page to transfer Ring to another user.
	/// </summary>
	public void OnBtnTransferGoldClicked()
	{
		PageCashOut.ShowOtherPage(PageTransferGold);
	}

	public void OnBtnBankTransferClicked()
	{
		// Transfer needs account number, holder name and branch all non-empty; if any is missing
		// the user is sent to the bank-info form, or nothing happens when no LobbyMainView exists.
		if (!string.IsNullOrEmpty(ClientConfigs.User.bankAccount) && !string.IsNullOrEmpty(ClientConfigs.User.bankAccountName) && !string.IsNullOrEmpty(ClientConfigs.User.bankBranchName))
		{
			PageCashOut.ShowOtherPage(PageBankTransfer);
		}
		else
		{
			if (LobbyMainView.Instance != null)
			{
				PageCashOut.ShowOtherPage(LobbyMainView.Instance.changeBankInfoView);
			}
		}
	}
}
