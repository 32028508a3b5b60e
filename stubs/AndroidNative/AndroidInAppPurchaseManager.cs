// Stands in for the Android Native plugin's Google Play billing. Purchases answer unpaid; only a
// test's own `AndroidInAppPurchaseManager.TestAnswerPaid = true` (for tests only) makes them paid.
using System;
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;

public class GoogleProductTemplate
{
	public string SKU;
}

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class BillingResult
{
	public readonly int response;
	public readonly string message;
	public readonly GooglePurchaseTemplate purchase;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}

	public bool isSuccess { get { return response == 0; } }
}

public class AndroidInventory
{
	public readonly List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
	internal readonly List<string> purchased_ = new List<string>();

	public bool IsProductPurchased(string SKU) { return purchased_.Contains(SKU); }
}

public class AndroidInAppPurchaseManager : EventDispatcher
{
	/// <summary>For tests only: when true, purchases are paid.</summary>
	public static bool TestAnswerPaid { get; set; }

	public static readonly AndroidInAppPurchaseManager instance = new AndroidInAppPurchaseManager();

	public readonly AndroidInventory inventory = new AndroidInventory();

	public void loadStore()
	{
		Debug.Log("Billing: connect to the store");
		// Answers success at once, inside the call, in this stub; the plugin's setup answers
		// later, once Google Play replies.
		dispatch("on_billing_setup_finished", new BillingResult(0, "Setup successful."));
	}

	public void retrieveProducDetails()
	{
		// The store console lists the SKUs the game declares (BillingManager's string constants).
		inventory.products.Clear();
		foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type type = assembly.GetType("BillingManager");
			if (type == null)
				continue;
			foreach (var field in type.GetFields())
				if (field.IsLiteral && field.FieldType == typeof(string))
					inventory.products.Add(new GoogleProductTemplate { SKU = (string)field.GetValue(null) });
		}
		Debug.Log("Billing: " + inventory.products.Count + " products, " + inventory.purchased_.Count + " purchased");
		dispatch("on_retrieve_produc_finished", new BillingResult(0, "Inventory refresh done."));
	}

	public void purchase(string SKU)
	{
		Debug.Log("Billing: purchase " + SKU + " -> " + (TestAnswerPaid ? "paid" : "unpaid"));
		if (!TestAnswerPaid)
		{
			dispatch("on_product_purchased", new BillingResult(6, "Payment was not made."));
			return;
		}
		// Buying an SKU that is already owned adds it again and answers 0 in this stub; Google
		// Play answers 7, item already owned.
		inventory.purchased_.Add(SKU);
		dispatch("on_product_purchased", new BillingResult(0, "Success", new GooglePurchaseTemplate { SKU = SKU }));
	}

	public void consume(string SKU)
	{
		Debug.Log("Billing: consume " + SKU);
		if (!inventory.purchased_.Remove(SKU))
		{
			dispatch("on_product_consumed", new BillingResult(8, "Item not owned."));
			return;
		}
		dispatch("on_product_consumed", new BillingResult(0, "Successful consume", new GooglePurchaseTemplate { SKU = SKU }));
	}
}

public static class AndroidMessage
{
	public static void Create(string title, string message)
	{
		// Only logs in this stub; the plugin shows a native Android dialog with an OK button.
		Debug.Log("AndroidMessage: " + title + ": " + message);
	}
}
