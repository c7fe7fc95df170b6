/*
 * Runs the startup sequence: it shows two logo images that cross-fade, and it fills the shared
 * `Work` state from spreadsheet assets and save files. `OnAwake` creates the two logo sprites.
 * `OnStart` places them, loads every parameter sheet, loads or creates the system, character and
 * achievement saves, and sets sound volumes. `OnUpdate` then steps through the phases INIT,
 * FADE_IN, LOAD and FADE_OUT. The LOAD phase loads the common text, animation, menu and sound
 * assets, then runs the logo cross-fade, which a tap can cut short. After the final white wipe the
 * task exits. The order matters: `_Init` uses `Work.licenseKey`, which `LoadExcelData` sets during
 * `OnStart`.
 */
using UnityEngine;
using System;

using System.Collections.Generic;


public class Ci : Task
{
	/////////////////////////////
	// フェーズ番号の定義
	/////////////////////////////
	private const int PHASE_INIT     = 0;
	/// <summary>
	/// Phase numbers read by `OnUpdate`; each phase handler moves to the next one with `SetPhase`,
	/// so the sequence runs INIT, FADE_IN, LOAD, FADE_OUT.
	/// </summary>
	private const int PHASE_FADE_IN  = 1;
	private const int PHASE_LOAD     = 2;
	private const int PHASE_FADE_OUT = 3;
	
	
	
	/////////////////////////////
	// 初期化の状態の定義
	/////////////////////////////
	private const int STATE_LOAD_COMMONDATA_LOADED = 0;
	/// <summary>
	/// Sub-states of the LOAD phase, held in `f_state`, which `_Load` advances one step at a time
	/// from COMMONDATA_LOADED to CI_FINISHED.
	/// </summary>
	private const int STATE_LOAD_CI_SHOW           = 1;
	private const int STATE_LOAD_CROSS_FADE        = 2;
	private const int STATE_LOAD_CROSS_FADE_WAITED = 3;
	private const int STATE_LOAD_CI_FINISHED       = 4;
	
	
	
	/////////////////////////////
	// メニューの番号の定義
	/////////////////////////////
	private const int MENU_CI_00 = 0;	// ロゴメニュー
	/// <summary>
	/// Indexes into `f_menuSprites`: sprite 0 holds the first logo and fades out, sprite 1 holds
	/// the second logo and fades in.
	/// </summary>
	private const int MENU_CI_01 = 1;	// ロゴメニュー
	
	/// <summary>
	/// Sets the length of `f_menuSprites`, so it must stay one more than the highest MENU_CI index.
	/// </summary>
	private const int MENU_MAX = 2;		// メニューの数
	
	
	/////////////////////////////
	// メンバー変数
	/////////////////////////////
	private MenuSprite []f_menuSprites;	// ロゴスプライト
	
	
	/////////////////////////////////
	// ローカル変数
	/////////////////////////////////
	private int f_state;
	/// <summary>
	/// Counts `_Load` calls while waiting in the CI_SHOW and CI_FINISHED states; it is reset to 0
	/// on entering each of them.
	/// </summary>
	private int f_frameCount;
	/// <summary>
	/// Set when a touch begins during the logo display; a touch end only skips the logos once this
	/// is true, so a touch that started before the logos began is ignored.
	/// </summary>
	private bool f_touched;
	
	/////////////////////////////////
	// 静的変数
	/////////////////////////////////
	private static string[] SoundDatas = {
		"bgm_menu",
		"jingle_start",			"jingle_gameover",   "jingle_result",  "jingle_highscore", 
		"jingle_getcard",       "jingle_attack",	 "jingle_fever",   "jingle_levelup",   
		"jingle_unlock",		
		"se_decision",          "se_cancel",         "se_tap",         "se_popup",         
		"se_slide",             "se_getout",         "se_turnpage",    "se_countup",       
		"se_jump",				"se_crash",					"se_release",					"se_getcat",        
		"se_getcoin",           "se_card",           "se_fevermax",    "se_dash",          
		"se_fish",              "se_catfood",        "se_buycoin",     "se_detective",     
		"se_catlump",           "se_river",          "se_eat",         "se_conversion",   
		"se_anounce",           "se_voice",          "se_buy",     "se_construction",      
		"se_fever",             "se_push",		     "voice_crash",		"voice_fever",	
		"voice_joy",         	"voice_scream",              
	};
	
	/// <summary>
	/// Sheet names inside the gimmick data asset, indexed by `ExcelSheetType` values cast to int,
	/// so the array order must match the enum values at the bottom of the class.
	/// </summary>
	private static string[] ExcelSheetNames = new string [] {
		 "地面"
		,"配置パターン"
		,"エントリーパターン"
		,"ギミック"
		,"ランダムギミック"
		,"ギミックレイアウトと地面"
	};
	
	/// <summary>
	/// Common dialog menu, loaded in the LOAD phase from the same menu prefab folder as the logo
	/// menus.
	/// </summary>
	private static string[] CommonMenuImages = new string[] {
		"common/menu_dialog_00",
	};
	
	/////////////////////////////////
	// タイトルメニュー
	/////////////////////////////////
	private static string[] MenuImages = new string[] {
		"title/menu_ci_0",
		"title/menu_ci_1",
	};
	
	/// <summary>
	/// Shared animations loaded in the LOAD phase from the common animation asset folder.
	/// </summary>
	private static string[] CommonAnimationImages = new string[] {
		"wipe_open_cat_ssa",
		"wipe_open_smoke_ssa",
		"wipe_close_ssa",
		"tips_connecting_ssa",
	};
	
	/////////////////////////////////
	// 静的変数
	/////////////////////////////////
	private static string[] Texts = new string[] {
		"system", "dialog", "error", "tutorial", "tips"
	};
	
	
	
	
	
	/////////////////////////////////
	// メソッド
	/////////////////////////////////
	public override void OnAwake()
	{
		// `base.OnAwake` runs before the menus are loaded, so the base `Task` setup is in place
		// first.
		base.OnAwake();
		
		/////////////////////////////
		// 必要なデータを読み込む
		/////////////////////////////
		pdb.LoadMenu(MenuImages, "MenuPrefabs/@@@@@/");
		
		/////////////////////
		// スプライトの作成
		/////////////////////
		f_menuSprites = new MenuSprite[MENU_MAX];
		// Creates MENU_MAX sprites; `CreateMenu` and `_Load` index them only with MENU_CI_00 and
		// MENU_CI_01.
		for(int cnt=0; cnt<f_menuSprites.Length; cnt++)
		{
			f_menuSprites[cnt] = AddMenuSprite("MenuSprite", "menuSprite", true);
		}
		
		// バックグラウンドクリアカラーの設定
		Work.cameras[0].SetBackGroundColor(Utility.ToColor(255,255,255,255));
	}
	
