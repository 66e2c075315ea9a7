namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.XocDia.Controllers.Api;
    using Assets.Scripts.XocDia.Network.CRT;

    /// <summary>
    /// The server's "CRT" push with type 0 opens every connection with its RSA public key.
    /// </summary>
    public class CRTPushApi : PushApiBaseController<CRT0_Push>
    {
        public CRTPushApi() : base(ApiConfig.CRT, 0)
        {
        }
    }
}
