/*
 * Answers each server ping push by sending a ping request back. The constructor binds the push to
 * code "PNG" with type 0 and adds OnPing to the inherited handler, so every decoded ping runs
 * OnPing. Attaching a view also hands that view to the inner PingApi, so the push and the outgoing
 * request share it.
 */
namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.Core.Network;
    using Assets.Scripts.XocDia.Controllers.Api.Ping;
    using UnityEngine.Events;

    public class PushPingApi : PushApiBaseController<EmptyEntity>
    {
        private PingApi pingApi;

        public PushPingApi() : base("PNG", 0)
        {
            this.pingApi = new PingApi();
            this.handler += new ResponseDelegate.OnResponse<EmptyEntity>(this.OnPing);
        }

        public override void attachViewBase(ViewBase view)
        {
            base.attachViewBase(view);
            this.pingApi.attachViewBase(view);
        }

        public override void RegisterPush(string command, bool isPriority, UnityAction<Assets.Scripts.Core.Network.ResponseObject> callback)
        {
            // The isPriority argument is ignored and true is passed, so ping pushes always
            // register as priority.
            base.RegisterPush(command, true, callback);
        }

        private void OnPing(EmptyEntity response)
        {
            this.pingApi.sendRequest(new object[0]);
        }
    }
}
