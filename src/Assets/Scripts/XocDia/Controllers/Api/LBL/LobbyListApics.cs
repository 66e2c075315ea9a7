/*
 * Requests the "lbl" command 0 lobby list for a game id given as the first input and receives an
 * LBL0_Response.
 */
using System;
using Assets.Scripts.XocDia.Network.LBL;
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Api.LBL
{
    /// <summary>
    /// Api GetLobbyList
    /// </summary>
    public class LobbyListApics : ApiBaseController<LBL0_Request, LBL0_Response>
    {
        public LobbyListApics() : base("lbl", 0)
        {
        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(LBL0_Request request, object[] input)
        {
            // input[0] must be a string or null. A null value goes through as a null gameId.
            request.gameId = (String)input[0];
            
        }
    }
}
