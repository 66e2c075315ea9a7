namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.XocDia.Network.TXM;

    /// <summary>
    /// Base for "lho" (Long Ho) pushes. The round runs like Tai Xiu: type 2 is the step, type 3 a
    /// bet and type 5 the result and pay, which has its own payload LHO5_Push.
    /// </summary>
    public class LhoPushApi<R> : PushApiBaseController<R>
    {
        public LhoPushApi(int type) : base("lho", type)
        {
        }
    }

    public class LhoStepPushApi : LhoPushApi<TXM2_Push>
    {
        public LhoStepPushApi() : base(2)
        {
        }
    }

    public class LhoBetPushApi : LhoPushApi<TXM3_Response>
    {
        public LhoBetPushApi() : base(3)
        {
        }
    }

    public class LhoPayPushApi : LhoPushApi<LHO5_Push>
    {
        public LhoPayPushApi() : base(5)
        {
        }
    }
}
