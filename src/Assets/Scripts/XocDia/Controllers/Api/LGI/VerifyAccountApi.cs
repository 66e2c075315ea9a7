/*
 * Sends the "lgi" command 8 with a secret password and expects an OkResponse, with no custom
 * handling.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Network.LGI;
using Assets.Scripts.XocDia.Network;

namespace Assets.Scripts.XocDia.Controllers.Api.LGI
{
    /// <summary>
    /// Api xac thuc tai khoan
    /// </summary>
    public class VerifyAccountApi : ApiBaseController<LGI8_Request, OkResponse>
    {
        public VerifyAccountApi() : base("lgi", 8)
        {
            
        }

        internal override void addParameterForRequest(LGI8_Request request, object[] input)
        {
            // ToString accepts a value of any type, such as a number. A null input[0] throws
            // NullReferenceException.
            request.secretPassword = input[0].ToString();
        }

        internal override void OnDestroy()
        {
        }
    }
}
