/*
 * Two controllers decode the same INF0_Push payload from code "inf": one for type 0 and one for
 * type 0x63 (99).
 */
namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.XocDia.Network.INF;

    public class UserInfoPushApi : PushApiBaseController<INF0_Push>
    {
        public UserInfoPushApi() : base("inf", 0)
        {
        }
    }

    public class PlayerInfoPushApi : PushApiBaseController<INF0_Push>
    {
        public PlayerInfoPushApi() : base("inf", 0x63)
        {
        }
    }
}
