/*
 * Requests command 0 under "PKM" with an EmptyRequest and no parameters. It receives the
 * PKM0_Response type that PKMReconnectApi also returns.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.PKM;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.PKM
{
    public class PKMEnterApi : ApiBaseController<EmptyRequest, PKM0_Response>
    {
        public PKMEnterApi() : base("PKM", 0)
        {
        }

        internal override void addParameterForRequest(EmptyRequest requestBase, object[] input)
        {
        }

        internal override void OnDestroy()
        {
        }
    }
}
