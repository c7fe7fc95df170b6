using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Listens to the billing plug-in's static events for StoreManager, which adds it by name, calls
/// Init before each request and polls IsSuccess/IsError every frame. Success and error are set
/// by the events and cleared by Init; the lists hold the last inventory query's answer.
/// </summary>
public class GoogleIABEventListener : MonoBehaviour
{
	private bool					f_success	= false;
	private bool					f_error		= false;
	private List<GooglePurchase>	f_purchases	= new List<GooglePurchase>();
	private List<GoogleSkuInfo>		f_skuInfos	= new List<GoogleSkuInfo>();

	// Subscribed for the component's whole life, from Awake to OnDestroy.
	private void Awake()
	{
		GoogleIABManager.billingSupportedEvent			+= BillingSupported;
		GoogleIABManager.billingNotSupportedEvent		+= BillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent	+= QueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent		+= QueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent			+= PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent			+= PurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent	+= ConsumePurchaseSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent		+= ConsumePurchaseFailed;
	}

	private void OnDestroy()
	{
		GoogleIABManager.billingSupportedEvent			-= BillingSupported;
		GoogleIABManager.billingNotSupportedEvent		-= BillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent	-= QueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent		-= QueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent			-= PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent			-= PurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent	-= ConsumePurchaseSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent		-= ConsumePurchaseFailed;
	}

	/// <summary>
	/// Clears the result flags before a new request; the lists stay until the next query answers.
	/// </summary>
	public void Init()
	{
		f_success	= false;
		f_error		= false;
	}

	public bool IsSuccess()
	{
		return f_success;
	}

	public bool IsError()
	{
		return f_error;
	}

	public List<GooglePurchase> GetGooglePurchases()
	{
		return f_purchases;
	}

	public List<GoogleSkuInfo> GetGoogleSkuInfos()
	{
		return f_skuInfos;
	}

	private void BillingSupported()
	{
		Debug.Log("billing supported");
	}

	// Without billing no request can succeed, so a pending one ends as an error.
	private void BillingNotSupported(string error)
	{
		Debug.Log("billing not supported: " + error);
		f_error = true;
	}

	private void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skuInfos)
	{
		f_purchases	= (purchases != null) ? purchases : new List<GooglePurchase>();
		f_skuInfos	= (skuInfos != null) ? skuInfos : new List<GoogleSkuInfo>();
		f_success	= true;
	}

	private void QueryInventoryFailed(string error)
	{
		Debug.Log("query inventory failed: " + error);
		f_error = true;
	}

	private void PurchaseSucceeded(GooglePurchase purchase)
	{
		f_success = true;
	}

	private void PurchaseFailed(string error, int response)
	{
		Debug.Log("purchase failed: " + error + " (" + response + ")");
		f_error = true;
	}

	private void ConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		f_success = true;
	}

	private void ConsumePurchaseFailed(string error)
	{
		Debug.Log("consume failed: " + error);
		f_error = true;
	}
}
