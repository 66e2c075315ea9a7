/*
 * Sends an invitation with the "rom" command 3. It copies the room, the min and max bet, the money
 * type, the game and the seat from a caller-built ROM3_Request.
 */
using Assets.Scripts.XocDia.Network.ROM;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Api.ROM
{
    public class InviteUserApi : ApiBaseController<ROM3_Request, OkResponse>

    {
        public InviteUserApi() : base("rom", 3)
        {
        }

        internal override void addParameterForRequest(ROM3_Request request, object[] input)
        {
            // input[0] must be a ROM3_Request. A null value throws NullReferenceException on the
            // first copy.
            ROM3_Request param = (ROM3_Request)input[0];
            request.roomId = param.roomId;
            request.minBet = param.minBet;
            request.maxBet = param.maxBet;
            request.moneyType = param.moneyType;
            request.gameId = param.gameId;
            request.seatId = param.seatId;
        }

        internal override void OnDestroy()
        {
        }

    }
}
