namespace Assets.Scripts.XocDia.Controllers.Entity
{
    /// <summary>
    /// A store product offered for in-app purchase, built from a card type of type 3.
    /// </summary>
    public class IAPProduct
    {
        /// <summary>
        /// Store product id passed to BillingAndroid.PurchaseItem.
        /// </summary>
        public string Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Price in VND.
        /// </summary>
        public long Money { get; set; }

        /// <summary>
        /// Amount credited to the main balance.
        /// </summary>
        public long Receive { get; set; }
    }
}
