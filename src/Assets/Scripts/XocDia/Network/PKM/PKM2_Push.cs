using Assets.Scripts.XocDia.Controllers.PushApi;

namespace Assets.Scripts.XocDia.Network.PKM
{
    /// <summary>
    /// Mini poker step push; a step with index 0 lets the player spin.
    /// </summary>
    public class PKM2_Push
    {
        public long winUserMoney { get; set; }

        public SPNStep step { get; set; }
    }
}
