/*
 * Sends a chat line as CHA sub-type 0 and expects an OkResponse. The input array must hold a boxed
 * int room id, then a user id string, then the message text.
 */
using Assets.Scripts.XocDia.Network.CHA;
using Assets.Scripts.XocDia.Network;

namespace Assets.Scripts.XocDia.Controllers.Api.CHA
{
    public class ChatApi : ApiBaseController<CHA0_Request, OkResponse>
    {
        public ChatApi() : base(ApiConfig.CHA, 0)
        {
        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(CHA0_Request request, object[] input)
        {
            request.roomId = (int)input[0];
            request.userId = (string)input[1];
            request.message = (string)input[2];
        }
    }
}
