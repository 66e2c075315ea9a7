/*
 * Asks HIS sub-type 1 for a collection of HIS0_Response rows. It shares HistoryApi's request type
 * and its input order of user id, game id and money type, and differs only in the sub-type sent.
 */
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.HIS;

namespace Assets.Scripts.XocDia.Controllers.Api.HIS
{
    public class MasterHistoryApi : CollectionApiBase<HIS0_Request, HIS0_Response>
    {
        public MasterHistoryApi() : base(ApiConfig.HIS, 1)
        {
        }

        internal override void addParameterForRequest(HIS0_Request requestBase, object[] input)
        {
            //HIS request
            string userID = (string)input[0];
            string gameID = (string)input[1];
            int moneyType = int.Parse(input[2].ToString());
            requestBase.userId = userID;
            requestBase.gameId = gameID;
            requestBase.moneyType = moneyType;
        }

        internal override void OnDestroy()
        {
        }
    }
}
