// Stands in for the iOS native plugin's StoreKit manager: loading lists the four coin packs; a purchase answers unpaid unless a test has said paid.
using System;
using UnityEngine;

public enum InAppPurchaseState { Purchased, Restored, Deferred, Failed }

public class IOSStoreKitError
{
	public int code;
	public string description;
}

public class IOSStoreKitResponse
{
	public string productIdentifier;
	public InAppPurchaseState state;
	public IOSStoreKitError error;
}

public class IOSStoreKitVerificationResponse
{
	public int status;
	public string originalJSON;
}

public class IOSInAppPurchaseManager : UnionAssets.FLE.EventDispatcher
{
	public static readonly IOSInAppPurchaseManager instance = new IOSInAppPurchaseManager();

	public Action<IOSStoreKitResponse> OnTransactionComplete;

	static readonly string[,] products = {
		{ PaymentManager.CASH_10000, "$0.99" },
		{ PaymentManager.CASH_60000, "$4.99" },
		{ PaymentManager.CASH_150000, "$9.99" },
		{ PaymentManager.CASH_500000, "$19.99" } };

	static bool answerPaid;

	// Test-only: only a test's own call makes purchases answer paid (no start, setting or host command calls it).
	public static void AnswerPaidForTest(bool paid)
	{
		answerPaid = paid;
	}

	public void loadStore()
	{
		for (int i = 0; i < products.GetLength(0); i++)
			Debug.Log("iOS store product: " + products[i, 0] + " " + products[i, 1]);
		dispatch("store_kit_initialized");
	}

	public void buyProduct(string productId)
	{
		IOSStoreKitResponse response = new IOSStoreKitResponse();
		response.productIdentifier = productId;
		response.state = answerPaid ? InAppPurchaseState.Purchased : InAppPurchaseState.Failed;
		if (!answerPaid)
		{
			response.error = new IOSStoreKitError();
			response.error.code = 2;
			response.error.description = "Payment not made";
		}
		Debug.Log("iOS store purchase: " + productId + " " + response.state);
		if (OnTransactionComplete != null)
			OnTransactionComplete(response);
	}
}
