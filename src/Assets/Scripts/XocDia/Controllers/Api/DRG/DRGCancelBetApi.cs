/*
 * Cancels bets as DRG sub-type 2, reusing the enter request and response types. Only the room id,
 * parsed from input[0]'s text, is sent.
 */
using Assets.Scripts.XocDia.Network.DRG;

namespace Assets.Scripts.XocDia.Controllers.Api.DRG
{
    public class DRGCancelBetApi: ApiBaseController<DRG0_Request, DRG0_Response>
    {
        public DRGCancelBetApi() : base(ApiConfig.DRG, 2)
        {
        }

        internal override void addParameterForRequest(DRG0_Request requestBase, object[] input)
        {
            requestBase.roomId = int.Parse(input[0].ToString());
        }

        internal override void OnDestroy()
        {
        }
    }
}
