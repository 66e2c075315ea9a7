namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.Core.Network;
    using Newtonsoft.Json;
    using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;

    /// <summary>
    /// Listens for the server push (code, type) and hands its data, decoded as R, to handler. It
    /// registers once per view, when attached, and hears pushes until the view is destroyed.
    /// </summary>
    public class PushApiBaseController<R> : ControllerBase
    {
        public OnResponse<R> handler;

        private readonly string code;
        private readonly int type;
        private ViewBase registeredView;

        public PushApiBaseController(string code, int type)
        {
            this.code = code;
            this.type = type;
        }

        /// <summary>
        /// Priority pushes are dispatched ahead of all other queued packets.
        /// </summary>
        public bool IsPriority { get; set; }

        public override void attachViewBase(ViewBase view)
        {
            base.attachViewBase(view);
            if (view != null && registeredView != view)
            {
                registeredView = view;
                RegisterPush(MessagePacket.BuildCommand(code, type), IsPriority, OnPush);
            }
        }

        private void OnPush(ResponseObject response)
        {
            if (response == null || !response.status)
            {
                string message = response != null && response.error != null ? response.error.message : "no content";
                LogManager.LogError("Push " + code + "/" + type + " error: " + message);
                return;
            }

            R data = JsonConvert.DeserializeObject<R>(response.data ?? "null");
            if (handler != null)
            {
                handler(data);
            }
        }

        internal override void OnDestroy()
        {
        }
    }
}
