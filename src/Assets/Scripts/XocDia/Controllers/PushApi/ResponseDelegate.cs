/*
 * Defines the generic callback shape that push controllers use to receive a decoded payload of
 * type R.
 */
namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.Core.Network;

    public class ResponseDelegate
    {
        public delegate void OnResponse<R>(R response);
    }
}
