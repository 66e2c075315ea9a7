/*
 * Pairs two classes on HUX sub-type 11, both with SLOPot_Response elements. HuAllApi requests the
 * collection with an empty request and no inputs. HuAllPushApi derives from CollectionPushApiBase
 * and declares no parameter method.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Api;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.HUX;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    public class HuAllApi : CollectionApiBase<Entity.EmptyRequest, SLOPot_Response>
    {
        public HuAllApi() : base(ApiConfig.HUX, 11)
        {
        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(EmptyRequest request, object[] input)
        {
        }
    }

    public class HuAllPushApi : CollectionPushApiBase<SLOPot_Response>
    {
        public HuAllPushApi() : base(ApiConfig.HUX, 11)
        {
        }
    }

}
