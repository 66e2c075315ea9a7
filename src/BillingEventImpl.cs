using UnityEngine.Events;

/// <summary>
/// The callbacks a view gives BillingAndroid: a paid purchase (the store's signed purchase data
/// and its signature, to be checked by the server), a failed one, and debug messages.
/// </summary>
public class BillingEventImpl
{
    private readonly UnityAction<string, string> purchaseSuccess;
    private readonly UnityAction<string> purchaseError;
    private readonly UnityAction<string> purchaseDebug;

    public BillingEventImpl(UnityAction<string, string> purchaseSuccess, UnityAction<string> purchaseError, UnityAction<string> purchaseDebug)
    {
        this.purchaseSuccess = purchaseSuccess;
        this.purchaseError = purchaseError;
        this.purchaseDebug = purchaseDebug;
    }

    public void OnPurchaseSuccess(string signedData, string signature)
    {
        if (purchaseSuccess != null)
        {
            purchaseSuccess(signedData, signature);
        }
    }

    public void OnPurchaseError(string error)
    {
        if (purchaseError != null)
        {
            purchaseError(error);
        }
    }

    public void OnPurchaseDebug(string message)
    {
        if (purchaseDebug != null)
        {
            purchaseDebug(message);
        }
    }
}
