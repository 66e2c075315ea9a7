/*
 * Holds two long amounts, money and moneyKhoa, which the constructor sets together and which stay
 * writable afterwards.
 */
namespace Assets.Scripts.XocDia.Controllers.Entity
{
    public class CashInExchange
    {
        public CashInExchange(long money,long moneyKhoa)
        {
            this.money = money;
            this.moneyKhoa = moneyKhoa;
        }
        public long money { get; set;}
        public long moneyKhoa {get;set;}
    }
}
