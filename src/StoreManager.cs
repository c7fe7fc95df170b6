/*
 * Wraps Google in-app billing calls in a small state machine that callers poll. Connect adds a
 * GoogleIABEventListener component and initialises billing, moving the status from Invalid to
 * Ready. Buy, InventoryGet, ProductPriceGet and Consume each start one request only while Ready,
 * switch to Connect, and are ignored otherwise. Update checks the listener every frame while
 * connected and, on success or error, records the result and returns to Ready. Callers poll
 * IsConnect until it turns false, then read IsSuccess and GetErrorCode, and after an inventory
 * query also GetProductIds and GetItemInfos.
 */
using UnityEngine;
using System.Collections.Generic;

//================================================================================
// StoreManagerクラス
//================================================================================
public class StoreManager : Task
{
	// 接続タイプ
	public enum ConnectType
	{
		None,			// なし
		Buy,			// 購入
		InventoryGet,	// 商品情報取得
		Consume,		// 消費
	}

	// 接続ステータス
	enum ConnectStatus
	{
		Invalid,	// 無効
		Ready,		// 実行可能
		Connect,	// 接続中
	}

	// エラーコード
	public enum ErrorCode
	{
		None,		// なし
		Failed,		// 失敗
	}

	// 商品情報
	public class ItemInfo
	{
		public string productId;		// 商品ID
		public string price;
		public string formattedPrice;	// 表示用の価格文字列
	}

	/// <summary>
	/// When true, a successful purchase is followed by consuming the same product before the
	/// request finishes; Buy overwrites this on every call.
	/// </summary>
	bool			f_spend = true;
	ConnectStatus	f_status;
	ConnectType		f_type;
	bool			f_success;

	ErrorCode		f_errorCode;	// エラーコード
	/// <summary>
	/// Buy progress: 0 waits for the purchase result, 1 waits for the follow-up consume.
	/// </summary>
	int				f_step;
	string			f_productId;

	GoogleIABEventListener f_listener;

	/// <summary>
	/// Filled only by a successful inventory query and cleared when the next query starts.
	/// </summary>
	List<string>	f_productIds = new List<string>();	// プロダクトリスト
	List<ItemInfo>	f_itemInfos  = new List<ItemInfo>();	// アイテム情報リスト

	protected void Awake()
	{
		SetPauseGroup(Base.PauseGroup.System);
	}

	protected void Start()
	{
	}

	protected void Update()
	{
		// Nothing happens unless a request is running; each branch leaves Connect only when the
		// listener reports success or error, so a request that reports neither stays pending.
		if (f_status == ConnectStatus.Connect)
		{
			if (f_type == ConnectType.Buy)
			{
				if (f_step == 0) {
					if (f_listener.IsSuccess()) {
						// When step 0 succeeds with spend set, the listener is re-initialised and
						// a consume is issued, and the request stays in Connect until step 1 sees
						// that result; without spend the purchase alone counts as success.
						if (f_spend) {
							f_step = 1;
							f_listener.Init();
							GoogleIAB.consumeProduct(f_productId);
						} else {
							f_success = true;
							f_type    = ConnectType.None;
							f_status  = ConnectStatus.Ready;
						}
					} else if (f_listener.IsError()) {
						f_success   = false;
						f_errorCode = ErrorCode.Failed;
						f_type      = ConnectType.None;
						f_status    = ConnectStatus.Ready;
					}
				} else if(f_step == 1) {
					// Step 1 reports the consume result as the result of the whole Buy, so a
					// purchase that went through but failed to consume still ends with Failed.
					if (f_listener.IsSuccess())
					{
						f_success = true;
						f_type    = ConnectType.None;
						f_status  = ConnectStatus.Ready;
					} else if (f_listener.IsError()) {
						f_success   = false;
						f_errorCode = ErrorCode.Failed;
						f_type      = ConnectType.None;
						f_status    = ConnectStatus.Ready;
					}
				}
			}
			else if (f_type == ConnectType.InventoryGet)
			{
				if (f_listener.IsSuccess()) {
					f_success = true;
					f_type    = ConnectType.None;
					f_status  = ConnectStatus.Ready;
					// Only purchases in the Purchased state are recorded as owned product IDs.
					List<GooglePurchase> purchases = f_listener.GetGooglePurchases();
					foreach (GooglePurchase purchase in purchases) {
						if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
							f_productIds.Add(purchase.productId);
						}
					}
					List<GoogleSkuInfo> skuInfos = f_listener.GetGoogleSkuInfos();
					foreach (GoogleSkuInfo skuInfo in skuInfos) {
						ItemInfo itemInfo                = new ItemInfo();
						itemInfo.productId               = skuInfo.productId;
						// price keeps only the digits of the store's display string, while
						// formattedPrice keeps the string unchanged.
						itemInfo.price                   = FormattedPriceToPrice(skuInfo.price);
						itemInfo.formattedPrice          = skuInfo.price;
						f_itemInfos.Add(itemInfo);
					}
				} else if (f_listener.IsError()) {
					f_success   = false;
					f_errorCode = ErrorCode.Failed;
					f_type      = ConnectType.None;
					f_status    = ConnectStatus.Ready;
				}
			}
			else if (f_type == ConnectType.Consume)
			{
				if(f_listener.IsSuccess())
				{
					f_success = true;
					f_type    = ConnectType.None;
					f_status  = ConnectStatus.Ready;
				}
				else if(f_listener.IsError())
				{
					f_success   = false;
					f_errorCode = ErrorCode.Failed;
					f_type      = ConnectType.None;
					f_status    = ConnectStatus.Ready;
				}
			}
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// Removes the listener when this object is destroyed.
		Disconnect();
	}

