/*
 * Handles "spn" type 2 pushes, decoding each into SPN2_Push with a nested SPNStep holding state,
 * time, index and currentTime. It always registers as priority.
 */
namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.Core.Network;
    using Assets.Scripts.XocDia.Network.SPN;
    using UnityEngine.Events;

    public class SPNStepPushApi : SPNPushApi<SPN2_Push>
    {
        public SPNStepPushApi() : base(2)
        {
        }

        public override void RegisterPush(string command, bool isPriority, UnityAction<ResponseObject> callback)
        {
            // Overwriting the parameter makes registration priority whatever the caller passed.
            isPriority = true;
            base.RegisterPush(command, isPriority, callback);
        }
    }

    public class SPN2_Push
    {
        public SPNStep step { get; set; }

        public int roomId { get; set; }

        public long winUserMoney { get; set; }

        public string roundId { get; set; }
    }

    public class SPNStep
    {
        public string state { get; set; }

        public long time { get; set; }

        public int index { get; set; }

        public long currentTime { get; set; }
    }
}
