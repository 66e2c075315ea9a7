namespace Assets.Scripts.XocDia.Controllers.Api.XHK
{
    using Assets.Scripts.XocDia.Controllers.PushApi;
    using Assets.Scripts.XocDia.Network.XHK;

    /// <summary>
    /// The "mni" push with type 0 says a bonus mini-game ran out of time; gameId names the game.
    /// </summary>
    public class MiniGameTimeoutPush : PushApiBaseController<MiniGameTimeout>
    {
        public MiniGameTimeoutPush() : base(ApiConfig.MNI, 0)
        {
        }
    }
}
