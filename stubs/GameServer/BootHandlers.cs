// Game server stand-in (the real game server is not available here): connection handlers (key exchange, ping, session restore).
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.Api.Ping;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.CRT;

namespace GameServer
{
    /// <summary>
    /// CRT 0 (session key), PNG 0 (keep-alive) and lgi 7 (restore a saved session).
    /// </summary>
    public class BootHandlers : IHandlers
    {
        public void Register(HandlerTable table)
        {
            table.Add<CRT0_Request>("CRT", 0, KeyExchange);
            table.Add<EmptyEntity>("PNG", 0, (context, request) => new EmptyEntity());
            table.Add<SessionRequest>("lgi", 7, Reconnect);
        }

        /// <summary>
        /// The client's session key encrypts everything after this reply.
        /// </summary>
        private object KeyExchange(RequestContext context, CRT0_Request request)
        {
            if (string.IsNullOrEmpty(request.clientkey))
            {
                throw new GameError(1, "Thiếu khóa phiên");
            }

            context.Session.Key = context.Host.DecryptClientKey(request.clientkey);
            ServerSettings settings = context.Host.Settings;
            CRT0_Response response = new CRT0_Response();
            response.hotline = settings.Hotline;
            response.facebookLink = settings.FacebookLink;
            response.stopGameIds = new List<string>();
            response.smsMk = context.State.SmsMk;
            response.sms_config = State.CashSmsConfig();
            return response;
        }


        /// <summary>
        /// An unknown session id gives user null (and no session), so the client shows login.
        /// </summary>
        private object Reconnect(RequestContext context, SessionRequest request)
        {
            SessionReconnectEntity response = new SessionReconnectEntity();
            User user;
            if (request.sessionId != null && context.State.Sessions.TryGetValue(request.sessionId, out user))
            {
                context.Session.SessionId = request.sessionId;
                response.sessionId = request.sessionId;
                user.chd = context.State.CanSpinZodiac(user) ? 1 : 0;
                response.user = user;
                response.gameId = user.gameId;
                response.roomId = user.roomId;
                SlotRoom slotRoom;
                if (context.State.SlotRooms.TryGetValue(user.roomId, out slotRoom) && slotRoom.User == user)
                {
                    response.subGameId = slotRoom.SubGameId;
                }
            }
            else
            {
                response.sessionId = string.Empty;
            }

            return response;
        }
    }
}
