/*
 * Asks HIS sub-type 6 for HIS6_Response rows. Unlike the other history requests here, it sends
 * only user id and game id, so any third input element is ignored.
 */
using Assets.Scripts.XocDia.Network.HIS;

namespace Assets.Scripts.XocDia.Controllers.Api.HIS
{
    public class SPNHistoryApi : CollectionApiBase<HIS6_Request, HIS6_Response>
    {
        public SPNHistoryApi() : base(ApiConfig.HIS, 6)
        {
        }

        internal override void addParameterForRequest(HIS6_Request requestBase, object[] input)
        {
            string userID = (string)input[0];
            string gameID = (string)input[1];
            requestBase.userId = userID;
            requestBase.gameId = gameID;
        }

        internal override void OnDestroy()
        {
        }
    }
}
