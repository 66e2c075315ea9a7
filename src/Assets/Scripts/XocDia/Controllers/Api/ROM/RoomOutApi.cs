/*
 * Leaves a room with the "rom" command 1 and expects an OkResponse. After the base handling, each
 * reply is recorded with FabricLog.TrackRoomQuit.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.Core;
using Assets.Scripts.XocDia.Network.ROM;
using Assets.Scripts.XocDia.Network;

namespace Assets.Scripts.XocDia.Controllers.Api.ROM
{
    /// <summary>
    /// Api thoat phong
    /// </summary>
    public class RoomOutApi : ApiBaseController<ROM1_Request, OkResponse>
    {
        public RoomOutApi() : base("rom", 1)
        {
        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(ROM1_Request request, object[] input)
        {
            // input[0] must be a boxed int.
            request.roomId = (int)input[0];
        }

        public override void HandleResponseMessage (OkResponse responseMessage) {
			base.HandleResponseMessage (responseMessage);

			FabricLog.TrackRoomQuit ("XDG");
		}
    }
}
