namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.XocDia.Controllers.Api;
    using Assets.Scripts.XocDia.Controllers.Api.NOT;

    /// <summary>
    /// A new notification line and the unread total, the "not" push with type 1 (type 0 is the
    /// NotifyMessageApi request).
    /// </summary>
    public class PushNotifyMessageApi : PushApiBaseController<NotifyMessage>
    {
        public PushNotifyMessageApi() : base(ApiConfig.NOT, 1)
        {
        }
    }
}
