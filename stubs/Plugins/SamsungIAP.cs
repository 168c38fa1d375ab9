// Stand-in for the Samsung in-app billing plug-in. A billing service is not rebuilt: this one
// answers unpaid, so no purchase ever completes and none of the agent's events is raised by it.
using System;

public class SamsungIAP {
    static SamsungIAP instance;

    public static SamsungIAP Instance() {
        return instance ?? (instance = new SamsungIAP());
    }
}

public static class SamsungIAPAgent {
    public static event Action<bool, string> OnBillingSupported;
    public static event Action<bool, string> OnSubscriptionSupported;
    public static event Action OnItemDataReady;
    public static event Action<string> OnOwnedItemReported;
    public static event Action<SamsungIAPReceipt> OnPurchaseCompleted;
    public static event Action<string, string> OnPurchaseFailed;
    public static event Action<string> OnPurchaseCancelled;
    public static event Action<string> OnItemAlreadyOwned;
    public static event Action<string> OnPurchaseCancelledByStore;
    public static event Action<string> OnReceiptPosted;
    public static event Action<string> OnFailedToPostReceipt;
}

public class SamsungIAPReceipt {
    public string sku;
    public string purchaseTime;
    public string orderId;
    public string purchaseToken;
    public string purchaseState;
    public string packageName;
    public string originalJson;
    public string developerPayload;
}
