/// <summary>
/// C# side of the Android in-app billing. The view that shows the products registers its
/// callbacks with OnCreate (the last one registered gets the answers) and starts a purchase with
/// PurchaseItem. The native billing service is not part of this build: its stand-in BillingService
/// answers every purchase "UNPAID" through the error callback.
/// </summary>
public static class BillingAndroid
{
    private static BillingEventImpl events;

    public static void OnCreate(BillingEventImpl billingEvents)
    {
        events = billingEvents;
        BillingService.Connect(ServerConfigs.productId, billingEvents.OnPurchaseSuccess);
    }

    public static void PurchaseItem(string productId)
    {
        if (events == null)
        {
            return;
        }
        events.OnPurchaseDebug("PurchaseItem " + productId);
        events.OnPurchaseError(BillingService.Purchase(productId));
    }
}