	public void Connect(string publicKey = null)
	{
		// Any earlier listener is removed first, so calling Connect twice leaves a single
		// listener.
		Disconnect();

		f_listener = gameObject.AddComponent("GoogleIABEventListener") as GoogleIABEventListener;
		
		GoogleIAB.init(publicKey);
		GoogleIAB.enableLogging(false);
		GoogleIAB.setAutoVerifySignatures(true);
		
		f_status = ConnectStatus.Ready;
	}

	public void Disconnect()
	{
		// Acts only when Ready or Connect, so repeated calls do nothing after the first;
		// disconnecting mid-request stops polling without setting a result.
		if (f_status != ConnectStatus.Invalid)
		{
			Destroy(gameObject.GetComponent("GoogleIABEventListener"));
			f_listener = null;
			f_status = ConnectStatus.Invalid;
		}
	}

	//====================================================================================
	// 課金する
	//====================================================================================
	public void Buy(string productId, bool spend = true)
	{
		// Resets the result fields and the step counter before starting, so an earlier request's
		// outcome is not read as this one's.
		if (f_status == ConnectStatus.Ready) {
			f_success          = false;
			f_errorCode        = ErrorCode.None;
			f_step             = 0;
			f_productId        = productId;
			f_spend            = spend;
			f_listener.Init();
			GoogleIAB.purchaseProduct(f_productId);
			f_status = ConnectStatus.Connect;
			f_type = ConnectType.Buy;
		}
	}

	//====================================================================================
	// 商品一覧を取得
	//====================================================================================
	public void ProductPriceGet(string[] productIds)
	{
		Debug.Log("ProductPriceGet");
		// Starts the same query as InventoryGet, with logging; a call made while not Ready is
		// logged and dropped.
		if (f_status == ConnectStatus.Ready) {
			f_success = false;
			f_errorCode = ErrorCode.None;
			f_listener.Init();
			f_productIds.Clear();
			f_itemInfos.Clear();
			GoogleIAB.queryInventory(productIds);
			f_status = ConnectStatus.Connect;
			f_type = ConnectType.InventoryGet;
		} else {
			Debug.Log("[Error]:ConnectStatus...." + f_status);
		}
	}

	//====================================================================================
	// 購入済みアイテムと商品情報を取得
	//====================================================================================
	public void InventoryGet(string[] productIds)
	{
		if (f_status == ConnectStatus.Ready) {
			f_success = false;
			f_errorCode = ErrorCode.None;
			f_listener.Init();
			f_productIds.Clear();
			f_itemInfos.Clear();
			GoogleIAB.queryInventory(productIds);
			f_status = ConnectStatus.Connect;
			f_type = ConnectType.InventoryGet;
		}
	}

	//====================================================================================
	// アイテムを消費する
	//====================================================================================
	public void Consume(string productId)
	{
		if(f_status == ConnectStatus.Ready)
		{
			f_success   = false;
			f_errorCode = ErrorCode.None;
			f_listener.Init();
			GoogleIAB.consumeProduct(productId);
			f_status    = ConnectStatus.Connect;
			f_type      = ConnectType.Consume;
		}
	}

	//====================================================================================
	// 複数のアイテムを消費する
	//====================================================================================
	public void Consume(string[] productIds)
	{
		if (f_status == ConnectStatus.Ready)
		{
			f_success   = false;
			f_errorCode = ErrorCode.None;
			f_listener.Init();
			// Several products are consumed in one request, so IsSuccess reflects the single
			// result the listener reports.
			GoogleIAB.consumeProducts(productIds);
			f_status    = ConnectStatus.Connect;
			f_type      = ConnectType.Consume;
		}
	}

	//====================================================================================
	// 接続タイプを取得
	//====================================================================================
	public ConnectType GetConnectType()
	{
		return f_type;
	}
		
	//====================================================================================
	// 接続中か
	//====================================================================================
	public bool IsConnect()
	{
		// False both before any request and after one finishes, so IsSuccess is meaningful only
		// once a request has been started and this has turned false again.
		return f_status == ConnectStatus.Connect ? true : false;
	}

	//====================================================================================
	// 成功したか
	//====================================================================================
	public bool IsSuccess()
	{
		return f_success;
	}

	//====================================================================================
	// エラーコードを取得
	//====================================================================================
	public ErrorCode GetErrorCode()
	{
		return f_errorCode;
	}

	//====================================================================================
	// プロダクトリストを取得する
	//====================================================================================
	public List<string> GetProductIds()
	{
		// Returns the live lists, not copies, so their contents change when the next inventory
		// query starts.
		return f_productIds;
	}

	//====================================================================================
	// アイテム情報リストを取得する
	//====================================================================================
	public List<ItemInfo> GetItemInfos()
	{
		return f_itemInfos;
	}

	/// <summary>
	/// Keeps only characters that char.IsNumber accepts, dropping currency signs and separators:
	/// "¥1,200" gives "1200", and an empty string gives an empty result.
	/// </summary>
	private string FormattedPriceToPrice(string formattedPrice)
	{
		System.Text.StringBuilder price = new System.Text.StringBuilder();
		for (int i = 0; i < formattedPrice.Length; i++)
		{
			if (char.IsNumber(formattedPrice[i]))
			{
				price.Append(formattedPrice[i]);
			}
		}
		return price.ToString();
	}
}
