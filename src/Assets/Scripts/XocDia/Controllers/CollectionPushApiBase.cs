/*
 * Push counterpart that fixes the payload to List<R> and forwards code and type unchanged to
 * PushApiBaseController.
 */
using Assets.Scripts.Core.Network;
using System.Collections.Generic;
namespace Assets.Scripts.XocDia.Controllers {
    public abstract class CollectionPushApiBase<R> : Assets.Scripts.XocDia.Controllers.PushApi.PushApiBaseController<List<R>> {

        public CollectionPushApiBase(string code, int type) : base(code, type) {

        }

    }
}
