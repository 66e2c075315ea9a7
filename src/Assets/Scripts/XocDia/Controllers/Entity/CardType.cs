/*
 * Plain property bag for one card entry: numeric identifiers, a name, an integer price, two long
 * amounts and a product id.
 */
namespace Assets.Scripts.XocDia.Controllers.Entity
{
    public class CardType
    {
        public int id { get; set; }
        public int type { get; set; }
        public int index { get; set; }
        public string name { get; set; }
        public int price { get; set; }
        public long kim { get; set; }
        public long kimVip { get; set; }
        public string productId{get;set;}
    }
}
