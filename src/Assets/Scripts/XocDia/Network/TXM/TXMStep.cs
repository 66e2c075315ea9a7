namespace Assets.Scripts.XocDia.Network.TXM
{
    /// <summary>
    /// Step of a Tai Xiu round: state is "IDLENEWROUND", "BET", "BALANCE" or "PAY"; time is the
    /// length of the step and currentTime what is left of it, in seconds.
    /// </summary>
    public class TXMStep
    {
        public string state { get; set; }

        public long time { get; set; }

        public long currentTime { get; set; }
    }
}