	/// <summary>
	/// Runs after `OnAwake`, so `CreateMenu` can use the sprites created there.
	/// </summary>
	public override void OnStart()
	{
		base.OnStart();
		
		CreateMenu();
		
		
		// Must run before the character save block below, because default character data is built
		// from `Work.characterParamList`, and before `_Init`, which needs `Work.licenseKey`.
		LoadExcelData();
		
		
		Work.usedItemIdList = new List<string>();
		/////////////////////////////
		// システムのロード
		/////////////////////////////
		Work.systemData = FileManager.LoadSystemData();
		// A null result means there is no system save yet, so a default one is created with the
		// starting money and coins and written out right away.
		if(Work.systemData == null)
		{
			Work.systemData = new SaveSystemDataEntity();
			Work.systemData.updated = true;                      // 保存フラグ
			Work.systemData.numMoney = ConstParams.INITIAL_NUM_MONEY;
			Work.systemData.numCoins = ConstParams.INITIAL_NUM_COINS;
			
			Work.AddCardMax("000", 1);

			FileManager.SaveSystemData(Work.systemData);
		}

		/////////////////////////////
		// キャラクターデータのロード
		/////////////////////////////
		Work.inAppLoaded = false;
		// When no character save exists, defaults are built from the character sheet: every
		// character gets an entry, only id "000" starts acquired, and one level entry is created
		// per character type.
		Work.characterData = FileManager.LoadCharacterData();
		if(Work.characterData == null)
		{

			// `limit_num` counts type changes between consecutive characters whose type is below
			// 999, so types must be grouped together in the sheet. For example, types
			// 0,0,1,1,2,999 give 3, while 0,1,0 would count 3.
			int limit_num = 0;
			Work.characterData = new SaveCharacterDataEntity();
			Work.characterData.updated = true;                      // 保存フラグ
			Work.characterData.useChatacterId = "000";
				
			CharacterDataEntity characterEntityWork;
			CharacterLevelEntity levelEntityWork;
			
			int work_type = -1;
			foreach(var characterParam in Work.characterParamList ) {

				if(characterParam.type < 999) 
				{
					if(work_type != characterParam.type) 
					{
						work_type = characterParam.type;
						limit_num ++;
					}
				}
				
			}

			foreach(var characterParam in Work.characterParamList ) {
				characterEntityWork = new CharacterDataEntity(); 
				characterEntityWork.id = characterParam.id;
				
				if(characterEntityWork.id == "000")
				{
					characterEntityWork.acquisition = true;	
				}
				else
				{
					characterEntityWork.acquisition = false;	
				}
				
				Work.characterData.characterDataList.Add(characterEntityWork);
			}
			
			// Creates level entries for types 0 to limit_num-1; type 0 starts at level 1 and every
			// other type at level 0.
			for( int i = 0; i < limit_num; i++ ) 
			{
				levelEntityWork = new CharacterLevelEntity();
				levelEntityWork.type = i;
				if(i == 0)
				{
					levelEntityWork.level = 1;
				}else
				{
					levelEntityWork.level = 0;
				}
				
				Work.characterData.characterLevelList.Add(levelEntityWork);
			}
			
			FileManager.SaveCharacterData(Work.characterData);
		}
		else
			Debug.Log("Work.characterData != null");

		// Achievement data is created empty and saved when no file is found.
		Work.achievementData = FileManager.LoadAchievementData();
		if(Work.achievementData == null)
		{
			Work.achievementData = new SaveAchievementDataEntity();
			FileManager.SaveAchievementData(Work.achievementData);
		}

		// The platform offsets are set before the stored volumes are applied below; no offset is
		// set on other systems.
		if ( Utility.GetOperationSystem() == Utility.OperationSystem.Android )
		{
			// 音量
			soundPlayer.SetBgmVolumeOffset( 0.55f );
			soundPlayer.SetSeVolumeOffset( 0.75f );
			soundPlayer.SetVoiceVolumeOffset( 0.75f );
		}
		else if ( Utility.GetOperationSystem() == Utility.OperationSystem.iOS )
		{
			// 音量
			soundPlayer.SetBgmVolumeOffset( 0.25f );
			soundPlayer.SetSeVolumeOffset( 0.45f );
			soundPlayer.SetVoiceVolumeOffset( 0.45f);
		}

		// 音量
		soundPlayer.SetBgmVolume ( Work.systemData.bgmVolume );
		soundPlayer.SetSeVolume  ( Work.systemData.seVolume );
		soundPlayer.SetVoiceVolume  ( Work.systemData.seVolume );
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	/// <summary>
	/// Calls the handler for the current phase once per update; a phase value with no case does
	/// nothing.
	/// </summary>
	public override void OnUpdate()
	{
		base.OnUpdate();
		
		switch(GetPhase())
		{
			case PHASE_INIT    : _Init();     break;
			case PHASE_FADE_IN : _FadeIn();   break;
			case PHASE_LOAD    : _Load();     break;
			case PHASE_FADE_OUT: _FadeOut();  break;
		}
		
	}
	/// <summary>
	/// Connects the services over two updates: the game services manager on phase time 0, then the
	/// store manager on phase time 1, after which the fade-in starts.
	/// </summary>
	private void _Init()
	{
		
		if(phaseTime == 0)
		{
			Work.gameServicesManager = AddTask("GameServicesManager","gameServiceManager",false) as GameServicesManager;
			Work.gameServicesManager.Connection();
		}

		if(phaseTime == 1)
		{
			// Connects with the license key read from the "LicenseKey" sheet in `LoadExcelData`.
			Work.storeManager = AddTask("StoreManager","storeManager",false) as StoreManager;
			Work.storeManager.Connect(Work.licenseKey);
			
			SetPhase(PHASE_FADE_IN);
		}

	}
	
	/// <summary>
	/// Starts the black fade-in on the first update of the phase, then waits for the wipe to stop
	/// before moving to LOAD.
	/// </summary>
	private void _FadeIn()
	{
		if(GetPhaseTime() == 0)
		{
			Work.wipe.Play(Wipe.WipeType.BlackFadeIn, ConstParams.LAYER_WIPE);
		}
		else
		{
			if(Work.wipe.IsPlaying() == false)
			{
				SetPhase(PHASE_LOAD);
			}
		}
	}
	
	/// <summary>
	/// Runs the LOAD sub-states one step per update. It loads common assets once, holds the first
	/// logo for 30 updates, starts a cross-fade of 15 to the second logo, waits for it to end,
	/// holds for 30 more updates, then fades out. From CI_SHOW onward, a touch that begins and then
	/// ends skips straight to the fade-out.
	/// </summary>
	private void _Load()
	{
		if(GetPhaseTime() == 0)
		{
			// Phase time 0 means LOAD was just entered, so the sub-state starts over.
			f_state = STATE_LOAD_COMMONDATA_LOADED;
		}
		
		if(f_state == STATE_LOAD_COMMONDATA_LOADED)
		{
			// All common assets and sounds are requested in a single update before the logo timing
			// starts.
			pdb.LoadText(Texts, "TextPrefabs/japanese/");
			pdb.LoadAnimation(CommonAnimationImages, "SpritePrefabs/@@@@@/anime/common/assets/");
			pdb.LoadMenu(CommonMenuImages, "MenuPrefabs/@@@@@/");
			
			// サウンドアセット読み込み
			SystemWork.soundPlayer.AddAudioClip(ResourceLoader.LoadAudioClip(SoundDatas, "SoundPrefabs/"));
			
			f_frameCount = 0;
			f_state      = STATE_LOAD_CI_SHOW;
		}
		else if(f_state == STATE_LOAD_CI_SHOW)
		{
			// The hold is counted in update calls, not seconds: the state changes on the 30th call
			// after CI_SHOW is entered.
			f_frameCount++; 
			if(f_frameCount >= 30)
			{
				f_frameCount= 0;
				f_state     = STATE_LOAD_CROSS_FADE;
			}
		}
		else if(f_state == STATE_LOAD_CROSS_FADE)
		{
			// Fades the first logo and its background to alpha 0 and the second to 255, both over
			// 15, which reverses the values set in `CreateMenu`.
			f_menuSprites[MENU_CI_00].SetAlpha("bg_ci_0", 0.0f,   15, Sprite.InterpolationMode.Linear);
			f_menuSprites[MENU_CI_00].SetAlpha("bg_color", 0.0f, 15, Sprite.InterpolationMode.Linear);
			
			f_menuSprites[MENU_CI_01].SetAlpha("bg_ci_1", 255.0f, 15, Sprite.InterpolationMode.Linear);
			f_menuSprites[MENU_CI_01].SetAlpha("bg_color", 255.0f, 15, Sprite.InterpolationMode.Linear);
			
			f_state = STATE_LOAD_CROSS_FADE_WAITED;
		}
		else if(f_state == STATE_LOAD_CROSS_FADE_WAITED)
		{
			// Only the second logo's fade is checked; the fades were started together with the
			// same length.
			if(f_menuSprites[MENU_CI_01].IsAlphaMoving("bg_ci_1") == false)
			{
				f_frameCount = 0;
				f_state = STATE_LOAD_CI_FINISHED;
			}
		}
		else if(f_state == STATE_LOAD_CI_FINISHED)
		{
			f_frameCount++;
			if(f_frameCount >= 30)
			{
				f_frameCount= 0;
				SetPhase(PHASE_FADE_OUT);
			}
		}
		
		// Touches are only checked once the common assets have been loaded, that is from CI_SHOW
		// on.
		if(f_state >= STATE_LOAD_CI_SHOW)
		{
			if(SystemWork.touchPointer.GetTouchStatus(0) == Sprite.TouchStatus.Began)
			{
				f_touched = true;
			}
			
			if(SystemWork.touchPointer.GetTouchStatus(0) == Sprite.TouchStatus.Ended && f_touched == true)
			{
				// Sets the sub-state back to COMMONDATA_LOADED; this is harmless because `_Load`
				// is no longer called after the phase changes.
				f_state = 0;
				SetPhase(PHASE_FADE_OUT);
			}
		}
	}
	
	
	/// <summary>
	/// Plays the white wipe on entry and exits the task once it finishes.
	/// </summary>
	private void _FadeOut()
	{
		if(GetPhaseTime() == 0)
		{
			Work.wipe.Play(Wipe.WipeType.WhiteFadeOut, ConstParams.LAYER_WIPE);
		}
		else
		{
			if(Work.wipe.IsPlaying() == false)
			{
				Exit(-1);
			}
		}
	}

	public override void OnSuspend()
	{
		base.OnSuspend();
	}
	
	public override void OnResume()
	{
		base.OnResume();
	}


	
	/// <summary>
	/// Reads the parameter assets into `Work` lists. For most list sheets the data starts at row 3,
	/// and `GetRowMax - 2` rows are read: if `GetRowMax` returns 12, `listMax` is 10 and rows 3 to
	/// 12 are read. Each list is replaced with a new one, so calling this again discards earlier
	/// data.
	/// </summary>
	private void LoadExcelData()
	{
		Sheet sheet = new Sheet();

		sheet.LoadAsset("CharacterParams");

		string sheetName = "Id";
		
		int listMax   = sheet.GetRowMax(sheetName) - 2;         // 全体のデータ数
		
		Work.characterParamList = new List<CharacterParams>();
		// Character rows are read without a blank check, so every row up to `listMax` becomes an
		// entry.
		for(int i=0; i<listMax; i++)
		{
			CharacterParams w = new CharacterParams();
			
			w.id   = sheet.GetString ( 2, i+3, sheetName );     // ID
			w.name = sheet.GetString ( 3, i+3, sheetName );     // 名前
			w.type = sheet.GetInteger( 4, i+3, sheetName );     // 種類
			w.size = sheet.GetFloat  ( 5, i+3, sheetName );     // 大きさ
			w.skillNames    = new string[2];

			string work = null;
			
			// Empty or null skill, unlock and explanation cells are stored as `string.Empty`, so
			// these fields are never null.
			work = sheet.GetString( 6, i+3, sheetName ); w.skillNames[0] = string.IsNullOrEmpty(work)? string.Empty : work;
			work = sheet.GetString( 7, i+3, sheetName ); w.skillNames[1] = string.IsNullOrEmpty(work)? string.Empty : work;
			work = sheet.GetString( 8, i+3, sheetName ); w.unlockConditions      = string.IsNullOrEmpty(work)? string.Empty : work;
			work = sheet.GetString( 9, i+3, sheetName ); w.skillExplanation      = string.IsNullOrEmpty(work)? string.Empty : work;
			
			
			// キャラクターパラメータリスト
			Work.characterParamList.Add(w);
		}

		sheetName = "Type";

		listMax   = sheet.GetRowMax(sheetName) - 2;
		
		Work.characterTypeParamList = new List<CharacterTypeParams>();
		
		
		for(int i=0; i<listMax; i++)
		{
			CharacterTypeParams w = new CharacterTypeParams();
			
			w.type          = sheet.GetInteger(  2, i+3, sheetName );     // 種類
			w.level         = sheet.GetInteger(  3, i+3, sheetName );     // レベル
			w.moveRate      = sheet.GetInteger(  4, i+3, sheetName );     // スピード上昇量
			w.jumpPowerRate = sheet.GetInteger(  5, i+3, sheetName );     // ジャンプ力上昇量
			w.stayTime      = sheet.GetFloat  (  6, i+3, sheetName );     // 出現時間
			w.jumpCount     = sheet.GetInteger(  7, i+3, sheetName );     // ジャンプ回数
			w.scoreBonusRate= sheet.GetInteger(  8, i+3, sheetName );     // はこにゃんポイントボーナス倍率(100%:100、200%:200)
			w.lostArticleTime  = sheet.GetFloat  (  9, i+3, sheetName );     // やつぎはやサーチ時間
			w.cannedTunaTime   = sheet.GetFloat  ( 10, i+3, sheetName );     // まぐろ缶投げ時間
			w.coinScoreRate = sheet.GetInteger( 11, i+3, sheetName );    // コインポイントボーナス倍率(100%:100、200%:200)
			w.catBoxBonusRate=     sheet.GetInteger( 12, i+3, sheetName );    // はこにゃん出現率
			w.fishmongerBonusRate= sheet.GetInteger( 13, i+3, sheetName );    // はこにゃんの寿命
			w.lostArticleSuctionRate= sheet.GetInteger( 14, i+3, sheetName );    // やつぎはや吸い込み力
			w.spykitBonusTime  = sheet.GetFloat  ( 15, i+3, sheetName );     // スパイキット操作時間
			w.feverBonusRate=     sheet.GetInteger( 16, i+3, sheetName );    // フィーバー中重力倍率(100%:100、200%:200)
			w.feverTime        = sheet.GetFloat  ( 17, i+3, sheetName );     // フィーバー時間
			// Any nonzero integer in column 18 counts as true.
			w.eatCat = sheet.GetInteger( 18, i+3, sheetName ) == 0? false:true;    // ねこを食べれるか
			w.eatCatBonusRate=     sheet.GetInteger( 19, i+3, sheetName );    // ねこを食べた時の倍率(100%:100、200%:200)
			w.coinBonusRate=      sheet.GetInteger( 20, i+3, sheetName );    // コイン点数倍率
			w.aliveCount=      sheet.GetInteger( 21, i+3, sheetName );    // 命の数
			w.numCoins=      sheet.GetInteger( 22, i+3, sheetName );    // コイン数                                         
			w.numMoney=      sheet.GetInteger( 23, i+3, sheetName );    // 金額                                         
			w.unlockId= sheet.GetString( 24, i+3, sheetName );    // ランクアップシナリオID
			w.pairType= sheet.GetInteger( 25, i+3, sheetName );    // ペアタイプ

			Work.characterTypeParamList.Add(w);
		}
		
		sheetName = "Collection";
		
		// In this sheet, rows with an empty ID in column 2 are skipped, not treated as the end of
		// the data.
		listMax   = sheet.GetRowMax(sheetName) - 2;
		
		Work.collectionParamList = new List<CollectionParams>();
		for(int i=0; i<listMax; i++)
		{
			//空白行はコレクションデータとして認識しない
			if(!string.IsNullOrEmpty(sheet.GetString ( 2, i+3, sheetName ))) 
			{
				CollectionParams w = new CollectionParams();
				
				w.id          = sheet.GetString ( 2, i+3, sheetName );     // ID
				w.name        = sheet.GetString ( 3, i+3, sheetName );     // コレクション名称
				w.type        = sheet.GetInteger( 4, i+3, sheetName );     // コレクションタイプ
				w.rarity      = sheet.GetInteger( 5, i+3, sheetName );     // レアリティ
				w.explanatory = sheet.GetString ( 6, i+3, sheetName );     // 説明文
				
				//ガチャに登場しない場合も空白行として認識しない
				if(!string.IsNullOrEmpty(sheet.GetString( 7, i+3, sheetName ))) 
				{	
					// The tab, number and probability fields are only set when column 7 has text;
					// otherwise they keep the defaults of `CollectionParams`.
					w.tabNo       = sheet.GetInteger( 7, i+3, sheetName );     // タブ番号
					w.collectionNo= sheet.GetInteger( 8, i+3, sheetName );     // コレクション番号
					w.probability = sheet.GetFloat  ( 9, i+3, sheetName );     // 登場確率
				}
				//期間限定コレクションの場合
				if(!string.IsNullOrEmpty(sheet.GetString( 10, i+3, sheetName ))) 
				{
					// The limited-period fields are read only when column 10 has text, and the
					// year only when column 14 also has text.
					w.limitStartMonth = sheet.GetInteger( 10, i+3, sheetName );     // 期間限定開始月
					w.limitStartDay   = sheet.GetInteger( 11, i+3, sheetName );     // 期間限定開始日
					w.limitEndMonth   = sheet.GetInteger( 12, i+3, sheetName );     // 期間限定終了月
					w.limitEndDay     = sheet.GetInteger( 13, i+3, sheetName );     // 期間限定終了日
					if(!string.IsNullOrEmpty(sheet.GetString( 14, i+3, sheetName ))) 
					{
						w.limitYear       = sheet.GetInteger( 14, i+3, sheetName );     // 期間限定年
					}
				}
				
				// コレクションパラメータリスト
				Work.collectionParamList.Add(w);
			}
		}

		// The same `Sheet` object is reused; the sheet names that follow refer to the asset loaded
		// most recently.
		sheet.LoadAsset("GameParams");

		// コインパラメータ
		sheetName = "Coin";
		
		listMax   = sheet.GetRowMax(sheetName) - 2;
		Work.coinParamList = new List<CoinParams>();
		for(int i=0; i<listMax; i++)
		{
			CoinParams w = new CoinParams();
			
			w.id = sheet.GetString ( 2, i+3, sheetName );	// コインid
			w.coin = sheet.GetInteger( 3, i+3, sheetName );	// コインの枚数
			w.score = sheet.GetInteger( 4, i+3, sheetName );	// スコア
			w.fever = sheet.GetInteger( 5, i+3, sheetName );	// Fever
			
			Work.coinParamList.Add(w);
		}

		// ボックスキャットパラメータ
		sheetName = "BoxCat";
		
		listMax   = sheet.GetRowMax(sheetName) - 2;
		Work.boxCatInfoList = new List<BoxCatInfo>();
		for(int i=0; i<listMax; i++)
		{
			BoxCatInfo w = new BoxCatInfo();
			
			w.gameLevel = sheet.GetInteger( 2, i+3, sheetName );	// ゲームレベル
			w.probabilityS = sheet.GetInteger( 3, i+3, sheetName );	// 小ねこの出現確率
			w.probabilityM = sheet.GetInteger( 4, i+3, sheetName );	// 中ねこの出現確率
			w.probabilityL = sheet.GetInteger( 5, i+3, sheetName );	// 大ねこの出現確率
			
			Work.boxCatInfoList.Add(w);
		}

		// ゲームレベルパラメータ
		sheetName = "GameLevel";
		
		listMax   = sheet.GetRowMax(sheetName) - 2;
		Work.gameLevelInfoList = new List<GameLevelInfo>();
		for(int i=0; i<listMax; i++)
		{
			GameLevelInfo w = new GameLevelInfo();
			
			w.level  = sheet.GetInteger( 2, i+3, sheetName );	// ゲームレベル
			w.distance = sheet.GetInteger( 3, i+3, sheetName );	// 距離
			w.speed = sheet.GetInteger( 4, i+3, sheetName );	// スピード
			w.fishmongerEntryMin = sheet.GetInteger( 5, i+3, sheetName );	// お魚屋さんの出現回数MIN
			w.fishmongerEntryMax = sheet.GetInteger( 6, i+3, sheetName );	// お魚屋さんの出現回数MAX
			w.itemEntryMin= sheet.GetInteger( 7, i+3, sheetName );	// 落し物の出現回数MIN
			w.itemEntryMax = sheet.GetInteger( 8, i+3, sheetName );	// 落し物の出現回数MAX
			w.allCoinGetBonus = sheet.GetInteger( 9, i+3, sheetName );	// ALLコイン取得ボーナス

			Work.gameLevelInfoList.Add(w);
		}

		sheetName = "Setting";
		listMax   = sheet.GetRowMax(sheetName) - 2;
		Work.gameSettingParamList = new List<float>();
		for(int i=0; i<listMax; i++)
		{
			// Only column 3 is read, so each setting is identified by its position in the list:
			// row 3 is index 0.
			Work.gameSettingParamList.Add(sheet.GetFloat( 3, (i+3), sheetName ));
		}

		/////////////////////////
		// GameServices
		//////////////////////////
		if(sheet.LoadAsset("GameServicesTest") == false)
		{
			// The "GameServicesTest" asset takes priority; "GameServices" is loaded only when the
			// test asset fails to load.
			sheet.LoadAsset("GameServices");
		}
		
		// 実績取得	
		sheetName = "Achievement";
		
		listMax = sheet.GetRowMax(sheetName) - 2;
		Work.achievementParamList = new List<AchievementParams>();
		for(int i=0; i<listMax; i++)
		{
			AchievementParams w = new AchievementParams();
			
			w.no   = sheet.GetInteger( 2, i+3, sheetName );	// No
			w.entryId  = sheet.GetString( 3, i+3, sheetName );	// ID
			w.setPoint = sheet.GetInteger( 4, i+3, sheetName );	// 実績ポイント
			w.entryPoint  = sheet.GetInteger( 5, i+3, sheetName );	// エントリーポイント

			Work.achievementParamList.Add(w);
		}

		// ランキング
		sheetName = "Ranking";
		// The ranking ID is a single cell at column 3, row 3, not a list.
		Work.rankingId = sheet.GetString( 3, 3, sheetName );	// ID

		/////////////////////////
		// INAPP
		//////////////////////////
		sheetName = "InApp";
		
		// Rows with an empty column 2 are skipped. Entries of type "COIN" go to the coin list and
		// every other type to the money list, and the two lists keep sheet order.
		listMax = sheet.GetRowMax(sheetName) - 2;
		Work.moneyInAppDataInfoList = new List<InAppDataInfo>();
		Work.coinInAppDataInfoList = new List<InAppDataInfo>();
		for(int i=0; i<listMax; i++)
		{
			if(!string.IsNullOrEmpty(sheet.GetString ( 2, i+3, sheetName )))
			{
				InAppDataInfo w = new InAppDataInfo();
				
				w.no           = sheet.GetInteger( 2, i+3, sheetName );	// No
				w.type         = sheet.GetString ( 3, i+3, sheetName );	// 販売品タイプ
				w.numMoney     = sheet.GetInteger( 4, i+3, sheetName );	// お金枚数
				w.numCoins     = sheet.GetInteger( 5, i+3, sheetName );	// コイン枚数
				w.price        = sheet.GetString ( 6, i+3, sheetName );	// 価格
				w.entryId      = sheet.GetString ( 7, i+3, sheetName );	// アプリ内課金登録ID
				
				// `formattedPrice` starts as the raw price text from the sheet.
				w.formattedPrice = w.price;	// 表示用金額
				
				if(w.type == "COIN")
				{
					Work.coinInAppDataInfoList.Add(w);
				}
				else
				{
					Work.moneyInAppDataInfoList.Add(w);
				}
			}
		}

		/////////////////////////
		// ADMOB
		//////////////////////////
		sheetName = "AdMob";
		// Publisher IDs for Android and iOS are read from columns 2 and 3 of row 3.
		Work.admobDataInfo = new AdmobDataInfo();
		Work.admobDataInfo.androidPublisherId = sheet.GetString( 2, 3, sheetName );	// PublisherID    android
		Work.admobDataInfo.iosPublisherId = sheet.GetString( 3, 3, sheetName );	// PublisherID    iOS

		/////////////////////////
		// LicenseKey
		//////////////////////////
		sheetName = "LicenseKey";
		// Stored in `Work.licenseKey` for `_Init`, which runs in a later update, to pass to the
		// store connection.
		Work.licenseKey = sheet.GetString( 2, 3, sheetName );

		/////////////////////////
		// GimmickData
		//////////////////////////
		sheet.LoadAsset("GimmickData");
		
		// 地面情報
		LoadGroundParamData(sheet);
		// ギミックレイアウト情報
		LoadGimmickLayoutData(sheet);
		
		// ギミックエントリー情報
		LoadGimmickEntryData(sheet);
		
		// ギミックと地面情報
		LoadGimmickAndGroundData(sheet);
		
		// ランダムギミック情報
		LoadRandomGimmickData(sheet);
		
		/////////////////////////
		// GimmickParams
		//////////////////////////
		sheet.LoadAsset("GimmickParams");

		// ギミックパラメータ
		LoadGimmickParam(sheet);

		/////////////////////////
		// ItemParams
		//////////////////////////
		sheet.LoadAsset("ItemParams");
		// Item data uses the "Id" sheet of the item asset, which is why the item loader takes the
		// sheet after `LoadAsset` has switched it.
		LoadItemData(sheet);
	}

	// 地面パラメータ
	public void LoadGroundParamData(Sheet sheet)
	{
		// Reads ground rows 2 to `GetRowMax` (i+1 for i from 1), skipping rows with an empty ID in
		// column 1.
		Work.groundParamList = new List<GroundParams>();
		for(int i = 1; i < sheet.GetRowMax(ExcelSheetNames[(int)ExcelSheetType.GroundInfo]); i++)
		{
			// 空白行は地面データとして認識しない
			if(!string.IsNullOrEmpty(sheet.GetString ( 1, 1 + i , ExcelSheetNames[(int)ExcelSheetType.GroundInfo] )))
			{
				GroundParams w = new GroundParams();
				
				w.id          = sheet.GetString (  1, 1 + i, ExcelSheetNames[(int)ExcelSheetType.GroundInfo] );     // ID
				w.groundName  = sheet.GetString (  2, 1 + i, ExcelSheetNames[(int)ExcelSheetType.GroundInfo] );     // 地面名称
				w.leftWallName= sheet.GetString (  3, 1 + i, ExcelSheetNames[(int)ExcelSheetType.GroundInfo] );		// 左壁名
				w.leftPoint   = sheet.GetFloat(    4, 1 + i, ExcelSheetNames[(int)ExcelSheetType.GroundInfo] );		// 左壁位置
				w.rightWallName=sheet.GetString (  5, 1 + i, ExcelSheetNames[(int)ExcelSheetType.GroundInfo] );		// 右壁名
				w.rightPoint  = sheet.GetFloat  (  6, 1 + i, ExcelSheetNames[(int)ExcelSheetType.GroundInfo] );		// 右壁位置
				// 天井があるかどうか
				if(sheet.GetString(8, 1 + i, ExcelSheetNames[(int)ExcelSheetType.GroundInfo]) != string.Empty)
				{
					// The roof name and position are taken only when the position cell in column 8
					// is not `string.Empty`; otherwise the name is empty and the position 0.
					w.roofName    = sheet.GetString (  7, 1 + i, ExcelSheetNames[(int)ExcelSheetType.GroundInfo] );		// 天井名
					w.roofPoint   = sheet.GetFloat  (  8, 1 + i, ExcelSheetNames[(int)ExcelSheetType.GroundInfo] );		// 天井位置
				}
				else
				{
					w.roofName    = string.Empty;
					w.roofPoint   = 0.0f;
					
				}
				
				// その他の場所があるかどうか
				if(sheet.GetString(10, 1 + i, ExcelSheetNames[(int)ExcelSheetType.GroundInfo]) != string.Empty)
				{
					// The other name and position follow the same rule, keyed on column 10, and
					// each one found is logged.
					w.otherName   = sheet.GetString (  9, 1 + i, ExcelSheetNames[(int)ExcelSheetType.GroundInfo] );		// その他の名称
					w.otherPoint  = sheet.GetFloat  ( 10, 1 + i, ExcelSheetNames[(int)ExcelSheetType.GroundInfo] );		// その他の位置
					Debug.Log("[ " + w.id + " ]:groundParams.otherName = " + w.otherName);
				}
				else
				{
					w.otherName   = string.Empty;
					w.otherPoint  = 0.0f;
				}
				
				Work.groundParamList.Add(w);
			}
		}
	}
	
	// ギミックレイアウト情報の読み込み
	public void LoadGimmickLayoutData(Sheet sheet)
	{
		// Layout blocks are laid out in a grid: two blocks side by side per band of rows. Each
		// block has an ID cell with its gimmick cells below and to the right, and each band is
		// GIMMICK_LAYOUT_ROW_MAX + 3 rows tall.
		Work.gimmickLayoutInfoList = new List<GimmickLayoutInfo>();
		
		// スプレッドシートは一つのギミックレイアウトごとに、上に3項目下に3項目分の情報も書いている
		// そのためジャンプ感覚を設定し格納する行を決める
		int jump         = 2;          // 行数の飛ばし感覚
		// Column distance between the two blocks in a band: the second block's ID is at column 1 +
		// GIMMICK_LAYOUT_CELL_MAX + 4.
		int targetColumn = ConstParams.GIMMICK_LAYOUT_CELL_MAX + 4;    // ギミックレイアウト配列の列
		
		// 格納に使う情報
		GimmickLayoutInfo work = null;

		int rowMax  = sheet.GetRowMax(ExcelSheetNames[(int)ExcelSheetType.GimmickLayout]);
		// Starting at row 1, each band's ID is read from row 2, and its first cell row is 3.
		for(int row = 1; row < rowMax; 
		    row += ConstParams.GIMMICK_LAYOUT_ROW_MAX + 3)
		{
			// `jump` is the number of blocks per band, so `column` is 0 for the left block and 1
			// for the right one.
			for(int column = 0; column < jump; column++)
			{
				// A new object is made for each block position, but it is only added when its ID
				// cell is not empty, so gaps in the grid are skipped.
				work = new GimmickLayoutInfo();
				
				// 項目名
				work.id = sheet.GetString(
						  1 + column * targetColumn, 
						  1 + row  , 
						  ExcelSheetNames[(int)ExcelSheetType.GimmickLayout]);
				
				// スプレッドシートがきれているかどうか
				// きれていなければ保存する
				if(!string.IsNullOrEmpty(work.id))
				{
					for(int dy = 0; dy < ConstParams.GIMMICK_LAYOUT_ROW_MAX; dy ++)
					{
						for(int dx = 0; dx < ConstParams.GIMMICK_LAYOUT_CELL_MAX; dx ++)
						{
							// Each cell text is stored at this flat index, and its colour group is
							// stored at the same index in `group`.
							int index = dy * ConstParams.GIMMICK_LAYOUT_ROW_MAX + dx;
							// ギミックの登録
							work.cell[index] = sheet.GetString(
									 /*ギミックの項目                 */ 3 + dx + (column * targetColumn), 
									 /*ギミック配置の行               */ 2 + row + dy , 
									 ExcelSheetNames[(int)ExcelSheetType.GimmickLayout]);

							// Only non-empty cells get a colour from the cell background; empty
							// cells are always Unset.
							if(!string.IsNullOrEmpty(work.cell[index]))	
							{
								// ギミックの色を取得
								int work_color = sheet.GetBgColor(3 + dx + (column * targetColumn),
									                                            2 + row + dy,
									                                            ExcelSheetNames[(int)ExcelSheetType.GimmickLayout]);
									// Black, red, blue, yellow, brown, green, purple and orange
									// map to their groups; white, the default colour and any
									// unlisted colour all map to Unset.
									if(work_color == Sheet.COLOE_BLACK)			// 黒
									{
										work.group[index] = Gimmick.Group.Black;
										
									}
									else if(work_color == Sheet.COLOR_WHITE)	// 白
									{
										work.group[index] = Gimmick.Group.Unset;
									}
									else if(work_color == Sheet.COLOR_RED)		// 赤
									{
										work.group[index] = Gimmick.Group.Red;
									}
									else if(work_color == Sheet.COLOR_BLUE)		// 青
									{
										work.group[index] = Gimmick.Group.Blue;
									}
									else if(work_color == Sheet.COLOR_YELLOW)	// 黄
									{
										work.group[index] = Gimmick.Group.Yellow;
									}
									else if(work_color == Sheet.COLOR_BROWN)	// 茶
									{
										work.group[index] = Gimmick.Group.Brown;
									}
									else if(work_color == Sheet.COLOR_GREEN)	// 緑
									{
										work.group[index] = Gimmick.Group.Green;
									}
									else if(work_color == Sheet.COLOR_PURPLE)	// 紫
									{
										work.group[index] = Gimmick.Group.Purple;
									}
									else if(work_color == Sheet.COLOR_ORANGE)	// 橙
									{
										work.group[index] = Gimmick.Group.Orange;
									}
									else if(work_color == Sheet.COLOR_DEFAULT)	// デフォルト
									{
										work.group[index] = Gimmick.Group.Unset;
									}else
										work.group[index] = Gimmick.Group.Unset;
							}
							else
							{
								// なにもなければ灰色
								work.group[index] = Gimmick.Group.Unset;
							}
						}			
					}

					// ギミックレイアウト登録
					Work.gimmickLayoutInfoList.Add(work);
				}
			}
		}
	}
	
	// ギミックエントリー情報の読み込み
	public void LoadGimmickEntryData(Sheet sheet)
	{
		// `gimmickEntryIds` is filled in step with `gimmickEntryInfoList`, so the same index
		// refers to the same entry in both.
		Work.gimmickEntryInfoList = new List<GimmickEntryInfo>();
		Work.gimmickEntryIds = new List<string>();
		
		GimmickEntryInfo work = null;
		
		// Reads rows from 2 on; a row with an empty ID in column 1 is skipped, and later rows are
		// still read.
		for(int i = 2; i < sheet.GetRowMax(ExcelSheetNames[(int)ExcelSheetType.GimmickEntry]); i ++)
		{
			work = new GimmickEntryInfo();
			
			work.id = sheet.GetString(
					  1, 
					  i , 
					  ExcelSheetNames[(int)ExcelSheetType.GimmickEntry]);
			
			// スプレッドシートが切れているかどうか
			// 切れていなければそのままセーブする
			if(!string.IsNullOrEmpty(work.id))
			{
				// ギミックIDを保存していく
				for(int j = 2; j < sheet.GetCellMax(ExcelSheetNames[(int)ExcelSheetType.GimmickEntry]); j ++)
				{
					// スプレッドシートが切れていれば処理を抜ける
					if(string.IsNullOrEmpty(sheet.GetString(
					                        j, 
					        				i,
					        				ExcelSheetNames[(int)ExcelSheetType.GimmickEntry])))
					{
						// Gimmick IDs are read from column 2 until the first empty cell, so any
						// IDs after a gap are dropped.
						break;
					}
					
					// 情報の登録
					work.gimmickIds.Add(sheet.GetString(
									    j, 
					    				i, 
					    				ExcelSheetNames[(int)ExcelSheetType.GimmickEntry]));
				}
					
				Work.gimmickEntryInfoList.Add(work);
				Work.gimmickEntryIds.Add(work.id);
			}
		}
	}

	// ギミックパラメータ
	public void LoadGimmickParam(Sheet sheet)
	{
		// This sheet belongs to the "GimmickParams" asset, which must be loaded before this method
		// is called.
		string sheetName = "ギミックのパラメータ";

		Work.gimmickParams = new GimmickParams();

		GimmickParams.GimmickInfo work = null;

		Debug.Log("" + sheet.GetString(2, 3, sheetName));
		// Rows from 3 on with a non-empty ID in column 2 become gimmicks; column 4 holds the
		// collider type.
		for(int i = 3; i < sheet.GetRowMax(sheetName); i++)
		{
			if(!string.IsNullOrEmpty(sheet.GetString( 2, i, sheetName )))
			{
				// `int.Parse` on this ID throws `FormatException` if the text is not a whole
				// number.
				string id           = sheet.GetString ( 2, i, sheetName );
				string col_name     = sheet.GetString ( 4, i, sheetName );
				string name         = "gimmick_" + id;
				
				UnityEngine.Vector3 centroid = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
				UnityEngine.Vector3 size     = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);

				float radius  = 0.0f;
				float height  = 0.0f;

				bool  is_min_max = false;
				bool  is_purge   = false;
				// Only the value 1 in column 15 marks a tutorial gimmick; any other value is
				// false.
				bool is_tutorial = sheet.GetInteger( 15, i, sheetName ) == 1 ? true:false;
				Work.TutorialFlag tutorial_flag = Work.TutorialFlag.None;
				// The column 16 label picks a tutorial flag; a label that does not match any case
				// leaves it at None.
				string work_string= sheet.GetString( 16, i, sheetName );
				switch(work_string)
				{
				case "障害物":
					tutorial_flag = Work.TutorialFlag.FirstObstacle;
					break;
				case "はこねこ":
					tutorial_flag = Work.TutorialFlag.FirstCatBox;
					break;
				case "落し物":
					tutorial_flag = Work.TutorialFlag.FirstLostArticle;
					break;
				default:
					break;
				}

				// Box colliders read a centre (columns 5-7) and a size (8-10); spheres read a
				// centre and a radius (11); capsules also read a height (12). Columns 13 and 14
				// are flags that count as true only when the value is 1.
				switch(col_name)
				{
					case "None":
					work = new GimmickParams.GimmickInfo(
						int.Parse(id),
						name, 
						is_tutorial,
						tutorial_flag,
						GimmickParams.ColliderType.None,
						null);
					break;
					
					case "BoxCollider":
						centroid.x = sheet.GetFloat ( 5, i, sheetName );
						centroid.y = sheet.GetFloat ( 6, i, sheetName );
						centroid.z = sheet.GetFloat ( 7, i, sheetName );

						size.x     = sheet.GetFloat ( 8, i, sheetName );
						size.y     = sheet.GetFloat ( 9, i, sheetName );
						size.z     = sheet.GetFloat ( 10, i, sheetName );

						is_min_max = sheet.GetInteger ( 13, i, sheetName ) == 1 ? true : false;
						is_purge   = sheet.GetInteger ( 14, i, sheetName ) == 1 ? true : false;
						
						work = new GimmickParams.GimmickInfo(
							int.Parse(id),
							name, 
							is_tutorial,
							tutorial_flag,
							GimmickParams.ColliderType.BoxCollider,
							new GimmickParams.BoxColliderInfo(centroid, size, is_min_max, is_purge));
						break;
					
					case "SphereCollider":
						centroid.x = sheet.GetFloat(5,i,sheetName);
						centroid.y = sheet.GetFloat(6,i,sheetName);
						centroid.z = sheet.GetFloat(7,i,sheetName);

						radius = sheet.GetFloat(11,i,sheetName);
						
						is_min_max = sheet.GetInteger ( 13, i, sheetName ) == 1 ? true : false;
						is_purge   = sheet.GetInteger ( 14, i, sheetName ) == 1 ? true : false;
						
						work = new GimmickParams.GimmickInfo(int.Parse(id),
							name, 
							is_tutorial,
							tutorial_flag,
							GimmickParams.ColliderType.SphereCollider,
							new GimmickParams.SphereColliderInfo(centroid, radius, is_min_max, is_purge));
						break;
						
					case "CapsuleCollider":
						centroid.x = sheet.GetFloat(5,i,sheetName);
						centroid.y = sheet.GetFloat(6,i,sheetName);
						centroid.z = sheet.GetFloat(7,i,sheetName);

						radius = sheet.GetFloat(11,i,sheetName);
						height = sheet.GetFloat(12,i,sheetName);
						
						is_min_max = sheet.GetInteger ( 13, i, sheetName ) == 1 ? true : false;
						is_purge   = sheet.GetInteger ( 14, i, sheetName ) == 1 ? true : false;
						
						work = new GimmickParams.GimmickInfo(int.Parse(id),
							name, 
							is_tutorial,
							tutorial_flag,
							GimmickParams.ColliderType.CapsuleCollider,
							new GimmickParams.CapsuleColliderInfo(centroid, radius, height, is_min_max, is_purge));
						break;
				}

				if(work != null)
				{
					Work.gimmickParams.AddGimmickInfo(work);
				}
			}
		}
	}
	
