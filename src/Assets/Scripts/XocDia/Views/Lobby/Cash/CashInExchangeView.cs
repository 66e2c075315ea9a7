/*
 * Lists exchange denominations and sends an exchange request for the one the user confirms.
 * OnLoadData requests the list for the current user; the response clears existing rows through
 * RemoveAll, then builds new ones through OnResponse, and OnBindChildView wires each row's click
 * to OnBtnClick. A click opens an OK/Cancel popup whose OK sends the chosen entry's id, and the
 * server's message comes back as a toast.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.Api;
using Assets.Scripts.XocDia.Controllers.Api.TRA;
using Assets.Scripts.XocDia.Controllers.Api.TRA.Response;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Views.Lobby.Cash
{
	public class CashInExchangeView : global::XocDia.Views.Lobby.Cash.BaseCashInContentView<MenhGia, CashInExchangeItemView>
	{
		private CashInExchangeCollectionApi _collectionApi;
		private CashInExchangeApi exchangeApi;

		/// <summary>
		/// Creates the list API once and attaches it to this view; later loads reuse the same
		/// instance and handler.
		/// </summary>
		private void initApi()
		{
			if(_collectionApi == null)
			{
				_collectionApi = new CashInExchangeCollectionApi();
				_collectionApi.attachViewBase(this);
				_collectionApi.handler = OnCashInExchangeCollectionResponse;
			}
		}

		private void initApi1()
		{
			if (exchangeApi == null)
			{
				exchangeApi = new CashInExchangeApi();
				exchangeApi.attachViewBase(this);
				exchangeApi.handler = OnCashInExchangeResponse;
			}
		}

		void OnCashInExchangeResponse(CashInExchangeResponse response)
		{
			DialogManager.ShowToast(response.message, ClientConfigs.TOAST_TOP);
		}

		void OnCashInExchangeCollectionResponse(List<MenhGia> response)
		{
			// OnResponse runs inside the RemoveAll callback, so new rows are built only after the
			// old ones are gone.
			RemoveAll(delegate
			{
				OnResponse(response);
			});
		}

		public override void OnLoadData()
		{
			initApi();
			_collectionApi.sendRequest(ClientConfigs.User.userId);
		}

		protected override void OnBindChildView(Transform child, int i, MenhGia script1, CashInExchangeItemView script)
		{
			script.action = OnBtnClick;
		}

		private void OnBtnClick(MenhGia arg0)
		{
			// The exchange API is created lazily on the first row click.
			initApi1();
			DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK_CANCEL, "Thông báo", GameMessage.CashoutConfirm,
			delegate
			{
				// Runs only when OK is pressed; Cancel does nothing.
				exchangeApi.sendRequest(ClientConfigs.User.userId, arg0.id);
			},
			delegate
			{
			},
			null, null);
		}
	}
}
