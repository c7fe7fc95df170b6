/*
 * Runs an in-app shop screen with a money panel and a coin panel as a per-frame phase machine.
 * OnUpdate calls one phase handler per frame, then always advances the number tweens and the
 * button and arrow animation. _Init builds both panels and fills prices and owned counts from
 * Work, then either fetches store prices in _Connect or goes straight to _FadeIn. From _Select, a
 * chosen item passes through a confirmation dialog, a Buy request, and then result effects with a
 * count-up or an error dialog with retry. f_state is a sub-step counter that several phases reuse,
 * and f_selectPurchaseNo carries the chosen entry index across phases.
 */
using UnityEngine;

// *************************************************
// 決済画面の表示を行うクラス
// *************************************************
public class Purchase : Task
{
	// ベースフェーズの定義
	private const int PHASE_INIT			= 0;
	/// <summary>
	/// Phases are compared numerically in UpdatePageButton (GetPhase() &gt; 3), so PHASE_SELECT and
	/// every later value count as "after fade-in"; keep that ordering when inserting phases.
	/// </summary>
	private const int PHASE_CONNECT			= 1;
	private const int PHASE_CONNECT_ERROR	= 2;
	private const int PHASE_FADE_IN			= 3;
	private const int PHASE_SELECT			= 4;
	private const int PHASE_CHANGE_WINDOW	= 5;
	private const int PHASE_PURCHASE_CHECK	= 6;
	private const int PHASE_PURCHASE		= 7;
	private const int PHASE_PURCHASE_RESULT	= 8;
	private const int PHASE_ERROR			= 9;
	private const int PHASE_FADE_OUT		= 10;
	
	// メニューはspriteで表示
	private const int MENU_PURCHASE_BG			= 0;
	/// <summary>
	/// Indexes into f_menuSprites, and MENU_MAX sizes that array. The two BASE slots never get a
	/// menu layout; each MIDDLE sprite is parented to its BASE, so moving a BASE slides the whole
	/// panel. The walking cats are also parented to a BASE while a switch runs.
	/// </summary>
	private const int MENU_PURCHASE_MONEY_BASE	= 1;
	private const int MENU_PURCHASE_MONEY_BOTTOM= 2;
	private const int MENU_PURCHASE_MONEY_MIDDLE= 3;
	private const int MENU_PURCHASE_COIN_BASE	= 4;
	private const int MENU_PURCHASE_COIN_BOTTOM	= 5;
	private const int MENU_PURCHASE_COIN_MIDDLE	= 6;
	private const int MENU_MAX					= 7;

	// アニメーション用
	private MenuSprite[]	f_menuSprites;
	/// <summary>
	/// Slots in f_animationSprites. The two EFFECT slots are driven by PlayAnimation for purchase
	/// effects, and the four CAT slots by _ChangeWindow for the walking animation during a panel
	/// switch.
	/// </summary>
	private const int ANIMATION_EFFECT_00	= 0;
	private const int ANIMATION_EFFECT_01	= 1;
	private const int ANIMATION_CAT_L_00	= 2;
	private const int ANIMATION_CAT_R_00	= 3;
	private const int ANIMATION_CAT_L_01	= 4;
	private const int ANIMATION_CAT_R_01	= 5;
	private const int ANIMATION_MAX			= 6;

	// 枚数アニメ設定用
	private const int ANIM_TYPE_INCREASES	= 0;	// 増える
	private const int ANIM_TYPE_DECREASES	= 1;	// 減る
	private AnimationSprite[]			f_animationSprites;
	/// <summary>
	/// Linear tween state for one displayed count. OnAwake creates one per buying type, SetNumValue
	/// fills it, and UpdateMoveInfo advances elapsedTime by one per frame while processing is true.
	/// </summary>
	protected class MoveInfo
	{
		public int startValue;			// 開始値
		public int endValue;			// 終了値
		public bool processing;			// 処理中フラグ
		public int targetTime;			// 移動目標時間
		public int elapsedTime;			// 移動経過時間
		// コンストラクタ
		public MoveInfo()
		{
		}
	}
	/// <summary>
	/// Indexed by (int)Work.BuyingType, like f_nums and f_selectOffset; all three have length 2, so
	/// the casts of Money and Coin must stay 0 and 1.
	/// </summary>
	private MoveInfo[]			f_moveInfos;

	// 状態
	private bool				f_mainMenuCreated;						// メニューを作ったかどうか
	/// <summary>
	/// Passed to Exit by _FadeOut and _ConnectError; in this class it is only ever set to
	/// ConstParams.EXIT_CODE_TO_MENU.
	/// </summary>
	private int					f_exitCode;
	/// <summary>
	/// Sub-step counter shared by _Connect, _FadeIn, _ChangeWindow, _Purchase and _PurchaseResult.
	/// Each phase gives it its own numbering, so every phase resets it on entry before reading it.
	/// </summary>
	private int					f_state;

	// マイフレームの待ち用変数
	private int f_waitFrame;

	// 枚数処理用
	private int[]				f_nums;

	// ダイアログ
	private Dialog				f_dialog;
	/// <summary>
	/// Snapshot of the store manager's pending product ids sent to Consume, kept so the consume
	/// result step can credit each id to the matching entry.
	/// </summary>
	private string[]			f_consumeProductIds;
	/// <summary>
	/// Index into the money or coin info list, whichever Work.buyingType selects. _Select sets it
	/// back to -1 every frame, and the check, purchase and result phases all read it as a list
	/// index.
	/// </summary>
	private int					f_selectPurchaseNo = -1;

	// 接続処理用変数
	// 通信中のステート管理用定数定義
	private const int STATE_CONNECT_INIT				= 0;				//通信中ロード画面表示
	/// <summary>
	/// Values of f_state used only inside _Connect. Other phases use 0–5 and the 100- and
	/// 200-series for their own steps.
	/// </summary>
	private const int STATE_CONNECT_REQUEST_PRICE		= 1;				//検索リクエスト送信
	private const int STATE_CONNECT_REPLACE_PRICE		= 2;				//検索リクエスト
	private const int STATE_CONNECT_CONSUME				= 3;				//消費リクエスト送
	private const int STATE_CONNECT_CONSUME_RESULT		= 4;				//消費リクエスト結
	private const int STATE_CONNECT_NEXT				= 5;				//次の処理
	private const int STATE_CONNECT_ERROR				= 6;				//失敗
	// ローディング
	private Loading				f_loading;

	// その他
	private Wipe				f_wipe;
	/// <summary>
	/// Angle in degrees for the page-button pulse. It grows by 10 per frame, so one full sine cycle
	/// takes 36 frames, and it drops to 0 whenever the pulse stops.
	/// </summary>
	private int		  			f_buttonUpdateFrame;
	private int					f_arrowUpdateFrame;
	/// <summary>
	/// Extra snap speed for a scroll list. It is held at 10 while the list is dragged and
	/// multiplied by 0.8 every frame after release, so the snap step is 12, then 10, then 8.4 units
	/// and shrinks toward 2.
	/// </summary>
	private float				f_moneyScrollFrame;
	private float				f_coinScrollFrame;

	// スクロールを使用しているので以下を定義
	// スクロールで上方向に一つ見えなくなっているか
	private int[]				f_selectOffset = new int[2];
	
	// セッティングの画面用
	// 準備画像
	private static string[] MenuImages =
	{
		"shop/menu_shop_bg",
		"shop/menu_coinshop_bottom",
		"shop/menu_coinshop_middle",
		"shop/menu_moneyshop_bottom",
		"shop/menu_moneyshop_middle",
	};
	/// <summary>
	/// Loaded by pdb.LoadAnimation in OnAwake and unloaded in OnDestroy. PlayAnimation and
	/// _ChangeWindow ask for these animations by the file name alone, with the type and digits
	/// built at runtime.
	/// </summary>
	private static string[] AnimationImages =
	{
		"shop/assets/eff_shop_coin_00_ssa",
		"shop/assets/eff_shop_coin_01_ssa",
		"shop/assets/eff_shop_coin_10_ssa",
		"shop/assets/eff_shop_coin_11_ssa",
		"shop/assets/eff_shop_coin_20_ssa",
		"shop/assets/eff_shop_coin_21_ssa",
		"shop/assets/eff_shop_coin_30_ssa",
		"shop/assets/eff_shop_coin_31_ssa",
		"shop/assets/eff_shop_money_00_ssa",
		"shop/assets/eff_shop_money_01_ssa",
		"shop/assets/eff_shop_money_10_ssa",
		"shop/assets/eff_shop_money_11_ssa",
		"shop/assets/eff_shop_money_20_ssa",
		"shop/assets/eff_shop_money_30_ssa",
		"shop/assets/eff_shop_money_31_ssa",
		"shop/assets/obj_cat00_walk_ssa",
		"shop/assets/obj_cat01_walk_ssa"
	};
	
