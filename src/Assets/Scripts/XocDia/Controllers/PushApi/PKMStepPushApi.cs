namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.XocDia.Controllers.Api;
    using Assets.Scripts.XocDia.Network.PKM;

    /// <summary>
    /// Mini poker round step, the "pkm" push with type 2.
    /// </summary>
    public class PKMStepPushApi : PushApiBaseController<PKM2_Push>
    {
        public PKMStepPushApi() : base(ApiConfig.PKM, 2)
        {
        }
    }
}
