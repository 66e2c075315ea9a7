/*
 * Property bag for one payment: method and provider strings, an integer type and amount, a code, a
 * transaction id and a shop item id.
 */
namespace Assets.Scripts.XocDia.Controllers.Entity
{
    public class Payment
    {
        public Payment()
        {
        }
        public string method {get;set;}
        public int type {get;set;}
        public int amount {get;set;}
        public string provider {get;set;}
        public string code {get;set;}
        public string transactionId {get;set;}
        public string shopItemId { get; set; }
    }
}
