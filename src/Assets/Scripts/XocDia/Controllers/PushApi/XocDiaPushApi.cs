/*
 * Binds the table pushes under code "XDG": XocDiaPushApi fixes the code, and each subclass picks a
 * type number and payload class. Types 0, 1, 4 and 5 all decode to RoomPlayer. The other types
 * each use their own class. Types run 0 to 12, then 15 and 0x18 (24).
 */
namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.Core.Network;
    using Assets.Scripts.XocDia.Controllers.Entity;
    using UnityEngine.Events;

    public class XocDiaPushApi<R> : PushApiBaseController<R>
    {
        public XocDiaPushApi(int type) : base("XDG", type)
        {
        }
    }

    public class UserJoinPushApi : XocDiaPushApi<RoomPlayer>
    {
        public UserJoinPushApi() : base(0)
        {
        }
    }

    public class UserOutPushApi : XocDiaPushApi<RoomPlayer>
    {
        public UserOutPushApi() : base(1)
        {
        }
    }

    public class StepPushApi : XocDiaPushApi<Step>
    {
        public StepPushApi() : base(2)
        {
            // Marks step pushes as priority through the inherited IsPriority property, rather than
            // overriding RegisterPush as the TXM and SPN step controllers do.
            this.IsPriority = true;
        }
    }

    public class UserBetPushApi : XocDiaPushApi<Bet>
    {
        public UserBetPushApi() : base(3)
        {
        }
    }

    public class SeatJoinPushApi : XocDiaPushApi<RoomPlayer>
    {
        public SeatJoinPushApi() : base(4)
        {
        }
    }

    public class StandPushApi : XocDiaPushApi<RoomPlayer>
    {
        public StandPushApi() : base(5)
        {
        }
    }

    public class SeatJointMasterPushApi : XocDiaPushApi<XocDiaGamePlayInfo>
    {
        public SeatJointMasterPushApi() : base(6)
        {
        }
    }

    public class BuySlotPushApi : XocDiaPushApi<BuySlotPush>
    {
        public BuySlotPushApi() : base(7)
        {
        }
    }

    public class CancelPushApi : XocDiaPushApi<CancelBetResponse>
    {
        public CancelPushApi() : base(8)
        {
        }
    }

    public class SellSlotPushApi : XocDiaPushApi<SellSlotResponse>
    {
        public SellSlotPushApi() : base(9)
        {
        }
    }

    public class UserBowlPushApi : XocDiaPushApi<UserBowl>
    {
        public UserBowlPushApi() : base(10)
        {
        }
    }

    public class DicePushApi : XocDiaPushApi<DiceInfo>
    {
        public DicePushApi() : base(11)
        {
        }
    }

    public class PayPushApi : XocDiaPushApi<PayResponse>
    {
        public PayPushApi() : base(12)
        {
        }
    }

    public class MultiBetPushApi : XocDiaPushApi<MultiBet>
    {
        public MultiBetPushApi() : base(15)
        {
        }
    }

    public class BuySlotStepPushApi : XocDiaPushApi<BuySlotStepPush>
    {
        /// <summary>
        /// 0x18 is type 24.
        /// </summary>
        public BuySlotStepPushApi() : base(0x18)
        {
        }
    }
}
