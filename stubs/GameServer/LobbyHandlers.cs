// Game server stand-in (the real game server is not available here): lobby services (news, events, mail, jackpots, leaderboards, chat, zodiac, agents, gift codes, Facebook rewards, tol).
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Api.EVN;
using Assets.Scripts.XocDia.Controllers.Api.TML;
using Assets.Scripts.XocDia.Controllers.Api.TOL;
using Assets.Scripts.XocDia.Controllers.Api.Top;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.CHA;
using Assets.Scripts.XocDia.Network.DLI;
using Assets.Scripts.XocDia.Network.GIF;
using Assets.Scripts.XocDia.Network.HUX;
using Assets.Scripts.XocDia.Network.INF;
using Assets.Scripts.XocDia.Network.MIS;
using Assets.Scripts.XocDia.Network.NOT;
using Assets.Scripts.XocDia.Network.TML;

namespace GameServer
{
    /// <summary>
    /// not 0, evn 0, tml 0/1/2, hux 11, top 0/1, CHA 0, chd 0, dli 0, gif 0, mis 4, tol 0; pushes
    /// tml 3 (unread mails), inf 0 (new balances), CHA 0 (chat lines) and, on a timer, hux 11 (pots)
    /// and bot chat.
    /// </summary>
    public class LobbyHandlers : IHandlers
    {
        private DateTime lastPotPush = DateTime.UtcNow;
        private DateTime lastBotChat = DateTime.UtcNow;

        public void Register(HandlerTable table)
        {
            table.Add<NOT0_Request>("not", 0, News);
            table.Add<EmptyRequest>("evn", 0, Events);
            table.Add<TML0_Request>("tml", 0, Mails);
            table.Add<NhanMailRequest>("tml", 1, ReadMail);
            table.Add<NhanMailRequest>("tml", 2, ClaimMail);
            table.Add<EmptyRequest>("hux", 11, (context, request) => context.State.Pots());
            table.Add<TopRequest>("top", 0, (context, request) => context.State.TopPlayers(20));
            table.Add<TopRequest>("top", 1, (context, request) => context.State.TopHonors(request.gameId, 20));
            table.Add<CHA0_Request>("CHA", 0, Chat);
            table.Add<EmptyRequest>("chd", 0, Zodiac);
            table.Add<DLI0_Request>("dli", 0, Agents);
            table.Add<GIF0_Request>("gif", 0, GiftCode);
            table.Add<MIS4_Request>("mis", 4, Facebook);
            table.Add<TolRequest>("tol", 0, (context, request) =>
            {
                Accounts.UserOf(context);
                return new TolResponse();
            });
            table.Every(1000, "lobby ticker", Tick);
        }

        /// <summary>
        /// Connections of logged-in users, with their user.
        /// </summary>
        private static List<KeyValuePair<ClientSession, User>> LoggedIn(GameServerHost host)
        {
            List<KeyValuePair<ClientSession, User>> list = new List<KeyValuePair<ClientSession, User>>();
            foreach (ClientSession session in host.Clients())
            {
                User user = Accounts.UserOrNull(host.State, session);
                if (user != null)
                {
                    list.Add(new KeyValuePair<ClientSession, User>(session, user));
                }
            }

            return list;
        }

        private static void PushToUser(GameServerHost host, User user, string code, int type, object data)
        {
            foreach (KeyValuePair<ClientSession, User> pair in LoggedIn(host))
            {
                if (pair.Value.userId == user.userId)
                {
                    pair.Key.Push(code, type, data);
                }
            }
        }

        private object News(RequestContext context, NOT0_Request request)
        {
            return context.State.News.Select(line => new ServerMessage { message = line }).ToList();
        }

        private object Events(RequestContext context, EmptyRequest request)
        {
            string baseUrl = "http://" + context.Host.Address + ":" + context.Host.HttpPort + "/events/";
            return context.State.EventPages.Select(page => new EventEntity { imageUrl = baseUrl + page + ".png", contentUrl = baseUrl + page + ".html" }).ToList();
        }

        private object Mails(RequestContext context, TML0_Request request)
        {
            return context.State.MailList(Accounts.UserOf(context), request.type);
        }

