namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.XocDia.Controllers.Api;
    using Assets.Scripts.XocDia.Network.TML;
    using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;

    /// <summary>
    /// The "tml" push with type 3 carries the unread mail count. Unlike the other push APIs it is
    /// given its view and handler when it is made.
    /// </summary>
    public class MailPushApi : PushApiBaseController<TML3_Push>
    {
        public MailPushApi(ViewBase view, OnResponse<TML3_Push> handler) : base(ApiConfig.TML, 3)
        {
            this.handler = handler;
            attachViewBase(view);
        }
    }
}
