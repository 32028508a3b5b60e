/*
 * Wraps the Android in-app purchase plugin for five consumable packs of the MySoul currency. init
 * registers listeners once and loads the store. Once setup succeeds, product details are fetched,
 * any pack still owned is consumed, and isInited becomes true. A purchase only starts a consume;
 * the currency is credited when the consume succeeds, in AddCash, which also reports the payment
 * to Partytrack and raises BillingUIManager's success flag. Failed purchases or consumes hand the
 * plugin message to BillingUIManager.OnFailPurchased.
 */
using UnityEngine;
using System.Collections.Generic;
using UnionAssets.FLE;

public class BillingManager : MonoBehaviour {

	public const string CASH_TYPE1 = "lannetro.hero.cash.type1";
	public const string CASH_TYPE2 = "lannetro.hero.cash.type2";
	public const string CASH_TYPE3 = "lannetro.hero.cash.type3";
	public const string CASH_TYPE4 = "lannetro.hero.cash.type4";
	public const string CASH_TYPE5 = "lannetro.hero.cash.type5";

	/// <summary>
	/// Amounts of MySoul granted per SKU. BillingUIManager and AddCash also match on these values
	/// to find the SKU or the price, so each value must stay distinct.
	/// </summary>
	public const int CASH_VALUE1 = 500;
	public const int CASH_VALUE2 = 2000;
	public const int CASH_VALUE3 = 6000;
	public const int CASH_VALUE4 = 15000;
	public const int CASH_VALUE5 = 30000;
	
	/// <summary>
	/// Static, so a second init call from any instance or scene returns before adding duplicate
	/// listeners.
	/// </summary>
	private static bool ListnersAdded = false;
	
	private static bool _isInited = false;
	private static Dictionary<string, int> lo;
	private static Dictionary<string, int> lp;
	
	public static void init() {
		if(ListnersAdded) 
			return;

		AndroidInAppPurchaseManager.instance.addEventListener("on_product_purchased", OnProductPurchased);
		AndroidInAppPurchaseManager.instance.addEventListener("on_product_consumed", OnProductConsumed);
		AndroidInAppPurchaseManager.instance.addEventListener("on_billing_setup_finished", OnBillingConnected);

		AndroidInAppPurchaseManager.instance.loadStore();
		ListnersAdded = true;
	}
	
	public static void purchase(string SKU) {
		AndroidInAppPurchaseManager.instance.purchase(SKU);
	}

	public static void consume(string SKU) {
		AndroidInAppPurchaseManager.instance.consume(SKU);
	}
	
	public static bool isInited {
		get {
			return _isInited;
		}
	}
	
	/// <summary>
	/// Consuming right after the purchase makes the pack buyable again and leads to
	/// OnProductConsumed, where the currency is granted; unknown SKUs are ignored.
	/// </summary>
	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
		switch (purchase.SKU) {
		case CASH_TYPE1:
			consume(CASH_TYPE1);
			break;
		case CASH_TYPE2:
			consume(CASH_TYPE2);
			break;
		case CASH_TYPE3:
			consume(CASH_TYPE3);
			break;
		case CASH_TYPE4:
			consume(CASH_TYPE4);
			break;
		case CASH_TYPE5:
			consume(CASH_TYPE5);
			break;
		}
	}

	private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {
		switch (purchase.SKU) {
		case CASH_TYPE1:
			AddCash(CASH_VALUE1);
			break;
		case CASH_TYPE2:
			AddCash(CASH_VALUE2);
			break;
		case CASH_TYPE3:
			AddCash(CASH_VALUE3);
			break;
		case CASH_TYPE4:
			AddCash(CASH_VALUE4);
			break;
		case CASH_TYPE5:
			AddCash(CASH_VALUE5);
			break;
		}
	}

	private static void OnProductPurchased(CEvent e) {
		BillingResult result = e.data as BillingResult;
		if (result.isSuccess) {
			OnProcessingPurchasedProduct(result.purchase);
		} else {
			BillingUIManager.OnFailPurchased(result.message);
		}
	}

	private static void OnProductConsumed(CEvent e) {
		BillingResult result = e.data as BillingResult;
		if (result.isSuccess) {
			OnProcessingConsumeProduct(result.purchase);
		} else {
			BillingUIManager.OnFailPurchased(result.message);
		}
	}

	/// <summary>
	/// The listener removes itself so a repeated setup event is not handled twice. A failed setup
	/// leaves isInited false and starts nothing else.
	/// </summary>
	private static void OnBillingConnected(CEvent e) {
		BillingResult result = e.data as BillingResult;
		AndroidInAppPurchaseManager.instance.removeEventListener("on_billing_setup_finished", OnBillingConnected);
		if (result.isSuccess) {
			AndroidInAppPurchaseManager.instance.addEventListener("on_retrieve_produc_finished", OnRetrieveProductsFinised);
			AndroidInAppPurchaseManager.instance.retrieveProducDetails();
		}
	}

	private static void OnRetrieveProductsFinised(CEvent e) {
		BillingResult result = e.data as BillingResult;
		AndroidInAppPurchaseManager.instance.removeEventListener("on_retrieve_produc_finished", OnRetrieveProductsFinised);
		if (result.isSuccess) {
			UpdateStoreData();
			_isInited = true;
		} else {
			AndroidMessage.Create("Connection Responce", result.response.ToString() + " " + result.message);
		}
	}

	/// <summary>
	/// Consumes every pack the inventory still lists as purchased, so a purchase whose consume did
	/// not finish earlier is credited through OnProductConsumed once the store connects.
	/// </summary>
	private static void UpdateStoreData() {
		foreach (GoogleProductTemplate tpl in AndroidInAppPurchaseManager.instance.inventory.products) {
		}

		if (AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(CASH_TYPE1)) {
			consume(CASH_TYPE1);
		}
		if (AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(CASH_TYPE2)) {
			consume(CASH_TYPE2);
		}
		if (AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(CASH_TYPE3)) {
			consume(CASH_TYPE3);
		}
		if (AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(CASH_TYPE4)) {
			consume(CASH_TYPE4);
		}
		if (AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(CASH_TYPE5)) {
			consume(CASH_TYPE5);
		}
	}

	/// <summary>
	/// Example: consuming the second SKU adds 2000 to MySoul and passes "2000", quantity 1 and a
	/// price of 4400 in KRW to Partytrack. A cash value matching none of the five leaves the price
	/// at 0.
	/// </summary>
	private static void AddCash(int cash) {
		int mySoul = PlayerPrefs.GetInt("MySoul");
		mySoul += cash;
		PlayerPrefs.SetInt("MySoul", mySoul);

		int cashPrice = 0;
		if (cash == CASH_VALUE1) {
			cashPrice = 1100;
		} else if (cash == CASH_VALUE2) {
			cashPrice = 4400;
		} else if (cash == CASH_VALUE3) {
			cashPrice = 11000;
		} else if (cash == CASH_VALUE4) {
			cashPrice = 22000;
		} else if (cash == CASH_VALUE5) {
			cashPrice = 33000;
		}

		Partytrack.sendPayment(cash.ToString(), 1, "KRW", (double)cashPrice);

		// 최종적으로 성공 처리
		BillingUIManager.OnCompletePurchased();
	}
}
