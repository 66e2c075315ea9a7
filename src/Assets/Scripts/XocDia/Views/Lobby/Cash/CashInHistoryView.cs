/*
 * Loads the current user's cash-in history into a list. OnLoadData creates the API once and sends
 * the user id, and each response removes the old rows before OnResponse builds the new ones.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.Api;
using Assets.Scripts.XocDia.Controllers.Api.TRA;
using TMPro;
using Assets.Scripts.XocDia.Controllers.Api.TRA.Response;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Views.Lobby.Cash
{
	public class CashInHistoryView : global::XocDia.Views.Lobby.Cash.BaseCashInContentView<CashInHistory, CashInHistoryItemView>
	{
		private CashInHistoryApi api;

		private void initApi()
		{
			if (api == null)
			{
				api = new CashInHistoryApi();
				api.attachViewBase(this);
				api.handler = OnHistoryResponse;
			}
		}

		void OnHistoryResponse(List<CashInHistory> response)
		{
			RemoveAll(delegate
			{
				OnResponse(response);
			});
		}

		public override void OnLoadData()
		{
			initApi();
			api.sendRequest(ClientConfigs.User.userId);
		}
	}
}
