// Game server stand-in (the real game server is not available here): dog racing handlers (drg 0 enter, drg 1 bet) and
// its round timer.
using System;
using System.Threading;
using Assets.Scripts.XocDia.Network.DRG;

namespace GameServer
{
    /// <summary>
    /// drg 0 enter, drg 1 bet. A timer runs the rounds (State.DogRacingTick) and sends their pushes:
    /// drg 3 steps, drg 1 the table after another player's bet, drg 5 the race, drg 6 the result.
    /// </summary>
    public class DogRacingHandlers : IHandlers
    {
        private WeakReference<GameServerHost> server;
        private Timer timer;

        public void Register(HandlerTable table)
        {
            table.Add<DRG0_Request>("drg", 0, (context, request) => context.State.DogEnter(LongHoHandlers.UserOrNull(context), request.roomId, context.Session.Id));
            table.Add<DRG1_Request>("drg", 1, Bet);
            server = new WeakReference<GameServerHost>(table.Host);
            timer = new Timer(Tick, null, 100, 100);
        }

        private static object Bet(RequestContext context, DRG1_Request request)
        {
            DRG1_Response response = context.State.DogBet(Accounts.UserOf(context), context.Session.Id, request.roomId, request.bets, request.forestBets);
            LongHoHandlers.Deliver(context.Host);
            return response;
        }

        private void Tick(object unused)
        {
            GameServerHost host;
            if (!server.TryGetTarget(out host))
            {
                timer.Dispose();
                return;
            }

            try
            {
                lock (host.Sync)
                {
                    host.State.DogRacingTick();
                    LongHoHandlers.Deliver(host);
                }
            }
            catch (Exception e)
            {
                host.Log("[error] dog racing round: " + e);
            }
        }
    }
}
