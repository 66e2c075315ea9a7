namespace Assets.Scripts.XocDia.Controllers.Entity
{
    /// <summary>
    /// A step of a game round. In Xoc Dia the index follows XocDiaGameState (0 new round, 2 bet,
    /// 4 master sells a side, 5 buy a side, ...).
    /// </summary>
    public class Step
    {
        public Step()
        {
        }

        public int index { get; set; }

        /// <summary>
        /// Length of the step in seconds.
        /// </summary>
        public long time { get; set; }
    }
}
