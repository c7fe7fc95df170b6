// Stand-in for the Google in-app billing plug-in (Prime31-style; not available here).
// It answers unpaid: a purchase fails as cancelled unless a test calls SetApprovePurchases(true);
// no product is owned unless a test calls SetOwnedProducts. The products and their price strings
// are read from GoogleIAB/products.txt beside the program. Every result event is raised at once,
// during the call, through GoogleIABManager.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public enum GooglePurchaseState
	{
		Purchased = 0,
	}

	public string orderId;
	public string productId;
	public string purchaseToken;
	public GooglePurchaseState purchaseState;
}

public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string price;
}

/// <summary>The billing result events the game's GoogleIABEventListener subscribes to.</summary>
public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void BillingSupported()
	{
		if (billingSupportedEvent != null) billingSupportedEvent();
	}
	internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}
	internal static void QueryInventoryFailed(string error)
	{
		if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
	}
	internal static void PurchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
	}
	internal static void PurchaseFailed(string error, int response)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(error, response);
	}
	internal static void ConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
	}
	internal static void ConsumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
	}
}

public static class GoogleIAB
{
	// Google's billing response codes used here.
	private const int RESULT_USER_CANCELED = 1;
	private const int RESULT_ITEM_UNAVAILABLE = 4;
	private const int RESULT_ITEM_ALREADY_OWNED = 7;

	private static bool s_approvePurchases;
	private static string s_queryError;
	private static List<GooglePurchase> s_owned = new List<GooglePurchase>();
	private static Dictionary<string, string> s_prices;
	private static int s_orderCount;

	// ---- test-only setters ----

	/// <summary>Test only: purchases succeed (true) or are cancelled (false, the default).</summary>
	public static void SetApprovePurchases(bool approve)
	{
		s_approvePurchases = approve;
	}

	/// <summary>Test only: queryInventory fails with this message (null: it succeeds again).</summary>
	public static void SetQueryError(string message)
	{
		s_queryError = message;
	}

	/// <summary>Test only: the products owned from now on (bought earlier and not consumed).</summary>
	public static void SetOwnedProducts(params string[] skus)
	{
		s_owned.Clear();
		foreach (string sku in skus)
		{
			s_owned.Add(NewPurchase(sku));
		}
	}

	// ---- billing calls ----

	public static void init(string publicKey)
	{
		UnityEngine.Debug.Log("GoogleIAB.init(" + (string.IsNullOrEmpty(publicKey) ? "no key" : "key") + ")");
		GoogleIABManager.BillingSupported();
	}

	public static void enableLogging(bool shouldEnable)
	{
		UnityEngine.Debug.Log("GoogleIAB.enableLogging(" + shouldEnable + ")");
	}

	public static void setAutoVerifySignatures(bool shouldVerify)
	{
		UnityEngine.Debug.Log("GoogleIAB.setAutoVerifySignatures(" + shouldVerify + ")");
	}

	/// <summary>Answers with the owned purchases and the requested products found in products.txt.</summary>
	public static void queryInventory(string[] skus)
	{
		UnityEngine.Debug.Log("GoogleIAB.queryInventory(" + string.Join(", ", skus) + ")");
		if (s_queryError != null)
		{
			GoogleIABManager.QueryInventoryFailed(s_queryError);
			return;
		}
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			string price;
			if (Prices().TryGetValue(sku, out price))
			{
				GoogleSkuInfo info = new GoogleSkuInfo();
				info.productId = sku;
				info.title = sku;
				info.price = price;
				infos.Add(info);
			}
		}
		GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(s_owned), infos);
	}

	public static void purchaseProduct(string sku)
	{
		UnityEngine.Debug.Log("GoogleIAB.purchaseProduct(" + sku + ")");
		if (!s_approvePurchases)
		{
			GoogleIABManager.PurchaseFailed("User canceled", RESULT_USER_CANCELED);
		}
		else if (!Prices().ContainsKey(sku))
		{
			GoogleIABManager.PurchaseFailed("Item unavailable", RESULT_ITEM_UNAVAILABLE);
		}
		else if (FindOwned(sku) != null)
		{
			GoogleIABManager.PurchaseFailed("Item already owned", RESULT_ITEM_ALREADY_OWNED);
		}
		else
		{
			GooglePurchase purchase = NewPurchase(sku);
			s_owned.Add(purchase);
			GoogleIABManager.PurchaseSucceeded(purchase);
		}
	}

	public static void consumeProduct(string sku)
	{
		UnityEngine.Debug.Log("GoogleIAB.consumeProduct(" + sku + ")");
		Consume(sku);
	}

	public static void consumeProducts(string[] skus)
	{
		UnityEngine.Debug.Log("GoogleIAB.consumeProducts(" + string.Join(", ", skus) + ")");
		foreach (string sku in skus)
		{
			Consume(sku);
		}
	}

	private static void Consume(string sku)
	{
		GooglePurchase purchase = FindOwned(sku);
		if (purchase == null)
		{
			GoogleIABManager.ConsumePurchaseFailed("Item not owned: " + sku);
			return;
		}
		s_owned.Remove(purchase);
		GoogleIABManager.ConsumePurchaseSucceeded(purchase);
	}

	private static GooglePurchase FindOwned(string sku)
	{
		foreach (GooglePurchase p in s_owned)
		{
			if (p.productId == sku)
			{
				return p;
			}
		}
		return null;
	}

	private static GooglePurchase NewPurchase(string sku)
	{
		s_orderCount++;
		GooglePurchase purchase = new GooglePurchase();
		purchase.orderId = "standin." + s_orderCount;
		purchase.productId = sku;
		purchase.purchaseToken = "token." + s_orderCount;
		purchase.purchaseState = GooglePurchase.GooglePurchaseState.Purchased;
		return purchase;
	}

	/// <summary>Reads products.txt once: lines "sku TAB price string", # comments.</summary>
	private static Dictionary<string, string> Prices()
	{
		if (s_prices != null)
		{
			return s_prices;
		}
		s_prices = new Dictionary<string, string>();
		foreach (string[] cols in Listing.Read("GoogleIAB", "products.txt", "product"))
		{
			s_prices[cols[0].Trim()] = (cols.Length > 1) ? cols[1].Trim() : string.Empty;
		}
		return s_prices;
	}
}
