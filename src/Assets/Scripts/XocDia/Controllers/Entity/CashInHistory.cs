/*
 * Property bag for one cash-in history row: a string identifier, an integer type, three long
 * amounts, an integer created value and a telco string.
 */
namespace Assets.Scripts.XocDia.Controllers.Entity
{
    public class CashInHistory
    {
        public CashInHistory()
        {
        }
        public string _id { get; set;}
        public int type {get;set;}
        public long amount {get;set;}
        public long money {get;set;}
        public long money_K {get;set;}
        public int created{get;set;}
        public string telco {get;set;}
    }
}
