/*
 * Variant for replies that are JSON arrays of R, with "List" inserted in the handle-method name.
 * For example, R named Room yields "handleListRoomResponse".
 */
using Assets.Scripts.Core.Network;
using System.Collections.Generic;
namespace Assets.Scripts.XocDia.Controllers { 
public abstract class CollectionApiBase<T, R> : ApiBaseController<T, List<R>> where T : RequestBase, new() {

        public CollectionApiBase(string code, int type) : base(code, type) {

        }

        protected override string GetMethodHandleName() {
            return PREFIX_METHOD_HANDLING + "List" + typeof(R).Name + PREFIX_METHOD_RESPONSE;
        }
    }
}
