/*
 * Fetches one round's detail as HIS sub-type 2 and returns a single HIS2_Response. It fills
 * HIS2_Request in the same order as LHOHistoryDetailApi (user id, game id, round id, money type),
 * so the two differ only in sub-type and reply type. input[3] is parsed from text, while the other
 * three must be strings.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.HIS;
using Newtonsoft.Json;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Controllers.Api.HIS
{
    public class TXMHistoryDetailApi : ApiBaseController<HIS2_Request, HIS2_Response>
    {
        public TXMHistoryDetailApi() : base(ApiConfig.HIS, 2)
        {
        }

        internal override void addParameterForRequest(HIS2_Request requestBase, object[] input)
        {
            //HIS request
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
}
