/*
 * Lists bet tiles for one lobby and money type, built from a list of bet amounts returned by the
 * server. SetType records the lobby and type, clears the shown tiles, then reloads. OnLoadData
 * then either sends a request keyed by type or, when only the type changed, reuses the cached
 * moneys or moneyKs list. Each response is turned into RoomByBet items tagged with the current
 * type and passed to the base loader.
 */
using Assets.Scripts.XocDia.Controllers.Api.ROL;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.PushApi;
using System.Collections.Generic;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Views.Lobby
{
    public class RoomByBetGroup : ContentLoaderBaseView<RoomByBet, RoomByBetView>
    {
        public string lobbyId;
        /// <summary>
        /// -1 means no type has been chosen yet; OnLoadData does nothing until SetType sets a real
        /// one.
        /// </summary>
        public int type = -1;
        private RoomByBetListApi api;
        private List<RoomByBet> moneys;
        private List<RoomByBet> moneyKs;
        private bool changeType;
        /// <summary>
        /// Starts true so the first load goes to the server rather than to the cached lists.
        /// </summary>
        private bool changeLobby = true;

        protected override void AwakeView()
        {
            api = new RoomByBetListApi();
            api.attachViewBase(this);

            api.handler += OnApiResponse;
            base.AwakeView();
        }

        public override void OnResponse(List<RoomByBet> data)
        {
            base.OnResponse(data);
        }

        private void OnApiResponse(List<long> response)
        {
            // The reply is a flat list of bet amounts; build tags each one with the current type.
            OnResponse(build(response.ToArray()));
        }

        public override void OnLoadData()
        {
            LogManager.LogError("type " + type + " lobbyId " + lobbyId);
            if (type == -1)
            {
                return;
            }
            if (string.IsNullOrEmpty(lobbyId))
            {
                return;
            }
            LogManager.LogError("changeLobby " + changeLobby + " type " + type + " lobbyId " + lobbyId);
            if (changeLobby)
            {
                // The bet list is asked by money type.
                api.sendRequest(type);
            }
            else if (changeType)
            {
                // Type 0 picks moneys and any other type picks moneyKs; these lists are filled by
                // GetData.
                if (type == 0)
                {
                    data = moneys;
                }
                else
                {
                    data = moneyKs;
                }

                OnResponse(data);
            }
        }

        public void SetType(int type, string lobbyId)
        {
            LogManager.LogError("SetType type " + type + " lobbyId " + lobbyId);

            // A new lobby forces a server request, while the same lobby with a new type only sets
            // changeType. Both cases clear the current tiles and reload from RemoveAll's
            // completion callback.
            if (this.lobbyId != lobbyId)
            {
                changeLobby = true;

                this.lobbyId = lobbyId;
                this.type = type;
                RemoveAll(() =>
                {
                    LoadData();
                });
            }
            else
            {
                // Same lobby and same type: nothing happens.
                if (this.type != type)
                {
                    changeType = true;
                    this.lobbyId = lobbyId;
                    this.type = type;
                    RemoveAll(() =>
                    {
                        LoadData();
                    });
                }
            }
        }

        private List<RoomByBet> GetData(RoomByBetList response)
        {
            List<RoomByBet> s = new List<RoomByBet>();

            // Both currency lists are cached so a later type switch can skip the server.
            moneys = build(response.money);
            moneyKs = build(response.money_k);

            return type == 0 ? moneys : moneyKs;
        }

        private List<RoomByBet> build(long[] bets)
        {
            List<RoomByBet> moneys = new List<RoomByBet>();
            int size = bets.Length;
            for (int i = 0; i < size; i++)
            {
                // Each item takes the group's current type, so type must be set before build runs.
                moneys.Add(new RoomByBet(bets[i], type));
            }

            return moneys;
        }
    }
}
