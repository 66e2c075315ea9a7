// Game server stand-in (the real game server is not available here): mission handlers (mis 0/1 daily check-in, mis 2/6 daily missions, mis 3/5 life-time missions).
using Assets.Scripts.XocDia.Controllers.Api.Mis;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers564654.Api.Mis;
using Assets.Scripts.XocDia.Network.INF;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;

namespace GameServer
{
    /// <summary>
    /// The logged-in user's missions; every reward is paid once and the new balances are pushed
    /// (inf 0).
    /// </summary>
    public class MissionHandlers : IHandlers
    {
        public void Register(HandlerTable table)
        {
            table.Add<DailyBaoDanhMissionRequest>("mis", 0, (context, request) => context.State.CheckInInfo(CurrentUser(context)));
            table.Add<DailyBaoDanhMissionRequest>("mis", 1, CheckIn);
            table.Add<DailyMissionInfoRequest>("mis", 2, (context, request) => context.State.DailyMissions(CurrentUser(context)));
            table.Add<DaillyMissionRequest>("mis", 6, ClaimPoints);
            table.Add<DailyMissionInfoRequest>("mis", 3, (context, request) => context.State.LifeMissions(CurrentUser(context)));
            table.Add<LifeMissionConfirmRequest>("mis", 5, ClaimLifeMission);
        }

        private static User CurrentUser(RequestContext context)
        {
            User user = Accounts.UserOrNull(context);
            if (user == null)
            {
                throw new GameError(401, "Đại gia vui lòng đăng nhập");
            }

            return user;
        }

        private static void PushBalance(RequestContext context, User user)
        {
            foreach (ClientSession session in context.Host.Clients())
            {
                User other = Accounts.UserOrNull(context.State, session);
                if (other != null && other.userId == user.userId)
                {
                    session.Push("inf", 0, new INF0_Push { user = user });
                }
            }
        }

        private object CheckIn(RequestContext context, DailyBaoDanhMissionRequest request)
        {
            User user = CurrentUser(context);
            string message = context.State.CheckIn(user);
            PushBalance(context, user);
            return new DailyMissionBaoDanhResponse { message = message, info = context.State.CheckInInfo(user) };
        }

        private object ClaimPoints(RequestContext context, DaillyMissionRequest request)
        {
            User user = CurrentUser(context);
            string message = context.State.ClaimPoints(user, request.point);
            PushBalance(context, user);
            return new DailyMissionResponse { message = message, info = context.State.DailyMissions(user) };
        }

        private object ClaimLifeMission(RequestContext context, LifeMissionConfirmRequest request)
        {
            User user = CurrentUser(context);
            string message = context.State.ClaimLifeMission(user, request.id);
            PushBalance(context, user);
            return new LifeMissionConfirmResponse { message = message, id = request.id, active = false };
        }
    }
}
