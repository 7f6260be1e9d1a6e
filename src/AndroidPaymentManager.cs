/*
 * Connects to the Android billing service and keeps the product list. Init hooks the two handlers
 * only once, using isListening, but loads the store on every call. When setup succeeds,
 * storeProduct is refilled with each product's SKU and localized price, isInited is set, and a
 * garage that exists reloads its products. Purchase results go to the garage, which then closes
 * its buy-cash view.
 */
using UnityEngine;
using System.Collections.Generic;

public class AndroidPaymentManager {

	public static bool isInited = false;
	public static List<StoreProduct> storeProduct = new List<StoreProduct>();

	static bool isListening = false;

	public static void Init()
	{
		if (!isListening)
		{
			AndroidInAppPurchaseManager.instance.ActionBillingSetupFinished += OnBillingConnected;
			AndroidInAppPurchaseManager.instance.ActionProductPurchased += OnProductPurchased;
			isListening = true;
		}

		//connecting to the store
		AndroidInAppPurchaseManager.instance.loadStore();
	}

	public static void purchase(string sku)
	{
		AndroidInAppPurchaseManager.instance.purchase(sku);
	}

	static void OnBillingConnected(BillingResult result)
	{
		Debug.Log("OnBillingConnected: " + result.message);
		if (!result.isSuccess) return;

		// The list is emptied before it is filled, so a second successful setup replaces the
		// products instead of listing them twice.
		storeProduct.Clear();
		foreach (GoogleProductTemplate product in AndroidInAppPurchaseManager.instance.products)
			storeProduct.Add(new StoreProduct(product.SKU, product.LocalizedPrice));
		isInited = true;

		if (GarageManager.Exists())
			GarageManager.instance.LoadProducts();
	}

	static void OnProductPurchased(BillingResult result)
	{
		Debug.Log("OnProductPurchased: " + result.sku + " : " + result.message);

		if (result.isSuccess)
		{
			GarageManager.instance.UpdatePurchase(result.sku);
		}
		else
		{
			AN_PoupsProxy.showMessage("Purchase Failed", result.message);
		}
		GarageManager.instance.CloseBuyCash();
	}
}
