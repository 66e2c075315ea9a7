namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.XocDia.Controllers.Api;
    using Assets.Scripts.XocDia.Controllers.Entity;

    /// <summary>
    /// One game's jackpot values, the "hux" push with type 0: the same shape HuApi gets as a reply.
    /// </summary>
    public class HuPushApi : PushApiBaseController<HuInfo>
    {
        public HuPushApi() : base(ApiConfig.HUX, 0)
        {
        }
    }
}
