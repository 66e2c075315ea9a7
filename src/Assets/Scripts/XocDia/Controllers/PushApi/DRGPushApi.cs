namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.XocDia.Controllers.Api;
    using Assets.Scripts.XocDia.Network.DRG;

    /// <summary>
    /// Base for "drg" dog racing pushes; a subclass supplies only the type number. Requests use
    /// types 0 (enter), 1 (bet) and 2 (cancel bet).
    /// </summary>
    public class DRGPushApi<R> : PushApiBaseController<R>
    {
        public DRGPushApi(int type) : base(ApiConfig.DRG, type)
        {
        }
    }

    /// <summary>
    /// The table after someone's bet, with the same number as the bet request.
    /// </summary>
    public class DRGBetPushApi : DRGPushApi<DRG1_Response>
    {
        public DRGBetPushApi() : base(1)
        {
        }
    }

    /// <summary>
    /// Round step changes (betting, racing, result).
    /// </summary>
    public class DRGStepPushApi : DRGPushApi<DRStep>
    {
        public DRGStepPushApi() : base(3)
        {
        }
    }

    /// <summary>
    /// The race itself: finish order and the dogs' positions over time.
    /// </summary>
    public class DRGStartRacingPushApi : DRGPushApi<DRG5_Push>
    {
        public DRGStartRacingPushApi() : base(5)
        {
        }
    }

    /// <summary>
    /// The winning slots and the player's winnings.
    /// </summary>
    public class DRGResultPushApi : DRGPushApi<DRG6_Push>
    {
        public DRGResultPushApi() : base(6)
        {
        }
    }
}