	// 生成(Taskのリソース生成後に1度だけ呼ばれる関数)
	public override void OnAwake()
	{
		// Base setup runs first. Sprite slots, tween state and the loading and wipe tasks must all
		// exist here, because the phase handlers and UpdatePageButton read them from the first
		// OnUpdate on.
		base.OnAwake();

		// 使用する画像を読み込む
		pdb.LoadMenu(MenuImages, "MenuPrefabs/@@@@@/");

		// アニメーション用画像を読み込む
		pdb.LoadAnimation(AnimationImages, "SpritePrefabs/@@@@@/anime/");

		// 動く数字アニメ用データの初期化
		f_moveInfos = new MoveInfo[2];
		// f_nums, f_moveInfos and f_selectOffset are filled by one loop over f_moveInfos.Length,
		// so all three arrays must keep the same length.
		f_nums = new int[2];

		// 数字アニメ用の初期化
		for(int i = 0; i < f_moveInfos.Length; i++)
		{
			f_moveInfos[i] = new MoveInfo();
			f_nums[i] = 0;
			f_selectOffset[i] = 0;
		}

		// メニュー生成
		f_menuSprites = new MenuSprite[MENU_MAX];
		for(int i = 0; i < f_menuSprites.Length; i++)
		{
			// All seven slots get an empty menu sprite. Only BG, MIDDLE and BOTTOM later receive a
			// layout through SetMenu.
			f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite");
		}

		// アニメーション用
		f_animationSprites = new AnimationSprite[ANIMATION_MAX];
		for(int i = 0; i < f_animationSprites.Length; i++)
		{
			f_animationSprites[i] = AddSprite("AnimationSprite", "animationSprites") as AnimationSprite;
		}

		// ローディングの生成
		if(f_loading == null)
		{
			// Created only when absent, then placed and hidden. It is shown again only while
			// _Connect and _Purchase wait for the store.
			f_loading = AddTask("Loading", "loading") as Loading;
			f_loading.SetLoadingInfo(Loading.LoadingInfoType.Connecting, 320.0f, -400.0f);
			f_loading.SetVisible(false);
		}
		// ワイプの生成
		f_wipe = AddTask("Wipe", "wipe(Purchase)") as Wipe;
		// リソースアンロード
		ResourceLoader.UnloadUnused();
		// 背景色設定
		Work.cameras[0].SetBackGroundColor(Utility.ToColor(255, 255, 255, 255));
		// 端末の戻るボタンを許可しない
		Work.backKeyLocked = true;
	}
	
	// 開始(Updateが呼ばれる直前に1度だけ呼ばれる関数)
	public override void OnStart()
	{
		base.OnStart();
	}
	
	// 破棄
	public override void OnDestroy()
	{
		// Base teardown, then the loaded assets are released. A looping purchase sound still
		// playing, for example when the screen is destroyed mid-effect, is stopped at once, and
		// seChannel is reset so it is not stopped twice.
		base.OnDestroy();

		// 読み込んだ画像を削除
		pdb.UnloadMenu(MenuImages);

		// アニメーション用画像を削除
		pdb.UnloadAnimation(AnimationImages);

		//SEの停止
		if(soundPlayer != null && seChannel != SoundPlayer.SeChannel.Unset)
		{
			soundPlayer.StopSe(seChannel, 0.0f);
			seChannel = SoundPlayer.SeChannel.Unset;
		}
	}

	//------------------------------------------------------------------------

	// 更新処理
	public override void OnUpdate()
	{
		// Exactly one phase handler runs per frame. The two calls after the switch run in every
		// phase, so count-ups and arrow animation keep going under dialogs and transitions.
		base.OnUpdate();

		// フェーズ制御
		switch(GetPhase())
		{
		case PHASE_INIT:
			_Init();
			break;
		case PHASE_CONNECT:
			_Connect();
			break;
		case PHASE_CONNECT_ERROR:
			_ConnectError();
			break;
		case PHASE_FADE_IN:
			_FadeIn();
			break;
		case PHASE_SELECT:
			_Select();
			break;
		case PHASE_CHANGE_WINDOW:
			_ChangeWindow();
			break;
		case PHASE_PURCHASE_CHECK:
			_PurchaseCheck();
			break;
		case PHASE_PURCHASE:
			_Purchase();
			break;
		case PHASE_PURCHASE_RESULT:
			_PurchaseResult();
			break;
		case PHASE_ERROR:
			_Error();
			break;
		case PHASE_FADE_OUT:
			_FadeOut();
			break;
		}

		//移動中の表示の更新
		UpdateMoveInfo();
		UpdatePageButton();
	}

	//------------------------------------------------------------------------
	// フェーズ関数

	// 初期化
	private void _Init()
	{
		// メニューの作成
		CreatePurchaseMenu();
		// マネーショップメニューの作成
		CreateMoneyMenu();
		// コインショップメニューの作成
		CreateCoinMenu();
		// 選択情報の解除
		DisableSelectButton();

		// 現在の購入タイプに合わせて位置を変える
		if(Work.buyingType == Work.BuyingType.Money)
		{ // マネー
			// The active panel sits at x=0 and the other is parked off-screen at ±1000. These are
			// the same rest positions _ChangeWindow leaves when it finishes.
			f_menuSprites[MENU_PURCHASE_MONEY_BASE].SetPosition(0, 0, ConstParams.LAYER_PUECHASE_UI);
			f_menuSprites[MENU_PURCHASE_COIN_BASE].SetPosition(1000, 0, ConstParams.LAYER_PUECHASE_UI);
		}
		else
		{ // コイン
			f_menuSprites[MENU_PURCHASE_MONEY_BASE].SetPosition(-1000, 0, ConstParams.LAYER_PUECHASE_UI);
			f_menuSprites[MENU_PURCHASE_COIN_BASE].SetPosition(0, 0, ConstParams.LAYER_PUECHASE_UI);
		}
		// 各値段をセット
		int i = 0;
		foreach(InAppDataInfo inAppDataInfo in Work.moneyInAppDataInfoList)
		{
			// Labels are named by position: the third list entry writes "text_02" and
			// "number_02_l_yellow0". The layout therefore needs one label pair per entry. Prices
			// here are whatever formattedPrice holds before any store fetch; UpdatePrice rewrites
			// the text later.
			f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetText("text_0" + i, inAppDataInfo.formattedPrice);
			f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetNumberValue("number_0" + i + "_l_yellow0", inAppDataInfo.numMoney, MenuSprite.AlignmentType.Right, false);
			i++;
		}
		i = 0;
		foreach(InAppDataInfo inAppDataInfo in Work.coinInAppDataInfoList)
		{
			f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetText("text_0" + i, inAppDataInfo.formattedPrice);
			f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetNumberValue("number_0" + i + "_l_yellow0", inAppDataInfo.numCoins, MenuSprite.AlignmentType.Right, false);
			i++;
		}

		// コインやにゃんこばんの枚数をワークから持ってきて設定
		SetNumValue((int)Work.BuyingType.Money, Work.systemData.numMoney);
		SetNumValue((int)Work.BuyingType.Coin, Work.systemData.numCoins);

		// 接続を行うか
		if(Work.inAppLoaded)
		{ // もう取得済み
			f_loading.SetVisible(false);
			SetPhase(PHASE_FADE_IN);
		}
		else
		{ // 取得処理を行う
			SetPhase(PHASE_CONNECT);
		}
	}

	// 接続
	private void _Connect()
	{
		// On the first frame of the phase, the loading indicator is shown and the sub-state
		// restarts at INIT. A retry from _ConnectError therefore starts from a fresh request.
		if(GetPhaseTime() == 0)
		{
			f_loading.SetVisible(true);
			f_state = 0;
		}
		if(f_state == STATE_CONNECT_INIT)
		{
			// マイフレームの待ち用変数初期化
			InitWaitFrame();

			// 次は商品価格取得
			f_state = STATE_CONNECT_REQUEST_PRICE;
		}
		else if(f_state == STATE_CONNECT_REQUEST_PRICE)
		{
			// 取得する商品数
			int length = Work.coinInAppDataInfoList.Count + Work.moneyInAppDataInfoList.Count;
			// Product ids are laid out with coin entries first and then money entries, filling all
			// slots. For 5 coin and 5 money entries, ids[0..4] are coin and ids[5..9] are money.
			int i = 0;
			// 商品IDのリスト作成
			string[] productIds = new string[length];
			foreach(InAppDataInfo inAppDataInfo in Work.coinInAppDataInfoList)
			{
				productIds[i] = inAppDataInfo.entryId;
				i++;
			}
			foreach(InAppDataInfo inAppDataInfo in Work.moneyInAppDataInfoList)
			{
				productIds[i] = inAppDataInfo.entryId;
				i++;
			}
			//StoreManagerクラスから商品情報を取得する
			Work.storeManager.ProductPriceGet(productIds);
			// The request is asynchronous. The next state polls IsConnect and IsSuccess every
			// frame until the store finishes.
			f_state = STATE_CONNECT_REPLACE_PRICE;
		}
		else if(f_state == STATE_CONNECT_REPLACE_PRICE)
		{
			//通信中フラグ
			if(!Work.storeManager.IsConnect())
			{
				// Reached only once the store is no longer connecting. Until then the state is
				// unchanged and this check repeats next frame.
				if(Work.storeManager.IsSuccess())
				{
					//成功したら

					// 通信後の処理で必要な情報を作る
					bool bFind = false;
					// Each returned item is matched by productId, first against the coin list and,
					// only if not found there, against the money list. Its price and
					// formattedPrice are copied into that entry. Items matching neither list are
					// ignored.
					foreach(StoreManager.ItemInfo itemInfo in Work.storeManager.GetItemInfos())
					{
						bFind = false;
						foreach(InAppDataInfo inAppDataInfo in Work.coinInAppDataInfoList)
						{
							if(itemInfo.productId == inAppDataInfo.entryId)
							{
								inAppDataInfo.price = itemInfo.price;
								inAppDataInfo.formattedPrice = itemInfo.formattedPrice;
								bFind = true;
								break;
							}
						}
						if(!bFind)
						{
							foreach(InAppDataInfo inAppDataInfo in Work.moneyInAppDataInfoList)
							{
								if(itemInfo.productId == inAppDataInfo.entryId)
								{
									inAppDataInfo.price = itemInfo.price;
									inAppDataInfo.formattedPrice = itemInfo.formattedPrice;
									bFind = true;
									break;
								}
							}
						}
					}
					// Marks prices as fetched so _Init skips the connection next time.
					Work.inAppLoaded = true;
					// 商品取得完了状態
					f_state = STATE_CONNECT_NEXT;
				}
				else
				{
					//失敗したら
					// 通信エラー処理
					f_state = STATE_CONNECT_ERROR;
					Work.inAppLoaded = false;
				}
			}
		}
		else if(f_state == STATE_CONNECT_CONSUME)
		{
			// All pending ids are copied into f_consumeProductIds and sent in one Consume call.
			// With none pending, the step finishes directly as loaded.
			if(Work.storeManager.GetProductIds().Count > 0)
			{
				int i = 0;
				f_consumeProductIds = null;
				f_consumeProductIds = new string[Work.storeManager.GetProductIds().Count];
				foreach(string productId in Work.storeManager.GetProductIds())
				{
					f_consumeProductIds[i++] = productId;
				}
				Work.storeManager.Consume(f_consumeProductIds);
				f_state = STATE_CONNECT_CONSUME_RESULT;
			}
			else
			{
				//残ってるものは無いので次の処理に進む
				Work.inAppLoaded = true;
				// 商品取得完了状態
				f_state = STATE_CONNECT_NEXT;
			}
		}
		else if(f_state == STATE_CONNECT_CONSUME_RESULT)
		{
			//通信中フラグ
			if(!Work.storeManager.IsConnect())
			{
				if(Work.storeManager.IsSuccess())
				{
					if(f_consumeProductIds != null)
					{
						//成功したら
						bool bFind = false;
						// Each consumed id adds the count of the matching coin entry, or else the
						// matching money entry, to the saved totals. A sum above the upper bound
						// is cut down to it, and ids matching no entry add nothing.
						for(int i = 0; i < f_consumeProductIds.Length; i++)
						{
							bFind = false;
							//にゃんこいん
							foreach(InAppDataInfo inAppDataInfo in Work.coinInAppDataInfoList)
							{
								if(f_consumeProductIds[i] == inAppDataInfo.entryId)
								{
									// Example: 50 owned plus a 100-coin entry gives 150, which is
									// kept unless it exceeds ConstParams.MAXIMUM_NUM_COINS.
									Work.systemData.numCoins += inAppDataInfo.numCoins;
									Work.systemData.numCoins = Utility.Clamp(Work.systemData.numCoins, 0, ConstParams.MAXIMUM_NUM_COINS);
									bFind = true;
									break;
								}
							}
							if(!bFind)
							{
								//にゃんこばん
								foreach(InAppDataInfo inAppDataInfo in Work.moneyInAppDataInfoList)
								{
									if(f_consumeProductIds[i] == inAppDataInfo.entryId)
									{
										Work.systemData.numMoney += inAppDataInfo.numMoney;
										Work.systemData.numMoney = Utility.Clamp(Work.systemData.numMoney, 0, 999);
										break;
									}
								}
							}
						}
						// データを保存
						Work.systemData.updated = true;
						// Saved right after crediting so the new balance persists. This only
						// happens when an id snapshot exists.
						FileManager.SaveSystemData(Work.systemData);
					}
					Work.inAppLoaded = true;
					// 商品取得完了状態
					f_state = STATE_CONNECT_NEXT;
				}
				else 
				{
					//失敗したら
					// 通信エラー処理
					Work.inAppLoaded = false;
					f_state = STATE_CONNECT_ERROR;
				}
			}
		}
		else if(f_state == STATE_CONNECT_NEXT)
		{
			//情報取得が完了したのでフェードインへ
			f_loading.SetVisible(false);
			// Loading is hidden here because _FadeIn shows the panels next.
			SetPhase(PHASE_FADE_IN);
		}
		else if(f_state == STATE_CONNECT_ERROR)
		{
			// 接続エラー
			SetPhase(PHASE_CONNECT_ERROR);
		}
	}

