/*
 * Generic base for "rom" push controllers, so each subclass supplies only its type number.
 */
namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.Core.Network;
    using UnityEngine.Events;

    public class RoomPushAPI<R> : PushApiBaseController<R>
    {
        public RoomPushAPI(int type) : base("rom", type)
        {
        }
    }
}
