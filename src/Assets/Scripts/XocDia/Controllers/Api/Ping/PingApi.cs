/*
 * Defines an empty request body and a ping controller for the "PNG" command 0. The controller uses
 * that empty type both as its request and as its reply.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api.Ping;
using Assets.Scripts.XocDia.Controllers.PushApi;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.Ping
{
    public class EmptyEntity : RequestBase {

    }

    public class PingApi : ApiBaseController<EmptyEntity, EmptyEntity>
    {
        public PingApi() : base("PNG", 0) {
            // An empty callback is subscribed in the constructor, so handler is non-null as soon
            // as the object exists.
            this.handler += OnPing;
        }

        private void OnPing(EmptyEntity response) { }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(EmptyEntity request, object[] input)
        {
        }
    }
}
