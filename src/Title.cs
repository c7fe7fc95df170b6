/*
 * Runs the title screen as a per-frame phase machine. It fades in, builds the menu and animated
 * scene once, and may run a one-time store check. It then waits for the player to pick start,
 * achievements or ranking, or for an idle timeout. OnAwake loads assets and creates the sprites,
 * model, characters, loading indicator and UI camera up front. OnUpdate dispatches on the current
 * phase and then, once the menu exists, animates the road, characters, clouds and fish every
 * frame. Work.firstConnected and Work.backKeyLocked are shared with the rest of the game; they
 * decide whether the store check runs and whether the back key works.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Title (タイトル).
/// </summary>
public class Title : Task
{
	//!< フェーズ.
	private const int PHASE_FADE_IN				= 0;	//!< フェードイン.
	private const int PHASE_CONNECT				= 1;	//!< 接続.
	private const int PHASE_CONNECT_ERROR		= 2;	//!< 接続エラー.
	private const int PHASE_SELECT				= 3;	//!< 選択.
	private const int PHASE_ACHIEVEMENT			= 4;	//!< 実績.
	private const int PHASE_RANKING				= 5;	//!< ランキング.
	private const int PHASE_FADE_OUT			= 6;	//!< フェードアウト.

	/// <summary>
	/// Indices into f_menuSprites: the top slot holds the title menu aligned to the screen top, and
	/// the bottom slot holds the three selectable buttons.
	/// </summary>
	private const int MENU_TOP_UI				= 0;	//!< タイトルUIメニュー.
	private const int MENU_BOTTOM_UI			= 1;	//!< 下部メニュー.
	private const int MENU_MAX					= 2;	//!< メニュー数.

	//!< メニューのID.
	private static string[] MenuImages =
	{
		"title/menu_title_top"								,  //!< タイトルUIメニュー.
		"title/menu_title_bottom"							,  //!< 下部メニュー.
	};

	//!< スプライトのID.
	private static string[] Images =
	{
		"title/assets/bg_l_00title"							,  //!< 背景.
		"title/assets/bg_l_00title_parts_0"					,  //!< 雲１.
		"title/assets/bg_l_00title_parts_1"					,  //!< 雲２.
		"title/assets/bg_l_00title_parts_2"					,  //!< 雲３.
		"title/assets/bg_l_00title_parts_3"					,  //!< 左の街.
		"title/assets/bg_l_00title_parts_4"					,  //!< 右の街.
		"title/assets/effect_smoke00"						,  //!< けむり.
		"title/assets/effect_smoke01"						,  //!< けむり.
		"title/assets/icon_m_fish"							,  //!< 魚.
		"chara/assets/cat_large"							,  //!< 通常猫.
		"chara/assets/cat_large_shade"						,  //!< シャドー.
	};

	//!< モデルのID.
	private static string[] Models =
	{
		"title/assets/bg_l_road_title"						,
	};

	/// <summary>
	/// Slot indices into f_sprites, independent of the order of the Images array; OpenMainMenu
	/// gives each slot its picture by name. UpdateCloud relies on the three cloud slots being
	/// consecutive from SPRITE_CLOUD_01.
	/// </summary>
	private const int SPRITE_BG							= 0;	//!< 背景.
	private const int SPRITE_CLOUD_01					= 1;	//!< 雲.
	private const int SPRITE_CLOUD_02					= 2;	//!< 雲.
	private const int SPRITE_CLOUD_03					= 3;	//!< 雲.
	private const int SPRITE_FISH						= 4;	//!< 魚.
	private const int SPRITE_TOWN_LEFT					= 5;	//!< 左の街.
	private const int SPRITE_TOWN_RIGHT					= 6;	//!< 右の街.
	private const int SPRITE_MAX						= 7;

	private const int MODEL_ROAD						= 0;	//!< 道.
	private const int MODEL_MAX							= 1;
	/// <summary>
	/// CHARACTER_MAX is used as the length of CharacterPosition, which supplies one entry per
	/// character, and CLOUD_MAX likewise for CloudPositionY.
	/// </summary>
	private const int CHARACTER_MAX						= 5;	//!< キャラクター数.
	/// <summary>
	/// Number of effect slots PlayEffect can fill.
	/// </summary>
	private const int EFFECT_MAX						= 80;	//!< エフェクト最大数.
	private const int CLOUD_MAX							= 3;	//!< 雲の数.
	/// <summary>
	/// Counted in frames without a button touch during the select phase.
	/// </summary>
	private const int AUTO_SKIP_FRAME_MAX				= 150;	//!< 自動遊び開始時間.

	/// <summary>
	/// Sub-states of the connect phase held in f_state. They advance INIT, REQUEST_INVENTORY,
	/// CONSUME, then CONSUME_RESULT or NEXT. ERROR is reachable from both store waits.
	/// </summary>
	private const int STATE_CONNECT_INIT				= 0;	//!< 接続初期化.
	private const int STATE_CONNECT_REQUEST_INVENTORY	= 1;	//!< インベントリリクエスト.
	private const int STATE_CONNECT_CONSUME				= 2;	//!< コンシューム.
	private const int STATE_CONNECT_CONSUME_RESULT		= 3;	//!< コンシューム結果.
	private const int STATE_CONNECT_NEXT				= 4;	//!< 次の処理へ.
	private const int STATE_CONNECT_ERROR				= 5;	//!< 接続エラー.

	private MenuSprite[]		f_menuSprites;				//!< メニュースプライトクラス.
	private Sprite[]			f_sprites;					//!< スプライトクラス.
	private Model[]				f_models;					//!< モデルクラス.
	private Effect[]			f_effects;					//!< エフェクトクラス.

	private bool				f_mainMenuCreated;			//!< 表示済み.
	private bool				f_touchedDisplay;			//!< ディスプレイタッチ済み.
	private bool 				f_achievementShowed = false;//!< 実績表示済み.
	private bool 				f_rankingShowed = false;	//!< ランキング表示済み.
	private GameCamera			f_camera;					//!< カメラ.

	/// <summary>
	/// Only meaningful in PHASE_CONNECT; it is reset to STATE_CONNECT_INIT on that phase's first
	/// frame.
	/// </summary>
	private int					f_state;					//!< 接続ステート.

	/// <summary>
	/// Counts animated frames since the menu was built and drives the fish bobbing.
	/// </summary>
	private int					f_frameCount;				//!< フレームカウンタ.
	private Character[]			f_characters;				//!< キャラクタークラス配列.
	/// <summary>
	/// Angles are in degrees and grow each update by the matching add value, so each character and
	/// cloud swings at its own speed.
	/// </summary>
	private float[]				f_characterRadians;			//!< キャラクター変化値配列（sin相当）.
	private float[]				f_characterAddRadians;		//!< キャラクター増減値配列.
	private float[]				f_cloudRadians;				//!< 雲変化値配列（sin相当）.
	private float[]				f_cloudAddRadians;			//!< 雲増減値配列.
	/// <summary>
	/// Per-character counters that trigger a smoke puff on the left at multiples of 20 and on the
	/// right at 10 past them.
	/// </summary>
	private int[]				f_smokeFrames;				//!< エフェクトけむり発生フレーム値.
	private int					f_autoSkipFrame;			//!< 自動飛ばし検出値.

	/// <summary>
	/// Product IDs passed to the last Consume call, kept so the result step can credit them.
	/// </summary>
	private string[]			f_consumeProductIds;		//!< コンシューム対象プロダクトID.

	private Dialog				f_dialog;					//!< ダイアログクラス.
	private Loading				f_loading;					//!< ローディングクラス.

	/// <summary>
	/// x is the base horizontal position; a cosine swing of up to 10 either way is added to it.
	/// </summary>
	private static Vector4[]	CharacterPosition =			//!< キャラクター位置配列.
	{
		new Vector4(   0.0f, -150.0f, 0.0f, 1.5f),				//!< 第２要素は高さシフト値.
		new Vector4( -45.0f, -115.0f, 1.0f, 0.85f),				//!< 第３要素は画面奥進行方向要素レイヤーNo.
		new Vector4(  45.0f, -115.0f, 1.0f, 0.85f),				//!< 第４要素はキャラクタースケール値.
		new Vector4( -90.0f,  -95.0f, 2.0f, 0.7f),
		new Vector4(  90.0f,  -95.0f, 2.0f, 0.7f),

	};

	/// <summary>
	/// Base Y for each cloud, matching the start heights set in OpenMainMenu; UpdateCloud adds a
	/// sine wave of up to 10 on top.
	/// </summary>
	private static float[] CloudPositionY =				//!< 雲配列Y値.
	{
		448.0f,
		266.0f,
		200.0f,
	};

	/// <summary>
	/// IDs of acquired characters other than the one in use; filled in OpenMainMenu and sampled for
	/// the background characters.
	/// </summary>
	private List<string> f_charaIdList = new List<string>();

	// ============================================================
	// public.
	// ============================================================

	/// <summary>
	/// 起動処理.
	/// </summary>
	public override void OnAwake()
	{
		base.OnAwake();

		// Assets loaded here are released in OnDestroy using the same arrays.
		pdb.LoadMenu(MenuImages, "MenuPrefabs/@@@@@/");
		pdb.LoadImage(Images, "SpritePrefabs/@@@@@/image/");
		pdb.LoadModel(Models, "ModelPrefabs/@@@@@/");

		// メニュースプライト.
		f_menuSprites = new MenuSprite[2];
		for(int i = 0; i < f_menuSprites.Length; i++){
			f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite", true);
		}
		
		// スプライト.
		f_sprites = new Sprite[SPRITE_MAX];
		for (int i = 0; i < f_sprites.Length; i++) {
			f_sprites[i] = AddSprite("Sprite", "sprite", true);
		}

		f_models = new Model[MODEL_MAX];
		for(int i = 0; i < f_models.Length; i++){
			f_models[i] = AddModel("Model", "model", true);
		}

		// Null marks a free slot for PlayEffect.
		f_effects = new Effect[EFFECT_MAX];
		for(int i = 0; i < EFFECT_MAX; i++){
			f_effects[i] = null;
		}
		
		// タイトルキャラクター.
		f_characters = new Character[CHARACTER_MAX];
		f_characterRadians = new float [CHARACTER_MAX];
		f_characterAddRadians = new float[CHARACTER_MAX];
		f_smokeFrames = new int[CHARACTER_MAX];
		for(int i = 0; i < CHARACTER_MAX; i++){
			f_characters[i] = AddTask("Character", "character", true) as Character;
			// A random start angle and speed keep the five characters out of step; the smoke
			// counter starts between 0 and 99.
			f_characterRadians[i] = Random.Range(0.0f,360.0f);
			f_characterAddRadians[i] = Random.Range(3.0f,10.0f);
			f_smokeFrames[i] = Random.Range(0,100);
		}
		
		// 雲.
		f_cloudRadians = new float [CLOUD_MAX];
		f_cloudAddRadians = new float[CLOUD_MAX];
		for(int i = 0; i < CLOUD_MAX; i++){
			f_cloudRadians[i] = Random.Range(0.0f,360.0f);
			f_cloudAddRadians[i] = Random.Range(1.0f,5.0f);
		}

		// ローディング.
		if (f_loading == null)
		{
			// Created hidden; _FadeIn shows it only when the store check is about to run.
			f_loading = AddTask( "Loading" , "loading" , true ) as Loading;
			f_loading.SetLoadingInfo(Loading.LoadingInfoType.Connecting, 180.0f, -260.0f);
			f_loading.SetVisible(false);
		}

		//----------------------------
		// カメラ.
		//----------------------------
		Work.cameras[0].SetFieldOfView(110.0f, 0, Sprite.InterpolationMode.Linear);
		// Camera 0 has depth 2 and clears only depth, so it renders after the depth-1 UI camera
		// and draws on top of it.
		Work.cameras[0].SetNearClipPlane(1.0f);
		Work.cameras[0].SetFarClipPlane(40.0f, 0, Sprite.InterpolationMode.Linear);
		Work.cameras[0].SetNormalizedViewPortRect(0.0f, 0.0f, 3.2f, 4.8f);
		Work.cameras[0].SetDepth(2.0f);
		Work.cameras[0].SetBackGroundColor(Utility.ToColor(222, 250, 255, 255));
		Work.cameras[0].SetPosition(0.0f, -1.5f, -10.23f);
		Work.cameras[0].SetRotation(0.0f, 0.0f, 0.0f, 0, Sprite.InterpolationMode.Linear);
		Work.cameras[0].SetClearFlag(CameraClearFlags.Depth);

		// A separate orthographic UI camera, sized from a base resolution 640 units wide.
		f_camera = Utility.AddCamera("UICamera");
		f_camera.SetDefaultSetting(GameCamera.TargetMode.Target2D, false, false);
		f_camera.SetDepth(1);
		f_camera.SetCullingMask(9);
		Camera c = f_camera.GetCamera();
		float floatWidth = (float)Screen.width;
		float floatHeight = (float)Screen.height;
		Vector2 baseResolution = new Vector2(640.0f, 960.0f);
		float baseResoWidth = baseResolution.x;
		float baseResoHeight = baseResolution.y;

		// 求めた画面比のアスペクト比を開始制限をかけて求める.
		float aspect = floatHeight / floatWidth;
		// The height-to-width ratio is clamped to 1.5..1.785. For a 1536x2048 screen, 1.333
		// becomes 1.5 and the base height is 640*1.5 = 960.
		float minAspect = 1.5f;		// ４：３ベースのアスペクト比.
		float maxAspect = 1.785f;	// １６：９ベースのアスペクト比.
		if( aspect < minAspect ){
			aspect = minAspect;
		}else if( aspect > maxAspect ){
			aspect = maxAspect;
		}

		// 基準解像度幅にアスペクト比を掛けて基準解像度の高さを求める.
		baseResoHeight = baseResoWidth * aspect;

		Rect rt = new Rect(0.0f, 0.0f, baseResoWidth, baseResoHeight);
		c.rect = rt;

		// カメラサイズ.
		float cameraSize = baseResoHeight/2.0f;
		
		// On a screen proportionally taller than the base, the size grows so 640 units of width
		// still fit. For 1080x2400 the clamped base height is 1142.4. Since 2400/1142.4 = 2.10
		// exceeds 1080/640 = 1.69, the size becomes 2.222*320 = 711.1 instead of 571.2.
		if( floatHeight / baseResoHeight > floatWidth / baseResoWidth )
			cameraSize = floatHeight/floatWidth * ( baseResoWidth/2.0f );

		c.orthographicSize = cameraSize;

	}

	/// <summary>
	/// 初期処理.
	/// </summary>
	public override void OnStart()
	{
		base.OnStart();

		// Starts the menu music only if channel Play0 is silent, so music already playing from the
		// previous screen is not restarted.
		if (! soundPlayer.IsBgmPlaying(SoundPlayer.BgmChannel.Play0)) {
			soundPlayer.PlayBgm("bgm_menu", 0.0f, true, SoundPlayer.BgmChannel.Play0);
		}
	}

	/// <summary>
	/// 解放処理.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();

		pdb.UnloadMenu(MenuImages);
		pdb.UnloadImage(Images);
		pdb.UnloadModel(Models);

		// Shuts down the UI camera added in OnAwake.
		f_camera.Exit();
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	public override void OnUpdate()
	{
		base.OnUpdate();

		// The animation step runs after the phase handler in every phase.
		switch (GetPhase())
		{
		case PHASE_FADE_IN:			_FadeIn();			break;
		case PHASE_CONNECT:			_Connect();			break;
		case PHASE_CONNECT_ERROR:	_ConnectError();	break;
		case PHASE_SELECT:			_Select();			break;
		case PHASE_ACHIEVEMENT:		_Achievement();		break;
		case PHASE_RANKING:			_Ranking();			break;
		case PHASE_FADE_OUT:		_FadeOut();			break;
		}

		// タイトルアニメーション.
		UpdateTitleAnimation();
	}

	/// <summary>
	/// フェードインフェーズ処理.
	/// </summary>
	void _FadeIn()
	{
		// 初回処理.
		if (GetPhaseTime() == 0)
		{
			// On the first frame the character update runs ten times, so the swing angles and
			// smoke counters start already advanced.
			for(int i = 0; i < 10; i++){
				UpdateCharacter();
			}
		}

		if (GetPhaseTime() >= 10)
		{
			// At frame 10 the white fade-in starts and the menu is built with its buttons hidden;
			// they appear only when the select phase begins.
			if (GetPhaseTime() == 10)
			{
				Work.wipe.Play(Wipe.WipeType.WhiteFadeIn, ConstParams.LAYER_WIPE);

				// メインメニュー.
				OpenMainMenu();
				// プレイボタンを非表示.
				HideSelectButton();
			}
			else if (! Work.wipe.IsPlaying())
			{
				if (Work.adBanner.IsIdled())
				{
					Work.adBanner.Open();
				}

				// After the wipe, the store check runs only while Work.firstConnected is false.
				// The loading indicator stays visible and the back key locked until the check
				// ends.
				if (! Work.firstConnected)
				{
					// ローディング表示.
					f_loading.SetVisible(true);
					// Bボタン禁止.
					Work.backKeyLocked = true;

					SetPhase(PHASE_CONNECT);
				}
				else
				{
					SetPhase(PHASE_SELECT);
				}
			}
		}
	}

	/// <summary>
	/// 接続フェーズ処理.
	/// </summary>
	void _Connect()
	{
		// 初回処理.
		if (GetPhaseTime() == 0)
		{
			// Entering the phase, including a retry from the error dialog, restarts the sub-state
			// machine.
			f_state = STATE_CONNECT_INIT;
		}

		switch (f_state)
		{
		case STATE_CONNECT_INIT:
			f_state = STATE_CONNECT_REQUEST_INVENTORY;
			break;

		case STATE_CONNECT_REQUEST_INVENTORY:
			// Coin IDs come first, then money IDs, in one array sized to hold both lists.
			int size = Work.coinInAppDataInfoList.Count + Work.moneyInAppDataInfoList.Count;
			int index = 0;
			string[] productIds = new string [size];

			foreach (InAppDataInfo info in Work.coinInAppDataInfoList) {
				productIds [index] = info.entryId;
				index++;
			}
			foreach (InAppDataInfo info in Work.moneyInAppDataInfoList) {
				productIds [index] = info.entryId;
				index++;
			}

			Work.storeManager.InventoryGet(productIds);

			f_state = STATE_CONNECT_CONSUME;
			break;
		
		case STATE_CONNECT_CONSUME:
			// The store result is read only once IsConnect returns false; until then this state
			// waits. A failed request goes to the error state.
			if (! Work.storeManager.IsConnect())
			{
				if (Work.storeManager.IsSuccess())
				{
					// An empty inventory skips consumption and finishes the check.
					if (Work.storeManager.GetProductIds().Count > 0)
					{
						int i =0;
						f_consumeProductIds = null;
						// Copies the returned IDs so the result step still knows what was
						// consumed.
						f_consumeProductIds = new string[Work.storeManager.GetProductIds().Count];
						foreach (string productId in Work.storeManager.GetProductIds())
						{
							f_consumeProductIds [i++] = productId;
						}
						Work.storeManager.Consume( f_consumeProductIds );
						f_state = STATE_CONNECT_CONSUME_RESULT;
					} else {
						f_state = STATE_CONNECT_NEXT;
					}
				} 
				else
				{
					f_state = STATE_CONNECT_ERROR;
				}
			}
			break;

		case STATE_CONNECT_CONSUME_RESULT:
			if (! Work.storeManager.IsConnect())
			{
				if (Work.storeManager.IsSuccess())
				{
					// 消費したものの通貨を適用.
					if( f_consumeProductIds != null ){
						// Each consumed ID is matched against the coin list first, and against the
						// money list only if no coin entry matches. IDs in neither list credit
						// nothing, and a repeated ID is credited once per occurrence. Example: 50
						// coins plus an entry worth 100 gives 150, then clamped to
						// MAXIMUM_NUM_COINS.
						bool isCoinObject = false;
						for (int i=0;i<f_consumeProductIds.Length;i++) {
							isCoinObject = false;
							foreach (InAppDataInfo info in Work.coinInAppDataInfoList) {
								if (f_consumeProductIds [i] == info.entryId) {
									Work.systemData.numCoins += info.numCoins;
									Work.systemData.numCoins = Utility.Clamp(Work.systemData.numCoins, 0, ConstParams.MAXIMUM_NUM_COINS);
									isCoinObject = true;
									break;
								}
							}
							if (!isCoinObject) {
								foreach (InAppDataInfo info in Work.moneyInAppDataInfoList) {
									if (f_consumeProductIds [i] == info.entryId) {
										Work.systemData.numMoney += info.numMoney;
										// Money is floored at 0 and capped at 999.
										Work.systemData.numMoney = Utility.Clamp (Work.systemData.numMoney, 0, 999);
										break;
									}
								}
							}
						}
						// Saved once, after all credits are applied.
						Work.systemData.updated = true;
						FileManager.SaveSystemData(Work.systemData);
					}
					f_state = STATE_CONNECT_NEXT;
				} 
				else
				{
					f_state = STATE_CONNECT_ERROR;
				}
			}
			break;

		// Marks the check as done so later fade-ins go straight to selection, and undoes the
		// back-key lock and loading display set in _FadeIn.
		case STATE_CONNECT_NEXT:
			// 接続フラグ.
			Work.firstConnected = true;

			// Bボタン許可.
			Work.backKeyLocked = false;

			// ローディング非表示.
			f_loading.SetVisible(false);

			SetPhase(PHASE_SELECT);
			break;

		case STATE_CONNECT_ERROR:
			// The error phase's dialog handles what happens next.
			SetPhase(PHASE_CONNECT_ERROR);
			break;
		}
	}

	/// <summary>
	/// 接続エラーフェーズ処理.
	/// </summary>
	void _ConnectError()
	{
		if( GetPhaseTime() == 0 ){
			DisableSelectButton();
		}
		// ダイアログ構築.
		if (f_dialog == null)
		{
			// The dialog is created once and polled every frame until it reports exit.
			string message = Utility.GetText("error", 19);
			f_dialog = AddTask("Dialog", "dialog", true) as Dialog;
			f_dialog.Initialized(Dialog.DialogType.YesNo, message, -350.0f, Dialog.AnimationType.Scaling);
		}
		else if (f_dialog.IsExited())
		{
			// Yes reruns the whole store check. No gives up and leaves the same state as a
			// successful check, so later fade-ins skip it.
			if (f_dialog.GetSelectButton() == Dialog.ButtonType.Yes)
			{
				// 再接続.
				SetPhase(PHASE_CONNECT);
			}
			else if (f_dialog.GetSelectButton() == Dialog.ButtonType.No)
			{
				// 戻る.
				Work.firstConnected = true;
				Work.backKeyLocked = false;
				f_loading.SetVisible(false);
				SetPhase(PHASE_SELECT);
			}

		}

	}

	/// <summary>
	/// 選択フェーズ処理.
	/// </summary>
	void _Select()
	{
		// 初回処理.
		if (GetPhaseTime() == 0)
		{
			// Buttons hidden during fade-in and disabled by the other phases are shown and enabled
			// on each entry to this phase.
			ShowSelectButton();
			EnableSelectButton();
		}
		// A decided button disables all three and moves to its phase; start leads to the fade-out.
		if (f_menuSprites[MENU_BOTTOM_UI].IsButtonDecided("button_m_touchstart"))
		{
			DisableSelectButton();
			SetPhase(PHASE_FADE_OUT);
		}
		else if (f_menuSprites[MENU_BOTTOM_UI].IsButtonDecided("button_m_achievement"))
		{
			DisableSelectButton();
			SetPhase(PHASE_ACHIEVEMENT);
		}
		else if (f_menuSprites[MENU_BOTTOM_UI].IsButtonDecided("button_m_ranking"))
		{
			DisableSelectButton();
			SetPhase(PHASE_RANKING);
		}
		// Touching any of the three buttons resets the idle counter. Otherwise it counts up, and
		// after 150 frames the screen fades out as if start were pressed.
		if (f_menuSprites[MENU_BOTTOM_UI].IsButtonTouched("button_m_touchstart"))
		{
			f_autoSkipFrame = 0;
		}
		else if (f_menuSprites[MENU_BOTTOM_UI].IsButtonTouched("button_m_achievement"))
		{
			f_autoSkipFrame = 0;
		}
		else if (f_menuSprites[MENU_BOTTOM_UI].IsButtonTouched("button_m_ranking"))
		{
			f_autoSkipFrame = 0;
		}
		else 
		{
			// 自動遊び.
			f_autoSkipFrame++;
			if( f_autoSkipFrame >= AUTO_SKIP_FRAME_MAX ){
				DisableSelectButton();
				SetPhase(PHASE_FADE_OUT);
			}
		}
	}

	/// <summary>
	/// アチーブメント.
	/// </summary>
	void _Achievement()
	{
		// The flag opens the achievement view once per visit. After 5 frames the flag is cleared
		// and the phase returns to selection.
		if(phaseTime == 0){
			DisableSelectButton();
		}
		// アチーブメント処理.
		if (! f_achievementShowed)
		{
			f_achievementShowed = true;
			Work.gameServicesManager.ShowAchievement();
		}

		if( phaseTime >= 5){
			f_achievementShowed = false;
			SetPhase(PHASE_SELECT);
		}
	}

	/// <summary>
	/// ランキング.
	/// </summary>
	void _Ranking()
	{
		// 初期化.
		if(phaseTime == 0){
			DisableSelectButton();
		}
		// ランキング処理.
		if (! f_rankingShowed)
		{
			// Sends the ranking event and opens the all-time leaderboard for Work.rankingId once
			// per visit, with the same 5-frame return as achievements.
			Work.SendEventIDToPartyTrack(ConstParams.PT_SHOW_RANKING_UU);
			f_rankingShowed = true;
			Work.gameServicesManager.ShowLeaderboard(LeaderboardTimeScope.AllTime, Work.rankingId);
		}

		if( phaseTime >= 5){
			f_rankingShowed = false;
			SetPhase(PHASE_SELECT);
		}
	}
	
	/// <summary>
	/// フェードアウトフェーズ処理.
	/// </summary>
	void _FadeOut()
	{
		if (GetPhaseTime() == 0)
		{
			// The first frame locks the back key, disables the buttons and starts the white
			// fade-out.
			Work.backKeyLocked = true;

			DisableSelectButton();
			Work.wipe.Play(Wipe.WipeType.WhiteFadeOut, ConstParams.LAYER_WIPE);
		}
		else if (! Work.wipe.IsPlaying())
		{
			// Once the wipe ends, camera 0's background colour is set again and the task exits
			// with -1.
			Work.cameras[0].SetBackGroundColor(Utility.ToColor(222, 250, 255, 255));
			Exit (-1);
		}
	}

	// ============================================================
	// private.
	// ============================================================

	/// <summary>
	/// メインメニューを構築する.
	/// </summary>
	void OpenMainMenu()
	{
		// The flag builds the scene only once; UpdateTitleAnimation does nothing until it is set.
		if (!f_mainMenuCreated)
		{
			f_menuSprites[MENU_TOP_UI].SetMenu("menu_title_top", true);
			f_menuSprites[MENU_TOP_UI].SetScreenAlignment(Sprite.ScreenAlignment.Top);
			f_menuSprites[MENU_BOTTOM_UI].SetMenu("menu_title_bottom", true);
			f_menuSprites[MENU_BOTTOM_UI].SetScreenAlignment(Sprite.ScreenAlignment.Bottom);
			f_menuSprites[MENU_BOTTOM_UI].SetButtonSound("button_m_touchstart", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_BOTTOM_UI].SetButtonSound("button_m_achievement", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_BOTTOM_UI].SetButtonSound("button_m_ranking", "se_decision", MenuSprite.ButtonEventType.Decided);
			
			// 背景.
			f_sprites[SPRITE_BG].SetImage("bg_l_00title", Sprite.CenterPoint.Center, true);
			f_sprites[SPRITE_BG].SetPosition(0.0f, 200.0f, 0.0f);
			f_sprites[SPRITE_BG].SetScale(2.0f, 2.0f, 2.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_BG].SetRenderTarget(9, true);
			// 左の街.
			f_sprites[SPRITE_TOWN_LEFT].SetImage("bg_l_00title_parts_3", Sprite.CenterPoint.Center, true);
			f_sprites[SPRITE_TOWN_LEFT].SetPosition(-160.0f, -12.0f, -2.0f);
			f_sprites[SPRITE_TOWN_LEFT].SetScale(1.0f, 1.0f, 1.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_TOWN_LEFT].SetRenderTarget(9, true);
			// 右の街.
			f_sprites[SPRITE_TOWN_RIGHT].SetImage("bg_l_00title_parts_4", Sprite.CenterPoint.Center, true);
			f_sprites[SPRITE_TOWN_RIGHT].SetPosition(180.0f, -12.0f, -2.0f);
			f_sprites[SPRITE_TOWN_RIGHT].SetScale(1.0f, 1.0f, 1.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_TOWN_RIGHT].SetRenderTarget(9, true);
			// 雲１.
			f_sprites[SPRITE_CLOUD_01].SetImage("bg_l_00title_parts_0", Sprite.CenterPoint.Center, true);
			f_sprites[SPRITE_CLOUD_01].SetPosition(150.0f, 448.0f, -0.1f);
			f_sprites[SPRITE_CLOUD_01].SetRenderTarget(9, true);
			// 雲２.
			f_sprites[SPRITE_CLOUD_02].SetImage("bg_l_00title_parts_1", Sprite.CenterPoint.Center, true);
			f_sprites[SPRITE_CLOUD_02].SetPosition(-268.0f, 266.0f, -0.1f);
			f_sprites[SPRITE_CLOUD_02].SetRenderTarget(9, true);
			// 雲３.
			f_sprites[SPRITE_CLOUD_03].SetImage("bg_l_00title_parts_2", Sprite.CenterPoint.Center, true);
			f_sprites[SPRITE_CLOUD_03].SetPosition(318.0f, 200.0f, -0.1f);
			f_sprites[SPRITE_CLOUD_03].SetRenderTarget(9, true);
			// 魚.
			f_sprites[SPRITE_FISH].SetImage("icon_m_fish", Sprite.CenterPoint.Center, true);
			f_sprites[SPRITE_FISH].SetPosition(0.0f, -270.0f, 0.0f);

			// 道.
			f_models[0].SetModel("bg_l_road_title", null);
			f_models[0].SetPosition(0.0f, -5.0f, -5.2f);

			// プレイをタッチしてください表示は一番最後に表示.
			DisableSelectButton();

			// Collects acquired characters other than the one in use; the list only grows, and the
			// guard above limits this to one pass.
			foreach(CharacterDataEntity entity in Work.characterData.characterDataList){
				if( entity.id == Work.characterData.useChatacterId ){
					continue;
				}
				if( entity.acquisition ){
					f_charaIdList.Add(entity.id);
				}
			}
			
			// キャラクター作成.
			for (int i=0; i<CHARACTER_MAX; i++) {
				// キャラクター動きを入れた値.
				float pZ = CharacterPosition [i].x + (10.0f * Mathf.Cos (f_characterRadians [i] * (Mathf.PI / 180.0f)));
				// １番目は必ず自分のキャラクター.
				if( i == 0){
					// Slot 0 is always the current character, at the largest scale. Other slots
					// pick randomly from the list, repeats allowed, or use "001" if the list is
					// empty.
					f_characters [i].Create2D(Work.characterData.useChatacterId, 0);
				}else{
					// リストに入っていない場合は猫（０１）が作られるようにする.
					if( f_charaIdList.Count == 0){
						f_characters [i].Create2D("001", 0);
					}else{
						// リストにはいった人がランダムで選択されるように.
						int listNumber = Random.Range(0, f_charaIdList.Count);
						f_characters [i].Create2D(f_charaIdList[listNumber], 0);
					}
				}
				// x carries the initial cosine swing; y, z layer and scale come straight from
				// CharacterPosition.
				f_characters[i].SetPosition2D( pZ, CharacterPosition[i].y, CharacterPosition[i].z);
				f_characters[i].SetScale( CharacterPosition[i].w, CharacterPosition[i].w, CharacterPosition[i].w, 0 );
			}

			f_mainMenuCreated = true;
		}
	}

	// プレイをタッチしてくださいボタンとランキングボタン表示.
	void ShowSelectButton()
	{
		// Sets visibility only; EnableSelectButton and DisableSelectButton control whether the
		// buttons accept input.
		f_menuSprites [MENU_BOTTOM_UI].SetVisible ("button_m_touchstart", true);
		f_menuSprites [MENU_BOTTOM_UI].SetVisible ("button_m_achievement", true);
		f_menuSprites [MENU_BOTTOM_UI].SetVisible ("button_m_ranking", true);
	}

	// プレイをタッチしてくださいボタンとランキングボタン非表示表示.
	void HideSelectButton()
	{
		f_menuSprites [MENU_BOTTOM_UI].SetVisible ("button_m_touchstart", false);
		f_menuSprites [MENU_BOTTOM_UI].SetVisible ("button_m_achievement", false);
		f_menuSprites [MENU_BOTTOM_UI].SetVisible ("button_m_ranking", false);
	}

	/// <summary>
	/// タイトルのアニメーション更新
	/// </summary>
	void UpdateTitleAnimation()
	{
		if (f_mainMenuCreated)
		{
			UpdateRoad();
			UpdateCharacter();
			UpdateCloud();
			f_frameCount++;
		}
	}

	/// <summary>
	/// 道表示
	/// </summary>
	void UpdateRoad()
	{
		if (f_models != null && f_models[0] != null) {
			Vector3 rotation = f_models[0].GetRotation ();
			// The road model turns by 1 about x every frame.
			rotation.x += 1.0f;
			f_models[0].SetRotation(rotation, 0, Sprite.InterpolationMode.Linear);

			/* 魚のふわふわ.
			 */
			float fY = -270.0f + (10.0f * Mathf.Sin ((float)f_frameCount * 5 * (Mathf.PI / 180.0f)));
			// The fish bobs up to 10 either side of y -270 with a 72-frame period: at frame 18 the
			// angle is 90 degrees and y is -260.
			f_sprites[SPRITE_FISH].SetPosition(0.0f, fY, 0.0f);
		}
	}

	/// <summary>
	/// キャラクター表示更新
	/// </summary>
	void UpdateCharacter()
	{
		// キャラクター.
		float fX = 0.0f;
		for (int i=0; i<CHARACTER_MAX; i++) {
			// Example: base x -45 at angle 180 gives -45 - 10 = -55. The angle then grows by the
			// character's step of 3..10.
			fX = CharacterPosition[i].x + (10.0f * Mathf.Cos(f_characterRadians[i]*(Mathf.PI/180.0f)));
			f_characters[i].SetPosition2D(fX, CharacterPosition[i].y , CharacterPosition[i].z);
			f_characterRadians[i] += f_characterAddRadians[i];

			// けむり.
			if( f_smokeFrames[i] % 20 == 0 ){
				// Character 0 uses TitleSmokeA and the others TitleSmokeB. Puffs appear 30 to the
				// left or right of the swung x, at 0.2 less z than the character.
				if( i == 0 ){
					PlayEffect(EffectType.TitleSmokeA, new Vector3(fX - 30.0f, CharacterPosition[i].y, CharacterPosition[i].z -0.2f));
				}else{
					PlayEffect(EffectType.TitleSmokeB, new Vector3(fX - 30.0f, CharacterPosition[i].y, CharacterPosition[i].z - 0.2f));
				}
			}
			if( f_smokeFrames[i] % 20 == 10 ){
				if( i == 0 ){
					PlayEffect(EffectType.TitleSmokeA, new Vector3(fX + 30.0f, CharacterPosition[i].y, CharacterPosition[i].z - 0.2f));
				}else{
					PlayEffect(EffectType.TitleSmokeB, new Vector3(fX + 30.0f, CharacterPosition[i].y, CharacterPosition[i].z - 0.2f));
				}
			}
			f_smokeFrames[i]++;

			// Character i wraps after 100+i frames. Character 0 alternates sides every 10 frames.
			// For i = 2 the counter runs 0..101, so a left puff at 100 is followed two frames
			// later by another at 0, and the rhythms drift apart.
			if( f_smokeFrames[i] >= (100 +i)){
				f_smokeFrames[i] = 0;
			}
		}
	}
	
	/// <summary>
	/// 雲表示更新
	/// </summary>
	void UpdateCloud()
	{
		// 雲.
		float cloud_pY = 0.0f;
		Vector3 pos;
		for (int i=0; i<CLOUD_MAX; i++) {
			// Keeps each cloud's x and z, replacing only y with its base plus a sine of its own
			// angle.
			pos = f_sprites[SPRITE_CLOUD_01+i].GetPosition();
			cloud_pY = CloudPositionY[i] + (10.0f * Mathf.Sin(f_cloudRadians[i]*(Mathf.PI/180.0f)));
			f_sprites[SPRITE_CLOUD_01+i].SetPosition(pos.x, cloud_pY, pos.z);
			f_cloudRadians[i] += f_cloudAddRadians[i];
		}
	}

	/// <summary>
	/// エフェクト再生
	/// </summary>
	void PlayEffect(EffectType effect, Vector3 position)
	{
		for (int i=0; i<EFFECT_MAX; i++)
		{
			// Takes the first empty slot; if none of the 80 is empty, the effect is skipped.
			if (f_effects [i] == null)
			{
				f_effects[i] = AddTask("Effect", "effect", true) as Effect;
				f_effects[i].PlayEffect(effect, position, 0, 0);
				break;
			}
		}
	}

	/// <summary>
	/// ボタン有効化
	/// </summary>
	void EnableSelectButton()
	{
		// Sets input only; ShowSelectButton and HideSelectButton handle visibility.
		f_menuSprites [MENU_BOTTOM_UI].EnableButton("button_m_touchstart");
		f_menuSprites [MENU_BOTTOM_UI].EnableButton("button_m_achievement");
		f_menuSprites [MENU_BOTTOM_UI].EnableButton("button_m_ranking");
	}
	
	/// <summary>
	/// ボタン無効化
	/// </summary>
	void DisableSelectButton()
	{
		// Called whenever selection is left or blocked, so the buttons ignore input until _Select
		// enables them again.
		f_menuSprites [MENU_BOTTOM_UI].DisableButton("button_m_touchstart");
		f_menuSprites [MENU_BOTTOM_UI].DisableButton("button_m_achievement");
		f_menuSprites [MENU_BOTTOM_UI].DisableButton("button_m_ranking");
	}
}
