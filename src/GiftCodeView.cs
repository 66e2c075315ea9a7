/*
 * Sends a gift code typed by the user through GIFApi and shows the result. A failure shows an
 * error dialog; a success shows a dialog followed by one receive-money popup per gift.
 */
using DG.Tweening;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.XocDia.Controllers.Api.GIF;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Network.GIF;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.XocDia.Network.SPN;

public class GiftCodeView : ViewBase
{
	public InputField tbGift;
	GIFApi giftApi;

	void Awake()
	{
		giftApi = new GIFApi();
		giftApi.attachViewBase(this);
		giftApi.handler = OnGiftResponse;
		giftApi.handlerError = OnGiftErrorResponse;
	}

	private void OnGiftResponse(GIF0_Response response)
	{
		// A response with no gifts shows nothing.
		if (response.gifts != null && response.gifts.Count > 0)
		{
			DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", "Nạp GiftCode thành công", () =>
			{
				StartCoroutine(ShowGift(response.gifts));
			});
		}
	}

	private IEnumerator ShowGift(List<Gift> gifts)
	{
		// The wait comes before each popup, so three gifts appear 1.5, 3.0 and 4.5 seconds after
		// the OK.
		float waitingTime = 1.5f;
		foreach (Gift item in gifts)
		{
			yield return new WaitForSeconds(waitingTime);
			DialogManager.ShowReceiveMoney(item.GetDescription());
		}
	}

	private void OnGiftErrorResponse(ErrorMessage response)
	{
		DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", response.message);
	}

	public void OnBtnSendClicked()
	{
		// The code is trimmed first, so a code of only spaces counts as empty.
		if (!string.IsNullOrEmpty(tbGift.text.Trim()))
		{
			giftApi.sendRequest(new object[] { tbGift.text.Trim() });
		}
		else
		{
			DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", "Gift code không được để trống");
		}
	}
}