	// ギミックと地面情報
	public void LoadGimmickAndGroundData(Sheet sheet)
	{
		// For each gimmick row (from row 2), the column headers in row 1 hold ground IDs.
		Work.gimmickAndGroundInfoList = new List<GimmickAndGroundInfo>();
		
		GimmickAndGroundInfo work = null;
		for(int i = 2; i < sheet.GetRowMax(ExcelSheetNames[(int)ExcelSheetType.GimmickAndGround]); i ++)
		{
			work = new GimmickAndGroundInfo();
			
			work.id = sheet.GetString(
					  1, 
					  i , 
					  ExcelSheetNames[(int)ExcelSheetType.GimmickAndGround]);
			
			// スプレッドシートが切れているかどうかを確認し、
			// なければ保存する
			if(!string.IsNullOrEmpty(work.id))
			{
				for(int j = 2; j < sheet.GetCellMax(ExcelSheetNames[(int)ExcelSheetType.GimmickAndGround]); j ++)
				{
					// Columns with an empty header are ignored.
					string groundId = sheet.GetString( j, 1, ExcelSheetNames[(int)ExcelSheetType.GimmickAndGround]);
					
					if(!string.IsNullOrEmpty(groundId))
					{
						// A ground ID is added when the gimmick's cell in that ground column is
						// exactly `string.Empty`.
						if(sheet.GetString(j, i, ExcelSheetNames[(int)ExcelSheetType.GimmickAndGround]) == string.Empty)
						{
							work.groundIds.Add(groundId);
						}
					}
				}
				
				// ギミックが出現できる地面情報を保存
				Work.gimmickAndGroundInfoList.Add(work);
			}
		}
	}
	
