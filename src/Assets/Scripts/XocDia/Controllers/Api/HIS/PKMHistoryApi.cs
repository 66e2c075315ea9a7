/*
 * Asks HIS sub-type 3 for HIS3_Response rows. It fills a HIS3_Request from user id, game id and a
 * money type parsed from input[2]'s text, so 0 and "0" both work.
 */
using Assets.Scripts.XocDia.Network.HIS;

namespace Assets.Scripts.XocDia.Controllers.Api.HIS
{
    public class PKMHistoryApi : CollectionApiBase<HIS3_Request, HIS3_Response>
    {
        public PKMHistoryApi() : base(ApiConfig.HIS, 3)
        {
        }

        internal override void addParameterForRequest(HIS3_Request requestBase, object[] input)
        {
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
