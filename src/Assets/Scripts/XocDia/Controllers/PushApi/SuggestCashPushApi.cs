/*
 * Listens for "sys" type 1 pushes whose payload is a single text message; the ServerMessage shape
 * is reused by several other "sys" controllers.
 */
namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.Core.Network;
    using UnityEngine.Events;

    public class SuggestCashPushApi : PushApiBaseController<ServerMessage>
    {
        public SuggestCashPushApi() : base("sys", 1)
        {
        }
    }

    public class ServerMessage
    {
        public string message { get; set; }
    }
}