	// ランダムギミック情報
	public void LoadRandomGimmickData(Sheet sheet)
	{
		string gimmickId = string.Empty;
		string percentage = string.Empty;
		
		Work.randomGimmickInfoList = new List<RandomGimmickInfo>();
		
		RandomGimmickInfo work = null;
		// Unlike the other gimmick loaders, this loop stops at the first row with an empty ID
		// rather than skipping it.
		for(int i = 2; i < sheet.GetRowMax(ExcelSheetNames[(int)ExcelSheetType.RandomGimmick]); i ++)
		{
			work = new RandomGimmickInfo();
			
			work.id = sheet.GetString(
					  1, 
					  i , 
					  ExcelSheetNames[(int)ExcelSheetType.RandomGimmick]);

			work.sumProbability = 0;
			
			// スプレッドシートが切れているかどうかを確認し、切れていなければ保存する
			if(!string.IsNullOrEmpty(work.id))
			{
				// Columns come in pairs from column 2: a percentage followed by a gimmick ID. The
				// loop steps by 2, and a pair is skipped when its percentage cell is empty.
				for(int j = 2; j < sheet.GetCellMax(ExcelSheetNames[(int)ExcelSheetType.RandomGimmick]); j += 2)
				{
					
					// 該当セルが空欄かどうか
					// 空欄でなければ情報を保存
					percentage = sheet.GetString( j, i, ExcelSheetNames[(int)ExcelSheetType.RandomGimmick]);
					if(!string.IsNullOrEmpty(percentage))
					{
						gimmickId = sheet.GetString( j + 1, i, ExcelSheetNames[(int)ExcelSheetType.RandomGimmick] );
						// A null gimmick ID is stored as `string.Empty`, so the entry still has a
						// probability.
						if(string.IsNullOrEmpty(gimmickId))
						{
							gimmickId  = string.Empty;
						}
						
						work.gimmickIds    .Add(gimmickId);
						// `gimmickIds` and `probabilities` stay aligned by index, and
						// `sumProbability` is their running total. For example, cells
						// "30","a","70","b" give ids [a,b], probabilities [30,70] and a sum of
						// 100. Percentage text that is not an integer throws `FormatException`.
						work.probabilities .Add(int.Parse(percentage));
						
						work.sumProbability += int.Parse(percentage);
					}
				}
				
				Work.randomGimmickInfoList.Add(work);
			}
			else
			{
				break;
			}
		}	
	}

