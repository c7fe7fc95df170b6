/*
 * Drives the post-game result screen as a per-frame state machine. OnUpdate runs one phase handler
 * per frame, chosen by the value from SetPhase. The first phase applies the score bonus, updates
 * the high score and currency, draws the caught cards and saves. When Work.continues is non-null
 * it then reports the score and achievements through the game services manager, with a retry
 * dialog on error. The animated phases count up the score, flip and show the drawn cards, slide in
 * the bottom buttons and wait for a choice. The phases pass state through shared fields: f_state
 * is a sub-step counter, f_waitFrame is a frame timer, and f_page/f_pageMax hold the card page.
 * The screen exits with a retry or home code.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// ゲーム結果画面.
/// </summary>
public class Result : Task
{
	/// <summary>フェーズ定数.初期化.</summary>
	private const int PHASE_INIT = 0;
	/// <summary>フェーズ定数.ランキング送信.</summary>
	private const int PHASE_RANKING_SEND = 1;
	/// <summary>フェーズ定数.アチーブメント送信.</summary>
	private const int PHASE_ACHIEVEMENT_SEND = 2;
	/// <summary>フェーズ定数.フェードイン.</summary>
	private const int PHASE_FADE_IN = 3;
	/// <summary>フェーズ定数.エフェクト.</summary>
	private const int PHASE_EFFECT = 4;
	/// <summary>フェーズ定数.スコアエフェクト.</summary>
	private const int PHASE_SCORE_EFFECT = 5;
	/// <summary>フェーズ定数.カードエフェクト.</summary>
	private const int PHASE_CARD_EFFECT = 6;
	/// <summary>フェーズ定数.メニュー切り替え.</summary>
	private const int PHASE_CHANGE_MENU = 7;
	/// <summary>フェーズ定数.選択.</summary>
	private const int PHASE_SELECT = 8;
	/// <summary>フェーズ定数.ランキング.</summary>
	private const int PHASE_RANKING = 9;
	/// <summary>フェーズ定数.カード.</summary>
	private const int PHASE_CARD = 10;
	/// <summary>フェーズ定数.フェードアウト.</summary>
	private const int PHASE_FADE_OUT = 11;
	/// <summary>フェーズ定数.エラー.</summary>
	private const int PHASE_ERROR = 12;
	/// <summary>フェーズ定数.チュートリアル.</summary>
	private const int PHASE_TUTORIAL = 13;
	/// <summary>フェーズ定数.詳細.</summary>
	private const int PHASE_DETAIL = 14;
	/// <summary>フェーズ定数.詳細待ち.</summary>
	private const int PHASE_DETAILWAIT = 15;
	/// <summary>メニュー定義.背景.</summary>
	private const int MENU_RESULT_BG = 0;
	/// <summary>メニュー定義.上部.</summary>
	private const int MENU_RESULT_TOP = 1;
	/// <summary>メニュー定義.リザルトスコア.</summary>
	private const int MENU_RESULT_SCORE_MIDDLE = 2;
	/// <summary>メニュー定義.リザルトカード.</summary>
	private const int MENU_RESULT_CARD_MIDDLE = 3;
	/// <summary>メニュー定義.リザルト下部.</summary>
	private const int MENU_RESULT_CARD_BOTTOM = 4;
	/// <summary>メニュー定義.カード詳細.</summary>
	private const int MENU_CARD_DETAIL = 5;
	/// <summary>メニュー定義.</summary>
	private const int MENU_MAX = 6;
	/// <summary>スプライト定義.</summary>
	private const int SPRITE_DETAIL = 0;
	/// <summary>スプライト定義.</summary>
	private const int SPRITE_MAX = 1;
	/// <summary>アニメーション定義.</summary>
	private const int ANIMATION_RESULT = 0;
	/// <summary>
	/// Index of the left cat animation in f_animationSprites; CreateMainMenu attaches it to the top
	/// menu object.
	/// </summary>
	private const int ANIMATION_CAT_00 = 1;
	/// <summary>
	/// Index of the right cat animation, set up the same way as ANIMATION_CAT_00 but mirrored at x
	/// = 250.
	/// </summary>
	private const int ANIMATION_CAT_01 = 2;
	/// <summary>
	/// Slot reserved in f_animationSprites; it is created in OnAwake along with the other slots
	/// because ANIMATION_MAX counts it.
	/// </summary>
	private const int ANIMATION_CARD_EFFECT = 3;
	/// <summary>アニメーション定義.</summary>
	private const int ANIMATION_MAX = 4;
	/// <summary>シーンタイプ定義.</summary>
	private const int SCENE_TYPE_SCORE = 0;
	/// <summary>
	/// f_sceneType value while the card list is shown; _ChangeMenu flips between this and
	/// SCENE_TYPE_SCORE with a 0/1 toggle, so the two values must stay 0 and 1.
	/// </summary>
	private const int SCENE_TYPE_CARD = 1;

	/// <summary>ファイル名リスト.</summary>
	private static string[] Images = new string[]
	{
		"chara/assets/cat_large",
		"chara/assets/cat_large_shade",
		"chara/assets/cat_small",
		"chara/assets/cat_small_shade",
	};

	/// <summary>
	/// Menu prefab names, loaded in OnAwake and released in OnDestroy with the same array, so both
	/// calls must see identical contents.
	/// </summary>
	private static string[] MenuImages = new string[]
	{
		"result/menu_result_bg",
		"result/menu_result_top",
		"result/menu_result_card_bottom",
		"result/menu_result_card_middle",
		"result/menu_result_score_bottom",
		"result/menu_result_score_middle",
		"collection/menu_card_middle",
	};

	/// <summary>
	/// Animation prefab names loaded through pdb; like MenuImages, the same array is passed to the
	/// unload call in OnDestroy.
	/// </summary>
	private static string[] AnimationImages = new string[]
	{
		"result/assets/obj_result00_ssa",
		"result/assets/obj_cat00_ssa",
		"result/assets/obj_cat01_ssa",
		"result/assets/eff_shine_card_00_ssa",
		"play/assets/telop_gameover_m_ssa",
	};
	
	/// <summary>
	/// Background sprite suffixes for limited cards, indexed by limitEndMonth - 1 in
	/// OpenDetailCard, so the array needs twelve entries, one per month 1 to 12.
	/// </summary>
	private static string[] limited_bg = new string[]
	{
		"1401_m",
		"1402_m",
		"1403_m",
		"1312_m",
		"1312_m",
		"1312_m",
		"1312_m",
		"1312_m",
		"1312_m",
		"1312_m",
		"1312_m",
		"1312_m",
	};

	/// <summary>
	/// Number of collection atlas textures; OpenDetailCard picks one of them per block of 21 card
	/// ids from 500 upward.
	/// </summary>
	private const int COLLECTION_TEXTURE_NUM = 3;

	
	/// <summary>メニュースプライト.</summary>
	private MenuSprite[] f_menuSprites;
	/// <summary>アニメーションスプライト.</summary>
	private AnimationSprite[] f_animationSprites;


	/// <summary>スプライト.</summary>
	private Sprite[] f_sprites;

	/// <summary>Wipeタスク.</summary>
	private Wipe f_wipe;

	/// <summary>リザルトメニュー作成済みフラグ.</summary>
	private	bool			f_mainMenuCreated;

	/// <summary>終了コード.</summary>
	private int					f_exitCode;

	/// <summary>ハイスコアフラグ.</summary>
	private	bool				f_isHighScore;

	/// <summary>ステート.</summary>
	private int					f_state;

	/// <summary>ステート一時保存用.</summary>
	private int					f_beforeState;

	/// <summary>スコア.</summary>
	private	long				f_score;

	/// <summary>桁数.</summary>
	private	int					f_digitNumber;

	/// <summary>スコアエフェクト時間.</summary>
	private	int					f_scoreEffectTime;

	/// <summary>カードエフェクト時間.</summary>
	private int					f_cardEffectTime;

	/// <summary>ボタン_タップ可能フラグ.</summary>
	private	bool				f_touchedDisplay;

	/// <summary>コネクトステップ.</summary>
	private	int					f_connectStep;

	/// <summary>フレーム待ち.</summary>
	private	int					f_waitFrame;

	/// <summary>終了フラグ.スコア.</summary>
	private	bool				f_finishedScoreEffect;

	/// <summary>終了フラグ.カード.</summary>
	private	bool				f_finishedCardEffect;

	/// <summary>ボトムボタン作成済みフラグ.</summary>
	private	bool				f_createdBottomButton;

	/// <summary>スコアメニュー作成済みフラグ.</summary>
	private	bool				f_createdScoreMenu;

	/// <summary>カードメニュー作成済みフラグ.</summary>
	private	bool				f_createdCardMenu;

	/// <summary>カード詳細作成済みフラグ.</summary>
	private	bool				f_createdDetailCard;

	/// <summary>シーンタイプ.</summary>
	private	int					f_sceneType;

	/// <summary>ページ.</summary>
	private	int					f_page;

	/// <summary>ページ最大数.</summary>
	private	int					f_pageMax;

	/// <summary>選択カード.</summary>
	private	int					f_selectCard;

	/// <summary>カード開封フラグ.</summary>
	private	bool				f_openedCard;

	/// <summary>強制的に新規フラグ.</summary>
	private	bool				f_godNewCard;

	/// <summary>
	/// Cards drawn this game. UpdateCardData sorts it, and the card grid reads it by position (page
	/// * 10 + slot), so its order must match f_isNew.
	/// </summary>
	private	List<SaveCardData>	f_cardDataList = new List<SaveCardData>();

	/// <summary>
	/// The same draws as f_cardDataList. _CardEffect uses it as a queue: each detail view takes the
	/// head entry, nulls it and removes nulls, until the list is empty.
	/// </summary>
	private	List<SaveCardData>	f_cardDataListTemp = new List<SaveCardData>();



	/// <summary>
	/// Phase that _Error re-enters when the player chooses to retry. It is set just before each
	/// switch to PHASE_ERROR, so the initial -1 is never used as a phase.
	/// </summary>
	private int f_returnPhase =-1;


	/// <summary>ねこ.</summary>
	private Character f_character;
	/// <summary>ダイアログ.</summary>
	private Dialog f_dialog;
	/// <summary>ローディング.</summary>
	private Loading f_loading;

	/// <summary>
	/// Collection atlas textures loaded once in OnAwake and reused for every detail card with an id
	/// of 500 or more.
	/// </summary>
	private UnityEngine.Texture[] f_textures = new UnityEngine.Texture[COLLECTION_TEXTURE_NUM];

	/// <summary>
	/// Guards _Ranking so the leaderboard is opened once per visit; it is cleared when the phase
	/// returns to PHASE_SELECT.
	/// </summary>
	private	bool	f_rankingShowed;

	/// <summary>
	/// Frame counter in _Select that drives the sine pulse of the new-card icons; it only grows
	/// while that phase runs.
	/// </summary>
	private int f_count;

	/// <summary>
	/// One flag per grid position: true when that card was unowned at the moment UpdateCardData
	/// counted it.
	/// </summary>
	private bool[] f_isNew;

	/// <summary>
	/// Captured once in OnAwake so every limited-card window in UpdateCardData is tested against
	/// the same date.
	/// </summary>
	private DateTime	f_nowtime;
	/// <summary>解放時のSE用</summary>
	private	SoundPlayer.SeChannel	f_loopSeChannel	= SoundPlayer.SeChannel.Unset;
	
	/// <summary>
	/// 生成.
	/// </summary>
	public override void OnAwake()
	{
		// The base Task setup runs first, because the AddSprite, AddMenuSprite and AddTask calls
		// below work through it.
		base.OnAwake();
		
		// Frees assets left by the previous screen before this screen's images, menus, animations
		// and textures are loaded.
		ResourceLoader.UnloadUnused();
		
		// Each load must pair with the unload of the same array in OnDestroy; the "@@@@@" path
		// segment is passed through unchanged.
		pdb.LoadImage(Images, "SpritePrefabs/@@@@@/image/");
		pdb.LoadMenu(MenuImages, "MenuPrefabs/@@@@@/");
		pdb.LoadAnimation(AnimationImages, "SpritePrefabs/@@@@@/anime/");

		string filename = string.Empty;
		// Loads collection_cat_00 to collection_cat_02; the zero in the name is literal, so the
		// scheme only works while COLLECTION_TEXTURE_NUM stays below 10.
		for(int i = 0; i < COLLECTION_TEXTURE_NUM; i++){
			filename = "collection_cat_0"+i;
			f_textures[i] = ResourceLoader.LoadTexture2D(filename, "Textures/@@@@@/collection/");
		}

		// The task and every sprite created below join the system pause group, so they share one
		// pause setting.
		SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);

		// Slots are created for all ANIMATION_MAX indices up front; CreateMainMenu then configures
		// the three it plays.
		f_animationSprites = new AnimationSprite[ANIMATION_MAX];
		for (int i = 0; i < f_animationSprites.Length; ++i)
		{
			f_animationSprites[i] = AddSprite("AnimationSprite", "animationSprites", true) as AnimationSprite;
			f_animationSprites[i].SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);
		}
		
		// A single plain sprite, used by OpenDetailCard and CloseDetailCard for the large cat
		// picture on the detail card.
		f_sprites = new Sprite[SPRITE_MAX];
		for (int i = 0; i < SPRITE_MAX; ++i)
		{
			f_sprites[i] = AddSprite("Sprite", "sprite", true);
			f_sprites[i].SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);
		}

		// Sized from Work.numCards before any draw is made, so the flags line up with at most
		// numCards entries of f_cardDataList.
		f_isNew = new bool[Work.numCards];
		for(int i = 0; i < Work.numCards; i++){
			f_isNew[i] = false;
		}

		// One MenuSprite per MENU_ constant; each is filled later by SetMenu in the Create and
		// Open helpers.
		f_menuSprites = new MenuSprite[MENU_MAX];
		for (int i = 0; i < f_menuSprites.Length; ++i)
		{
			f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite", true);
			f_menuSprites[i].SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);
		}
		
		// カメラの色をリザルト背景に合わせる.
		Work.cameras[0].SetBackGroundColor(Utility.ToColor(255, 255, 255, 255));

		// Taking the time here, not during the draw, keeps the limited-card date test fixed for
		// the whole screen.
		f_nowtime = DateTime.Now;

		// A screen-local wipe, used later for the half-dark overlay in _FadeIn and _Detail; the
		// global Work.wipe handles the full-screen transitions.
		f_wipe = AddTask("Wipe", "wipe(Result)", true) as Wipe;
		if(Work.continues == null)//強制終了以外
		{
			Work.wipe.Play(Wipe.WipeType.WhiteFadeIn, ConstParams.LAYER_WIPE);
		}
		else
		{
			// When Work.continues is set, the white fade is skipped and that object is told the
			// game is over; _Init and _FadeIn test the same field later.
			Work.continues.SetOver();
		}
		// The connecting indicator is created here, and _RankingSend and _AchievementSend make it
		// visible while they talk to the game services.
		f_loading = AddTask("Loading", "loading", true) as Loading;
		f_loading.SetLoadingInfo(Loading.LoadingInfoType.Connecting, 320f, -400f);
	}

	/// <summary>
	/// Nothing beyond the base start-up; all setup happens in OnAwake and in the first frame of
	/// PHASE_INIT.
	/// </summary>
	public override void OnStart()
	{
		base.OnStart();
		
	}
	
	/// <summary>
	/// 破棄.
	/// </summary>
	public override void OnDestroy()
	{
		// Releases the assets loaded in OnAwake, matching each pdb load with the unload of the
		// same array.
		base.OnDestroy();
		pdb.UnloadMenu(MenuImages);
		pdb.UnloadImage(Images);
		pdb.UnloadAnimation(AnimationImages);
		
		// リザルトのチャージSEを停止
		if(f_loopSeChannel != SoundPlayer.SeChannel.Unset)
		{
			// The score-count loop sound may still be playing if the task is destroyed during
			// PHASE_SCORE_EFFECT. It is stopped here only when a channel was recorded and a player
			// exists.
			if(soundPlayer != null){
				soundPlayer.StopSe(f_loopSeChannel, 0);
			}
			f_loopSeChannel = SoundPlayer.SeChannel.Unset;
		}
		
		// Runs after the pdb unloads, so the memory they freed can be reclaimed.
		ResourceLoader.UnloadUnused();
	}



	/// <summary>
	/// 毎フレーム処理.
	/// </summary>
	public override void OnUpdate()
	{
		// 親クラスの処理を実行
		base.OnUpdate();

		// Exactly one phase handler runs per frame. Each handler moves on by calling SetPhase, and
		// several of them do their one-time setup when the phase time is 0.
		switch(GetPhase()){
		case PHASE_INIT:
			_Init();
			break;
		case PHASE_RANKING_SEND:
			_RankingSend();
			break;
		case PHASE_ACHIEVEMENT_SEND:
			_AchievementSend();
			break;
		case PHASE_FADE_IN:
			_FadeIn();
			break;
		case PHASE_EFFECT:
			_Effect();
			break;
		case PHASE_SCORE_EFFECT:
			_ScoreEffect();
			break;
		case PHASE_CARD_EFFECT:
			_CardEffect();
			break;
		case PHASE_CHANGE_MENU:
			_ChangeMenu();
			break;
		case PHASE_SELECT:
			_Select();
			break;
		case PHASE_RANKING:
			_Ranking();
			break;
		case PHASE_CARD:
			_Card();
			break;
		case PHASE_FADE_OUT:
			_FadeOut();
			break;
		case PHASE_ERROR:
			_Error();
			break;
		case PHASE_TUTORIAL:
			_Tutorial();
			break;
		case PHASE_DETAIL:
			_Detail();
			break;
		case PHASE_DETAILWAIT:
			_DetailWait();
			break;
		}
	}
	
	/// <summary>
	/// フェーズ.初期化.
	/// </summary>
	private void _Init()
	{
		// Debug output of the raw score and the bonus rate before they are combined.
		Debug.Log("Work.score = "+Work.score);
		Debug.Log("Work.scoreBonusRate = "+Work.scoreBonusRate);

		// The bonus is applied in place and truncated by the int cast. For example, 12345 at a
		// rate of 1.2 becomes 14814. The result replaces Work.score, which the ranking report, the
		// display and the achievements then read, so this must run only once.
		Work.score = (int)((float)Work.score*Work.scoreBonusRate);

		Debug.Log("Work.score = "+Work.score);

		// ハイスコア判定処理	↓
		if(Work.score > Work.systemData.gameHighScore){
			// systemData.updated marks the save data dirty; the single SaveSystemData call further
			// down writes it only when some step set this flag.
			Work.systemData.gameHighScore = Work.score;
			f_isHighScore = true;
			Work.systemData.updated = true;
		}
		// ハイスコア判定処理	↑

		// ゲームで集めたコインの情報をデータに保存する.	↓
		if(Work.numCoins>0 || Work.money>0){
			// Adds the game's coins and money to the saved totals, then clamps each to its maximum
			// so the stored values stay in range.
			Work.systemData.numCoins += Work.numCoins;
			Work.systemData.numMoney += Work.money;

			Work.systemData.numCoins = Utility.Clamp(Work.systemData.numCoins, 0, ConstParams.MAXIMUM_NUM_COINS);
			Work.systemData.numMoney = Utility.Clamp(Work.systemData.numMoney, 0, ConstParams.MAXIMUM_NUM_MONEY);
			Work.systemData.updated = true;
		}
		// ゲームで集めたコインの情報をデータに保存する.	↑
		
		// スコアの桁数と変換後スコア.	↓
		f_score = Work.score;
		// Counts the decimal digits of the score. For 12345 the loop divides to 1234, 123, 12 and
		// 1 (four steps), then stops, and the final increment gives 5. The loop runs at most
		// PHASE_CARD (10) times. f_score ends up holding the leading digit.
		f_digitNumber = 0;
		for(int i = 0; i < PHASE_CARD; i++){
			if(f_score <= 9){
				break;
			}
			f_score /= 10;
			f_digitNumber++;
		}
		// Adds the leading digit, so a score from 0 to 9 counts as one digit.
		f_digitNumber++;
		// スコアの桁数と変換後スコア.	↑



		// ゲームでキャッチしたカード情報をセットする.	↓
		UpdateCardData();

		// 持っているカード情報を保存する.	↓
		if(Work.systemData.updated){
			// One save here covers the high score, the currency and the drawn cards.
			FileManager.SaveSystemData(Work.systemData);
		}
		// 持っているカード情報を保存する.	↑
		// ゲームでキャッチしたカード情報をセットする.	↑

		// メニューの作成	↓
		CreateMainMenu();
		// The menus are built once; later phases only show, hide, scale and move them.
		CreateScoreMenu();
		CreateCardMenu();
		// メニューの作成	↑

		// メニュー表示設定	↓
		ShowScoreMenu();
		// The score page is shown first; the card page stays hidden until _ChangeMenu switches to
		// it.
		HideCardMenu();

		InitButtonSound();
		// The buttons stay disabled through the intro effects; _Select enables them on its first
		// frame.
		DisableSelectButton();
		// メニュー表示設定	↑




		// リザルト表示カウント.	↓
		if(Work.score < 100000){
			// Sends a count event for the score band: below 100000, 100000 to 299999, 300000 to
			// 499999, 500000 to 999999, or 1000000 and above.
			Work.SendEventIDToPartyTrack(ConstParams.PT_SHOW_SCORE_0_TO_99999_COUNT);
		}else if(Work.score >= 100000 && Work.score < 300000){
			Work.SendEventIDToPartyTrack(ConstParams.PT_SHOW_SCORE_100000_TO_299999_COUNT);
		}else if(Work.score >= 300000 && Work.score < 500000){
			Work.SendEventIDToPartyTrack(ConstParams.PT_SHOW_SCORE_300000_TO_499999_COUNT);
		}else if(Work.score >= 500000 && Work.score < 1000000){
			Work.SendEventIDToPartyTrack(ConstParams.PT_SHOW_SCORE_500000_TO_999999_COUNT);
		}else{
			Work.SendEventIDToPartyTrack(ConstParams.PT_SHOW_SCORE_UPPER_1000000_COUNT);
		}



		// ゲストだったら以下を飛ばす.
		if(Work.continues == null) {
			// When Work.continues is null, the ranking and achievement phases and the achievement
			// check are skipped.
			SetPhase(PHASE_FADE_IN);
			return;
		}

		// Builds Work.achievementEntryList, which _AchievementSend then sends one entry at a time.
		CheckAchievementClear();

		SetPhase(PHASE_RANKING_SEND);
	}

	/// <summary>
	/// フェーズ.ランキング送信.
	/// </summary>
	private void _RankingSend()
	{
		// The score is reported once, on the first frame; later frames poll the manager until it
		// reports success or error.
		if(phaseTime == 0){
			f_loading.SetVisible(true);
			if (Work.gameServicesManager.IsPlayerActive() == false)
			{
				// With no active player the score report is skipped, but the achievement phase
				// still runs so that it saves the achievement data.
				SetPhase(PHASE_ACHIEVEMENT_SEND);
				return;
			}
			Work.gameServicesManager.ReportScore(Work.score, Work.rankingId);
		}else if(Work.gameServicesManager.IsSuccess()){
			SetPhase(PHASE_ACHIEVEMENT_SEND);
		}else if(Work.gameServicesManager.IsError()){
			// Records this phase as the retry target before opening the error dialog.
			f_returnPhase = PHASE_RANKING_SEND;
			SetPhase(PHASE_ERROR);
		}
	}
	
	/// <summary>
	/// フェーズ.アチーブメント送信.
	/// </summary>
	private void _AchievementSend()
	{
		// On entry, with no active player, the local achievement data is saved and nothing is
		// sent.
		if(phaseTime == 0){
			f_loading.SetVisible(true);
			if (Work.gameServicesManager.IsPlayerActive() == false)
			{
				f_loading.SetVisible(false);
				FileManager.SaveAchievementData(Work.achievementData);
				SetPhase(PHASE_FADE_IN);
				return;
			}
			// Starting from step 0 means that a retry after an error resends the entry still at
			// the head of the list.
			f_connectStep = 0;
		}

		switch(f_connectStep){
		case 0:
			// An empty list means every entry has been sent, so the data is saved and the screen
			// moves on.
			if(Work.achievementEntryList.Count == 0){
				f_loading.SetVisible(false);
				FileManager.SaveAchievementData(Work.achievementData);
				SetPhase(PHASE_FADE_IN);
				return;
			}
			AchievementEntryParams entryParams = Work.achievementEntryList[0];
			// Only the head entry is sent; step 1 removes it after success, so entries go out
			// strictly one at a time.
			Work.gameServicesManager.ReportAchievement(entryParams.entryId, entryParams.entryPoint, entryParams.lastPoint, true);
			f_connectStep = 1;
			break;
		case 1:
			if (Work.gameServicesManager.IsSuccess() == true)
			{
				AchievementEntryParams ep = Work.achievementEntryList[0];
				// A progress report clears the achievement only when lastPoint has reached
				// entryPoint. For example, entryPoint 100 with lastPoint 55 is sent but the clear
				// flag is not set.
				if (ep.lastPoint >= ep.entryPoint)
				{	// クリア済.
					Work.SetAchievementClearFlag(ep.no);
				}
				Work.achievementEntryList.RemoveAt(0);
				f_connectStep = 0;
			}
			else if (Work.gameServicesManager.IsError() == true)
			{
				// The head entry stays in the list, so the retry sends it again.
				f_returnPhase = PHASE_ACHIEVEMENT_SEND;
				SetPhase(PHASE_ERROR);
			}
			break;
		}
	}
	
	/// <summary>
	/// フェーズ.フェードイン.
	/// </summary>
	private void _FadeIn()
	{
		// On entry the continue screen, if any, is closed and a half-dark overlay fades out behind
		// the result UI.
		if(GetPhaseTime()==0){
			if(Work.continues != null) {
				Work.continues.Close();
			}
			f_wipe.Play(Wipe.WipeType.BlackHalfFadeOut, ConstParams.LAYER_RESULT_UI + 0.5f);
		}else if(GetPhaseTime() > 1 && Work.continues == null) {
			if(Work.adBanner.IsIdled()){
				Work.adBanner.Open();
			}
			// Resets the sub-step counter that _Effect steps through.
			f_state = 0;
			
			// The top and score menus start 900 units up and slide to y = 0 over 20 frames.
			f_menuSprites[MENU_RESULT_TOP].SetPosition(0, 900, ConstParams.LAYER_RESULT_UI);
			f_menuSprites[MENU_RESULT_TOP].MovePosition(0, 0, ConstParams.LAYER_RESULT_UI, 20, Sprite.InterpolationMode.Sub);
			f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetPosition(0, 900, ConstParams.LAYER_RESULT_UI);
			f_menuSprites[MENU_RESULT_SCORE_MIDDLE].MovePosition(0, 0, ConstParams.LAYER_RESULT_UI, 20, Sprite.InterpolationMode.Sub);

			soundPlayer.PlaySeOneShot("jingle_result");
			
			SetPhase(PHASE_EFFECT);
		}

		// Called with stop = false, so the digits spin but the effect timer does not advance. With
		// the timer at 0, only the lowest digit already shows its real value.
		UpdateScoreEffect(false);
	}

	/// <summary>
	/// フェーズ.エフェクト.
	/// </summary>
	private void _Effect()
	{
		// f_state is _Effect's own step counter. _ScoreEffect and _CardEffect run as separate
		// phases in between, and the flags f_finishedScoreEffect and f_finishedCardEffect keep
		// each of them from running twice.
		if(f_state == 0){
			if(!f_finishedScoreEffect){
				// Sets the final counts for the coins, cat boxes and money; the large score number
				// is overwritten each frame by the count-up that starts next.
				f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetNumberVolume("number_00_l_blue0", Work.score);
				f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetNumberVolume("number_00_s_bronze0", Work.numCoins);
				f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetNumberVolume("number_00_s_green0", Work.numCatBoxes);
				f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetNumberVolume("number_00_s_yellow0", Work.money);

				f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetVisible("obj_highscore", false);
				// Cleared so that a touch made before the count-up cannot end it early.
				f_touchedDisplay = false;

				f_finishedScoreEffect = true;

				InitWaitFrame();
				SetPhase(PHASE_SCORE_EFFECT);
			}else{
				// Back from _ScoreEffect: the exact score is set again and the step moves on.
				f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetNumberVolume("number_00_l_blue0", Work.score);
				f_state++;
			}

		}else if(f_state == 1){
			// IsFrameWaited(20) becomes true on the 20th call after InitWaitFrame.
			if(IsFrameWaited(20)){


				if(f_isHighScore){
					f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetVisible("obj_highscore", true);
					soundPlayer.PlaySeOneShot("jingle_highscore");
				}
				// Fades the score-bonus badge out over PHASE_CARD (10) frames.
				CloseScoreBonus(PHASE_CARD);


				InitWaitFrame();
				f_state++;
			}
		}else if(f_state == 2){
			if(IsFrameWaited(40)){
				f_state++;
			}
		}else if(f_state == 3){
			// Cards are shown only once and only when some were caught. The current step is stored
			// in f_beforeState so that _CardEffect can restore it; the switch to the card page
			// runs through _ChangeMenu, which goes on to PHASE_CARD_EFFECT because f_state is not
			// 0.
			if(Work.numCards>0 && !f_finishedCardEffect){
				f_beforeState = f_state;
				f_finishedCardEffect = true;

				SetPhase(PHASE_CHANGE_MENU);
			}else{
				InitWaitFrame();
				f_state++;
			}
		}else if(f_state == 4){
			if(IsFrameWaited(20)){
				f_state++;
			}
		}else if(f_state == 5){
			// Slides the home and retry buttons in; step 6 waits until they stop moving.
			OpenBottomButton();

			f_state++;
		}else if(f_state == 6){
			if(!IsBottomButtonMoving()){
				f_state++;
			}
		}else if(f_state == 7){
			// The first visit to the results shows a tutorial dialog; otherwise the screen goes
			// straight to selection.
			if(Work.CheckTutorialFlag(Work.TutorialFlag.FirstResult)){
				SetPhase(PHASE_SELECT);
			}else{
				SetPhase(PHASE_TUTORIAL);
			}
		}

		// Debug output of the current sub-step, written every frame of this phase.
		Debug.Log("f_state ---- "+f_state);
	}

	/// <summary>
	/// フェーズ.チュートリアル
	/// </summary>
	private void _Tutorial()
	{
		// The single tutorial page number passed to the dialog.
		int[] tutorialNos = new int[]{13};

		if(GetPhaseTime()==0){
			f_dialog = AddTask("Dialog", "dialog", true) as Dialog;
			f_dialog.InitializeTutorial(tutorialNos, -256f);
		}else if(f_dialog.IsExited()){
			Work.SetTutorialFlag(Work.TutorialFlag.FirstResult);
			Work.systemData.updated = true;
			FileManager.SaveSystemData(Work.systemData);
			SetPhase(PHASE_SELECT);
		}
	}

	/// <summary>
	/// フェーズ.スコアエフェクト.
	/// </summary>
	private void _ScoreEffect()
	{
		bool isFinish = false;

		if(GetPhaseTime()==0){
			// Starts the looping count sound and keeps its channel, so that this phase or
			// OnDestroy can stop it.
			f_loopSeChannel = soundPlayer.PlaySe("se_conversion", 0, true, SoundPlayer.SeChannel.Unset);
			f_touchedDisplay = false;
		}


		// UpdateScoreEffect(true) advances the timer and returns true once every digit has
		// settled. A tap ends the count-up early only when both its Began and Ended are seen in
		// this phase.
		if(UpdateScoreEffect(true)){
			isFinish = true;
		}else{
			if (SystemWork.touchPointer.GetTouchStatus(0) == Sprite.TouchStatus.Began)
			{
				f_touchedDisplay = true;
			}else if(SystemWork.touchPointer.GetTouchStatus(0) == Sprite.TouchStatus.Ended && f_touchedDisplay){
				isFinish = true;
			}
		}
		
		if(isFinish){
			// The exact score is written whether the count finished or was skipped.
			f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetNumberVolume("number_00_l_blue0", Work.score);
			
			// このフェーズでスコアカウントループのSEを停止する
			if(f_loopSeChannel != SoundPlayer.SeChannel.Unset){
				soundPlayer.StopSe(f_loopSeChannel, 0);
				f_loopSeChannel = SoundPlayer.SeChannel.Unset;
			}
			// カウント終了の判定の場合、停止音を鳴らす
			soundPlayer.PlaySeOneShot("se_anounce");

			Debug.Log("---->> PHASE_EFFECT");
			SetPhase(PHASE_EFFECT);
		}
	}
	
	/// <summary>
	/// フェーズ.カードエフェクト.
	/// </summary>
	private void _CardEffect()
	{
		// Resets the step counter, the index of the next card to flip and the flip timer each time
		// the phase is entered.
		if(GetPhaseTime() == 0){
			f_state = 0;
			f_selectCard = 0;
			f_cardEffectTime = 0;
		}

		if(f_state == 0){
			// Flips one card every 5 frames until the current page is done; see
			// UpdateCardOpenEffect.
			if(UpdateCardOpenEffect()){
				InitWaitFrame();
				f_state++;
			}
		}else if(f_state == 1){
			// After a page has been flipped, the wait is 30 frames before paging or moving on.
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("txt_skip", false);
			if(IsFrameWaited(30)){
				f_cardEffectTime = 0;

				// If more pages remain, the next page is reset to card backs and step 0 flips it.
				// For 25 cards f_pageMax is 2, and when page 1 starts f_selectCard is 10, so
				// min(25 - 10, 10) = 10 backs are shown.
				if(f_page < f_pageMax){
					f_page = Utility.Clamp(f_page+1, 0, f_pageMax);
					for(int i = 0; i < PHASE_CARD; i++){
						f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("img_s_cardback_0"+i, false);
						f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("icon_new_0"+i, false);
					}
					int max = Work.numCards-f_selectCard>PHASE_CARD?PHASE_CARD:Work.numCards-f_selectCard;
					for(int i = 0; i < max; i++){
						f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("img_s_cardback_0"+i, true);
						f_menuSprites[MENU_RESULT_CARD_MIDDLE].ChangeSprite("img_s_cardback_0"+i, "img_s_cardback_m");
						f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("icon_new_0"+i, f_isNew[f_page*PHASE_CARD+i]);
					}

					UpdateCardPageButton();
					
					f_state = 0;
				}else{
					// All pages are revealed; from now on OpenCardMenu shows card faces instead of
					// backs.
					f_openedCard = true;
					// f_godNewCard is set in UpdateCardData whenever a card is drawn, so in that
					// case every drawn card then gets its own detail view.
					if(f_godNewCard){
						f_state++;
					}else{
						f_state = f_beforeState;
						SetPhase(PHASE_EFFECT);
					}
				}

			}

		}else if(f_state == 2){
			// flag stays true only when no queued card remains, which ends the detail sequence.
			bool flag = true;

			int size = f_cardDataListTemp.Count;

			// The loop body always breaks after the first entry, so each pass shows exactly one
			// card, the head of the queue.
			for(int i = 0; i < size; i++){
				SaveCardData data = f_cardDataListTemp[i];
				OpenDetailCard(data.id);
				soundPlayer.PlaySeOneShot("jingle_getcard");
				data.newCard = false;
				// The slot is set to null rather than removed inside the loop; RemoveAll then
				// drops it, which shortens the queue for the next pass.
				f_cardDataListTemp[i] = null;
				flag = false;
				ShowBgEffect();
				f_state++;
				break;
			}

			f_cardDataListTemp.RemoveAll(
				delegate(SaveCardData data)	{
					return data == null;
				}
			);

			
			if(flag){
				HideBgEffect();
				f_state = f_beforeState;
				SetPhase(PHASE_EFFECT);
			}

		}else if(f_state == 3){
			// Steps 3 to 6 wait for the open animation, wait for a tap, close the card, wait 12
			// frames for the 10-frame close and unload, then return to step 2 for the next card.
			if(!IsDetailCardScaling()){
				InitWaitFrame();
				f_state++;
			}

		}else if(f_state == 4){
			if(SystemWork.touchPointer.GetTouchStatus(0) == Sprite.TouchStatus.Ended){
				soundPlayer.PlaySeOneShot("se_decision");
				f_state++;
			}
		}else if(f_state == 5){
			CloseDetailCard();
			f_state++;
		}else if(f_state == 6){
			if(IsFrameWaited(12)){
				ResourceLoader.UnloadUnused();
				f_state = 2;
			}
		}

		// Spins the background flash by an angle that grows by 2 per frame of this phase; the
		// flash is only visible between ShowBgEffect and HideBgEffect.
		f_menuSprites[MENU_RESULT_BG].SetRotation("eff_flash", 0, 0, GetPhaseTime()*2, 0, Sprite.InterpolationMode.Linear);
	}



	/// <summary>
	/// フェーズ.エラー.
	/// </summary>
	private void _Error()
	{
		// The dialog is created on the first frame of the error and the loading indicator is
		// hidden.
		if(f_dialog == null){
			f_loading.SetVisible(false);
			f_dialog = AddTask("Dialog", "dialog", true) as Dialog;
			f_dialog.Initialized(Dialog.DialogType.YesNo, Utility.GetText("error", 15), -10000f, Dialog.AnimationType.Scaling);
		}else if(f_dialog.IsExited()){
			// Yes re-enters the phase stored in f_returnPhase. No saves the achievement data
			// locally and continues to the fade-in without retrying.
			if(f_dialog.GetSelectButton() == Dialog.ButtonType.Yes){	// はい
				SetPhase(f_returnPhase);
			}else if(f_dialog.GetSelectButton() == Dialog.ButtonType.No){	// いいえ
				FileManager.SaveAchievementData(Work.achievementData);	// リトライしない場合もここでファイルを保存
				SetPhase(PHASE_FADE_IN);
			}
		}
	}
	
	/// <summary>
	/// ゲットしたカードデータをセットする.
	/// </summary>
	private void UpdateCardData(){
		// Draws Work.numCards cards by weighted random choice over the collection list, then sorts
		// them and updates the owned counts.
		if(Work.numCards>0){

			List<float> problist = new List<float>();
			List<CollectionParams> tempClist = new List<CollectionParams>();
			
			// Keeps entries whose type is -1, plus any whose GetCardMax value is 0 or more.
			foreach(CollectionParams cp in Work.collectionParamList){	// 所持抽選.
				
				if(cp.type!=-1 && Work.GetCardMax(cp.id) < 0){
				}else{
					tempClist.Add(cp);
				}
			}
			
			// Slot 0 gets a cumulative weight of 0, so the first kept entry can never be drawn,
			// since the draw needs problist[i] > rand with rand at least 0. From then on each
			// problist[i] is the running total up to tempClist[i].
			problist.Add(0);
			for(int i = 1; i < tempClist.Count; i++){
				
				if( tempClist[i].type==0 && Work.GetCardMax(tempClist[i].id) < 0 ) {//リアルねこがもっていないカードの出現確率抽選を行わない
					continue;
				}
				
				// Entries with tabNo 0 or 3 add no weight and so cannot be drawn.
				if(tempClist[i].tabNo==0){
					problist.Add(problist[i-1]);
				}else if(tempClist[i].tabNo==2){
					int year = f_nowtime.Year;
					int month = f_nowtime.Month;
					int day = f_nowtime.Day;
					
					int st_month = tempClist[i].limitStartMonth;
					int st_day = tempClist[i].limitStartDay;
					int ed_month = tempClist[i].limitEndMonth;
					int ed_day = tempClist[i].limitEndDay;
					int ident_year = tempClist[i].limitYear;
					
					float prob = 0;
					if(ident_year!=0 && ident_year!=year){
					}else if(st_month <= month && month <= ed_month){
						if(st_month == month && st_day > day){
						}else if(ed_month == month && ed_day < day){
						}else{
							prob = tempClist[i].probability;
						}
					}else if(st_month > ed_month){
						if(ed_month < month && month < st_month){
						}else if(st_month == month && st_day > day){
						}else if(ed_month == month && ed_day < day){
						}else{
							prob = tempClist[i].probability;
						}
					}
					// Cards already owned count at half weight, for example 10 becomes 5.
					if(Work.GetCardMax(tempClist[i].id)>0){		// 所持していたら倍率減らす.
						prob /= 2f;
					}
					problist.Add(problist[i-1]+prob);
				}else if(tempClist[i].tabNo==3){
					problist.Add(problist[i-1]);
				}else{
					float prob = tempClist[i].probability;
					
					if(Work.GetCardMax(tempClist[i].id)>0){		// 所持していたら倍率減らす.
						prob /= 2f;
					}
					
					problist.Add(problist[i-1]+prob);
				}
			}
			
			// Example: cumulative weights [0, 10, 10, 15] give maxprob 15. Random.Range over ints
			// returns 0 to 14; 0 to 9 picks entry 1 and 10 to 14 picks entry 3, and the
			// zero-weight entry 2 is never the first total above rand.
			float maxprob = problist[problist.Count-1];
			for(int j = 0; j < Work.numCards; j++){
				
				// Cast to int, so fractional weights from halving are truncated in the range
				// bound.
				int rand = UnityEngine.Random.Range(0, (int)maxprob);
				
				for(int i = 0; i < problist.Count; i++){
					if(problist[i] > rand){
						SaveCardData saveData = new SaveCardData();

						saveData.id = tempClist[i].id;
						saveData.max = Work.GetCardMax(tempClist[i].id);
						// newCard reflects the count before this game; counts are only added after
						// every draw, so two copies of an unowned card both get newCard true.
						saveData.newCard = saveData.max==0?true:false;
						f_godNewCard = true;

						f_cardDataList.Add(saveData);

						f_cardDataListTemp.Add(saveData);

						break;
					}
				}
				
			}
			
			// Two sorts: first by numeric id, then new cards ahead of owned ones. Ids must parse
			// as ints, or int.Parse throws.
			f_cardDataList.Sort(
				delegate(SaveCardData a, SaveCardData b){
					return  int.Parse(a.id) - int.Parse(b.id);
				}
			);
			f_cardDataList.Sort(
				delegate(SaveCardData a, SaveCardData b){
					return (b.newCard?1:0) - (a.newCard?1:0);
				}
			);
			// The detail queue gets the same ordering, so new cards are shown first.
			f_cardDataListTemp.Sort(
				delegate(SaveCardData a, SaveCardData b){
					return  int.Parse(a.id) - int.Parse(b.id);
				}
			);
			f_cardDataListTemp.Sort(
				delegate(SaveCardData a, SaveCardData b){
					return (b.newCard?1:0) - (a.newCard?1:0);
				}
			);
			
			int no = 0;
			foreach(SaveCardData saveData in f_cardDataList){
				// Checks the count before adding to it, so when an unowned card is drawn twice
				// only its first position is marked new. For id 7 drawn twice, the first copy sees
				// 0 and the second sees 1.
				if(Work.GetCardMax(saveData.id)==0){
					f_isNew[no] = true;
				}
				no++;
				Work.AddCardMax(saveData.id, 1);
			}
			
			// Marks the save data dirty so that _Init writes the new counts.
			Work.systemData.updated = true;
		}
	}
	
	/// <summary>
	/// 詳細カードを開く.
	/// </summary>
	/// <param name="id">Identifier.</param>
	private void OpenDetailCard(string id, int time = 10){
		
		// The detail menu is built on the first call and reused afterwards.
		if(!f_createdDetailCard){
			f_menuSprites[MENU_CARD_DETAIL].SetMenu("menu_card_middle", true);
			f_menuSprites[MENU_CARD_DETAIL].SetPosition(0, 40, -100);
			f_menuSprites[MENU_CARD_DETAIL].SetScale("menu_card_middle", 1, 1, 1, 0, Sprite.InterpolationMode.Linear);
			f_createdDetailCard = true;
		}
		f_menuSprites[MENU_CARD_DETAIL].SetScale("menu_card_middle", 1, 1, 1, time, Sprite.InterpolationMode.Sub);
		f_menuSprites[MENU_CARD_DETAIL].SetVisible(true);
		
		
		f_menuSprites[MENU_CARD_DETAIL].SetScale("obj_character", 1, 1, 1, 0, Sprite.InterpolationMode.Linear);
		CollectionParams cparam = Work.GetCollectionParams(id);
		// Name, collection number and description come from the collection parameters of the given
		// id.
		f_menuSprites[MENU_CARD_DETAIL].SetText("text_00", cparam.name);
		f_menuSprites[MENU_CARD_DETAIL].SetText("text_01", ""+cparam.collectionNo);
		f_menuSprites[MENU_CARD_DETAIL].SetText("text_02", cparam.explanatory);
		for(int i = 0; i < 3; i++){
			// One rarity mark is shown per rarity level up to three; rarity 2 shows marks 0 and 1.
			f_menuSprites[MENU_CARD_DETAIL].SetVisible("obj_m_rare"+i, (cparam.rarity>i));
		}
		
		Debug.Log("collectionParam.id = "+cparam.id);
		// Ids below 500 use their own large texture; ids of 500 or more use a cell of a shared
		// atlas.
		int id_ = int.Parse(cparam.id);
		if(id_<500){
			// The frame sprite is picked by rarity: rarity 1 maps to parts00 and rarity 3 to
			// parts02.
			f_menuSprites[MENU_CARD_DETAIL].ChangeSprite("bg_00", "bg_l_card_parts0"+(cparam.rarity-1)+"_m");
			f_menuSprites[MENU_CARD_DETAIL].SetVisible("bg_l_card_player", true);
			f_menuSprites[MENU_CARD_DETAIL].SetVisible("bg_l_card_collection", false);
			f_menuSprites[MENU_CARD_DETAIL].SetVisible("bg_l_card_limited", false);
			f_menuSprites[MENU_CARD_DETAIL].SetVisible("bg_00", true);
			f_menuSprites[MENU_CARD_DETAIL].SetVisible("bg_limited_00", false);
			
			string tex = string.Empty;
			// The texture suffix follows the screen resolution, _m for 640x960 and _s for 320x480.
			switch(SystemWork.gameScreen.GetResolution()){
			case GameScreen.ResolutionMode.Mode640x960:
				tex = "texture_cat_large_"+cparam.id+"_m";
				break;
			case GameScreen.ResolutionMode.Mode320x480:
				tex = "texture_cat_large_"+cparam.id+"_s";
				break;
			}
			UnityEngine.Texture t = ResourceLoader.LoadTexture2D(tex, "Textures/@@@@@/chara/");
			f_sprites[0].SetVisible(true);
			f_sprites[0].SetRenderTarget(8, true);
			f_sprites[0].SetImage("cat_large", Sprite.CenterPoint.Center, true);
			f_sprites[0].SetTexture(t);
			f_sprites[0].SetUVsFromPixelCoords(288, 336);
			f_sprites[0].SetPosition(0, -60, -101);
			// The width starts at 0 and grows to 2 over time frames, so the picture opens like a
			// flipped card.
			f_sprites[0].SetScale(0, 2, 1, 0, Sprite.InterpolationMode.Linear);
			f_sprites[0].SetScale(2, 2, 1, time, Sprite.InterpolationMode.Linear);
		}else{
			id_ -= 500;
			// Each atlas holds 21 cells in rows of 7. Id 530 gives 30, which selects atlas 1 with
			// cell 9, that is column 2 and row 1, at pixel (288, 168).
			int offset = id_%21;

			f_sprites[0].SetVisible(true);
			f_sprites[0].SetScale(1, 1, 1, 0, Sprite.InterpolationMode.Linear);

			f_sprites[0].SetImage("cat_large", Sprite.CenterPoint.Center, true);
			f_sprites[0].SetRenderTarget(8, true);

			if(id_<21){
				f_sprites[0].SetTexture(f_textures[0]);
			}else if(id_<42){
				f_sprites[0].SetTexture(f_textures[1]);
			}else if(id_<63){
				f_sprites[0].SetTexture(f_textures[2]);
			}else{
			}

			f_menuSprites[MENU_CARD_DETAIL].SetVisible("bg_l_card_player", false);
			if(cparam.tabNo==1){
				f_menuSprites[MENU_CARD_DETAIL].SetVisible("bg_l_card_collection", true);
				f_menuSprites[MENU_CARD_DETAIL].SetVisible("bg_l_card_limited", false);
				f_menuSprites[MENU_CARD_DETAIL].SetVisible("bg_00", true);
				f_menuSprites[MENU_CARD_DETAIL].SetVisible("bg_limited_00", false);
				f_menuSprites[MENU_CARD_DETAIL].ChangeSprite("bg_00", "bg_l_card_parts0"+(cparam.rarity-1)+"_m");
			}else{
				f_menuSprites[MENU_CARD_DETAIL].SetVisible("bg_l_card_collection", false);
				f_menuSprites[MENU_CARD_DETAIL].SetVisible("bg_l_card_limited", true);
				f_menuSprites[MENU_CARD_DETAIL].SetVisible("bg_00", false);
				f_menuSprites[MENU_CARD_DETAIL].SetVisible("bg_limited_00", true);
				// Limited cards take their frame from limited_bg, indexed by the end month of
				// their window.
				f_menuSprites[MENU_CARD_DETAIL].ChangeSprite("bg_limited_00", "bg_l_card_parts"+limited_bg[cparam.limitEndMonth-1]);
			}

			// A cell is 144 by 168 pixels, so column c and row r start at (144c, 168r).
			f_sprites[0].SetUVsFromPixelCoords(144*(offset%7), 168*(offset/7));
			f_sprites[0].SetPosition(0, -60, -101);
			f_sprites[0].SetScale(0, 2, 1, 0, Sprite.InterpolationMode.Linear);
			f_sprites[0].SetScale(2, 2, 1, time, Sprite.InterpolationMode.Linear);
		}
		
		
		
		
		// The menu panel's width also grows from 0 to 1 over the same time, in step with the
		// picture.
		f_menuSprites[MENU_CARD_DETAIL].SetScale("menu_card_middle", 0, 1, 1, 0, Sprite.InterpolationMode.Linear);
		f_menuSprites[MENU_CARD_DETAIL].SetScale("menu_card_middle", 1, 1, 1, time, Sprite.InterpolationMode.Linear);
		
	}
	
	/// <summary>
	/// 詳細カードを閉じる.
	/// </summary>
	private void CloseDetailCard(int time = 10){
		// Reverses OpenDetailCard: the panel shrinks from 1 to 0 and the picture from 2 to 0
		// across, both over time frames.
		f_menuSprites[MENU_CARD_DETAIL].SetScale("menu_card_middle", 1, 1, 1, 0, Sprite.InterpolationMode.Linear);
		f_menuSprites[MENU_CARD_DETAIL].SetScale("menu_card_middle", 0, 1, 1, time, Sprite.InterpolationMode.Linear);
		
		f_sprites[0].SetScale(2, 2, 1, 0, Sprite.InterpolationMode.Linear);
		f_sprites[0].SetScale(0, 2, 1, time, Sprite.InterpolationMode.Linear);
	}
	
	/// <summary>
	/// スケール中かどうか.
	/// </summary>
	private bool IsDetailCardScaling(){
		// Polls the scaling state of the element named menu_result_card_middle on the detail menu
		// sprite.
		return f_menuSprites[MENU_CARD_DETAIL].IsScaling("menu_result_card_middle");
	}
	
	/// <summary>
	/// フェーズ.メニュー切り替え.
	/// </summary>
	private void _ChangeMenu()
	{
		// A 5-frame close, a switch at frame 5, a 5-frame open, then the handover after frame 10.
		if(GetPhaseTime()==0){
			DisableSelectButton();
			
			CloseTopMenu(f_sceneType, 5);
			
			if(f_sceneType == SCENE_TYPE_SCORE){
				CloseScoreMenu(5);
			}else if(f_sceneType == SCENE_TYPE_CARD){
				CloseCardMenu(5);
			}
		}else if(GetPhaseTime()==5){
			// Flips between the score page (0) and the card page (1).
			f_sceneType = f_sceneType==0?1:0;
			
			if(f_sceneType == SCENE_TYPE_SCORE){
				ShowScoreMenu();
				HideCardMenu();
				
				OpenScoreMenu(5);
			}else if(f_sceneType == SCENE_TYPE_CARD){
				HideScoreMenu();
				ShowCardMenu();
				
				OpenCardMenu(5);
			}
			
			OpenTopMenu(f_sceneType, 5);
		}else if(GetPhaseTime()>10){
			// f_state is 0 when this phase comes from _Select. The intro card reveal comes from
			// _Effect with f_state at 3, so it goes on to the card effect.
			if(f_state == 0){
				SetPhase(PHASE_SELECT);
			}else{
				SetPhase(PHASE_CARD_EFFECT);
			}
		}
	}

	/// <summary>
	/// フェーズ.詳細.
	/// </summary>
	private void _Detail()
	{
		if(phaseTime == 0){
			// Dims the screen behind the card opened by _Select and locks the page buttons while
			// it is shown.
			f_wipe.Play(Wipe.WipeType.BlackHalfFadeOut, ConstParams.LAYER_RESULT_UI + 0.5f);

			f_menuSprites[MENU_RESULT_CARD_BOTTOM].DisableButton("button_m_home");
			f_menuSprites[MENU_RESULT_CARD_BOTTOM].DisableButton("button_m_retry");
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].DisableButton("button_m_score");
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].DisableButton("button_m_card");
		}

		// Any touch release closes the detail view and restores the buttons.
		if (SystemWork.touchPointer.GetTouchStatus(0) == Sprite.TouchStatus.Ended){
			f_wipe.Play(Wipe.WipeType.BlackHalfFadeIn, ConstParams.LAYER_RESULT_UI + 0.5f);

			f_menuSprites[MENU_RESULT_CARD_BOTTOM].EnableButton("button_m_home");
			f_menuSprites[MENU_RESULT_CARD_BOTTOM].EnableButton("button_m_retry");
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].EnableButton("button_m_score");
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].EnableButton("button_m_card");

			soundPlayer.PlaySeOneShot("se_decision");
			CloseDetailCard();
			SetPhase(PHASE_DETAILWAIT);
		}
	}

	/// <summary>
	/// フェーズ.詳細待ち.
	/// </summary>
	private void _DetailWait()
	{
		// Waits 12 frames, longer than the 10-frame close, before unloading and returning to
		// selection.
		if(phaseTime == 12){
			ResourceLoader.UnloadUnused();
			SetPhase(PHASE_SELECT);
		}
	}
	
	/// <summary>
	/// フェーズ.選択.
	/// </summary>
	private void _Select()
	{
		
		if(GetPhaseTime()==0){

			// 戻るボタン解禁
			Work.backKeyLocked = false;
			
			// On the score page the card button is shown only when cards were caught.
			if(f_sceneType == SCENE_TYPE_SCORE){
				if(Work.numCards == 0){
					f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetVisible("button_m_card", false);
				}else{
					f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetVisible("button_m_card", true);
				}
			}else{
				f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("button_m_score", true);
			}
			
			// Resets f_state to 0 so that a later _ChangeMenu returns here rather than to the card
			// effect.
			f_state = 0;
			EnableSelectButton();
		}
		
		if(f_menuSprites[MENU_RESULT_SCORE_MIDDLE].IsButtonDecided("button_m_card")){
			SetPhase(PHASE_CHANGE_MENU);
		}else if(f_menuSprites[MENU_RESULT_CARD_MIDDLE].IsButtonDecided("button_m_score")){
			SetPhase(PHASE_CHANGE_MENU);
		}else if(f_menuSprites[MENU_RESULT_CARD_MIDDLE].IsButtonDecided("button_s_next")){
			// Paging is bounded by 0 and f_pageMax, so taps on a hidden end button change nothing.
			if(f_page < f_pageMax){
				f_page++;
				ChangeCard();
				UpdateCardPageButton();
				EnableSelectButton();
			}
		}else if(f_menuSprites[MENU_RESULT_CARD_MIDDLE].IsButtonDecided("button_s_prev")){
			if(f_page > 0){
				f_page--;
				ChangeCard();
				UpdateCardPageButton();
				EnableSelectButton();
			}
		}else if(f_menuSprites[MENU_RESULT_CARD_BOTTOM].IsButtonDecided("button_m_retry")){
			f_state = 0;
			f_exitCode = ConstParams.EXIT_CODE_TO_GAME;
			SetPhase(PHASE_FADE_OUT);
		}else if(f_menuSprites[MENU_RESULT_CARD_BOTTOM].IsButtonDecided("button_m_home")){
			f_state = 0;
			f_exitCode = ConstParams.EXIT_CODE_TO_MENU;
			SetPhase(PHASE_FADE_OUT);
		}else if(f_menuSprites[MENU_RESULT_SCORE_MIDDLE].IsButtonDecided("button_m_ranking")){
			f_state = 0;
			SetPhase(PHASE_RANKING);
		}


		// カード.
		int card;
		// Cards on the current page: a full 10, or the remainder on the last page. For 25 cards,
		// page 2 gives 30 > 25, so 25 % 10 = 5.
		if((f_page+1)*PHASE_CARD <= Work.numCards){
			card = PHASE_CARD;
		}else{
			card = Work.numCards%PHASE_CARD;
		}

		for(int i = 0; i < card; i++){
			// New icons pulse to 1 ± 0.1 in scale, with a period of about 63 frames (2π × 10).
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetScale("icon_new_0"+i, 1+0.1f*Mathf.Sin(f_count/10.0f), 1+0.1f*Mathf.Sin(f_count/10.0f), 1, 0, Sprite.InterpolationMode.Linear);
			if(f_menuSprites[MENU_RESULT_CARD_MIDDLE].IsVisible("button_cardback_0"+i)){
				if(f_menuSprites[MENU_RESULT_CARD_MIDDLE].IsButtonDecided("button_cardback_0"+i)){
					soundPlayer.PlaySeOneShot("se_decision");
					// Grid slot i on page p maps to f_cardDataList[p * 10 + i].
					OpenDetailCard(f_cardDataList[f_page*PHASE_CARD+i].id);
					SetPhase(PHASE_DETAIL);
					return;
				}
			}
		}
		f_count++;

	}
	
	/// <summary>
	/// カードの表示更新.
	/// </summary>
	private void ChangeCard(){
		// First hides all ten slots, then fills only the ones the current page uses.
		for(int i = 0; i < PHASE_CARD; i++){
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].ChangeSprite("img_s_cardback_0"+i, "img_s_cardback_m");
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("img_s_cardback_0"+i, false);
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("icon_new_0"+i, false);
		}

		
		int start = f_page*PHASE_CARD;
		int last = start+PHASE_CARD;
		if(last > Work.numCards){
			last = Work.numCards;
		}
		for(int i = start; i < last; i++){
			// i % PHASE_CARD turns the list index into a slot on the grid; index 13 goes to slot 3
			// on page 1.
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("img_s_cardback_0"+i%PHASE_CARD, true);
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].ChangeSprite("img_s_cardback_0"+i%PHASE_CARD, "img_s_card_"+f_cardDataList[i].id+"_m");
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("icon_new_0"+i%PHASE_CARD, f_isNew[i]);
		}
	}
	
	/// <summary>
	/// フェーズ.カード.
	/// </summary>
	private void _Card()
	{
		// Step 0 just waits one frame. Step 1 slides the bottom buttons to y = -322 over
		// PHASE_CARD (10) frames, step 2 enables them once they stop, and later frames wait for a
		// choice.
		if(f_state == 0){
			f_state++;
		}else if(f_state == 1){
			f_menuSprites[MENU_RESULT_CARD_BOTTOM].MovePosition("button_m_home",  -164,-322, -10, PHASE_CARD, Sprite.InterpolationMode.Sub);
			f_menuSprites[MENU_RESULT_CARD_BOTTOM].MovePosition("button_m_retry", 164, -322, -10 , PHASE_CARD, Sprite.InterpolationMode.Sub);
			f_state++;
		}else if(f_state == 2){
			if(!f_menuSprites[MENU_RESULT_CARD_BOTTOM].IsPositionMoving("button_m_home")){
				f_menuSprites[MENU_RESULT_CARD_BOTTOM].EnableButton("button_m_home");
				f_menuSprites[MENU_RESULT_CARD_BOTTOM].EnableButton("button_m_retry");
				f_state++;
			}
		}else if(f_menuSprites[MENU_RESULT_CARD_BOTTOM].IsButtonDecided("button_m_retry")){
			// Both exits reset f_state and store the exit code that _FadeOut passes to Exit.
			f_state = 0;
			f_exitCode = ConstParams.EXIT_CODE_TO_GAME;
			SetPhase(PHASE_FADE_OUT);
		}else if(f_menuSprites[MENU_RESULT_CARD_BOTTOM].IsButtonDecided("button_m_home")){
			f_state = 0;
			f_exitCode = ConstParams.EXIT_CODE_TO_MENU;
			SetPhase(PHASE_FADE_OUT);
		}
	}
	
	/// <summary>
	/// フェーズ.ランキング.
	/// </summary>
	private void _Ranking()
	{
		// Sends the event and opens the all-time leaderboard once per visit, then returns to
		// selection after 5 frames.
		if(!f_rankingShowed){
			Work.SendEventIDToPartyTrack( ConstParams.PT_SHOW_RANKING_UU );
			f_rankingShowed = true;
			Work.gameServicesManager.ShowLeaderboard(LeaderboardTimeScope.AllTime, Work.rankingId);
		}
		
		if(GetPhaseTime()>=5){
			f_rankingShowed = false;
			SetPhase(PHASE_SELECT);
		}
	}

	/// <summary>
	/// フェーズ.フェードアウト.
	/// </summary>
	private void _FadeOut()
	{
		// Plays the full-screen wipe and stops the music; once the wipe finishes the camera colour
		// is reset and the task exits.
		if(GetPhaseTime()==0){
			Work.wipe.Play(Wipe.WipeType.AnimationFadeOut, ConstParams.LAYER_WIPE);
			soundPlayer.StopBgm(SoundPlayer.BgmChannel.Play0, 0);
		}else if(!Work.wipe.IsPlaying()){

			// Replaces the white background set in OnAwake with the colour used after leaving this
			// screen.
			Work.cameras[0].SetBackGroundColor(Utility.ToColor(222, 250, 255, 255));
			Exit(f_exitCode);
		}
	}
	
	/// <summary>
	/// メインメニューを作る.
	/// </summary>
	private void CreateMainMenu()
	{
		// Built once and guarded by f_mainMenuCreated.
		if( !f_mainMenuCreated ){
			f_menuSprites[MENU_RESULT_BG].SetMenu("menu_result_bg", true);
			f_menuSprites[MENU_RESULT_BG].SetPosition(0, 0, ConstParams.LAYER_RESULT_UI);

			f_menuSprites[MENU_RESULT_BG].SetVisible("eff_flash", false);
			// The background picture is chosen by the cause of death; img_0 followed by its
			// number.
			f_menuSprites[MENU_RESULT_BG].ChangeSprite("img_00", "img_0"+(int)Work.causeOfDeathType);

			// ↓トップメニュー.
			f_menuSprites[MENU_RESULT_TOP].SetMenu("menu_result_top", true);
			f_menuSprites[MENU_RESULT_TOP].SetScreenAlignment(Sprite.ScreenAlignment.Top);
			f_menuSprites[MENU_RESULT_TOP].SetPosition(0, 0, ConstParams.LAYER_RESULT_UI);
			f_menuSprites[MENU_RESULT_TOP].SetVisible("obj_cat00", false);	// プレハブだと正常に表示できないので消しておく.
			f_menuSprites[MENU_RESULT_TOP].SetVisible("obj_cat01", false);
			
			// Both cats are parented to the top menu object, so they move and scale with it during
			// the slide-in and the flip.
			f_animationSprites[ANIMATION_CAT_00].PlayAnimation("obj_cat00_ssa", false);
			f_animationSprites[ANIMATION_CAT_00].SetPosition(-250, 460, ConstParams.LAYER_RESULT_UI - 10);
			f_animationSprites[ANIMATION_CAT_00].SetPlayType(AnimationSprite.PlayType.Frame);
			f_animationSprites[ANIMATION_CAT_00].SetRenderTarget(8, true);
			f_animationSprites[ANIMATION_CAT_00].SetAnimationPlayCount(0);
			f_animationSprites[ANIMATION_CAT_00].SetVisible(true);
			f_animationSprites[ANIMATION_CAT_00].SetParent(f_menuSprites[MENU_RESULT_TOP].GetGameObject("menu_result_top"));
			
			f_animationSprites[ANIMATION_CAT_01].PlayAnimation("obj_cat01_ssa", false);
			f_animationSprites[ANIMATION_CAT_01].SetPosition(250, 460, ConstParams.LAYER_RESULT_UI - 10);
			f_animationSprites[ANIMATION_CAT_01].SetPlayType(AnimationSprite.PlayType.Frame);
			f_animationSprites[ANIMATION_CAT_01].SetRenderTarget(8, true);
			f_animationSprites[ANIMATION_CAT_01].SetAnimationPlayCount(0);
			f_animationSprites[ANIMATION_CAT_01].SetVisible(true);
			f_animationSprites[ANIMATION_CAT_01].SetParent(f_menuSprites[MENU_RESULT_TOP].GetGameObject("menu_result_top"));
			
			f_animationSprites[ANIMATION_RESULT].PlayAnimation("obj_result00_ssa", false);
			f_animationSprites[ANIMATION_RESULT].SetPosition(0,400, ConstParams.LAYER_RESULT_UI-20);
			f_animationSprites[ANIMATION_RESULT].SetPlayType(AnimationSprite.PlayType.Frame);
			f_animationSprites[ANIMATION_RESULT].SetRenderTarget(8, true);
			f_animationSprites[ANIMATION_RESULT].SetScreenAlignment(Sprite.ScreenAlignment.Top);
			f_animationSprites[ANIMATION_RESULT].SetAnimationPlayCount(0);
			f_animationSprites[ANIMATION_RESULT].SetVisible(true);
			
			// Parks the top menu off screen at y = 900; _FadeIn slides it down.
			f_menuSprites[MENU_RESULT_TOP].SetPosition(0, 900, ConstParams.LAYER_RESULT_UI);

			// ↑トップメニュー.

			f_mainMenuCreated = true;
		}
	}

	/// <summary>
	/// Shows the flash effect behind each card opened in detail; HideBgEffect hides it when the
	/// queue is empty.
	/// </summary>
	private void ShowBgEffect(){
		f_menuSprites[MENU_RESULT_BG].SetVisible("eff_flash", true);
	}
	
	private void HideBgEffect(){
		f_menuSprites[MENU_RESULT_BG].SetVisible("eff_flash", false);
	}

	/// <summary>
	/// 上部メニューを開く.
	/// </summary>
	private void OpenTopMenu(int type, int time = 5)
	{
		// Type 1 (card page) opens to a width of -1, mirroring the top menu horizontally; type 0
		// opens to 1.
		float scale = 1;
		if(type==0){
			scale = 1;
		}
		if(type==1){
			scale = -1;
		}
		
		f_menuSprites[MENU_RESULT_TOP].SetScale("menu_result_top", 0, 1, 1, 0, Sprite.InterpolationMode.Linear);
		f_menuSprites[MENU_RESULT_TOP].SetScale("menu_result_top", scale, 1, 1, time, Sprite.InterpolationMode.Linear);
	}

	/// <summary>
	/// 上部メニューを閉じる.
	/// </summary>
	private void CloseTopMenu(int type, int time = 5)
	{
		// Closes from the width of the given type (1 or -1) down to 0 over time frames.
		float scale = 1;
		if(type==0){
			scale = 1;
		}
		if(type==1){
			scale = -1;
		}
		
		f_menuSprites[MENU_RESULT_TOP].SetScale("menu_result_top", scale, 1, 1, 0, Sprite.InterpolationMode.Linear);
		f_menuSprites[MENU_RESULT_TOP].SetScale("menu_result_top", 0, 1, 1, time, Sprite.InterpolationMode.Linear);
	}

	/// <summary>
	/// 上部メニューのスケーリングが行われているかどうか.
	/// </summary>
	private bool IsTopMenuScaling()
	{
		// Polls the element named menu_result_card_middle on the top menu sprite.
		return f_menuSprites[MENU_RESULT_TOP].IsScaling("menu_result_card_middle");
	}

	/// <summary>
	/// スコアメニューを作る.
	/// </summary>
	private void CreateScoreMenu(){
		
		if(!f_createdScoreMenu){
			f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetMenu("menu_result_score_middle", true);
			f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetPosition(0, 0, ConstParams.LAYER_RESULT_UI);
			f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetPosition("eff_scorebonus", 0, 60, ConstParams.LAYER_RESULT_UI-140);
			f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetVisible("eff_scorebonus", false);
			
			// Shows the bonus as a percentage above 100: a rate of 1.25 rounds to 125 and is shown
			// as 25.
			float scoreBonus = Mathf.Round(Work.scoreBonusRate*100);
			int num = (int)(scoreBonus-100);
			f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetNumberVolume("number_01_s_yellow0", num);
			
			// Parked off screen at y = 900 for the slide-in in _FadeIn; the card button starts
			// hidden until _Select decides.
			f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetPosition(0, 900, ConstParams.LAYER_RESULT_UI);
			f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetVisible("button_m_card", false);
			f_createdScoreMenu = true;
		}
	}

	/// <summary>
	/// スコアボーナスメニューを開く.
	/// </summary>
	private void OpenScoreBonus(int time = 15)
	{
		// The badge rises from y = 60 to y = 110 over time frames; UpdateScoreEffect opens it
		// partway through the count.
		f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetVisible("eff_scorebonus", true);
		f_menuSprites[MENU_RESULT_SCORE_MIDDLE].MovePosition("eff_scorebonus", 0, 110, ConstParams.LAYER_RESULT_UI-140, time, Sprite.InterpolationMode.Sub);
	}

	/// <summary>
	/// スコアボーナスメニューを閉じる.
	/// </summary>
	private void CloseScoreBonus(int time = 10)
	{
		// Fades the badge and its children to alpha 0 rather than moving it.
		f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetAlphaChildren("eff_scorebonus", 0, time, Sprite.InterpolationMode.Linear);
	}
	
	/// <summary>
	/// スコアボーナスメニューが移動中かどうか.
	/// </summary>
	private bool IsScoreBonusMoving()
	{
		// Reports whether the badge is still rising.
		return f_menuSprites[MENU_RESULT_SCORE_MIDDLE].IsPositionMoving("eff_scorebonus");
	}

	/// <summary>
	/// スコアメニューを表示する.
	/// </summary>
	private void ShowScoreMenu(){
		// Show and hide only toggle the score page root; scaling is done separately by Open and
		// Close.
		f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetVisible("menu_result_score_middle", true);
	}

	/// <summary>
	/// スコアメニューを隠す.
	/// </summary>
	private void HideScoreMenu(){
		f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetVisible("menu_result_score_middle", false);
	}

	/// <summary>
	/// スコアメニューを開く.
	/// </summary>
	private void OpenScoreMenu(int time = 5){
		// The page grows from 0 to 1 across over time frames.
		f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetScale("menu_result_score_middle", 0, 1, 1, 0, Sprite.InterpolationMode.Linear);
		f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetScale("menu_result_score_middle", 1, 1, 1, time, Sprite.InterpolationMode.Linear);
	}

	/// <summary>
	/// スコアメニューを閉じる.
	/// </summary>
	private void CloseScoreMenu(int time = 5){
		// The page shrinks from 1 to 0 across over time frames.
		f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetScale("menu_result_score_middle", 1, 1, 1, 0, Sprite.InterpolationMode.Linear);
		f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetScale("menu_result_score_middle", 0, 1, 1, time, Sprite.InterpolationMode.Linear);
	}
	
	/// <summary>
	/// スコアメニューのスケーリングが行われているかどうか.
	/// </summary>
	private bool IsScoreMenuScaling()
	{
		// Polls the scaling of the score page root.
		return f_menuSprites[MENU_RESULT_SCORE_MIDDLE].IsScaling("menu_result_score_middle");
	}

	/// <summary>
	/// カードメニューを作る.
	/// </summary>
	private void CreateCardMenu(){
		// Built once; the new icons, skip text and score button start hidden, and the page buttons
		// follow the current f_page.
		if(!f_createdCardMenu){
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetMenu("menu_result_card_middle", true);
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetPosition(0, 0, ConstParams.LAYER_RESULT_UI);
			for(int i = 0; i < PHASE_CARD; i++){
				f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("icon_new_0"+i, false);
			}
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("txt_skip", false);
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("button_m_score", false);
			
			UpdateCardPageButton();
			
			f_createdCardMenu = true;
		}
	}

	/// <summary>
	/// カードメニューを表示する.
	/// </summary>
	private void ShowCardMenu(){
		// Show and hide only toggle the card page root; scaling is done in OpenCardMenu and
		// CloseCardMenu.
		f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("menu_result_card_middle", true);
	}

	/// <summary>
	/// カードメニューを隠す.
	/// </summary>
	private void HideCardMenu(){
		f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("menu_result_card_middle", false);
	}

	/// <summary>
	/// カードメニューを開く.
	/// </summary>
	private void OpenCardMenu(int time = 5){
		// Each open also resets paging to page 0 and recomputes f_pageMax. For 25 cards (25 - 1) /
		// 10 gives 2, and for 0 cards it gives 0 because integer division truncates -1 / 10 toward
		// zero.
		f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetScale("menu_result_card_middle", 0, 1, 1, 0, Sprite.InterpolationMode.Linear);
		f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetScale("menu_result_card_middle", 1, 1, 1, time, Sprite.InterpolationMode.Linear);
		
		for(int i = 0; i < PHASE_CARD; i++){
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("img_s_cardback_0"+i, false);
		}
		
		f_page = 0;
		f_pageMax = (Work.numCards-1)/PHASE_CARD;
		
		if(Work.numCards>0){
			for(int i = 0; i < PHASE_CARD; i++){
				f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("img_s_cardback_0"+i, false);
			}
			for(int i = 0; i < Work.numCards; i++){
				f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("img_s_cardback_0"+i, true);
				// Before the intro reveal ends, slots stay as card backs; after it, they show the
				// drawn card faces.
				if(f_openedCard){
					f_menuSprites[MENU_RESULT_CARD_MIDDLE].ChangeSprite("img_s_cardback_0"+i, "img_s_card_"+f_cardDataList[i].id+"_m");
				}else{
				}
			}
		}
	}

	/// <summary>
	/// カードメニューを閉じる.
	/// </summary>
	private void CloseCardMenu(int time = 5){
		// Shrinks the card page from 1 to 0 across over time frames.
		f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetScale("menu_result_card_middle", 1, 1, 1, 0, Sprite.InterpolationMode.Linear);
		f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetScale("menu_result_card_middle", 0, 1, 1, time, Sprite.InterpolationMode.Linear);
	}
	
	/// <summary>
	/// カードメニューのスケーリングが行われているかどうか.
	/// </summary>
	private bool IsCardMenuScaling()
	{
		// Polls the scaling of the card page root.
		return f_menuSprites[MENU_RESULT_CARD_MIDDLE].IsScaling("menu_result_card_middle");
	}

	/// <summary>
	/// カードページボタンを更新する.
	/// </summary>
	private void UpdateCardPageButton()
	{
		// Both buttons are shown, then hidden at the edges; with a single page (f_page = f_pageMax
		// = 0) both end up hidden.
		f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("button_s_prev", true);
		f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("button_s_next", true);
		if(f_page == 0){
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("button_s_prev", false);
		}
		
		if(f_page == f_pageMax){
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("button_s_next", false);
		}
	}

	/// <summary>
	/// ボトムボタンを開く.
	/// </summary>
	private void OpenBottomButton()
	{
		// The bottom menu and its button sounds are set up on the first call only.
		if(!f_createdBottomButton){
			f_menuSprites[MENU_RESULT_CARD_BOTTOM].SetMenu("menu_result_card_bottom", true);
			f_menuSprites[MENU_RESULT_CARD_BOTTOM].SetScreenAlignment(Sprite.ScreenAlignment.Bottom);
			f_menuSprites[MENU_RESULT_CARD_BOTTOM].SetButtonSound("button_m_home", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_RESULT_CARD_BOTTOM].SetButtonSound("button_m_retry", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_RESULT_CARD_BOTTOM].SetButtonSound("button_m_score", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_RESULT_CARD_BOTTOM].SetButtonSound("button_m_card", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_createdBottomButton = true;
		}
		
		// Each call restarts the slide from y = -802 to y = -322 over PHASE_CARD (10) frames.
		f_menuSprites[MENU_RESULT_CARD_BOTTOM].SetPosition("button_m_home",  -164,-802, -10);
		f_menuSprites[MENU_RESULT_CARD_BOTTOM].SetPosition("button_m_retry", 164, -802, -10);
		
		f_menuSprites[MENU_RESULT_CARD_BOTTOM].MovePosition("button_m_home",  -164,-322, -10, PHASE_CARD, Sprite.InterpolationMode.Sub);
		f_menuSprites[MENU_RESULT_CARD_BOTTOM].MovePosition("button_m_retry", 164, -322, -10 , PHASE_CARD, Sprite.InterpolationMode.Sub);
	}

	/// <summary>
	/// ボトムボタンが移動中かどうか.
	/// </summary>
	private bool IsBottomButtonMoving()
	{
		// Only the retry button is checked; both buttons share the same duration and start frame.
		return f_menuSprites[MENU_RESULT_CARD_BOTTOM].IsPositionMoving("button_m_retry");
	}
	
	/// <summary>
	/// スコアエフェクトを更新する.
	/// </summary>
	private bool UpdateScoreEffect(bool stop)
	{
		// Builds the number shown digit by digit from the lowest. Digit i shows a random value
		// from 0 to 8 (Random.Range over ints excludes 9) until the timer reaches i * 15, then its
		// real value; m steps by PHASE_CARD, that is 10. So the lowest digit settles first and the
		// others follow from right to left.
		long num = 0;
		long score = Work.score;
		int m = 1;
		for(int i = 0; i < f_digitNumber; i++){
			if(f_scoreEffectTime < i*15){
				num += UnityEngine.Random.Range(0, 9)*m;
			}else{
				num += score%10*m;
			}
			m *= PHASE_CARD;
			score /= 10;
		}

		f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetNumberVolume("number_00_l_blue0", num);

		// With 5 digits the effect ends once the timer reaches 75, and the score-bonus badge opens
		// at 50 when the rate is not 1. With stop = false the timer does not move.
		if(stop){
			if(f_scoreEffectTime >= f_digitNumber*15){
				return true;
			}
			f_scoreEffectTime++;
			
			if(f_scoreEffectTime == f_digitNumber * 10 && Work.scoreBonusRate != 1){
				OpenScoreBonus(15);
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// カードオープンエフェクトを更新する.
	/// </summary>
	private bool UpdateCardOpenEffect(){
		// Works on the current page only. Every 5 frames it shrinks the next card button to zero
		// width and reopens the previous one with its face; a card 9 of the previous page is not
		// reopened here, because it was already opened when that page finished.
		if(f_selectCard < Work.numCards && f_selectCard < (f_page+1)*PHASE_CARD){
			if(f_cardEffectTime%5==0){
				CloseCard(f_selectCard);
				if(f_selectCard-1<0 || (f_selectCard-1)%PHASE_CARD != 9){
					OpenCard(f_selectCard-1);
				}
				f_selectCard++;
			}
		}else{
			if(f_cardEffectTime%5==0){
				OpenCard(f_selectCard-1);
				return true;
			}
		}
		
		// The timer advances only on frames that return false, so the %5 cadence counts from the
		// start of each page.
		f_cardEffectTime ++;
		return false;
	}
	
	/// <summary>
	/// カードを閉じる.
	/// </summary>
	private void CloseCard(int selectCard){
		
		// Shrinks the card button width to 0 over 5 frames and plays the page-turn sound.
		f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetScale("button_cardback_0"+selectCard%PHASE_CARD, 0, 1, 1, 5, Sprite.InterpolationMode.Linear);
		soundPlayer.PlaySeOneShot("se_turnpage");
		
	}
	
	/// <summary>
	/// カードを開く.
	/// </summary>
	private void OpenCard(int selectCard){
		// A negative index (before the first card) is ignored. Otherwise the face sprite is set,
		// the button width grows back over 5 frames, and the new icon is shown when that position
		// is flagged.
		if(selectCard>=0){
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].ChangeSprite("img_s_cardback_0"+selectCard%PHASE_CARD, "img_s_card_"+f_cardDataList[selectCard].id+"_m");
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetScale("button_cardback_0"+selectCard%PHASE_CARD, 1, 1, 1, 5, Sprite.InterpolationMode.Linear);
			
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetVisible("icon_new_0"+selectCard%PHASE_CARD, f_isNew[selectCard]);
		}
	}

	/// <summary>
	/// フレーム数をカウントするために初期化する.
	/// </summary>
	private void InitWaitFrame()
	{
		f_waitFrame = 0;
	}
	
	/// <summary>
	/// フレーム数待つ.
	/// </summary>
	/// <returns>指定のフレーム待ったかどうか.</returns>
	/// <param name="waitFrame">Wait frame.</param>
	private bool IsFrameWaited(int waitFrame)
	{
		// The counter is incremented before the test, so a wait of n is met on the nth call after
		// InitWaitFrame.
		f_waitFrame++;
		if(f_waitFrame >= waitFrame){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// ボタンの選択を有効にする.
	/// </summary>
	private void EnableSelectButton()
	{
		// The page and ranking buttons are always enabled. Of the page-switch buttons, only the
		// one that leads away from the current page is enabled.
		f_menuSprites[MENU_RESULT_CARD_BOTTOM].EnableButton("button_m_home");
		f_menuSprites[MENU_RESULT_CARD_BOTTOM].EnableButton("button_m_retry");
		f_menuSprites[MENU_RESULT_CARD_MIDDLE].EnableButton("button_s_prev");
		f_menuSprites[MENU_RESULT_CARD_MIDDLE].EnableButton("button_s_next");
		f_menuSprites[MENU_RESULT_SCORE_MIDDLE].EnableButton("button_m_ranking");
		if(f_sceneType == SCENE_TYPE_SCORE){
			f_menuSprites[MENU_RESULT_SCORE_MIDDLE].EnableButton("button_m_card");
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].DisableButton("button_m_score");
		}else if(f_sceneType == SCENE_TYPE_CARD){
			f_menuSprites[MENU_RESULT_SCORE_MIDDLE].DisableButton("button_m_card");
			f_menuSprites[MENU_RESULT_CARD_MIDDLE].EnableButton("button_m_score");
		}
	}
	
	/// <summary>
	/// ボタンの選択を無効にする.
	/// </summary>
	private void DisableSelectButton()
	{
		// Disables every result button, including both page-switch buttons.
		f_menuSprites[MENU_RESULT_CARD_BOTTOM].DisableButton("button_m_home");
		f_menuSprites[MENU_RESULT_CARD_BOTTOM].DisableButton("button_m_retry");
		f_menuSprites[MENU_RESULT_CARD_MIDDLE].DisableButton("button_s_prev");
		f_menuSprites[MENU_RESULT_CARD_MIDDLE].DisableButton("button_s_next");
		f_menuSprites[MENU_RESULT_SCORE_MIDDLE].DisableButton("button_m_ranking");
		f_menuSprites[MENU_RESULT_SCORE_MIDDLE].DisableButton("button_m_card");
		f_menuSprites[MENU_RESULT_CARD_MIDDLE].DisableButton("button_m_score");
	}
	
	/// <summary>
	/// ボタンの音を初期化する.
	/// </summary>
	private void InitButtonSound()
	{
		// Assigns the decision sound to every selectable button on the three result menus.
		f_menuSprites[MENU_RESULT_CARD_BOTTOM].SetButtonSound("button_m_home", "se_decision", MenuSprite.ButtonEventType.Decided);
		f_menuSprites[MENU_RESULT_CARD_BOTTOM].SetButtonSound("button_m_retry", "se_decision", MenuSprite.ButtonEventType.Decided);
		f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetButtonSound("button_s_prev", "se_decision", MenuSprite.ButtonEventType.Decided);
		f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetButtonSound("button_s_next", "se_decision", MenuSprite.ButtonEventType.Decided);
		f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetButtonSound("button_m_card", "se_decision", MenuSprite.ButtonEventType.Decided);
		f_menuSprites[MENU_RESULT_SCORE_MIDDLE].SetButtonSound("button_m_ranking", "se_decision", MenuSprite.ButtonEventType.Decided);
		f_menuSprites[MENU_RESULT_CARD_MIDDLE].SetButtonSound("button_m_score", "se_decision", MenuSprite.ButtonEventType.Decided);
	}

	/// <summary>
	/// アチーブメントのクリアを判定する.
	/// </summary>
	private void CheckAchievementClear()
	{
		// Rebuilds the report list from scratch for each result, skipping achievements already
		// cleared. An entry is added only when the case set both points to 0 or more.
		if(Work.achievementEntryList == null){
			Work.achievementEntryList = new List<AchievementEntryParams>();
		}else{
			Work.achievementEntryList.Clear();
		}
		for(int i = 1; i <= 25; i++){	// 一つのアチーブメントについて.
			if(Work.achievementData.CheckClearFlag(i) == true){	// クリア済みなら飛ばす.
				continue;
			}
			
			int entryPoint = -1;
			int lastPoint = -1;
			AchievementParams ap = Work.GetAchievementParams(i);
			switch(i){
			case 1:
				// Requires the first five tutorial flags (enum values 0 to 4).
				bool flag = true;
				for(int j = 0; j < 5; j++){
					if(!Work.CheckTutorialFlag((Work.TutorialFlag)j)){
						flag = false;
					}
				}
				if(flag){
					entryPoint = ap.entryPoint;
					lastPoint = ap.entryPoint;
				}
				break;
			case 2:
			case 3:
				// Cleared when the best cat-box count this game reaches setPoint.
				if(Work.gameCount.boxCatMax>=ap.setPoint){
					entryPoint = ap.entryPoint;
					lastPoint = ap.entryPoint;
				}
				break;
			case 4:
				if(Work.gameCount.feverCount>0){
					entryPoint = ap.entryPoint;
					// Progress report: lastPoint is the saved total plus this game's count, which
					// may still be below entryPoint.
					lastPoint = Work.achievementData.totalFever + Work.gameCount.feverCount;
					Work.achievementData.totalFever += Work.gameCount.feverCount;
				}
				break;
			case 5:
			case 6:
			case 7:
				if(Work.gameCount.fishmongerAttackCount>0){
					entryPoint = ap.entryPoint;
					lastPoint = Work.achievementData.totalFishmongerAttack + Work.gameCount.fishmongerAttackCount;
					// Achievements 5 to 7 each add this game's count to the saved total
					// themselves; only case 7 stores the new total, so 5 and 6 compute from the
					// total before this game.
					if(i == 7){
						Work.achievementData.totalFishmongerAttack += Work.gameCount.fishmongerAttackCount;
					}
				}
				break;
			case 8:
			case 9:
			case 10:
				if(Work.numCoins>0){
					// Cleared when the saved total plus this game's coins reaches setPoint; case
					// 10 stores the new total.
					if(Work.achievementData.totalCoin+Work.numCoins >= ap.setPoint){
						entryPoint = ap.entryPoint;
						lastPoint = ap.entryPoint;
					}
					if(i == 10){
						Work.achievementData.totalCoin += Work.numCoins;
					}
				}
				break;
			case 11:
			case 12:
			case 13:
				if(Work.systemData.cardDataList!=null){
					entryPoint = ap.entryPoint;
					// Progress report using the number of collection cards obtained.
					lastPoint = Work.GetCollectionCardGetNum();
				}
				break;
			case 14:
				int max = 0;
				// Finds the highest count held for any single card and compares it with setPoint.
				foreach(SaveCardData data in Work.systemData.cardDataList){
					if(data.max>max){
						max = data.max;
					}
				}
				if(max>=ap.setPoint){
					entryPoint = ap.entryPoint;
					lastPoint = ap.entryPoint;
				}
				break;
			case 15:
				int ans = 0;
				CollectionParams cparams = null;
				foreach(SaveCardData data in Work.systemData.cardDataList){
					cparams = null;
					// Counts owned cards with rarity 2 or higher.
					if(data.max > 0){
						cparams = Work.GetCollectionParams(data.id);
						if(cparams.rarity >= 2){
							ans ++;
						}
					}
					
				}
				if(ans >= ap.setPoint){
					entryPoint = ap.entryPoint;
					lastPoint = ap.entryPoint;
				}
				
				break;
			case 16:
			case 17:
			case 18:
				if(Work.runningDistance>0){
					// Same pattern as the coins: the cumulative distance is compared, and case 18
					// stores the new total.
					if(Work.achievementData.totalRunningDistance+Work.runningDistance >= ap.setPoint){
						entryPoint = ap.entryPoint;
						lastPoint = ap.entryPoint;
					}
					if(i == 18){
						Work.achievementData.totalRunningDistance += Work.runningDistance;
					}
				}
				break;
			case 19:
			case 20:
			case 21:
				// Cleared when this game's score, after the bonus, reaches setPoint.
				if(Work.score >= ap.setPoint){
					entryPoint = ap.entryPoint;
					lastPoint = ap.entryPoint;
				}
				break;
			case 22:
				// One-off events from this game clear these achievements directly.
				if(Work.gameCount.lionAte){
					entryPoint = ap.entryPoint;
					lastPoint = ap.entryPoint;
				}
				break;
			case 23:
				if(Work.gameCount.catBallCaught){
					entryPoint = ap.entryPoint;
					lastPoint = ap.entryPoint;
				}
				break;
			case 24:
				if(Work.gameCount.riverFell){
					entryPoint = ap.entryPoint;
					lastPoint = ap.entryPoint;
				}
				break;
			case 25:
				if(Work.gameCount.screenOut){
					entryPoint = ap.entryPoint;
					lastPoint = ap.entryPoint;
				}
				break;
			}
			// A value of -1 in either point means nothing is reported for this achievement.
			if(entryPoint>=0 && lastPoint>=0){	// アチーブメントクリア.
				AchievementEntryParams entryParams = new AchievementEntryParams();
				entryParams.no = ap.no;
				entryParams.entryId = ap.entryId;
				entryParams.entryPoint = entryPoint;
				entryParams.lastPoint = lastPoint;
				Debug.Log("__________________ "+i);
				Work.achievementEntryList.Add(entryParams);
			}
		}
	}
}
