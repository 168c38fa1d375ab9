/*
 * Routes store purchase events from SamsungIAPAgent to the menu's Store screen. Awake keeps one
 * instance alive across scene loads, destroys any later copy and initializes the plugin through
 * SamsungIAP.Instance. OnEnable and OnDisable add and remove the same eleven handlers, so events
 * arrive only while the component is enabled. A completed purchase reports success to
 * Store.onSamsungPurchase, while failures and both kinds of cancellation report failure. The other
 * callbacks only log when _debug is on.
 */
using UnityEngine;
using Menu;

public class SamsungIAPListener : MonoBehaviour
{
    /// <summary>
    /// When true, every handler writes its arguments to the Unity log, and the purchase-completed
    /// log includes the whole receipt.
    /// </summary>
    private bool _debug = true;
    /// <summary>
    /// Static, so it is shared by every instance and kept across scene changes; it is never
    /// cleared, so after it is set any later instance destroys itself even if the first one is
    /// gone.
    /// </summary>
    private static bool _instanceFound = false;

    void Awake()
    {
        if (_instanceFound)
        {
            // Clone detected. Exit in disgrace.
            Destroy(gameObject);
            return;
        }

        _instanceFound = true;
        // Unity keeps the whole root GameObject this component sits on alive across scene loads.
        DontDestroyOnLoad(this);

        // Load / Init SamsungIAP Plugin.
        SamsungIAP.Instance();
    }

    // Register Events
    void OnEnable()
    {
        // Handlers are added on every enable and removed on every disable, and the two lists must
        // match to avoid duplicate calls after a re-enable.
        SamsungIAPAgent.OnBillingSupported += OnBillingSupported;
        SamsungIAPAgent.OnSubscriptionSupported += OnSubscriptionSupported;
        SamsungIAPAgent.OnItemDataReady += OnItemDataReady;
        SamsungIAPAgent.OnOwnedItemReported += OnOwnedItemReported;
        SamsungIAPAgent.OnPurchaseCompleted += OnPurchaseCompleted;
        SamsungIAPAgent.OnPurchaseFailed += OnPurchaseFailed;
        SamsungIAPAgent.OnPurchaseCancelled += OnPurchaseCancelled;
        SamsungIAPAgent.OnItemAlreadyOwned += OnItemAlreadyOwned;
        SamsungIAPAgent.OnPurchaseCancelledByStore += OnPurchaseCancelledByStore;
        SamsungIAPAgent.OnReceiptPosted += OnReceiptPosted;
        SamsungIAPAgent.OnFailedToPostReceipt += OnFailedToPostReceipt;
    }

    // Unregister Events
    void OnDisable()
    {
        SamsungIAPAgent.OnBillingSupported -= OnBillingSupported;
        SamsungIAPAgent.OnSubscriptionSupported -= OnSubscriptionSupported;
        SamsungIAPAgent.OnItemDataReady -= OnItemDataReady;
        SamsungIAPAgent.OnOwnedItemReported -= OnOwnedItemReported;
        SamsungIAPAgent.OnPurchaseCompleted -= OnPurchaseCompleted;
        SamsungIAPAgent.OnPurchaseFailed -= OnPurchaseFailed;
        SamsungIAPAgent.OnPurchaseCancelled -= OnPurchaseCancelled;
        SamsungIAPAgent.OnItemAlreadyOwned -= OnItemAlreadyOwned;
        SamsungIAPAgent.OnPurchaseCancelledByStore -= OnPurchaseCancelledByStore;
        SamsungIAPAgent.OnReceiptPosted -= OnReceiptPosted;
        SamsungIAPAgent.OnFailedToPostReceipt -= OnFailedToPostReceipt;
    }

    void OnBillingSupported(bool supported, string response)
    {
        if (_debug)
        {
            UnityEngine.Debug.Log(this.GetType().ToString() + " - OnBillingSupported: supported -> " + supported.ToString() + ", response -> " + response);
        }
    }

    void OnSubscriptionSupported(bool supported, string response)
    {
        if (_debug)
        {
            UnityEngine.Debug.Log(this.GetType().ToString() + " - OnSubscriptionSupported: supported -> " + supported.ToString() + ", response -> " + response);
        }
    }

	private void OnItemDataReady( ) {
		if( _debug )
			 UnityEngine.Debug.Log( this.GetType( ).ToString( ) + " - OnItemDataReady() Fired.");
	}

	private void OnOwnedItemReported( string sku ) {
		if( _debug )
			UnityEngine.Debug.Log( this.GetType( ).ToString( ) + " - OnOwnedItemReported(" + sku + ") Fired.");
	}

    void OnPurchaseCompleted(SamsungIAPReceipt receipt)
    {
        if (_debug)
        {
            UnityEngine.Debug.Log(this.GetType().ToString() + " - OnPurchaseCompleted Fired. { " +
              "\nsku -> " + receipt.sku + ", " +
              "\npurchaseTime -> " + receipt.purchaseTime + ", " +
              "\norderId -> " + receipt.orderId + ", " +
              "\npurchaseToken -> " + receipt.purchaseToken + ", " +
              "\npurchaseState -> " + receipt.purchaseState + ", " +
              "\npackageName -> " + receipt.packageName + ", " +
              "\noriginalJson -> " + receipt.originalJson + ", " +
              "\ndeveloperPayload -> " + receipt.developerPayload + " }"
              );
        }

        // Only this handler reports success, and the Store screen is told after logging whether or
        // not debugging is on.
        Menu.Screens.Store.onSamsungPurchase(true);
    }

    void OnPurchaseFailed(string sku, string err)
    {
        if (_debug)
        {
            UnityEngine.Debug.Log(this.GetType().ToString() + " - OnPurchaseFailed Fired. sku -> " + sku + ", err -> " + err);
        }
        // Errors, user cancellation and store cancellation all report the same false, so the Store
        // screen cannot tell them apart.
        Menu.Screens.Store.onSamsungPurchase(false);
    }

	private void OnPurchaseCancelled( string sku ) {
		if( _debug )
			UnityEngine.Debug.Log( this.GetType( ).ToString( ) + " - OnPurchaseCancelled Fired. sku -> " + sku );
        Menu.Screens.Store.onSamsungPurchase(false);
	}

	/// <summary>
	/// An already-owned item is only logged, and no purchase result reaches the Store screen in
	/// that case.
	/// </summary>
	private void OnItemAlreadyOwned( string sku ) {
		if( _debug )
			UnityEngine.Debug.Log( this.GetType( ).ToString( ) + " - OnItemAlreadyOwned(" + sku + ") Fired." );
	}

    void OnPurchaseCancelledByStore(string sku)
    {
        if (_debug)
        {
            UnityEngine.Debug.Log(this.GetType().ToString() + " - OnPurchaseCancelledByStore: sku -> " + sku);
        }
        Menu.Screens.Store.onSamsungPurchase(false);
    }

    void OnReceiptPosted(string response)
    {
        if (_debug)
        {
            UnityEngine.Debug.Log(this.GetType().ToString() + " - OnReceiptPosted Fired. Server Response: " + response);
        }
    }

    void OnFailedToPostReceipt(string err)
    {
        if (_debug)
        {
            UnityEngine.Debug.Log(this.GetType().ToString() + " - OnFailedToPostReceipt Fired. Err: " + err);
        }
    }
}