	// アイテムデータ
	public void LoadItemData(Sheet sheet)
	{
		// 項目数
		string sheetName = "Id";
		// Reads the "Id" sheet of the item asset from row 3, stopping at the first row whose ID in
		// column 2 is empty.
		int    listMax   = sheet.GetRowMax(sheetName) - 2;
		
		// リストの生成
		Work.itemDataInfoList = new List<ItemDataInfo>();
	
		for(int i=0; i<listMax; i++)
		{
			if(string.IsNullOrEmpty(sheet.GetString(2,(i+3), sheetName)))
			{
				break;
			}

			ItemDataInfo work = new ItemDataInfo();
			
			work.id          = sheet.GetString (  2, i+3, sheetName );     // ID
			work.name        = sheet.GetString (  3, i+3, sheetName );     // 名前
			work.price       = sheet.GetInteger(  4, i+3, sheetName );     // 値段
			work.explanatory = sheet.GetString (  5, i+3, sheetName );     // 説明
			
			Work.itemDataInfoList.Add(work);
		}
	}

	/// <summary>
	/// Sets the starting alphas for the cross-fade: the first logo and its background at 255, the
	/// second at 0. Both sprites are placed at the origin, so one is drawn over the other.
	/// </summary>
	private void CreateMenu()
	{
		f_menuSprites[MENU_CI_00].SetMenu("menu_ci_0", true);
		f_menuSprites[MENU_CI_00].SetPosition(0.0f, 0.0f, 0.0f);
		f_menuSprites[MENU_CI_00].SetAlpha("bg_ci_0", 255.0f,   15, Sprite.InterpolationMode.Linear);
		f_menuSprites[MENU_CI_00].SetAlpha("bg_color", 255.0f, 15, Sprite.InterpolationMode.Linear);
		
		f_menuSprites[MENU_CI_01].SetMenu("menu_ci_1", true);
		f_menuSprites[MENU_CI_01].SetPosition(0.0f, 0.0f, 0.0f);
		f_menuSprites[MENU_CI_01].SetAlpha("bg_ci_1", 0.0f, 15, Sprite.InterpolationMode.Linear);
		f_menuSprites[MENU_CI_01].SetAlpha("bg_color", 0.0f, 15, Sprite.InterpolationMode.Linear);
	}

	/////////////////////////////////
	// シートの種類
	/////////////////////////////////
	private enum ExcelSheetType : int
	{
		/// <summary>
		/// These values index `ExcelSheetNames`; `GimmickInfo` names the "ギミック" entry, which none
		/// of the loaders in this class read through the array.
		/// </summary>
		GroundInfo       = 0,
		GimmickLayout    = 1,
		GimmickEntry     = 2,
		GimmickInfo      = 3,
		RandomGimmick    = 4,
		GimmickAndGround = 5,
	}
}
