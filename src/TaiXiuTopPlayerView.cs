/*
 * Shows the top-player list for the game id TXM. Each time it is enabled it shows the loading
 * object, returns all pooled rows and requests the list; the handler hides the loading object and
 * spawns one row per entry.
 */
using System.Collections.Generic;
using Facebook.Unity;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using XocDia.Models.TaiXiu.Classes;
using Assets.Scripts.XocDia.Controllers.Api.Top;
using Assets.Scripts.XocDia.Controllers.PushApi;

public class TaiXiuTopPlayerView : ViewBase
{
	public Transform Content;

	public GameObject LoadingObject;

	TopTXApi topApi;
	private void Awake()
	{
		topApi = new TopTXApi();
		topApi.attachViewBase(this);
		topApi.handler = TopResponse;
	}

	private void TopResponse(List<TopTXResponse> response)
	{
		LoadingObject.SetActive(false);
		if (response != null)
		{
			for (int i = 0; i < response.Count; i++)
			{
				if (PoolManager.Pools["TXMTopPlayer"] != null)    //Kiểm tra trog DataPool có lưu TXPlayer ko
				{
					Transform itemObj = PoolManager.Pools["TXMTopPlayer"].Spawn("TXMTopPlayerItem", Content);   //Tạo ra
					// Moving each row to the end keeps the rows in response order.
					itemObj.transform.SetAsLastSibling();
					var item = itemObj.GetComponent<TaiXiuTopPlayerItemView>();
					item.SetUpData(response[i], i);
				}
			}
		}
	}

	private void OnEnable()
	{
		LoadingObject.SetActive(true);
		if (PoolManager.Pools["TXMTopPlayer"] != null)
		{
			PoolManager.Pools["TXMTopPlayer"].DespawnAll();
		}
		topApi.sendRequest(ClientConfigs.User.userId, "TXM");
	}
}
