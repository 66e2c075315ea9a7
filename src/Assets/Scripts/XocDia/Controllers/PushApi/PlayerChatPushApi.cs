namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.XocDia.Controllers.Api;
    using Assets.Scripts.XocDia.Network.CHA;

    /// <summary>
    /// A chat line from another player, the "CHA" push with type 0; listeners filter by roomId.
    /// </summary>
    public class PlayerChatPushApi : PushApiBaseController<CHA0_Push>
    {
        public PlayerChatPushApi() : base(ApiConfig.CHA, 0)
        {
        }
    }
}
