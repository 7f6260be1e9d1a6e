/*
 * Wraps the iOS in-app purchase manager. init registers event listeners once, guarded by IsInited,
 * then asks the store to load on every call. buyItem starts a purchase for a product id. The
 * completion handler closes the garage cash-purchase UI, then routes by transaction state:
 * purchases go to GarageManager.UpdatePurchase, restores to UnlockProducts, and deferred or failed
 * states to a popup.
 */
using UnityEngine;

public class PaymentManager  {

    /// <summary>
    /// Product identifiers to pass to buyItem; they are also the case labels in UnlockProducts.
    /// </summary>
    public const string CASH_10000 = "com.sylanor.miniracingadventures.10000coins";
    public const string CASH_60000 = "com.sylanor.miniracingadventures.60000coins";
    public const string CASH_150000 = "com.sylanor.miniracingadventures.150000coins";
    public const string CASH_500000 = "com.sylanor.miniracingadventures.500000coins";

    /// <summary>
    /// Set true right after listeners are registered and again when the store reports initialized,
    /// so repeated init calls don't stack duplicate handlers.
    /// </summary>
    public static bool IsInited = false;

    public static void init()
    {
        if (!IsInited)
        {
            IOSInAppPurchaseManager.instance.addEventListener("restore_transaction_failed", onRestoreTransactionFailed);
            IOSInAppPurchaseManager.instance.addEventListener("verification_response", onVerificationResponce);
            IOSInAppPurchaseManager.instance.addEventListener("store_kit_initialized", OnStoreKitInited);

            IOSInAppPurchaseManager.instance.OnTransactionComplete += OnTransactionComplete;

            IsInited = true;
        }


        //loading store
        IOSInAppPurchaseManager.instance.loadStore();

    }

    /// <summary>
    /// Only starts the purchase; the result arrives later through OnTransactionComplete.
    /// </summary>
    public static void buyItem(string productId)
    {
        IOSInAppPurchaseManager.instance.buyProduct(productId);
    }

    static void UnlockProducts(string productIdentifier) {

        switch (productIdentifier)
        {
		case CASH_10000: 
			break;
		case CASH_60000:
			break;
		case CASH_150000:
			break;
		case CASH_500000:
			break;
        }
    }
    /// <summary>
    /// Runs for every transaction update. The cash-purchase dialog is closed before the state is
    /// examined, so it closes whatever the outcome.
    /// </summary>
    static void OnTransactionComplete(IOSStoreKitResponse response)
    {
        Debug.Log("OnTransactionComplete: " + response.productIdentifier);
        Debug.Log("OnTransactionComplete: state: " + response.state);

		GarageManager.instance.CloseBuyCash() ;

        switch (response.state) {
		    case InAppPurchaseState.Purchased:
                Debug.Log("PURCHASED!");

				GarageManager.instance.UpdatePurchase(response.productIdentifier) ;
			    break;
		    case InAppPurchaseState.Restored:
			    UnlockProducts(response.productIdentifier);
			    break;
		    case InAppPurchaseState.Deferred:
			    IOSNativePopUpManager.showMessage("Store Kit Response", "product " + response.productIdentifier + " state: " + response.state.ToString());
			    break;
		    case InAppPurchaseState.Failed:
			    IOSNativePopUpManager.showMessage("Check Your Internet", "Purchase " + response.state.ToString() + "!");
			    // The failure path reads response.error for its code and description.
			    Debug.Log("Transaction failed with error, code: " + response.error.code);
			    Debug.Log("Transaction failed with error, description: " + response.error.description);
			    break;
	    }
    }
    static  void onRestoreTransactionFailed()
    {
        IOSNativePopUpManager.showMessage("Fail", "Restore Failed");
    }
    static void onVerificationResponce(UnionAssets.FLE.CEvent e)
    {
        // Casts the event payload to a verification response and shows its status in a popup.
        IOSStoreKitVerificationResponse response = e.data as IOSStoreKitVerificationResponse;
        IOSNativePopUpManager.showMessage("Verification", "Transaction verification status: " + response.status.ToString());
        Debug.Log("ORIGINAL JSON ON: " + response.originalJSON);
    }

    static void OnStoreKitInited()
    {
        Debug.Log("STORE INITIALIZED!");
        // Unsubscribes itself after the first initialized event, and init won't register it again
        // while IsInited stays true.
        IOSInAppPurchaseManager.instance.removeEventListener("store_kit_initialized", OnStoreKitInited);

        IsInited = true;

    }

}
