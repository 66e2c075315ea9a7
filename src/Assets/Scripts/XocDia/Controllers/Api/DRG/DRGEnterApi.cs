/*
 * Enters a room as DRG sub-type 0, parsing the room id from input[0]'s text. Each parameter build
 * also writes an error-level log line through Debug.LogError.
 */
using Assets.Scripts.XocDia.Network.DRG;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.DRG
{
    public class DRGEnterApi: ApiBaseController<DRG0_Request, DRG0_Response>
    {
        public DRGEnterApi() : base(ApiConfig.DRG, 0)
        {
        }

        internal override void addParameterForRequest(DRG0_Request requestBase, object[] input)
        {
            Debug.LogError("Add parameter Enter API");
            requestBase.roomId = int.Parse(input[0].ToString());
        }

        internal override void OnDestroy()
        {
        }
    }
}
