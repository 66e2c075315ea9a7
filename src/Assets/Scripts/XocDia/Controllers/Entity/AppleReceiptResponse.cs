/*
 * Plain data holders for an in-app purchase receipt. AppleIAP wraps one RecieptData holding
 * quantity, receipt text, purchase date, transaction id and product id.
 */
namespace Assets.Scripts.XocDia.Controllers.Entity
{
    public class RecieptData
    {
        public RecieptData()
        {
        }
        public int quantity { get; set; }
        public string receiptData { get; set; }
        public string purchase_date { get; set; }
        public string transaction_id { get; set; }
        public string productId { get; set; }
    }

    public class AppleIAP
    {
        public AppleIAP()
        {
        }
        public RecieptData receiptData { get; set; }
    }

    
}