        private object ReadMail(RequestContext context, NhanMailRequest request)
        {
            User user = Accounts.UserOf(context);
            Mail mail = context.State.FindMail(user, request.mailId);
            if (mail.status == 0)
            {
                mail.status = 1;
                PushToUser(context.Host, user, "tml", 3, new TML3_Push { total = context.State.UnreadMails(user) });
            }

            return new EmptyResponse();
        }

        private object ClaimMail(RequestContext context, NhanMailRequest request)
        {
            User user = Accounts.UserOf(context);
            string message = context.State.ClaimMail(user, request.mailId);
            Accounts.PushUserInfo(context, user);
            PushToUser(context.Host, user, "tml", 3, new TML3_Push { total = context.State.UnreadMails(user) });
            return new NhanMailResponse { message = message, mail = context.State.FindMail(user, request.mailId) };
        }

        /// <summary>
        /// The line goes to every other logged-in client in the room (the lobby and mini-game
        /// rooms hold everyone); the sender shows its own line already.
        /// </summary>
        private object Chat(RequestContext context, CHA0_Request request)
        {
            User user = Accounts.UserOf(context);
            string message = (request.message ?? string.Empty).Trim();
            if (message.Length == 0)
            {
                throw new GameError(1, "Nội dung chat không được để trống");
            }

            if (message.Length > 200)
            {
                message = message.Substring(0, 200);
            }

            CHA0_Push push = new CHA0_Push { userId = user.userId, userName = user.userName, displayName = user.displayName, message = message, roomId = request.roomId, type = 1 };
            foreach (KeyValuePair<ClientSession, User> pair in LoggedIn(context.Host))
            {
                bool inRoom = request.roomId == State.LobbyChatRoom || request.roomId == State.MiniGameChatRoom || pair.Value.roomId == request.roomId;
                if (pair.Key != context.Session && inRoom)
                {
                    pair.Key.Push("CHA", 0, push);
                }
            }

            return new OkResponse();
        }

        private object Zodiac(RequestContext context, EmptyRequest request)
        {
            User user = Accounts.UserOf(context);
            object response = context.State.SpinZodiac(user);
            Accounts.PushUserInfo(context, user);
            return response;
        }

        private object Agents(RequestContext context, DLI0_Request request)
        {
            List<DLI0_Response> agents;
            return context.State.Agents.TryGetValue(request.location, out agents) ? agents : new List<DLI0_Response>();
        }

        private object GiftCode(RequestContext context, GIF0_Request request)
        {
            User user = Accounts.UserOf(context);
            GIF0_Response response = context.State.RedeemGiftCode(user, request.giftCode);
            Accounts.PushUserInfo(context, user);
            return response;
        }

        private object Facebook(RequestContext context, MIS4_Request request)
        {
            User user = Accounts.UserOf(context);
            if (context.State.FacebookReward(user, request.type) > 0)
            {
                Accounts.PushUserInfo(context, user);
            }

            return new OkResponse();
        }

        /// <summary>
        /// Once a second: the pots grow and are pushed to everyone (hux 11), and now and then a bot
        /// says something in the lobby room. Only while clients are connected.
        /// </summary>
        private void Tick(GameServerHost host)
        {
            if (host.Clients().Count == 0)
            {
                return;
            }

            State state = host.State;
            DateTime now = DateTime.UtcNow;
            if (state.PotPushSeconds > 0 && (now - lastPotPush).TotalSeconds >= state.PotPushSeconds)
            {
                lastPotPush = now;
                List<SLOPot_Response> pots = state.GrowPots();
                foreach (ClientSession session in host.Clients().Where(s => s.Key != null))
                {
                    session.Push("hux", 11, pots);
                }
            }

            if (state.BotChatSeconds > 0 && (now - lastBotChat).TotalSeconds >= state.BotChatSeconds)
            {
                lastBotChat = now;
                string name = state.BotNames[state.Random.Next(state.BotNames.Count)];
                CHA0_Push push = new CHA0_Push { userId = "bot", userName = "bot", displayName = name, message = state.BotLines[state.Random.Next(state.BotLines.Count)], roomId = State.LobbyChatRoom, type = 1 };
                foreach (KeyValuePair<ClientSession, User> pair in LoggedIn(host))
                {
                    pair.Key.Push("CHA", 0, push);
                }
            }
        }
    }
}
