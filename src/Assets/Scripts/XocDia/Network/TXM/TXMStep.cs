namespace Assets.Scripts.XocDia.Network.TXM
{
    /// <summary>
    /// Step of a Tai Xiu round: state is "IDLENEWROUND", "BET", "CAN" (balancing) or "PAY"; time is
    /// the length of the step and currentTime how much of it has passed, in milliseconds.
    /// </summary>
    public class TXMStep
    {
        public string state { get; set; }

        public long time { get; set; }

        public long currentTime { get; set; }
    }
}
