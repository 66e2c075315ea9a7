/*
 * Leaves a mini game room with the "rom" command 8, sending the room id from input[0], and
 * receives a User. The response override only calls the base handling.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.Core;
using Assets.Scripts.XocDia.Network.ROM;
using Assets.Scripts.XocDia.Controllers.Entity;

namespace Assets.Scripts.XocDia.Controllers.Api.ROM
{
    /// <summary>
    /// Api thoat phong mini game
    /// </summary>
    public class RoomMiniGameOutApi : ApiBaseController<ROM8_Request, User>
    {
        public RoomMiniGameOutApi() : base("rom", 8)
        {
        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(ROM8_Request request, object[] input)
        {
            // input[0] must be a boxed int.
            request.roomId = (int)input[0];
        }

        public override void HandleResponseMessage (User responseMessage)
        {
            base.HandleResponseMessage (responseMessage);

        }
    }
}
