/*
 * Response payload with totals in two money fields, level and vip, the amounts received and the
 * bonuses, and a price with its currency string.
 */
namespace Assets.Scripts.XocDia.Network.TRA
{
    public class TRA_Response
    {
        public long totalKim { get; set; }
        public long totalKimK { get; set; }
        public int level { get; set; }
        public long kimReceive { get; set; }
        public long kimBonus { get; set; }
        public long kimkhoaBonus { get; set; }
        public int vip { get; set; }
        public long price { get; set; }
        public string currency { get; set; }
    }
}
