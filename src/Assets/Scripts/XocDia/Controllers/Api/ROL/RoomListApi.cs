/*
 * Fetches a collection of Room items from the "rol" command 0 for the lobby id in input[0].
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Network.ROL;
using Assets.Scripts.XocDia.Network.LBL;
using Assets.Scripts.XocDia.Network.ROM;
using Assets.Scripts.XocDia.Controllers.Entity;

namespace Assets.Scripts.XocDia.Controllers.Api.ROL
{
    /// <summary>
    /// Api lay danh sach phong
    /// </summary>
    public class RoomListApi : CollectionApiBase<ROL0_Request, Room>
    {
        public RoomListApi() : base("rol", 0){}

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(ROL0_Request request, object[] input)
        {
            // input[0] must be a string or null. A lobby id held as a number throws
            // InvalidCastException.
            request.lobbyId = (string) input [0];
        }
    }
}
