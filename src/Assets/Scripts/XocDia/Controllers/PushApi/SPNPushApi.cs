/*
 * Generic base that fixes the push code to "spn", so each subclass passes only a type number and
 * payload class.
 */
namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.Core.Network;
    using Assets.Scripts.XocDia.Network.SPN;
    using UnityEngine.Events;

    public class SPNPushApi<R> : PushApiBaseController<R>
    {
        public SPNPushApi(int type) : base("spn", type)
        {
        }
    }
}
