/*
 * Sends CRT sub-type 0 carrying one client key taken from input[0], which must be a string or the
 * cast throws.
 */
using Assets.Scripts.XocDia.Network.CRT;

namespace Assets.Scripts.XocDia.Controllers.Api.CRT
{
    public class CRTApi : ApiBaseController<CRT0_Request, CRT0_Response>
    {
        public CRTApi() : base(ApiConfig.CRT, 0)
        {
        }
        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(CRT0_Request request, object[] input)
        {
            request.clientkey = (string)input[0];
        }
    }
}
