/*
 * Requests CHD sub-type 0 with an empty request and no input, and returns a single CHD0_Response;
 * its cleanup hook does nothing.
 */
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.CHD;

namespace Assets.Scripts.XocDia.Controllers.Api.CHD
{
    public class ZodiacApi : ApiBaseController<EmptyRequest, CHD0_Response>
    {
        public ZodiacApi() : base(ApiConfig.CHD, 0)
        {
        }
        internal override void addParameterForRequest(EmptyRequest request, object[] input)
        {
        }

        internal override void OnDestroy()
        {
        }
    }
}
