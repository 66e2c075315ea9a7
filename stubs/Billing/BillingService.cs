// Stand-in for the store's in-app billing service (Google Play billing on the device) that the project's BillingAndroid hands purchases to: it answers every purchase unpaid; only a test's own call pays one.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

/// <summary>
/// The billing service as the app connected it. A purchase is always answered UNPAID. A test pays one
/// with Connected.CompletePurchaseForTest: an instance member that only the tests see, on an object no
/// scene holds, so neither a button nor the Player's click reaches it.
/// </summary>
public class BillingService
{
    internal static BillingService Connected { get; private set; }

    /// <summary>
    /// The store's signing key, made at start; tests hand its public half to the server stand-in.
    /// </summary>
    private static readonly RSA store = RSA.Create(2048);

    internal static byte[] StorePublicKey
    {
        get { return store.ExportSubjectPublicKeyInfo(); }
    }

    private readonly string packageName;
    private readonly Action<string, string> paid;

    private BillingService(string packageName, Action<string, string> paid)
    {
        this.packageName = packageName;
        this.paid = paid;
    }

    /// <summary>
    /// Connects the app (its package name) with its callback for a paid purchase (signed data, signature).
    /// </summary>
    public static void Connect(string packageName, Action<string, string> paid)
    {
        Connected = new BillingService(packageName, paid);
    }

    /// <summary>
    /// Answers a purchase of productId: never paid here.
    /// </summary>
    public static string Purchase(string productId)
    {
        return "UNPAID";
    }

    /// <summary>
    /// Test hook: answers a purchase as paid. signedData is the store's purchase JSON (orderId,
    /// packageName, productId, purchaseTime in Unix ms, purchaseState 0, purchaseToken) and the
    /// signature is the store key's base64 RSA SHA-256 signature of signedData.
    /// </summary>
    internal void CompletePurchaseForTest(string productId, string token)
    {
        string signedData = JsonSerializer.Serialize(new
        {
            orderId = "GPA." + token,
            packageName = packageName,
            productId = productId,
            purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            purchaseState = 0,
            purchaseToken = token
        });
        paid(signedData, Convert.ToBase64String(store.SignData(Encoding.UTF8.GetBytes(signedData), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)));
    }
}
