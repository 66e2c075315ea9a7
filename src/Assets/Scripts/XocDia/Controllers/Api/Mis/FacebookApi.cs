/*
 * Sends the "mis" command 4 with an integer type value and expects an OkResponse.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Network.MIS;
using Assets.Scripts.XocDia.Network;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.Mis
{
    public class FacebookApi : ApiBaseController<MIS4_Request,OkResponse>
    {
        public FacebookApi() : base("mis", 4)
        {

        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(MIS4_Request request, object[] input)
        {
            // Because the text is parsed, input[0] may be an int or a numeric string such as "2".
            // Non-numeric text throws FormatException.
            request.type = int.Parse(input[0].ToString());
        }
    }
}
