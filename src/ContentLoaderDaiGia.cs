/*
 * Fills a money leaderboard. OnLoadData sends a top request for the current user's id, and the
 * TopApi handler passes the results to OnResponse. initApi's null check creates the API and
 * subscribes its handler only once.
 */
using Assets.Scripts.XocDia.Controllers.Api.Top;
using Assets.Scripts.XocDia.Controllers.PushApi;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

 public class ContentLoaderDaiGia : ContentLoaderBaseView<TopPlayerResponse, TopMoneyItemView>
{
	private TopApi topApi;

	protected override void AwakeView()
	{
		base.AwakeView();
		initApi();
	}

	private void initApi()
	{
		if (topApi == null)
		{
			topApi = new TopApi();
			topApi.attachViewBase(this);
			topApi.handler += OnTopResult;
		}
	}

	private void OnTopResult(List<TopPlayerResponse> response)
	{
		LogManager.LogError("OnTopResult "+ response);
		OnResponse(response);
	}


	public override void OnLoadData()
	{
		initApi();
		topApi.sendRequest(ClientConfigs.User.userId);
	}
}
