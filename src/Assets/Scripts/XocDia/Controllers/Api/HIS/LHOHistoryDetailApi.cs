/*
 * Fetches one round's detail as HIS sub-type 4. The input array holds user id, game id, round id
 * and money type. Only the money type is parsed from text, so the round id must already be a
 * string. The reply is a single LHOHistory with timestamps, result rows and two TXMBetSlot lists
 * named tai and xiu.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.HIS;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Controllers.Api.HIS
{
    public class LHOHistoryDetailApi : ApiBaseController<HIS2_Request, LHOHistory>
    {
        public LHOHistoryDetailApi() : base(ApiConfig.HIS, 4)
        {
        }

        internal override void addParameterForRequest(HIS2_Request requestBase, object[] input)
        {
            string userID = (string)input[0];
            string gameID = (string)input[1];
            string roundId = (string)input[2];
            int moneyType = int.Parse(input[3].ToString());
            requestBase.userId = userID;
            requestBase.gameId = gameID;
            requestBase.roundId = roundId;
            requestBase.moneyType = moneyType;
        }

        internal override void OnDestroy()
        {
        }
    }
    public class LHOHistory
    {
        public int created { get; set; }

        public int date { get; set; }

        public List<string[]> results { get; set; }

        public List<TXMBetSlot> tai { get; set; }

        public List<TXMBetSlot> xiu { get; set; }
    }
}
