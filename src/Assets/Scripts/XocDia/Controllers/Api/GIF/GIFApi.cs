/*
 * Redeems a gift code as GIF sub-type 0, sending input[0] as text. The error handler passes the
 * ErrorMessage to handlerError when one is set and otherwise does nothing; it never calls the base
 * handler.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.GIF;
using Newtonsoft.Json;

namespace Assets.Scripts.XocDia.Controllers.Api.GIF
{
    public class GIFApi : ApiBaseController<GIF0_Request, GIF0_Response>
    {
        public GIFApi() : base(ApiConfig.GIF, 0)
        {
        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(GIF0_Request request, object[] input)
        {
            request.giftCode = input[0].ToString();
        }

        public override void HandleErrorMessage(ErrorMessage errorMessage)
        {
            if (handlerError != null)
            {
                handlerError(errorMessage);
            }
        }
    }
}
