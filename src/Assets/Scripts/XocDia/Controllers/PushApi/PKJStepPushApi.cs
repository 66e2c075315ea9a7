namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.XocDia.Controllers.Api;
    using Assets.Scripts.XocDia.Network.PKJ;

    /// <summary>
    /// Super poker round step, the "pkj" push with type 2.
    /// </summary>
    public class PKJStepPushApi : PushApiBaseController<PKJ2_Push>
    {
        public PKJStepPushApi() : base(ApiConfig.PKJ, 2)
        {
        }
    }
}
