// Stands in for the Android billing plugin under AndroidPaymentManager: loading lists the four coin packs; a purchase answers unpaid unless a test has said paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleProductTemplate
{
	public string SKU;
	public string LocalizedPrice;
}

public class BillingResult
{
	int response;
	public string message;
	public string sku;
	public bool isSuccess { get { return response == 0; } }

	public BillingResult(int response, string message, string sku)
	{
		this.response = response;
		this.message = message;
		this.sku = sku;
	}
}

public class AndroidInAppPurchaseManager
{
	public static readonly AndroidInAppPurchaseManager instance = new AndroidInAppPurchaseManager();

	public Action<BillingResult> ActionBillingSetupFinished;
	public Action<BillingResult> ActionProductPurchased;
	public List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();

	static readonly string[,] catalogue = {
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
		products.Clear();
		for (int i = 0; i < catalogue.GetLength(0); i++)
		{
			GoogleProductTemplate product = new GoogleProductTemplate();
			product.SKU = catalogue[i, 0];
			product.LocalizedPrice = catalogue[i, 1];
			products.Add(product);
			Debug.Log("Android store product: " + product.SKU + " " + product.LocalizedPrice);
		}
		if (ActionBillingSetupFinished != null)
			ActionBillingSetupFinished(new BillingResult(0, "Billing set up", null));
	}

	public void purchase(string sku)
	{
		// 1 is the billing response for a purchase the user did not complete.
		BillingResult result = answerPaid ? new BillingResult(0, "Purchase complete", sku) : new BillingResult(1, "Payment not made", sku);
		Debug.Log("Android store purchase: " + sku + " " + result.message);
		if (ActionProductPurchased != null)
			ActionProductPurchased(result);
	}
}
