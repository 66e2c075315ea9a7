/*
 * Fetches a DLI0_Response collection for DLI sub-type 0. The location is parsed from
 * input[0].ToString(), so 3 and "3" both give 3.
 */
using Assets.Scripts.XocDia.Network.DLI;

namespace Assets.Scripts.XocDia.Controllers.Api.DLI
{
    public class GetDLApi: CollectionApiBase<DLI0_Request, DLI0_Response>
    {
        public GetDLApi() : base(ApiConfig.DLI, 0)
        {
        }

        internal override void addParameterForRequest(DLI0_Request request, object[] input)
        {
            request.location = int.Parse(input[0].ToString());
        }

        internal override void OnDestroy()
        {
        }
    }
}
