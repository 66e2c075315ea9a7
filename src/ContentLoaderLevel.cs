/*
 * Fills a level leaderboard from the same TopApi request. On each result it removes all existing
 * items and binds the new list only once that removal completes. initApi creates and subscribes
 * the API only once.
 */
using Assets.Scripts.XocDia.Controllers.Api.Top;
using Assets.Scripts.XocDia.Controllers.PushApi;
using System.Collections.Generic;
using UnityEngine.Events;

public class ContentLoaderLevel : ContentLoaderBaseView<TopPlayerResponse, TopLevelItemView>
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
		RemoveAll(delegate
		{
			OnResponse(response);
		});
	}

	public override void OnLoadData()
	{
		LogManager.LogError(string.Empty);
		initApi();
		topApi.sendRequest(ClientConfigs.User.userId);
	}
}
