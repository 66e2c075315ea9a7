/*
 * Sends the "lgi" command 1 with the user id from input[0] and expects an OkResponse. It has no
 * custom response or error handling.
 */
using Assets.Scripts.XocDia.Network.LGI;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Network;

namespace Assets.Scripts.XocDia.Controllers.Api.LGI
{
    /// <summary>
    /// Api dang xuat game
    /// </summary>
    public class LogOutApi : ApiBaseController<LGI1_Request, OkResponse>
    {
        public LogOutApi() : base("lgi", 1)
        {
            
        }


        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(LGI1_Request requestBase, object[] input)
        {
            // This is a cast, not a conversion, so input[0] must be a string or null.
            requestBase.userId = (string)input[0];
        }
    }
}
