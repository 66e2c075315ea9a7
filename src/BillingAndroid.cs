using System;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// C# side of the Android in-app billing. The view that shows the products registers its
/// callbacks with OnCreate (the last one registered gets the answers) and starts a purchase with
/// PurchaseItem. The native billing service is not part of this build, so every purchase is
/// answered "UNPAID" through the error callback; only a test can complete one, with
/// CompletePurchaseForTest.
/// </summary>
public static class BillingAndroid
{
    public const string UNPAID = "UNPAID";

    private static BillingEventImpl events;

    public static void OnCreate(BillingEventImpl billingEvents)
    {
        events = billingEvents;
    }

    public static void PurchaseItem(string productId)
    {
        if (events == null)
        {
            return;
        }
        events.OnPurchaseDebug("PurchaseItem " + productId);
        events.OnPurchaseError(UNPAID);
    }

    /// <summary>
    /// Test hook: answers a purchase as paid. signedData is the store's purchase JSON (orderId,
    /// packageName, productId, purchaseTime in Unix ms, purchaseState 0, purchaseToken) and the
    /// signature is the base64 SHA-256 of signedData, standing in for the store's RSA signature.
    /// </summary>
    public static void CompletePurchaseForTest(string productId, string token)
    {
        if (events == null)
        {
            return;
        }

        string signedData = JsonConvert.SerializeObject(new
        {
            orderId = "GPA." + token,
            packageName = ServerConfigs.productId,
            productId = productId,
            purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            purchaseState = 0,
            purchaseToken = token
        });
        string signature;
        using (SHA256 sha = SHA256.Create())
        {
            signature = Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(signedData)));
        }
        events.OnPurchaseSuccess(signedData, signature);
    }
}
