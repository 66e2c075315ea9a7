namespace Assets.Scripts.XocDia.Network.PKJ
{
    /// <summary>
    /// Super poker step push: what the room's players won in the last round.
    /// </summary>
    public class PKJ2_Push
    {
        public long winUserMoney { get; set; }
    }
}