	// 接続エラー
	private void _ConnectError()
	{
		// First frame only: the loading indicator is hidden, since the request has ended.
		if(GetPhaseTime() == 0)
		{
			f_loading.SetVisible(false);
			
			// 選択情報の解除
			DisableSelectButton();
		}

		// The dialog is created on the first frame where f_dialog is null, and later frames poll
		// it. Yes re-enters PHASE_CONNECT, which restarts the request. No leaves straight to the
		// menu without a fade.
		if(f_dialog == null)
		{
			// 選択情報の解除
			DisableSelectButton();

			// テキストの取得
			string message = Utility.GetText("error", 19);	// 商品の取得に失敗しました。
			// ダイアログの生成
			f_dialog = AddTask("Dialog", "dialog") as Dialog;
			// ダイアログを開く
			f_dialog.Initialized(Dialog.DialogType.YesNo, message, -350.0f, Dialog.AnimationType.Scaling);
		}
		else
		{
			if(f_dialog.IsExited())
			{
				if(f_dialog.GetSelectButton() == Dialog.ButtonType.Yes)
				{
					SetPhase(PHASE_CONNECT);
				}
				else if(f_dialog.GetSelectButton() == Dialog.ButtonType.No)
				{
					//ゲーム画面へ戻る
					f_exitCode = ConstParams.EXIT_CODE_TO_MENU;
					//リトライ画面のテクスチュアは残っているので背景色を戻しておく
					Work.cameras[0].SetBackGroundColor(Utility.ToColor(222, 250, 255, 255));
					// The background colour is put back to the same value _FadeOut uses, replacing
					// the white set in OnAwake, before exiting.
					Exit(f_exitCode);
				}
			}
		}
	}

	// フェードイン
	private void _FadeIn()
	{
		// First frame: the global white fade-in starts, price labels are refreshed and the
		// sub-state reset. Later frames act only once the wipe has finished.
		if(GetPhaseTime() == 0)
		{
			Work.wipe.Play(Wipe.WipeType.WhiteFadeIn, ConstParams.LAYER_WIPE);
			UpdatePrice();
			f_loading.SetVisible(false);
			f_state = 0;
		}
		else if(Work.wipe.IsPlaying() == false)
		{
			// フェードインの終了を待つ
			if(f_state == 0)
			{
				// Sub-state 0 slides the active panel's bottom bar up from y=-500 to 0. Later
				// frames wait for that move to stop before handing input to PHASE_SELECT.
				if(Work.buyingType == Work.BuyingType.Money)
				{ // マネー
					OpenMoneyBottomMenu(PHASE_FADE_OUT);
				}
				else
				{ // コイン
					OpenCoinBottomMenu(PHASE_FADE_OUT);
				}
				f_state++;
			}
			else if(Work.buyingType == Work.BuyingType.Money)
			{ // マネー終了待ち
				if(!IsMoneyBottomMenuMoving())
				{
					f_state = 0;
					SetPhase(PHASE_SELECT);
				}
			}
			else
			{ // コイン終了待ち
				if(!IsCoinBottomMenuMoving())
				{
					f_state = 0;
					SetPhase(PHASE_SELECT);
				}
			}
		}
	}

