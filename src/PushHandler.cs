/*
 * Receives jackpot pot updates from two APIs and routes both to OnHuUpdate. Each entry is stored
 * in ClientConfigs.PotData under a lower-cased key and then broadcast. Entries whose gameId is slo
 * or sl3 go into per-machine dictionaries keyed by subGameId; all others are wrapped in HuInfo and
 * keyed by gameId.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Views.Lobby;
using Assets.Scripts.XocDia.Network.HUX;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.Api.HUX;

public class PushHandler : ViewBase
{
	public static PushHandler Instance;

	private HuAllApi huApi;
	private HuAllPushApi huAllPushApi;

	private void Awake()
	{
		Instance = this;
		this.huApi = new HuAllApi();
		this.huApi.attachViewBase(this);
		// huApi's handler is added with += while the push API's is assigned with =; both lead to
		// OnHuUpdate.
		this.huApi.handler += new ResponseDelegate.OnResponse<List<SLOPot_Response>>(this.OnHuUpdate);
		this.huAllPushApi = new HuAllPushApi();
		this.huAllPushApi.attachViewBase(this);
		this.huAllPushApi.handler = new ResponseDelegate.OnResponse<List<SLOPot_Response>>(this.OnHuUpdate);
	}

	public void OnHuUpdate(List<SLOPot_Response> response)
	{
		// Created on the first update so the pot dictionaries exist before any write.
		if (ClientConfigs.PotData == null)
		{
			ClientConfigs.PotData = new PotData();
		}
		for (int i = 0; i < response.Count; i++)
		{
			// Ids compare after ToLower, so "SLO" and "slo" both match here.
			if (response[i].gameId.ToLower() == "slo")
			{
				SLOPot_Response sLOPot_Response = response[i];
				// An existing key is overwritten, so a repeated id replaces the older pot instead
				// of making Add throw.
				if (ClientConfigs.PotData.SlotMachinePots.ContainsKey(sLOPot_Response.subGameId.ToLower()))
				{
					ClientConfigs.PotData.SlotMachinePots[sLOPot_Response.subGameId.ToLower()] = sLOPot_Response;
				}
				else
				{
					ClientConfigs.PotData.SlotMachinePots.Add(sLOPot_Response.subGameId.ToLower(), sLOPot_Response);
				}
				BroadcastManager<SLOPot_Response>.BroadcastMessage(sLOPot_Response);
			}
			else if (response[i].gameId.ToLower() == "sl3")
			{
				SLOPot_Response sLOPot_Response2 = response[i];
				if (ClientConfigs.PotData.Slot33Pots.ContainsKey(sLOPot_Response2.subGameId.ToLower()))
				{
					ClientConfigs.PotData.Slot33Pots[sLOPot_Response2.subGameId.ToLower()] = sLOPot_Response2;
				}
				else
				{
					ClientConfigs.PotData.Slot33Pots.Add(sLOPot_Response2.subGameId.ToLower(), sLOPot_Response2);
				}
				BroadcastManager<SLOPot_Response>.BroadcastMessage(sLOPot_Response2);
			}
			else
			{
				HuInfo huInfo = new HuInfo(response[i]);
				if (ClientConfigs.PotData.GamePots.ContainsKey(huInfo.gameId.ToLower()))
				{
					ClientConfigs.PotData.GamePots[huInfo.gameId.ToLower()] = huInfo;
				}
				else
				{
					ClientConfigs.PotData.GamePots.Add(huInfo.gameId.ToLower(), huInfo);
				}
				BroadcastManager<HuInfo>.BroadcastMessage(huInfo);
			}
		}
	}
}
