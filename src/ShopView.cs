/*
 * Shop entry page that shows the user's discount badge and toggles btnDL from config flags. Its
 * buttons route to the cash-in, cash-out or PageDL pages through CashInViewManager, or to an
 * external shop link.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api.TRA;
using Assets.Scripts.XocDia.Views.Lobby.Cash;

public class ShopView : MonoBehaviour
{
	public UIPage shopPage;
	public GameObject objDiscount;
	public Text discountValue;
	public GameObject btnDL;

	void Awake()
	{
		shopPage = GetComponent<UIPage>();
	}

	void OnEnable()
	{
		if(ClientConfigs.User != null && ClientConfigs.User.discount > 0)
		{
			objDiscount.SetActive(true);
			// A discount of 10 shows as "+10%". Zero, or no user, hides the badge.
			discountValue.text = "+" + ClientConfigs.User.discount + "%";
		}
		else
		{
			objDiscount.SetActive(false);
		}
		if (ClientConfigs.User != null)
		{
			// btnDL is shown only when the user's config has none_iap and the server config
			// enables shop.
			if (ClientConfigs.User.activeConfig != null && ClientConfigs.User.activeConfig.none_iap)
			{
				if (!ServerConfigs.ActiveConfig.shop)
				{
					btnDL.SetActive(false);
				}
				else
				{
					btnDL.SetActive(true);
				}
			}
			else
			{
				btnDL.SetActive(false);
			}
		}
	}

	public void OnBtnNapClicked()
	{
		if (ClientConfigs.User != null)
		{
			if (ClientConfigs.User.activeConfig != null && ClientConfigs.User.activeConfig.none_iap)
			{
				if (ClientConfigs.User.activeConfig.cashin_card || ClientConfigs.User.activeConfig.iap)
				{
					shopPage.ShowOtherPage(CashInViewManager.Instance.PageCashIn);
					return;
				}
			}
			// Without an in-app route, {0} and {1} in shop_link are replaced by the user id and
			// session id, and the URL opens externally. Nothing happens when no user is loaded.
			var url = ServerConfigs.ActiveConfig.shop_link.Replace("{0}", ClientConfigs.User.userId).Replace("{1}", ClientConfigs.User.sessionId);
			Application.OpenURL(url);
		}
	}

	public void OnBtnTieuClicked()
	{
		shopPage.ShowOtherPage(CashInViewManager.Instance.PageCashOut);
	}

	public void OnBtnDLClicked()
	{
		shopPage.ShowOtherPage(CashInViewManager.Instance.PageDL);
	}

}