	// 操作選択
	private void _Select()
	{
		// Reset every frame, so -1 means nothing was picked this frame; the button loop below may
		// set it.
		f_selectPurchaseNo = -1;
		// Input is enabled only on entering this phase, because every other phase disables it. The
		// back key unlocks here as well.
		if(GetPhaseTime() == 0)
		{
			Work.backKeyLocked = false;
			EnableSelectButton();
		}

		// 各値段の更新
		UpdatePrice();

		// While a list is not being dragged, it snaps to the nearer end of its 0..139 range: y at
		// or below 70 moves toward 0, above 70 toward 139. A position outside the range is left
		// alone.
		bool moneyDragFlag = f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].IsTouchedScrollItem("scroll_list");
		if(moneyDragFlag == false)
		{
			// スクロールタッチしていなければ自動で位置調整
			Vector3 basePosition = f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].GetPosition("scroll_list");
			Vector4 clipRange = f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].GetScrollClipRange("scroll_list");
			if(basePosition.y > 139 || basePosition.y < 0)
			{
				// 位置調整する必要なし
			}
			else if(basePosition.y <= 70)
			{
				// 中間より小さい値の場合下へ捲っていく
				basePosition.y -= 2 + f_moneyScrollFrame;
				// Example: releasing at y=60 moves to 48 (step 12), then 38 (step 10), then 29.6
				// (step 8.4), and so on, until it is clamped at 0.
				if(basePosition.y <= 0)
				{
					basePosition.y = 0;
				}
			}
			else
			{
				// 中間より大きい値の場合上へ捲っていく
				basePosition.y += 2 + f_moneyScrollFrame;
				if(basePosition.y >= 139)
				{
					basePosition.y = 139;
				}
			}
			
			// Decay applies on every undragged frame, even when no snap happens, so the speed
			// settles toward 0.
			f_moneyScrollFrame *= 0.8f;

			// The clip range moves opposite to the list by the same amount: y=0 gives clip y=125
			// and y=139 gives -14. The visible window therefore stays fixed while the list moves.
			clipRange.y = 125 - basePosition.y;
			
			f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetPosition("scroll_list", basePosition);
			f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetScrollClipRange("scroll_list", clipRange);
		}
		else
		{
			// Held at 10 while dragging, so the first snap step after release is 12 units.
			f_moneyScrollFrame = 10;
		}

		//コイン

		// スクロールタッチ判定
		bool coinDragFlag = f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].IsTouchedScrollItem("scroll_list");
		// Same drag and snap handling as the money list, for the coin list.
		if(coinDragFlag == false)
		{
			// スクロールタッチしていなければ自動で位置調整
			Vector3 basePosition = f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].GetPosition("scroll_list");
			Vector4 clipRange = f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].GetScrollClipRange("scroll_list");
			if(basePosition.y > 139 || basePosition.y < 0)
			{
				// 位置調整する必要なし
			}
			else if(basePosition.y <= 70)
			{
				// 中間より小さい値の場合下へ捲っていく
				basePosition.y -= 2 + f_coinScrollFrame;
				if(basePosition.y <= 0)
				{
					basePosition.y = 0;
				}
			}
			else
			{
				// 中間より大きい値の場合上へ捲っていく
				basePosition.y += 2 + f_coinScrollFrame;
				if(basePosition.y >= 139)
				{
					basePosition.y = 139;
				}
			}
			
			f_coinScrollFrame *= 0.8f;

			clipRange.y = 125 - basePosition.y;
			
			f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetPosition("scroll_list", basePosition);
			f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetScrollClipRange("scroll_list", clipRange);
		}
		else
		{
			f_coinScrollFrame = 10;
		}
		
		// スクロールが見えていない場合があるため、見えて選択されているものを選ぶ
		for(int i = 0; i < 4; i++)
		{
			// Each list has four buttons, numbered 0..3. Button i selects entry i plus the list's
			// offset, so with the list scrolled by one row, button 2 selects entry 3. The offset
			// comes from UpdatePrice, which runs earlier in this frame.
			if(f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].IsButtonDecided("button_s_moneyshop_0" + i))
			{
				f_selectPurchaseNo = i + f_selectOffset[(int)Work.BuyingType.Money];
				SetPhase(PHASE_PURCHASE_CHECK);
			}
			// スクロールが見えていない場合があるため、見えて選択されているものを選ぶ
			else if(f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].IsButtonDecided("button_s_coinshop_0" + i))
			{
				f_selectPurchaseNo = i + f_selectOffset[(int)Work.BuyingType.Coin];
				SetPhase(PHASE_PURCHASE_CHECK);
			}
		}
		// Navigation is read only when no item was picked this frame. Back on either bar fades out
		// to the menu, and next or prev starts a panel switch.
		if(f_selectPurchaseNo == -1 )
		{
			if(f_menuSprites[MENU_PURCHASE_MONEY_BOTTOM].IsButtonDecided("button_m_back"))
			{
				//ゲーム画面へ戻る
				f_exitCode = ConstParams.EXIT_CODE_TO_MENU;
				SetPhase(PHASE_FADE_OUT);
			}
			else if(f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].IsButtonDecided("button_s_next"))
			{
				// コインに切り替え
				SetPhase(PHASE_CHANGE_WINDOW);
			}
			else if(f_menuSprites[MENU_PURCHASE_COIN_BOTTOM].IsButtonDecided("button_m_back"))
			{
				//ゲーム画面へ戻る
				f_exitCode = ConstParams.EXIT_CODE_TO_MENU;
				SetPhase(PHASE_FADE_OUT);
			}
			else if(f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].IsButtonDecided("button_s_prev"))
			{
				// マネーに切り替え
				SetPhase(PHASE_CHANGE_WINDOW);
			}
		}
	}

	// 売り買い画面切り替え
	private void _ChangeWindow()
	{
		// First frame: input is disabled and the sub-state reset, so a switch cannot be
		// re-triggered mid-animation.
		if(GetPhaseTime() == 0)
		{
			// 選択情報の解除
			DisableSelectButton();
			
			f_state = 0;
		}

		// 状態分け
		if(f_state == 0)
		{
			// The 100-series moves from money to coin, and the 200-series from coin to money. Both
			// start by closing the current bottom bar and resetting the frame wait used in the
			// pause step.
			if(Work.buyingType == Work.BuyingType.Money)
			{ // マネーが開いているかどうかで処理を変える
				CloseMoneyBottomMenu(PHASE_FADE_OUT);
				InitWaitFrame();
				f_state = 100;
			}
			else
			{
				InitWaitFrame();
				CloseCoinBottomMenu(PHASE_FADE_OUT);
				f_state = 200;
			}
		}
		else if(f_state == 100)
		{
			// 右へスライド
			soundPlayer.PlaySeOneShot("se_push");
			// First push: money base from 0 to -300 and coin base from 1000 to 700. The static cat
			// figure in each panel is hidden while walking copies play in its place.
			f_menuSprites[MENU_PURCHASE_MONEY_BASE].SetPosition(0, 0, ConstParams.LAYER_PUECHASE_UI);
			f_menuSprites[MENU_PURCHASE_MONEY_BASE].MovePosition(-300, 0, ConstParams.LAYER_PUECHASE_UI, PHASE_FADE_OUT, Sprite.InterpolationMode.Sub);
			f_menuSprites[MENU_PURCHASE_COIN_BASE].SetPosition(1000, 0, ConstParams.LAYER_PUECHASE_UI);
			f_menuSprites[MENU_PURCHASE_COIN_BASE].MovePosition(700, 0, ConstParams.LAYER_PUECHASE_UI, PHASE_FADE_OUT, Sprite.InterpolationMode.Sub);

			// 操作はアニメーションにあわせて隠す
			f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetVisible("obj_cat01", false);
			f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetVisible("obj_cat01", false);

			// 歩くアニメーション生成
			f_animationSprites[ANIMATION_CAT_R_00].PlayAnimation("obj_cat01_walk_ssa", false);
			f_animationSprites[ANIMATION_CAT_R_00].SetRenderTarget(8, true);
			f_animationSprites[ANIMATION_CAT_R_00].SetPosition(350, -427, ConstParams.LAYER_PUECHASE_UI - 40);
			f_animationSprites[ANIMATION_CAT_R_00].SetVisible(true);
			f_animationSprites[ANIMATION_CAT_R_01].PlayAnimation("obj_cat01_walk_ssa", false);
			f_animationSprites[ANIMATION_CAT_R_01].SetRenderTarget(8, true);
			f_animationSprites[ANIMATION_CAT_R_01].SetPosition(1350, -427, ConstParams.LAYER_PUECHASE_UI - 40);
			f_animationSprites[ANIMATION_CAT_R_01].SetVisible(true);
			// The walking cats are parented to the bases, so their fixed local x of 350 and 1350
			// slides along with the panels.
			f_animationSprites[ANIMATION_CAT_R_00].SetParent(f_menuSprites[MENU_PURCHASE_MONEY_BASE].GetGameObject());
			f_animationSprites[ANIMATION_CAT_R_01].SetParent(f_menuSprites[MENU_PURCHASE_COIN_BASE].GetGameObject());

			f_state++;
		}
		else if(f_state == 101)
		{
			// Both bases move for the same duration, so the coin base stopping means both have
			// stopped.
			if(!f_menuSprites[MENU_PURCHASE_COIN_BASE].IsPositionMoving())
			{
				f_state++;
			}
		}
		else if(f_state == 102)
		{
			// Pause of 20 calls of IsFrameWaited. The count was reset in sub-state 0 and first
			// increments here.
			if(IsFrameWaited(20))
			{
				soundPlayer.PlaySeOneShot("se_push");
				// Second push over 30 frames: money from -300 to -1000 and coin from 700 to 0,
				// which are the coin-active rest positions.
				f_menuSprites[MENU_PURCHASE_MONEY_BASE].SetPosition(-300, 0, ConstParams.LAYER_PUECHASE_UI);
				f_menuSprites[MENU_PURCHASE_MONEY_BASE].MovePosition(-1000, 0, ConstParams.LAYER_PUECHASE_UI, 30, Sprite.InterpolationMode.Sub);
				f_menuSprites[MENU_PURCHASE_COIN_BASE].SetPosition(700, 0, ConstParams.LAYER_PUECHASE_UI);
				f_menuSprites[MENU_PURCHASE_COIN_BASE].MovePosition(0, 0, ConstParams.LAYER_PUECHASE_UI, 30, Sprite.InterpolationMode.Sub);
				f_state++;
			}
		}
		else if(f_state == 103)
		{
			// Work.buyingType changes only after the slide ends. The bases are then snapped to
			// exact rest positions and the static cats shown again.
			if(!f_menuSprites[MENU_PURCHASE_COIN_BASE].IsPositionMoving())
			{
				// コイン表示へ
				Work.buyingType = Work.BuyingType.Coin;

				// 位置情報を中央へ
				f_menuSprites[MENU_PURCHASE_MONEY_BASE].SetPosition(-1000, 0, ConstParams.LAYER_PUECHASE_UI);
				f_menuSprites[MENU_PURCHASE_COIN_BASE].SetPosition(0, 0, ConstParams.LAYER_PUECHASE_UI);

				// 操作表示へ戻す
				f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetVisible("obj_cat01", true);
				f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetVisible("obj_cat01", true);
				
				f_state++;
			}
		}
		else if(f_state == 104)
		{
			// アニメーション情報は消す
			f_animationSprites[ANIMATION_CAT_R_00].SetVisible(false);
			// The cats are hidden and detached so later base moves no longer carry them.
			f_animationSprites[ANIMATION_CAT_R_01].SetVisible(false);
			f_animationSprites[ANIMATION_CAT_R_00].SetParent(null);
			f_animationSprites[ANIMATION_CAT_R_01].SetParent(null);

			// The incoming panel's bottom bar opens, and sub-state 105 waits for it before
			// returning to select.
			OpenCoinBottomMenu(PHASE_FADE_OUT);
			f_state++;
		}
		else if(f_state == 105)
		{
			// Leaves f_state at 0, ready for the next phase.
			if(!IsCoinBottomMenuMoving())
			{
				f_state = 0;
				SetPhase(PHASE_SELECT);
			}
		}
		else if(f_state == 200)
		{
			// 左へスライド
			soundPlayer.PlaySeOneShot("se_push");
			// Mirror of the 100-series using the left cats: money from -1000 to -700 and coin from
			// 0 to 300, then money to 0 and coin to 1000.
			f_menuSprites[MENU_PURCHASE_MONEY_BASE].SetPosition(-1000, 0, ConstParams.LAYER_PUECHASE_UI);
			f_menuSprites[MENU_PURCHASE_MONEY_BASE].MovePosition(-700, 0, ConstParams.LAYER_PUECHASE_UI, PHASE_FADE_OUT, Sprite.InterpolationMode.Sub);
			f_menuSprites[MENU_PURCHASE_COIN_BASE].SetPosition(0, 0, ConstParams.LAYER_PUECHASE_UI);
			f_menuSprites[MENU_PURCHASE_COIN_BASE].MovePosition(300, 0, ConstParams.LAYER_PUECHASE_UI, PHASE_FADE_OUT, Sprite.InterpolationMode.Sub);

			// 操作はアニメーションにあわせて隠す
			f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetVisible("obj_cat00", false);
			f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetVisible("obj_cat00", false);

			// 歩くアニメーション生成
			f_animationSprites[ANIMATION_CAT_L_00].PlayAnimation("obj_cat00_walk_ssa", false);
			f_animationSprites[ANIMATION_CAT_L_00].SetRenderTarget(8, true);
			f_animationSprites[ANIMATION_CAT_L_00].SetPosition(-1350, -427, ConstParams.LAYER_PUECHASE_UI - 40);
			f_animationSprites[ANIMATION_CAT_L_00].SetVisible(true);
			f_animationSprites[ANIMATION_CAT_L_01].PlayAnimation("obj_cat00_walk_ssa", false);
			f_animationSprites[ANIMATION_CAT_L_01].SetRenderTarget(8, true);
			f_animationSprites[ANIMATION_CAT_L_01].SetPosition(-350, -427, ConstParams.LAYER_PUECHASE_UI - 40);
			f_animationSprites[ANIMATION_CAT_L_01].SetVisible(true);
			f_animationSprites[ANIMATION_CAT_L_00].SetParent(f_menuSprites[MENU_PURCHASE_MONEY_BASE].GetGameObject());
			f_animationSprites[ANIMATION_CAT_L_01].SetParent(f_menuSprites[MENU_PURCHASE_COIN_BASE].GetGameObject());

			f_state++;
		}
		else if(f_state == 201)
		{
			if(!f_menuSprites[MENU_PURCHASE_COIN_BASE].IsPositionMoving())
			{
				f_state++;
			}
		}
		else if(f_state == 202)
		{
			if(IsFrameWaited(20))
			{
				soundPlayer.PlaySeOneShot("se_push");
				f_menuSprites[MENU_PURCHASE_MONEY_BASE].SetPosition(-700, 0, ConstParams.LAYER_PUECHASE_UI);
				f_menuSprites[MENU_PURCHASE_MONEY_BASE].MovePosition(0, 0, ConstParams.LAYER_PUECHASE_UI, 30, Sprite.InterpolationMode.Sub);
				f_menuSprites[MENU_PURCHASE_COIN_BASE].SetPosition(300, 0, ConstParams.LAYER_PUECHASE_UI);
				f_menuSprites[MENU_PURCHASE_COIN_BASE].MovePosition(1000, 0, ConstParams.LAYER_PUECHASE_UI, 30, Sprite.InterpolationMode.Sub);
				f_state++;
			}
		}
		else if(f_state == 203)
		{
			if(!f_menuSprites[MENU_PURCHASE_COIN_BASE].IsPositionMoving())
			{
				// マネー表示へ
				Work.buyingType = Work.BuyingType.Money;

				// 位置情報を中央へ
				f_menuSprites[MENU_PURCHASE_MONEY_BASE].SetPosition(0, 0, ConstParams.LAYER_PUECHASE_UI);
				f_menuSprites[MENU_PURCHASE_COIN_BASE].SetPosition(1000, 0, ConstParams.LAYER_PUECHASE_UI);

				// 操作表示へ戻す
				f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetVisible("obj_cat00", true);
				f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetVisible("obj_cat00", true);
				
				f_state++;
			}
		}
		else if(f_state == 204)
		{
			// アニメーション情報は消す
			f_animationSprites[ANIMATION_CAT_L_00].SetVisible(false);
			f_animationSprites[ANIMATION_CAT_L_01].SetVisible(false);
			f_animationSprites[ANIMATION_CAT_L_00].SetParent(null);
			f_animationSprites[ANIMATION_CAT_L_01].SetParent(null);

			OpenMoneyBottomMenu(PHASE_FADE_OUT);
			f_state++;
		}
		else if(f_state == 205)
		{
			if(!IsMoneyBottomMenuMoving())
			{
				f_state = 0;
				SetPhase(PHASE_SELECT);
			}
		}
	}

	// 購入確認
	private void _PurchaseCheck()
	{
		// First frame: input is disabled while the confirmation dialog is up.
		if(GetPhaseTime() == 0)
		{
			// 選択情報の解除
			DisableSelectButton();
		}

		// The dialog is built once, while f_dialog is null; later frames poll it. Yes continues to
		// PHASE_PURCHASE with the sub-state reset, and No returns to select.
		if(f_dialog == null)
		{
			// 選択情報の解除
			DisableSelectButton();

			// 枚数を習得
			int num = 0;
			// The dialog text id depends on the buying type (27 for money, 23 for coin). The
			// full-width 'Ｘ' in the text is replaced with the entry's count, so a 100-count entry
			// shows 100 there.
			int type = 0;
			if(Work.buyingType == Work.BuyingType.Money)
			{ // マネー
				// f_selectPurchaseNo comes from _Select and must index an existing entry of the
				// active list.
				num = Work.moneyInAppDataInfoList[f_selectPurchaseNo].numMoney;
				type = 27;
			}
			else
			{ // コイン
				num = Work.coinInAppDataInfoList[f_selectPurchaseNo].numCoins;
				type = 23;
			}

			string message = Utility.GetText("dialog", type);
			message = Utility.ReplaceString(message, 'Ｘ', "" + num);
	
			// ダイアログの生成
			f_dialog = AddTask("Dialog", "dialog") as Dialog;
			// ダイアログを開く
			f_dialog.Initialized(Dialog.DialogType.YesNo, message, -10000.0f, Dialog.AnimationType.Scaling);
		}
		else
		{
			if(f_dialog.IsExited())
			{
				if(f_dialog.GetSelectButton() == Dialog.ButtonType.Yes)
				{
					f_state = 0;
					SetPhase(PHASE_PURCHASE);
				}
				else if(f_dialog.GetSelectButton() == Dialog.ButtonType.No)
				{
					SetPhase(PHASE_SELECT);
				}
			}
		}
	}

	// 購入通信
	private void _Purchase()
	{
		// Ten report ids per table: positions 0–4 belong to money entries 0–4 and positions 5–9 to
		// coin entries 0–4. The coin branch below adds 5, so coin entry 2 uses position 7. Each
		// type therefore supports entry indices 0–4 here.
		int[] countEvent = {
			ConstParams.PT_PAYMENT_KOBAN_NO01_COUNT, ConstParams.PT_PAYMENT_KOBAN_NO02_COUNT, ConstParams.PT_PAYMENT_KOBAN_NO03_COUNT, 
			ConstParams.PT_PAYMENT_KOBAN_NO04_COUNT, ConstParams.PT_PAYMENT_KOBAN_NO05_COUNT, ConstParams.PT_PAYMENT_COIN_NO01_COUNT, 
			ConstParams.PT_PAYMENT_COIN_NO02_COUNT, ConstParams.PT_PAYMENT_COIN_NO03_COUNT, ConstParams.PT_PAYMENT_COIN_NO04_COUNT, 
			ConstParams.PT_PAYMENT_COIN_NO05_COUNT
		};
		int[] uuEvent = 
		{
			ConstParams.PT_PAYMENT_KOBAN_NO01_UU, ConstParams.PT_PAYMENT_KOBAN_NO02_UU, ConstParams.PT_PAYMENT_KOBAN_NO03_UU, 
			ConstParams.PT_PAYMENT_KOBAN_NO04_UU, ConstParams.PT_PAYMENT_KOBAN_NO05_UU, ConstParams.PT_PAYMENT_COIN_NO01_UU, 
			ConstParams.PT_PAYMENT_COIN_NO02_UU, ConstParams.PT_PAYMENT_COIN_NO03_UU, ConstParams.PT_PAYMENT_COIN_NO04_UU, 
			ConstParams.PT_PAYMENT_COIN_NO05_UU
		};
		
		// First frame of the phase restarts the purchase sequence; _Error's retry relies on this.
		if(GetPhaseTime() == 0)
		{
			f_state = 0;
		}
		if(f_state == 0)
		{
			// The back key is locked and input disabled for the whole request. A half black wipe
			// is drawn above the dialog layer.
			Work.backKeyLocked = true;
			// 選択情報の解除
			DisableSelectButton();
			f_wipe.Play(Wipe.WipeType.BlackHalfFadeOut, ConstParams.LAYER_DIALOG_UI + 10);
			f_state = 1;
		}
		else if(f_state == 1) 
		{
			// The request is sent only after the dim wipe has finished.
			if(f_wipe.IsPlaying() == false)
			{
				f_state = 2;
			}
		}
		else if(f_state == 2)
		{
			// ローディング表示
			f_loading.SetVisible(true);
			// 購入リクエスト送信
			if(Work.buyingType == Work.BuyingType.Money)
			{ // マネー
				// The Buy request uses the selected entry's store id. Its result is polled in
				// sub-state 3.
				Work.storeManager.Buy(Work.moneyInAppDataInfoList[f_selectPurchaseNo].entryId, true);
			}
			else
			{ // コイン
				Work.storeManager.Buy(Work.coinInAppDataInfoList[f_selectPurchaseNo].entryId, true);
			}
			f_state = 3;
		}
		//　購入リクエスト結果
		else if(f_state == 3)
		{
			//通信中フラグ
			if (!Work.storeManager.IsConnect())
			{//通信中じゃない
				// Reached once the store is no longer connecting; while it is, this step repeats
				// next frame.
				if (Work.storeManager.IsSuccess())
				{//成功の場合

					// ローディング非表示
					f_loading.SetVisible(false);

					// 購入が完了したので枚数を増やしておく
					int addtype = 0;
					int evnttype = 0;
					if(Work.buyingType == Work.BuyingType.Money)
					{ // マネー
						// The bought count is added to the saved total and kept within 0..maximum.
						// A payment report is then sent with a label of the currency name plus the
						// count, and the entry price parsed as an int.
						Work.systemData.numMoney += Work.moneyInAppDataInfoList[f_selectPurchaseNo].numMoney;
						Work.systemData.numMoney = Utility.Clamp(Work.systemData.numMoney, 0, ConstParams.MAXIMUM_NUM_MONEY);
						evnttype	= uuEvent[f_selectPurchaseNo];
						addtype		= countEvent[f_selectPurchaseNo];
						Work.SendPaymentToPartyTrack("にゃんこばん" + Work.moneyInAppDataInfoList[f_selectPurchaseNo].numMoney, int.Parse(Work.moneyInAppDataInfoList[f_selectPurchaseNo].price));
					}
					else
					{ // コイン
						Work.systemData.numCoins += Work.coinInAppDataInfoList[f_selectPurchaseNo].numCoins;
						Work.systemData.numCoins = Utility.Clamp(Work.systemData.numCoins, 0, ConstParams.MAXIMUM_NUM_COINS);
						
						Work.SendPaymentToPartyTrack("にゃんこいん" + Work.coinInAppDataInfoList[f_selectPurchaseNo].numCoins, int.Parse(Work.coinInAppDataInfoList[f_selectPurchaseNo].price));
						
						// Coin report ids sit 5 positions after the money ids in both tables.
						evnttype = uuEvent[f_selectPurchaseNo + 5];
						addtype	 = countEvent[f_selectPurchaseNo + 5];
					}
					
					// イベントログ送信
					Work.SendEventIDToPartyTrack( evnttype );
					// Both the unique-user id and the count id are reported for the entry.
					Work.SendEventIDToPartyTrack( addtype );

					// データを保存
					Work.systemData.updated = true;
					// Saved before the result effects, so the credit persists even if the screen
					// closes during them.
					FileManager.SaveSystemData(Work.systemData);

					// フェイドインして処理
					f_wipe.Play(Wipe.WipeType.BlackHalfFadeIn, ConstParams.LAYER_DIALOG_UI + 10);
					f_state = 0;
					SetPhase(PHASE_PURCHASE_RESULT);
				}
				else //失敗時
				{
					// フェイドインして処理
					f_wipe.Play(Wipe.WipeType.BlackHalfFadeIn, ConstParams.LAYER_DIALOG_UI + 10);
					// ローディング非表示
					f_loading.SetVisible(false);
					// Clearing inAppLoaded makes the next visit fetch prices again.
					Work.inAppLoaded = false;
					f_state = 0;
					SetPhase(PHASE_ERROR);
				}
			}
		}
	}

	//種類別のアニメーションを生成する
	private void PlayAnimation(int playNo, int animType)
	{
		// Effect slot 00 always plays "<type>_0<animType>". Slot 01 adds a layer chosen by the
		// entry index capped at 3, so entries 3 and 4 share one layer and entry 0 gets none.
		// Example: coin, entry 4, animType 1 plays eff_shop_coin_01_ssa and eff_shop_coin_31_ssa.
		if(Work.buyingType == Work.BuyingType.Money)
		{
			// エフェクト
			f_animationSprites[ANIMATION_EFFECT_00].PlayAnimation("eff_shop_money_0" + animType + "_ssa", false);
			f_animationSprites[ANIMATION_EFFECT_00].SetPosition(0, -300, ConstParams.LAYER_PUECHASE_UI - 49.2f);
			f_animationSprites[ANIMATION_EFFECT_00].SetRenderTarget(8, true);
			f_animationSprites[ANIMATION_EFFECT_00].SetAnimationPlayCount(1);
			f_animationSprites[ANIMATION_EFFECT_00].SetVisible(true);
			// Play count 1 makes each effect run once, so IsAnimationPlaying eventually turns
			// false.
			if(playNo != 0)
			{
				if(playNo >= 3)
				{
					playNo = 3;
				}
				f_animationSprites[ANIMATION_EFFECT_01].PlayAnimation("eff_shop_money_" + playNo + "" + animType + "_ssa", false);
				f_animationSprites[ANIMATION_EFFECT_01].SetPosition(0, -300, ConstParams.LAYER_PUECHASE_UI - 56);
				f_animationSprites[ANIMATION_EFFECT_01].SetRenderTarget(8, true);
				f_animationSprites[ANIMATION_EFFECT_01].SetAnimationPlayCount(1);
				f_animationSprites[ANIMATION_EFFECT_01].SetVisible(true);
			}
		}
		else if(Work.buyingType == Work.BuyingType.Coin)
		{
			// エフェクト
			f_animationSprites[ANIMATION_EFFECT_00].PlayAnimation("eff_shop_coin_0" + animType + "_ssa", false);
			f_animationSprites[ANIMATION_EFFECT_00].SetPosition(0, -300, ConstParams.LAYER_PUECHASE_UI - 49.2f);
			f_animationSprites[ANIMATION_EFFECT_00].SetRenderTarget(8, true);
			f_animationSprites[ANIMATION_EFFECT_00].SetAnimationPlayCount(1);
			f_animationSprites[ANIMATION_EFFECT_00].SetVisible(true);
			if(playNo != 0)
			{
				if(playNo >= 3)
				{
					playNo = 3;
				}
				f_animationSprites[ANIMATION_EFFECT_01].PlayAnimation("eff_shop_coin_" + playNo + "" + animType + "_ssa", false);
				f_animationSprites[ANIMATION_EFFECT_01].SetPosition(0, -300, ConstParams.LAYER_PUECHASE_UI - 56);
				f_animationSprites[ANIMATION_EFFECT_01].SetRenderTarget(8, true);
				f_animationSprites[ANIMATION_EFFECT_01].SetAnimationPlayCount(1);
				f_animationSprites[ANIMATION_EFFECT_01].SetVisible(true);
			}
		}
	}
	// 治す
	private void HideAnimation()
	{
		// Hides both effect slots; the next PlayAnimation makes them visible again.
		f_animationSprites[ANIMATION_EFFECT_00].SetVisible(false);
		f_animationSprites[ANIMATION_EFFECT_01].SetVisible(false);
	}
	// 購入演出中
	private bool IsAnimationPlaying()
	{
		// Completion is judged from effect slot 00 alone.
		return f_animationSprites[ANIMATION_EFFECT_00].IsAnimationPlaying();
	}
	
	/// <summary>
	/// Channel of the looping purchase sound. Unset means nothing is playing, and both
	/// _PurchaseResult and OnDestroy reset it to Unset after stopping it.
	/// </summary>
	private SoundPlayer.SeChannel seChannel = SoundPlayer.SeChannel.Unset;
	// 購入通信結果
	private void _PurchaseResult()
	{
		// First frame: input is disabled and the sub-state reset for the result sequence.
		if(GetPhaseTime() == 0)
		{
			// 選択情報の解除
			DisableSelectButton();
			
			f_state = 0;
		}
		
		if(f_state == 0)
		{
			// 演出開始
			PlayAnimation(f_selectPurchaseNo, 0);
			// The first effect starts with a looping sound. The back key is unlocked from this
			// point.
			seChannel = soundPlayer.PlaySe("se_buycoin", 0.0f, true);
			Work.backKeyLocked = false;
			f_state++;
		}
		else if(f_state == 1)
		{
			// Once the first effect ends, its sound is faded out and the frame wait reset for the
			// 30-frame pause.
			if(!IsAnimationPlaying())
			{
				// 演出終了
				if(seChannel != SoundPlayer.SeChannel.Unset)
				{
					soundPlayer.StopSe(seChannel, 2.0f); // 2フレームかけて無音に
					seChannel = SoundPlayer.SeChannel.Unset;
				}
				InitWaitFrame();
				f_state++;
			}
		}
		else if(f_state == 2)
		{
			if(IsFrameWaited(30))
			{
				// 枚数表現開始
				if(Work.buyingType == Work.BuyingType.Money)
				{
					// The displayed count tweens from f_nums, the old total, to the new saved
					// total over 30 frames. The second effect (animType 1) starts alongside it.
					SetNumValue((int)Work.BuyingType.Money, Work.systemData.numMoney, 30);
				}
				else
				{
					SetNumValue((int)Work.BuyingType.Coin, Work.systemData.numCoins, 30);
				}

				// 演出開始
				PlayAnimation(f_selectPurchaseNo, 1);
				f_state++;
			}
		}
		else if(f_state == 3)
		{
			// 両方終了を待つ
			if(!IsAnimationPlaying() && !IsNumMoving((int)Work.buyingType))
			{
				// 演出を治す
				HideAnimation();
				// Runs after both the effect and the count-up for the active type have finished.
				f_state++;
			}
		}
		else if(f_state == 4)
		{
			// The completion dialog is built once; text id 29 for money and 25 for coin, with 'Ｘ'
			// replaced by the count. OK returns to select.
			if(f_dialog == null)
			{
				DisableSelectButton();
				soundPlayer.PlaySeOneShot("se_buy");

				// 枚数を習得
				int num = 0;
				int type = 0;
				if(Work.buyingType == Work.BuyingType.Money)
				{ // マネー
					num = Work.moneyInAppDataInfoList[f_selectPurchaseNo].numMoney;
					type = 29;
				}
				else
				{ // コイン
					num = Work.coinInAppDataInfoList[f_selectPurchaseNo].numCoins;
					type = 25;
				}
				
				string message = Utility.GetText("dialog", type);
				message = Utility.ReplaceString(message, 'Ｘ', "" + num);
	
				// ダイアログの生成
				f_dialog = AddTask("Dialog", "dialog") as Dialog;
				// ダイアログを開く
				f_dialog.Initialized(Dialog.DialogType.Ok, message, -10000.0f, Dialog.AnimationType.Scaling);
			}
			else
			{
				if(f_dialog.IsExited())
				{
					if(f_dialog.GetSelectButton() == Dialog.ButtonType.Ok)
					{
						SetPhase(PHASE_SELECT);
					}
				}
			}
		}
	}

	// 購入エラー
	private void _Error()
	{
		// First frame: the back key unlocks and input is disabled under the error dialog.
		if(GetPhaseTime() == 0)
		{
			Work.backKeyLocked = false;
			// 選択情報の解除
			DisableSelectButton();
		}

		// Yes returns to PHASE_PURCHASE, which restarts from the dim wipe. No goes back to select
		// without buying.
		if(f_dialog == null)
		{
			// 選択情報の解除
			DisableSelectButton();

			// テキストの取得
			string message = Utility.GetText("error", 19);	// 商品の取得に失敗しました。
			// ダイアログの生成
			f_dialog = AddTask("Dialog", "dialog") as Dialog;
			// ダイアログを開く
			f_dialog.Initialized(Dialog.DialogType.YesNo, message, -10000.0f, Dialog.AnimationType.Scaling);
		}
		else
		{
			if(f_dialog.IsExited())
			{
				if(f_dialog.GetSelectButton() == Dialog.ButtonType.Yes)
				{
					f_state = 0;
					SetPhase(PHASE_PURCHASE);
				}
				else if(f_dialog.GetSelectButton() == Dialog.ButtonType.No)
				{
					SetPhase(PHASE_SELECT);
				}
			}
		}
	}

	// フェードアウト
	private void _FadeOut()
	{
		// First frame starts the global white fade-out. When it ends, the background colour is
		// restored and the screen exits with f_exitCode.
		if(GetPhaseTime() == 0)
		{
			Work.wipe.Play(Wipe.WipeType.WhiteFadeOut, ConstParams.LAYER_WIPE);
		}
		else if(Work.wipe.IsPlaying() == false)
		{
			Work.cameras[0].SetBackGroundColor(Utility.ToColor(222,250,255,255));
			Exit(f_exitCode);
		}
	}

	//------------------------------------------------------------------------
	// 各やることのメニューを生成する

	// メニューを作成(購入画面)
	private void CreatePurchaseMenu()
	{
		// The background menu sits behind both panels and never moves.
		f_menuSprites[MENU_PURCHASE_BG].SetMenu("menu_shop_bg");
		f_menuSprites[MENU_PURCHASE_BG].SetPosition(0, 0, ConstParams.LAYER_PUECHASE_UI);
	}

	// にゃんこばん関連設定
	private void CreateMoneyMenu()
	{
		// 基盤
		f_menuSprites[MENU_PURCHASE_MONEY_BASE].SetPosition(0, 0, 0);

		// にゃんこばん画面中間
		f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetMenu("menu_moneyshop_middle");
		// Scroll arrows start hidden; UpdatePageButton shows them only from PHASE_SELECT on.
		f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetVisible("icon_up", false);
		f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetVisible("icon_down", false);
		f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetButtonSound("button_s_next", "se_decision", MenuSprite.ButtonEventType.Decided);
		
		// にゃんこばん画面
		f_menuSprites[MENU_PURCHASE_MONEY_BOTTOM].SetMenu("menu_moneyshop_bottom");
		// The bottom bar is anchored to the screen bottom and parked at y=-500, below view, so
		// OpenMoneyBottomMenu can slide it up.
		f_menuSprites[MENU_PURCHASE_MONEY_BOTTOM].SetScreenAlignment(Sprite.ScreenAlignment.Bottom);
		f_menuSprites[MENU_PURCHASE_MONEY_BOTTOM].SetButtonSound("button_m_back", "se_cancel", MenuSprite.ButtonEventType.Decided);
		// 位置を下にする
		f_menuSprites[MENU_PURCHASE_MONEY_BOTTOM].SetPosition(0, -500, ConstParams.LAYER_PUECHASE_UI);

		//親子関係を結ぶ
		f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetParent(f_menuSprites[MENU_PURCHASE_MONEY_BASE].GetGameObject());
	}

	// にゃんこいん関連設定
	private void CreateCoinMenu()
	{
		// 基盤
		f_menuSprites[MENU_PURCHASE_COIN_BASE].SetPosition(0, 0, 0);

		// にゃんこいん画面中間
		f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetMenu("menu_coinshop_middle");
		f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetVisible("icon_up", false);
		f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetVisible("icon_down", false);
		f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetButtonSound("button_s_prev", "se_decision", MenuSprite.ButtonEventType.Decided);
		
		// にゃんこいん画面
		f_menuSprites[MENU_PURCHASE_COIN_BOTTOM].SetMenu("menu_coinshop_bottom");
		f_menuSprites[MENU_PURCHASE_COIN_BOTTOM].SetScreenAlignment(Sprite.ScreenAlignment.Bottom);
		f_menuSprites[MENU_PURCHASE_COIN_BOTTOM].SetButtonSound("button_m_back", "se_cancel", MenuSprite.ButtonEventType.Decided);
		// 位置を下にする
		f_menuSprites[MENU_PURCHASE_COIN_BOTTOM].SetPosition(0, -500, ConstParams.LAYER_PUECHASE_UI);

		//親子関係を結ぶ
		f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetParent(f_menuSprites[MENU_PURCHASE_COIN_BASE].GetGameObject());
	}

	// マネーを開く
	private void OpenMoneyBottomMenu(int time = 10)
	{
		// Open first places the bar at -500 and then moves it to 0 over the given number of
		// frames. Because the start point is set first, the slide is the same from any current
		// position.
		f_menuSprites[MENU_PURCHASE_MONEY_BOTTOM].SetPosition(0, -500, ConstParams.LAYER_PUECHASE_UI);
		f_menuSprites[MENU_PURCHASE_MONEY_BOTTOM].MovePosition(0, 0, ConstParams.LAYER_PUECHASE_UI, time, Sprite.InterpolationMode.Sub);
	}
	// マネーを閉じる
	private void CloseMoneyBottomMenu(int time = 10)
	{
		// Close is the reverse: it starts at 0, moves down to -500, and uses Add interpolation
		// where open uses Sub.
		f_menuSprites[MENU_PURCHASE_MONEY_BOTTOM].SetPosition(0, 0, ConstParams.LAYER_PUECHASE_UI);
		f_menuSprites[MENU_PURCHASE_MONEY_BOTTOM].MovePosition(0, -500, ConstParams.LAYER_PUECHASE_UI, time, Sprite.InterpolationMode.Add);	
	}
	// マネーバーが移動中か
	private bool IsMoneyBottomMenuMoving()
	{
		// _FadeIn and _ChangeWindow poll this to know when the bar has arrived.
		return f_menuSprites[MENU_PURCHASE_MONEY_BOTTOM].IsPositionMoving();
	}

	// にゃんこいんを開く
	private void OpenCoinBottomMenu(int time = 10)
	{
		// Same open motion as the money bar, for the coin bar.
		f_menuSprites[MENU_PURCHASE_COIN_BOTTOM].SetPosition(0, -500, ConstParams.LAYER_PUECHASE_UI);
		f_menuSprites[MENU_PURCHASE_COIN_BOTTOM].MovePosition(0, 0, ConstParams.LAYER_PUECHASE_UI, time, Sprite.InterpolationMode.Sub);
	}
	// にゃんこいんを閉じる
	private void CloseCoinBottomMenu(int time = 10)
	{
		f_menuSprites[MENU_PURCHASE_COIN_BOTTOM].SetPosition(0, 0, ConstParams.LAYER_PUECHASE_UI);
		f_menuSprites[MENU_PURCHASE_COIN_BOTTOM].MovePosition(0, -500, ConstParams.LAYER_PUECHASE_UI, time, Sprite.InterpolationMode.Add);	
	}
	// にゃんこいんバーが移動中か
	private bool IsCoinBottomMenuMoving()
	{
		return f_menuSprites[MENU_PURCHASE_COIN_BOTTOM].IsPositionMoving();
	}


	//------------------------------------------------------------------------

	// 操作可能状態
	private void EnableSelectButton()
	{
		// The button names use index 0..3 and must match the four buttons read in _Select. The
		// scroll lists are enabled together with the buttons.
		for(int i = 0; i < 4; i++)
		{
			f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].EnableButton("button_s_moneyshop_0" + i);
			f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].EnableButton("button_s_coinshop_0" + i);
		}
		f_menuSprites[MENU_PURCHASE_MONEY_BOTTOM].EnableButton("button_m_back");
		f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].EnableButton("button_s_next");
		f_menuSprites[MENU_PURCHASE_COIN_BOTTOM].EnableButton("button_m_back");
		f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].EnableButton("button_s_prev");
		f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].EnableScroll("scroll_list");
		f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].EnableScroll("scroll_list");
	}
	
	// 操作不可状態
	private void DisableSelectButton()
	{
		// Exact mirror of EnableSelectButton. Every phase except select calls it on entry, and
		// again before opening a dialog.
		for(int i = 0; i < 4; i++)
		{
			f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].DisableButton("button_s_moneyshop_0" + i);
			f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].DisableButton("button_s_coinshop_0" + i);
		}
		f_menuSprites[MENU_PURCHASE_MONEY_BOTTOM].DisableButton("button_m_back");
		f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].DisableButton("button_s_next");
		f_menuSprites[MENU_PURCHASE_COIN_BOTTOM].DisableButton("button_m_back");
		f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].DisableButton("button_s_prev");
		f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].DisableScroll("scroll_list");
		f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].DisableScroll("scroll_list");
	}

	//------------------------------------------------------------------------
	// 待ち用
	
	// 待ちをリセットする
	private void InitWaitFrame()
	{
		f_waitFrame = 0;
	}
	
	// 指定したフレーム待っているか
	private bool IsFrameWaited(int waitFrame)
	{
		// Counts calls, not frames, so it must be called once per frame. Once the count reaches
		// waitFrame it returns true on every call until InitWaitFrame; with 20, the 20th call is
		// the first true one.
		f_waitFrame++;
		if(f_waitFrame >= waitFrame)
		{
			return true;
		}
		return false;
	}

	//------------------------------------------------------------------------
	// 数字を動かすための関数

	// 動く用の用情報を更新
	private void UpdateMoveInfo()
	{
		// Advances each active tween one frame and writes the value through SetNumValue with time
		// 0, which also updates f_nums.
		for(int i = 0; i < f_moveInfos.Length; i++)
		{
			if(f_moveInfos[i].processing)
			{
				int resultValue = 0;

				// エフェクト用
				float interval = 0.0f;
				float maxInterval = 1.0f;
			

				int intTargetTime = f_moveInfos[i].targetTime;
				int intElapsedTime = f_moveInfos[i].elapsedTime;
				// targetTime is at least 1, since SetNumValue starts a tween only for a positive
				// time, so the division is defined.
				interval = (1.0f / intTargetTime) * intElapsedTime;

				if(intElapsedTime >= intTargetTime)
				{
					resultValue = f_moveInfos[i].endValue;
					f_moveInfos[i].processing = false;
				}
				else
				{
					// エフェクト用
					if(interval > maxInterval)
					{
						interval = maxInterval;
					}
					if(interval < 0.0f)
					{
						interval = 0.0f;
					}
					// The value is start + (end − start) × fraction, truncated to int. Example:
					// start 100, end 200, target 30, elapsed 15 gives 150. At elapsed 30 the exact
					// end value is written and processing stops.
					resultValue = (int)(f_moveInfos[i].startValue + ((f_moveInfos[i].endValue - f_moveInfos[i].startValue) * interval)); 
				}
				// 更新
				SetNumValue(i, resultValue);
				f_moveInfos[i].elapsedTime++;
			}
		}
	}

	// 値を動かして変更する関数
	// type → 変える値のType(ConstParams.BUY_●●)
	// value → 変えたい値
	// time → ０未満だと設定するだけ０以上だと目標時間を描いているので動く  
	private void SetNumValue(int type, int value, int time = 0)
	{
		// A time of 0 or less sets the value at once, storing it in f_nums and drawing it on the
		// bottom bar; any type other than Money draws to the coin label. A positive time starts a
		// tween from the current f_nums.
		if(time <= 0)
		{
			// 現在の枚数を登録
			f_nums[type] = value;
			// 枚数描画
			if(type == (int)Work.BuyingType.Money)
			{ // マネー
				f_menuSprites[MENU_PURCHASE_MONEY_BOTTOM].SetNumberValue("number_00_s_yellow0", value, MenuSprite.AlignmentType.Right, true);
			}
			else
			{ // コイン
				f_menuSprites[MENU_PURCHASE_COIN_BOTTOM].SetNumberValue("number_00_s_bronze0", value, MenuSprite.AlignmentType.Right, true);
			}
		}
		else
		{
			// 指定された目標時間の間に数字を動かす
			f_moveInfos[type].startValue = f_nums[type];
			// Starting a new tween replaces any one in progress for that type, using the value
			// last drawn as its start.
			f_moveInfos[type].endValue = value;
			f_moveInfos[type].targetTime = time;
			f_moveInfos[type].elapsedTime = 0;
			f_moveInfos[type].processing = true;
		}
	}
	
	// 指定した値が動いているか
	public bool IsNumMoving(int type)
	{
		// Read by _PurchaseResult to wait for the count-up to finish.
		return f_moveInfos[type].processing;
	}

	//------------------------------------------------------------------------
	// 各数字、矢印のリセット

	// プライスを格納(カッコをつける)
	public void UpdatePrice()
	{
		// スクロールに描かれている座標
		float minL = 0 + 65;

		// When the scroll list's y passes 65, the top row counts as scrolled out of view, and the
		// offset becomes 1. Labels then shift by one entry: with 5 entries and offset 1,
		// text_00..text_03 show entries 1..4, matching the entries the buttons select in _Select.
		int numLabel = 0;
		int num = 0;
		Vector3 el = f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].GetPosition("scroll_list");
		if(el.y > minL)
		{
			// 上にはみ出しているのでオフセット
			f_selectOffset[(int)Work.BuyingType.Money] = 1;
		}
		else
		{
			// オフセットを0にしておく
			f_selectOffset[(int)Work.BuyingType.Money] = 0;
		}
		foreach(InAppDataInfo inAppDataInfo in Work.moneyInAppDataInfoList)
		{
			// Entries before the offset are skipped, so label numbering always starts at text_00.
			if(f_selectOffset[(int)Work.BuyingType.Money] <= num)
			{
				f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetText("text_0" + numLabel, inAppDataInfo.formattedPrice);
				numLabel++;
			}
			num++;
		}

		numLabel = 0;
		num = 0;
		el = f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].GetPosition("scroll_list");
		if(el.y > minL)
		{
			// 上にはみ出しているのでオフセット
			f_selectOffset[(int)Work.BuyingType.Coin] = 1;
		}
		else
		{
			// オフセットを0にしておく
			f_selectOffset[(int)Work.BuyingType.Coin] = 0;
		}

		foreach(InAppDataInfo inAppDataInfo in Work.coinInAppDataInfoList)
		{
			if(f_selectOffset[(int)Work.BuyingType.Coin] <= num)
			{
				f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetText("text_0" + numLabel, inAppDataInfo.formattedPrice);
				numLabel++;
			}
			num++;
		}
	}

	// ページボタンをアニメーションして矢印を出す
	private void UpdatePageButton()
	{
		//何も操作していない時にボタンの紹介をする
		bool doubl = false;

		// 必要なフェーズになっているか
		if(GetPhase() > 3) // 遷移後
		{
			// Only from PHASE_SELECT on, and not during a panel switch, the arrows of the active
			// list follow its position. Up shows above y=1 and down below y=138. The page button
			// pulses unless it is being touched.
			if(GetPhase() != PHASE_CHANGE_WINDOW)
			{
				if(Work.buyingType == Work.BuyingType.Coin)
				{
					Vector3 el = f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].GetPosition("scroll_list");
					
					bool flag = false;
					// Y軸の値が0より上の場合戻れる
					flag = el.y > 1;
					f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetVisible("icon_up", flag);
					// Y軸の値が138より下の場合進める
					flag = el.y < 138;
					f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetVisible("icon_down", flag);

					// ボタンに触れている場合
					if(f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].IsButtonTouched("button_s_prev"))
					{
						doubl = false;
					}
					else
					{
						doubl = true;
					}
				}
				else
				{
					Vector3 el = f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].GetPosition("scroll_list");

					bool flag = false;
					// Y軸の値が0より上の場合戻れる
					flag = el.y > 1;
					f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetVisible("icon_up", flag);
					// Y軸の値が138より下の場合進める
					flag = el.y < 138;
					f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetVisible("icon_down", flag);

					// ボタンに触れている場合
					if(f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].IsButtonTouched("button_s_next"))
					{
						doubl = false;
					}
					else
					{
						doubl = true;
					}
				}
			}
			else
			{
				// 表示切り替え中
				doubl = false;
			}
		}
		
		if(doubl)
		{
			// Scale is 1 + 0.1·sin(angle), swinging between 0.9 and 1.1 over a 36-frame cycle.
			// Otherwise both page buttons are set back to 1 and the angle reset.
			float surwel = 1 + 0.1f * Mathf.Sin(f_buttonUpdateFrame * Mathf.Deg2Rad);
			f_buttonUpdateFrame += 10;
			if(Work.buyingType == Work.BuyingType.Coin)
			{
				f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetScale("button_s_prev", surwel, surwel, surwel, 0, Sprite.InterpolationMode.Linear);
			}
			else
			{
				f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetScale("button_s_next", surwel, surwel, surwel, 0, Sprite.InterpolationMode.Linear);
			}
		}
		else
		{
			float surwel = 1;
			f_buttonUpdateFrame = 0;
			f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetScale("button_s_prev", surwel, surwel, surwel, 0, Sprite.InterpolationMode.Linear);
			f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetScale("button_s_next", surwel, surwel, surwel, 0, Sprite.InterpolationMode.Linear);
		}
		
		// 必要なフェーズになっているか
		if(GetPhase() > 3) // 遷移後
		{
			if(GetPhase() != PHASE_CHANGE_WINDOW)
			{
				// Both lists' arrows bob by ±10 units, in opposite directions, around y 460 for up
				// and -200 for down. The page buttons are made visible.
				f_arrowUpdateFrame += 10;
				f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetPosition("icon_up", -60, 460 - 10 *  Mathf.Sin(f_arrowUpdateFrame * Mathf.Deg2Rad), -60);
				f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetPosition("icon_down", -60, -200 + 10 * Mathf.Sin(f_arrowUpdateFrame * Mathf.Deg2Rad), -60);
				f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetPosition("icon_up", -60, 460 - 10 * Mathf.Sin(f_arrowUpdateFrame * Mathf.Deg2Rad), -60);
				f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetPosition("icon_down", -60, -200 + 10 * Mathf.Sin(f_arrowUpdateFrame * Mathf.Deg2Rad), -60);
				f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetVisible("button_s_prev", true);
				f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetVisible("button_s_next", true);
			}
			else
			{
				// During a panel switch, arrows and page buttons are hidden and the arrows
				// returned to their rest positions.
				f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetPosition("icon_up", -60, 460, -60);
				f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetVisible("icon_up", false);
				f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetPosition("icon_down", -60, -200, -60);
				f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetVisible("icon_down", false);
				f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetPosition("icon_up", -60, 460, -60);
				f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetVisible("icon_up", false);
				f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetPosition("icon_down", -60, -200, -60);
				f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetVisible("icon_down", false);
				f_menuSprites[MENU_PURCHASE_COIN_MIDDLE].SetVisible("button_s_prev", false);
				f_menuSprites[MENU_PURCHASE_MONEY_MIDDLE].SetVisible("button_s_next", false);
			}
		}
	}
}
