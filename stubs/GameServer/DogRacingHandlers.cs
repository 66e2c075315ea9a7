// Game server stand-in (the real game server is not available here): dog racing handlers (drg 0 enter, drg 1 bet,
// drg 2 cancel) and its round timer.
using Assets.Scripts.XocDia.Network.DRG;

namespace GameServer
{
    /// <summary>
    /// drg 0 enter, drg 1 bet, drg 2 cancel. A timer runs the rounds (State.DogRacingTick) and sends their pushes:
    /// drg 3 steps, drg 1 the table after another player's bet, drg 5 the race, drg 6 the result.
    /// </summary>
    public class DogRacingHandlers : IHandlers
    {
        public void Register(HandlerTable table)
        {
            table.Add<DRG0_Request>("drg", 0, (context, request) => context.State.DogEnter(Accounts.UserOrNull(context), request.roomId, context.Session.Id));
            table.Add<DRG1_Request>("drg", 1, Bet);
            table.Add<DRG0_Request>("drg", 2, (context, request) => context.State.DogCancel(Accounts.UserOf(context), context.Session.Id, request.roomId));
            table.Every(100, "dog racing round", host =>
            {
                host.State.DogRacingTick();
                LongHoHandlers.Deliver(host);
            });
        }

        private static object Bet(RequestContext context, DRG1_Request request)
        {
            DRG1_Response response = context.State.DogBet(Accounts.UserOf(context), context.Session.Id, request.roomId, request.bets, request.forestBets);
            LongHoHandlers.Deliver(context.Host);
            return response;
        }
    }
}
