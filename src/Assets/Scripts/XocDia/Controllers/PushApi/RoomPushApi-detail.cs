/*
 * Binds two room pushes under the "rom" code set by RoomPushAPI: type 3 decodes to ROM3_Push and
 * type 6 to ROM6_Push.
 */
namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.XocDia.Network.ROM;
    using UnityEngine.Events;

    public class GameInvitePushApi : RoomPushAPI<ROM3_Push>
    {
        public GameInvitePushApi() : base(3)
        {
        }
    }

    public class ForceRoomOutPushApi : RoomPushAPI<ROM6_Push>
    {
        public ForceRoomOutPushApi() : base(6)
        {
        }
    }
}
