/*
 * Binds four "TXM" pushes through TXMPushApi: type 2 step, 3 bet, 4 refund and 5 pay, each with
 * its own payload class. The step and pay controllers override RegisterPush to register as
 * priority whatever the caller asks. The bet and refund controllers keep the caller's choice.
 */
namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.Core.Network;
    using Assets.Scripts.XocDia.Network.TXM;
    using UnityEngine.Events;

    public class TXMStepPushApi : TXMPushApi<TXM2_Push>
    {
        public TXMStepPushApi() : base(2)
        {
        }

        public override void RegisterPush(string command, bool isPriority, UnityAction<ResponseObject> callback)
        {
            // Overwriting the argument before delegating is what forces priority registration.
            isPriority = true;
            base.RegisterPush(command, isPriority, callback);
        }
    }

    public class TXMBetPushApi : TXMPushApi<TXM3_Response>
    {
        public TXMBetPushApi() : base(3)
        {
        }
    }

    public class TXMRefundPushApi : TXMPushApi<TXM4_Push>
    {
        public TXMRefundPushApi() : base(4)
        {
        }
    }

    public class TXMPayPushApi : TXMPushApi<TXM5_Push>
    {
        public TXMPayPushApi() : base(5)
        {
        }

        public override void RegisterPush(string command, bool isPriority, UnityAction<ResponseObject> callback)
        {
            isPriority = true;
            base.RegisterPush(command, isPriority, callback);
        }
    }
}
