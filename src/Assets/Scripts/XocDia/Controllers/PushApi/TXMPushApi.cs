/*
 * Generic base that fixes the push code to upper-case "TXM", so subclasses supply only a type
 * number.
 */
namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.Core.Network;
    using UnityEngine.Events;

    public class TXMPushApi<R> : PushApiBaseController<R>
    {
        public TXMPushApi(int type) : base("TXM", type)
        {
        }
    }
}
