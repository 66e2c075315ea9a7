/*
 * Fetches a collection of long values from the "rol" command 1 for the money type in input[0].
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Network.ROL;
using Assets.Scripts.XocDia.Network.LBL;
using Assets.Scripts.XocDia.Network.ROM;
using Assets.Scripts.XocDia.Controllers.Entity;

namespace Assets.Scripts.XocDia.Controllers.Api.ROL
{
    /// <summary>
    /// Api lay danh sach muc cuoc
    /// </summary>
    public class RoomByBetListApi : CollectionApiBase<ROL1_Request, long>
    {
        public RoomByBetListApi() : base("rol", 1) { }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(ROL1_Request request, object[] input)
        {
			// A boxed int is required. Passing a long or a string throws InvalidCastException.
			request.moneyType = (int) input [0];
        }
    }
}
