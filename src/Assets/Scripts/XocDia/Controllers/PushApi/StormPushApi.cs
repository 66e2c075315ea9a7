namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.XocDia.Network.HUX;

    /// <summary>
    /// Tai Xiu storm pool: the "hux" push with type 2 carries the running total (the same shape as
    /// the StormApi reply), type 3 the same plus the end flag.
    /// </summary>
    public class StormPushApi : PushApiBaseController<HUX2_Push>
    {
        public StormPushApi() : base("hux", 2)
        {
        }
    }

    public class StormEndPushApi : PushApiBaseController<HUX3_Push>
    {
        public StormEndPushApi() : base("hux", 3)
        {
        }
    }
}
