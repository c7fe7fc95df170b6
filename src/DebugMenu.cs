/*
 * Runs a debug overlay as a Task. It pauses the game, offers five menus of adjustable values, and
 * writes each change straight into the shared Work state. OnAwake builds fixed pools of sprites,
 * buttons and texts and a dedicated camera, saves the pause and time-scale state, and builds the
 * card and character rows from Work's lists. OnUpdate dispatches by phase: open fades in a
 * backdrop, menu select shows the menu, param set shows one page of rows with up and down buttons,
 * and close saves data and exits. Each screen first hides the whole pool, then lays out only the
 * controls it needs.
 */
using UnityEngine;

public class DebugMenu : Task
{
	/// <summary>
	/// Shown on the main menu after the prefix "ver: ".
	/// </summary>
	private const string BUILD_VERSION = "20131102-1400";

	// 切り替えるメニュー
	private enum MenuType
	{
		/// <summary>
		/// None means no menu is chosen. Each other value is one more than the index of its label
		/// in MenuTexts; _MenuSelect and MakePage convert between the two with +1 and -1.
		/// </summary>
		None					= 0,
		System					,
		Game					,
		Card					,
		Character				,
		DataDelete				,
	}

	// パラメータ
	private class ParamInfo
	{
		public string name = null;
		public ParamType type = ParamType.Integer;
		public int minIntParam = 0;
		public int maxIntParam = 0;
		/// <summary>
		/// The value shown on screen. Each Update method copies the game value back into it after
		/// changing it, so the display tracks the real value.
		/// </summary>
		public int nowIntParam = 0;
		public int addIntParam = 0;
		public long minLongParam = 0;
		public long maxLongParam = 0;
		public long nowLongParam = 0;
		public long addLongParam = 0;
		/// <summary>
		/// Holds an identifier for rows that need one: a card collection id, a character type
		/// number as text, or a character id. It is null for the fixed System, Game and DataDelete
		/// rows.
		/// </summary>
		public string option = null;

		/// <summary>
		/// Builds an Integer row; the long fields keep their zero defaults.
		/// </summary>
		public ParamInfo(string name, int min, int max, int now, int add, string option)
		{
			this.type = ParamType.Integer;
			this.name = name;
			this.minIntParam = min;
			this.maxIntParam = max;
			this.nowIntParam = now;
			this.addIntParam = add;
			this.option = option;
		}

		/// <summary>
		/// Overload resolution picks this constructor when any argument is long. The score row is
		/// one example: its max of 9999999999 does not fit in an int.
		/// </summary>
		public ParamInfo(string name, long min, long max, long now, long add, string option)
		{
			this.type = ParamType.Long;
			this.name = name;
			this.minLongParam = min;
			this.maxLongParam = max;
			this.nowLongParam = now;
			this.addLongParam = add;
			this.option = option;
		}

		/// <summary>
		/// Returns the field that matches type as text; an unknown type gives an empty string.
		/// MakeParamInfo and UpdateParamInfoText both display it.
		/// </summary>
		public string GetNowParamText()
		{
			string result = string.Empty;
			switch(this.type)
			{
				case ParamType.Integer: result = this.nowIntParam.ToString(); break;
				case ParamType.Long:	result = this.nowLongParam.ToString(); break;
			}
			return result;
		}

		public enum ParamType
		{
			Integer			= 0,
			Long			,
		}
	}

	/// <summary>
	/// Every Update method turns Up into a sign of +1 and Down into -1.
	/// </summary>
	private enum AddType
	{
		Up				= 0,
		Down			,
	}

	// フェーズ
	private const int PHASE_OPEN			= 0;
	private const int PHASE_MENU_SELECT		= 1;
	private const int PHASE_PARAM_SET		= 2;
	private const int PHASE_CLOSE			= 3;

	// 画面情報
	private const int PAGE_PARAM_MAX		= 8;

	// スプライト
	private const int SPRITE_BG				= 0;
	private const int SPRITE_MAX			= 1;

	// ボタン
	private const int BUTTON_UP_START		= 0;
	/// <summary>
	/// Down buttons use slots 10 to 19, after the up buttons in 0 to 9. A page uses at most
	/// PAGE_PARAM_MAX of each range, and the up range doubles as the menu-select buttons.
	/// </summary>
	private const int BUTTON_DOWN_START		= 10;
	private const int BUTTON_BACK			= 20;
	private const int BUTTON_NEXT			= 21;
	private const int BUTTON_PREV			= 22;
	private const int BUTTON_MAX			= 23;

	// テキスト
	private const int TEXT_PARAM_NAME_START	= 0;
	/// <summary>
	/// Text slots are laid out as names 0-9, values 10-19, up labels 20-29 and down labels 30-39,
	/// followed by the single-purpose slots 40-44.
	/// </summary>
	private const int TEXT_PARAM_START		= 10;
	private const int TEXT_UP_START			= 20;
	private const int TEXT_DOWN_START		= 30;
	private const int TEXT_TITLE			= 40;
	private const int TEXT_BACK				= 41;
	private const int TEXT_NEXT				= 42;
	private const int TEXT_PREV				= 43;
	private const int TEXT_BUILD_VERSION	= 44;
	private const int TEXT_MAX				= 45;

	// メニュー
	private const int MENU_MAX				= 10;

	// レイヤー
	private const float LAYER_DEBUG			= (-500.0f);

	// カメラ
	private GameCamera f_camera = null;

	// コンポーネント
	private Sprite[]	f_sprites = new Sprite[SPRITE_MAX];
	/// <summary>
	/// OnAwake creates these pools once; every screen reuses them instead of creating new objects.
	/// </summary>
	private Button[]	f_buttons = new Button[BUTTON_MAX];
	private Text[]		f_texts   = new Text[TEXT_MAX];

	// メニュー
	private MenuType f_menuType	= MenuType.None;
	/// <summary>
	/// The order must match MenuType after None, because _MenuSelect casts menuNo + 1 and MakePage
	/// indexes with the menu type minus 1.
	/// </summary>
	private string[] MenuTexts = {"システム", "ゲーム", "カード", "キャラクター", "データ削除"};

	// ページ
	private int f_pageNo = 0;
	/// <summary>
	/// The number of rows on the current page, at most PAGE_PARAM_MAX. It limits the button scan in
	/// _ParamSet.
	/// </summary>
	private int f_numPageParams = 0;

	// システムパラメータ
	private ParamInfo[] SystemParamInfos = new ParamInfo[]
	{
		// パラメータ名,		最小,										最大,											初期値,		増減値
		new ParamInfo("所持にゃんこいん",	0,							ConstParams.MAXIMUM_NUM_COINS,				Work.systemData.numCoins,			1			, null), 
		new ParamInfo("所持小判",			0,							ConstParams.MAXIMUM_NUM_MONEY,				Work.systemData.numMoney,			1			, null), 
		new ParamInfo("フィーバー回数",		0,							9999,										Work.achievementData.totalFever,	1			, null), 
		new ParamInfo("魚屋襲撃回数",		0,							9999,										Work.achievementData.totalFishmongerAttack,	1			, null), 
		new ParamInfo("累計コイン枚数",		0,							99999999,									Work.achievementData.totalCoin,		1			, null), 
		new ParamInfo("走行距離(m)",		0,							99999999,									Work.achievementData.totalRunningDistance,	1			, null), 
	};

	// ゲームパラメータ
	private ParamInfo[] GameParamInfos = new ParamInfo[]
	{
		// パラメータ名,		最小,										最大,											初期値,		増減値
		new ParamInfo("ゲームレベル",		1,							7,											Work.level,			1			, null),
		new ParamInfo("スコア",				0,							9999999999,									Work.score,			1			, null),
		new ParamInfo("にゃんこいん",		0,							99999,										Work.numCoins,		1			, null), 
		new ParamInfo("はこねこ数",			0,							9999,										Work.numCatBoxes,	1			, null), 
		new ParamInfo("にゃんコレカード",	0,							999,										Work.numCards,		1			, null), 
		new ParamInfo("小判",				0,							999,										Work.money,			1			, null), 
		new ParamInfo("走行距離(m)",		0,							999999,										Work.runningDistance,1			, null), 
		new ParamInfo("フィーバーゲージ",	0,							100,										Work.feverGauge,	1			, null), 
		new ParamInfo("スクロール速度",		0,							100,										(int)Work.forceMapScrollSpeed, 1, null), 
		new ParamInfo("スーパーまたたび",	0,							1,											0,					1			, null), 
		new ParamInfo("マグロ缶",			0,							1,											0,					1			, null), 
		new ParamInfo("迷探偵キット",		0,							1,											0,					1			, null), 
	};

	// データリセットパラメータ
	private ParamInfo[] DataDeleteParamInfos = new ParamInfo[]
	{
		// パラメータ名,		最小,										最大,											初期値,		増減値
		new ParamInfo("セーブデータ削除",	0,							1,											0,					1			, null), 
	};

	/// <summary>
	/// Filled in OnAwake, because its size depends on the loaded collection list.
	/// </summary>
	private ParamInfo[] CardParamInfos = null;
	
	/// <summary>
	/// Level rows for each character type come first, then one acquisition row for each character.
	/// UpdateCharacter depends on this order.
	/// </summary>
	private ParamInfo[] CharacterParamInfos = null;

	// その他
	private int f_paramScale = 1;
	/// <summary>
	/// -1 means no button repeated on the previous frame; it is compared against the current
	/// frame's button to scale the step.
	/// </summary>
	private int f_lastButtonNo = -1;
	/// <summary>
	/// This field and the two below keep the state from before opening, so OnDestroy can restore it
	/// exactly.
	/// </summary>
	private bool f_defaultPaused = false;
	private bool f_systemPaused = false;
	private float   f_timeScaleTemp  = 1.0f;

	// 初期化
	public override void OnAwake()
	{
		// The task joins the debug pause group, separate from the default and system groups it
		// pauses later.
		base.OnAwake();

		// ポーズグループ設定
		this.SetPauseGroup(ConstParams.PAUSE_GROUP_DEBUG);

		// スプライト
		for(int spriteNo = 0; spriteNo < SPRITE_MAX; spriteNo++)
		{
			this.f_sprites[spriteNo] = this.AddSprite("Sprite", "sprite", true);
			// Uses the same value, 10, as the debug camera's culling mask set below.
			this.f_sprites[spriteNo].SetRenderTarget(10);
			this.f_sprites[spriteNo].SetPauseGroup(ConstParams.PAUSE_GROUP_DEBUG);
		}

		// ボタン
		for(int buttonNo = 0; buttonNo < BUTTON_MAX; buttonNo++)
		{
			this.f_buttons[buttonNo] = this.AddSprite("Button", "button", true) as Button;
			// Normal state is light gray. Touched state is darker and shifted down 5 units, so a
			// press is visible.
			this.f_buttons[buttonNo].SetStatusImage(Button.ButtonStatus.Normal,
													"plane_sprite",
													(string)null,
													Sprite.CenterPoint.Center,
													new Vector3(0.0f, 00.0f, 0.0f),
													new Color(0.7f, 0.7f, 0.7f));
			this.f_buttons[buttonNo].SetStatusImage(Button.ButtonStatus.Touched,
													"plane_sprite",
													(string)null,
													Sprite.CenterPoint.Center,
													new Vector3(0.0f, -5.0f, 0.0f),
													new Color(0.5f, 0.5f, 0.5f));
			this.f_buttons[buttonNo].SetRenderTarget(10);
			this.f_buttons[buttonNo].SetPauseGroup(ConstParams.PAUSE_GROUP_DEBUG);
		}

		// テキスト
		for(int textNo = 0; textNo < TEXT_MAX; textNo++)
		{
			this.f_texts[textNo] = this.AddText("Text", "text", true);
			this.f_texts[textNo].SetFontSize(24.0f);
			this.f_texts[textNo].SetColor(Utility.ToColor(TEXT_DOWN_START, TEXT_DOWN_START, TEXT_DOWN_START, 255));
			this.f_texts[textNo].SetFontStyle(Text.FontStyle.Bold);
			this.f_texts[textNo].SetRenderTarget(10);
			this.f_texts[textNo].SetPauseGroup(ConstParams.PAUSE_GROUP_DEBUG);
		}

		// カメラ作成
		this.f_camera = Utility.AddCamera("DebugCamera");
		// カメラ設定
		this.f_camera.SetDefaultSetting(GameCamera.TargetMode.Target2D, false, false);
		// Matches the render target 10 given to every sprite, button and text above.
		this.f_camera.SetCullingMask(10);
		// At z -1000, with near 0 and far 1000, the camera sees z from -1000 to 0, which includes
		// LAYER_DEBUG (-500) and the -1 and -2 offsets above it.
		this.f_camera.SetPosition(0.0f, 0.0f, -1000.0f);
		this.f_camera.SetNearClipPlane(0.0f);
		this.f_camera.SetFarClipPlane(1000.0f);
		this.f_camera.SetDepth(10.0f);		// デバッグ時は最前面に表示

		// カードパラメータ
		int cardParamNum = 0;
		// One card row per collection entry, ranging from 0 to 99 and starting at the current
		// Work.GetCardMax value.
		this.CardParamInfos = new ParamInfo[Work.collectionParamList.Count];
		foreach(CollectionParams collectionParams in Work.collectionParamList)
		{
			this.CardParamInfos[cardParamNum] = new ParamInfo(	collectionParams.name,	0,					99,	Work.GetCardMax(collectionParams.id),	1,		collectionParams.id);
			cardParamNum++;
		}

		// キャラコレパラメータ
		int characterParamNum = 0;
		// The array is sized for the type rows plus the character rows. The first loop adds a row
		// only when the type differs from the one before and is not 999. For example, types
		// 0,0,1,1,999 give rows "0" and "1".
		this.CharacterParamInfos = new ParamInfo[Work.GetCharacterTypeMax() + Work.characterParamList.Count];
		int lastCharacterType = -1;
		foreach(CharacterTypeParams characterTypeParams in Work.characterTypeParamList)
		{
			if(characterTypeParams.type != lastCharacterType && characterTypeParams.type != 999)
			{
				// The row name and option are both the type number as text; UpdateCharacter parses
				// option back into an int.
				this.CharacterParamInfos[characterParamNum] = new ParamInfo(characterTypeParams.type.ToString(),	0,	10,	Work.GetCharacterLevel(characterTypeParams.type),	1,		characterTypeParams.type.ToString());
				characterParamNum++;
				lastCharacterType = characterTypeParams.type;
			}
		}
		foreach(CharacterParams characterParams in Work.characterParamList)
		{
			// An acquisition row is 1 if the character is acquired and 0 if not, keyed by
			// character id in option.
			this.CharacterParamInfos[characterParamNum] = new ParamInfo(characterParams.name,	0,	1,	Work.IsAcquisitionCharacter(characterParams.id) ? 1 : 0,	1,		characterParams.id);
			characterParamNum++;
		}

		// 現在のポーズ状態を覚えて一時停止
		this.f_defaultPaused = Base.CheckPause(ConstParams.PAUSE_GROUP_DEFAULT);
		this.f_systemPaused = Base.CheckPause(ConstParams.PAUSE_GROUP_SYSTEM);
		this.f_timeScaleTemp = Utility.GetTimeScale();
		// Pauses the default and system groups and sets time scale to 0. This task stays in the
		// debug group, which is not paused here.
		Base.Pause(ConstParams.PAUSE_GROUP_DEFAULT, true);
		Base.Pause(ConstParams.PAUSE_GROUP_SYSTEM, true);
		Utility.SetTimeScale(0.0f);
	}

	// 更新
	public override void OnUpdate()
	{
		base.OnUpdate();

		// フェーズ別処理
		switch(this.GetPhase())
		{
			// phaseTime is compared with 0 in each handler, so each phase's setup runs on its
			// first frame.
			case PHASE_OPEN:			this._Open();		break;
			case PHASE_MENU_SELECT:		this._MenuSelect();	break;
			case PHASE_PARAM_SET:		this._ParamSet();	break;
			case PHASE_CLOSE:			this._Close();		break;
		}
	}
	
	// 破棄
	public override void OnDestroy()
	{
		// カメラ破棄
		if(this.f_camera != null)
		{
			// The camera is not part of the sprite pools, so it is released here.
			this.f_camera.Exit();
		}

		// ポーズ状態を解除
		Base.Pause(ConstParams.PAUSE_GROUP_DEFAULT, f_defaultPaused);
		Base.Pause(ConstParams.PAUSE_GROUP_SYSTEM, f_systemPaused);
		Utility.SetTimeScale(f_timeScaleTemp);
	}

	//--------------------------------------------------
	// PRIVATE:フェーズ処理
	//--------------------------------------------------

	// オープン
	private void _Open()
	{
		// 開始時の処理
		if(this.phaseTime == 0)
		{
			// スプライト作成
			this.f_sprites[SPRITE_BG].SetImage("plane_sprite", Sprite.CenterPoint.Center);
			// A black plane the size of the game screen behind all debug controls.
			this.f_sprites[SPRITE_BG].SetPosition(0.0f, 0.0f, LAYER_DEBUG);
			this.f_sprites[SPRITE_BG].SetScale(this.gameScreen.GetWidth(), this.gameScreen.GetHeight(), 1.0f);
			this.f_sprites[SPRITE_BG].SetColor(Utility.ToColor(0,0,0,255));
		}
		if (this.phaseTime <= 7)
		{
			// Alpha rises by 255/8 per frame: 0 at phaseTime 0, 31.875 at 1, up to 223.125 at 7.
			// At that point the phase switches, so the backdrop never becomes fully opaque.
			this.f_sprites[SPRITE_BG].SetAlpha(255.0f / 8 * this.phaseTime);
		}

		if(this.phaseTime == 7)
		{
			this.SetPhase(PHASE_MENU_SELECT);
		}
	}

	// メニュー選択
	private void _MenuSelect()
	{
		// 開始時の処理
		if(this.phaseTime == 0)
		{
			// ボタン解除
			this.f_menuType = MenuType.None;
			// Clears any rows, labels or page buttons left over from a parameter page before
			// building the menu.
			this.HideObject();

			// メニュー作成
			MakeMenu();
		}

		// 各ページへ
		for(int menuNo = 0; menuNo < this.MenuTexts.Length; menuNo++)
		{
			// Menu entries reuse up-button slots 0 to 4, so only a Decided status on one of those
			// opens a page.
			if(this.f_buttons[BUTTON_UP_START + menuNo].GetButtonStatus() == Button.ButtonStatus.Decided)
			{
				// Adding 1 skips None. The page resets to 0 so every menu opens on its first page.
				this.f_menuType = (MenuType)(menuNo + 1);
				this.f_pageNo = 0;
				this.SetPhase(PHASE_PARAM_SET);
				break;
			}
		}
		// 戻る
		if(this.f_buttons[BUTTON_BACK].GetButtonStatus() == Button.ButtonStatus.Decided)
		{
			// Leaving the main menu goes through _Close, which saves the data.
			this.SetPhase(PHASE_CLOSE);
		}
	}
	
	// パラメータ設定
	private void _ParamSet()
	{
		// 開始時の処理
		if(this.phaseTime == 0)
		{
			// 倍率初期化
			this.f_paramScale = 1;
			// Resets the step scale and the last button whenever a page is built, including after
			// Prev or Next.
			this.f_lastButtonNo = -1;

			// ボタン・テキスト解除
			this.HideObject();

			// 各ページの準備
			switch(this.f_menuType)
			{
				case MenuType.System:			this.MakePage(this.SystemParamInfos);			break;
				case MenuType.Game:				this.MakePage(this.GameParamInfos);				break;
				case MenuType.Card:				this.MakePage(this.CardParamInfos);				break;
				case MenuType.Character:		this.MakePage(this.CharacterParamInfos);		break;
				case MenuType.DataDelete:		this.MakePage(this.DataDeleteParamInfos);		break;
			}
		}

		// ボタン
		int touchBuuttonNo = -1;
		int paramNo = -1;
		AddType addType = AddType.Up;
		for(int buttonNo = 0; buttonNo < this.f_numPageParams; buttonNo++)
		{
			if(this.f_buttons[BUTTON_UP_START + buttonNo].IsRepeated())
			{
				touchBuuttonNo = BUTTON_UP_START + buttonNo;
				paramNo = buttonNo;
				addType = AddType.Up;
				break;
			}
			else if(this.f_buttons[BUTTON_DOWN_START + buttonNo].IsRepeated())
			{
				touchBuuttonNo = BUTTON_DOWN_START + buttonNo;
				paramNo = buttonNo;
				addType = AddType.Down;
				break;
			}
		}
		// 倍率設定
		if(this.f_lastButtonNo == touchBuuttonNo)
		{
			// The scale grows by one on each consecutive frame the same button repeats. Any
			// different result, including none, resets it to 1. For example, holding row 0's up
			// button for three repeating frames gives scales 1, 2 and 3.
			this.f_paramScale++;
		}
		else
		{
			this.f_paramScale = 1;
			this.f_lastButtonNo = touchBuuttonNo;
		}

		// 増減処理
		if(paramNo != -1)
		{
			// Passes the row number within the page; each Update method adds the page offset
			// itself.
			switch(this.f_menuType)
			{
				case MenuType.System:			this.UpdateSystem(paramNo, addType);		break;
				case MenuType.Game:				this.UpdateGame(paramNo, addType);			break;
				case MenuType.Card:				this.UpdateCard(paramNo, addType);			break;
				case MenuType.Character:		this.UpdateCharacter(paramNo, addType);		break;
				case MenuType.DataDelete:		this.UpdateDataDelete(paramNo, addType);	break;
			}
		}

		// 戻る
		if(this.f_buttons[BUTTON_BACK].GetButtonStatus() == Button.ButtonStatus.Decided)
		{
			// Back takes priority over Prev and Next when several report Decided in the same
			// frame.
			this.SetPhase(PHASE_MENU_SELECT);
		}
		// 前へ
		else if(this.f_buttons[BUTTON_PREV].GetButtonStatus() == Button.ButtonStatus.Decided)
		{
			// Resetting phaseTime to 0 runs the start branch again, which rebuilds the page with
			// the new f_pageNo.
			this.f_pageNo--;
			this.SetPhaseTime(0);
		}
		// 次へ
		else if(this.f_buttons[BUTTON_NEXT].GetButtonStatus() == Button.ButtonStatus.Decided)
		{
			this.f_pageNo++;
			this.SetPhaseTime(0);
		}
	}

	// クローズ
	private void _Close()
	{
		// 開始時の処理
		if(this.phaseTime == 0)
		{
			// The updated flag is set on system and character data before saving; achievement data
			// is saved without one.
			Work.systemData.updated = true;
			FileManager.SaveSystemData(Work.systemData);
			
			Work.characterData.updated = true;
			FileManager.SaveCharacterData(Work.characterData);
			
			FileManager.SaveAchievementData(Work.achievementData);
			
			this.Exit(-1);
		}
	}
	
	//--------------------------------------------------
	// PRIVATE:表示処理
	//--------------------------------------------------

	// メニュー作成
	private void MakeMenu()
	{
		MakeTitle("デバッグメニュー");
		MakeBackButton();

		// バージョン表示
		this.f_texts[TEXT_BUILD_VERSION].SetText("ver: " + BUILD_VERSION, Sprite.CenterPoint.Center, "main_font");
		// The version line sits at y 356, just under the title at y 400.
		this.f_texts[TEXT_BUILD_VERSION].SetPosition(0, 356.0f, LAYER_DEBUG - 2);
		this.f_texts[TEXT_BUILD_VERSION].SetAlignment(Text.AlignmentType.Center);
		this.f_texts[TEXT_BUILD_VERSION].SetColor(Utility.ToColor(240, 240, 240, 255));
		this.f_texts[TEXT_BUILD_VERSION].SetFontSize(24.0f);
		this.f_texts[TEXT_BUILD_VERSION].SetVisible(true);

		// メニューボタンとテキスト
		for(int menuNo = 0; menuNo < this.MenuTexts.Length; menuNo++)
		{
			// ボタン
			this.f_buttons[BUTTON_UP_START + menuNo].SetPosition(0, 280 - menuNo * 90, LAYER_DEBUG - 1);
			// Menu buttons step down 90 units from y 280, so the five entries sit at 280, 190,
			// 100, 10 and -80.
			this.f_buttons[BUTTON_UP_START + menuNo].SetScale(160, 30, 1);
			this.f_buttons[BUTTON_UP_START + menuNo].EnableTouch();
			this.f_buttons[BUTTON_UP_START + menuNo].SetVisible(true);

			// テキスト
			this.f_texts[TEXT_PARAM_NAME_START + menuNo].SetText(this.MenuTexts[menuNo], Sprite.CenterPoint.Center, "main_font");
			this.f_texts[TEXT_PARAM_NAME_START + menuNo].SetPosition(0, 280 - menuNo * 90, LAYER_DEBUG - 2);
			this.f_texts[TEXT_PARAM_NAME_START + menuNo].SetAlignment(Text.AlignmentType.Center);
			this.f_texts[TEXT_PARAM_NAME_START + menuNo].SetColor(Utility.ToColor(TEXT_DOWN_START, TEXT_DOWN_START, TEXT_DOWN_START, 255));
			// The label is parented to its button so the two move together. HideObject later moves
			// the label back under this task.
			this.f_texts[TEXT_PARAM_NAME_START + menuNo].SetParent(this.f_buttons[BUTTON_UP_START + menuNo].GetGameObject());
			this.f_texts[TEXT_PARAM_NAME_START + menuNo].SetVisible(true);
		}
	}

	// ページ作成
	private void MakePage(ParamInfo[] paramInfos)
	{
		// Turns the menu type back into its MenuTexts index by subtracting the 1 that _MenuSelect
		// added.
		MakeTitle(this.MenuTexts[(int)this.f_menuType - 1]);
		MakeBackButton();
		// Prev and Next appear only as the page number and the total row count allow.
		MakePageButton(paramInfos.Length);

		// パラメータ作成
		int startNo =  this.f_pageNo * PAGE_PARAM_MAX;
		// For example, the 12 game rows give 12 on page 0 (capped to 8) and 12 - 8 = 4 rows on
		// page 1.
		this.f_numPageParams = paramInfos.Length-startNo;
		if(f_numPageParams > PAGE_PARAM_MAX)
			f_numPageParams = PAGE_PARAM_MAX;
		// 項目
		for(int no = 0; no < this.f_numPageParams; no++)
		{
			ParamInfo paramInfo = paramInfos[startNo + no];
			MakeParamInfo(no, paramInfo);
		}
	}

	// システム
	private void UpdateSystem(int no, AddType addType)
	{
		// パラメータ
		int paramNo = this.f_pageNo * PAGE_PARAM_MAX + no;
		// paramNo indexes the whole array. The case numbers below follow the order of
		// SystemParamInfos.
		ParamInfo paramInfo = this.SystemParamInfos[paramNo];
	
		switch(paramNo)
		{
			case 0:
			{
				// The step is addIntParam times the hold scale times the sign, so holding a button
				// speeds the change up.
				int add = paramInfo.addIntParam * this.f_paramScale * ((addType == AddType.Up) ? 1 : -1);
				// The sum goes through Utility.ClampAndLoop with the row's min and max. The stored
				// result is then copied into nowIntParam for display.
				Work.systemData.numCoins = Utility.ClampAndLoop(Work.systemData.numCoins + add, paramInfo.minIntParam, paramInfo.maxIntParam);
				paramInfo.nowIntParam = Work.systemData.numCoins;
				break;
			}
			case 1:
			{
				int add = paramInfo.addIntParam * this.f_paramScale * ((addType == AddType.Up) ? 1 : -1);
				Work.systemData.numMoney = Utility.ClampAndLoop(Work.systemData.numMoney + add, paramInfo.minIntParam, paramInfo.maxIntParam);
				paramInfo.nowIntParam = Work.systemData.numMoney;
				break;
			}
			case 2:
			{
				int add = paramInfo.addIntParam * this.f_paramScale * ((addType == AddType.Up) ? 1 : -1);
				Work.achievementData.totalFever = Utility.ClampAndLoop(Work.achievementData.totalFever + add, paramInfo.minIntParam, paramInfo.maxIntParam);
				paramInfo.nowIntParam = Work.achievementData.totalFever;
				break;
			}
			case 3:
			{
				int add = paramInfo.addIntParam * this.f_paramScale * ((addType == AddType.Up) ? 1 : -1);
				Work.achievementData.totalFishmongerAttack = Utility.ClampAndLoop(Work.achievementData.totalFishmongerAttack + add, paramInfo.minIntParam, paramInfo.maxIntParam);
				paramInfo.nowIntParam = Work.achievementData.totalFishmongerAttack;
				break;
			}
			case 4:
			{
				int add = paramInfo.addIntParam * this.f_paramScale * ((addType == AddType.Up) ? 1 : -1);
				Work.achievementData.totalCoin = Utility.ClampAndLoop(Work.achievementData.totalCoin + add, paramInfo.minIntParam, paramInfo.maxIntParam);
				paramInfo.nowIntParam = Work.achievementData.totalCoin;
				break;
			}
			case 5:
			{
				int add = paramInfo.addIntParam * this.f_paramScale * ((addType == AddType.Up) ? 1 : -1);
				Work.achievementData.totalRunningDistance = Utility.ClampAndLoop(Work.achievementData.totalRunningDistance + add, paramInfo.minIntParam, paramInfo.maxIntParam);
				paramInfo.nowIntParam = Work.achievementData.totalRunningDistance;
				break;
			}
		}

		// テキスト更新
		UpdateParamInfoText(no, paramInfo);
	}
	
	// ゲーム
	private void UpdateGame(int no, AddType addType)
	{
		// パラメータ
		int paramNo = this.f_pageNo * PAGE_PARAM_MAX + no;
		// Page offset plus row gives the index into GameParamInfos; the cases follow its order.
		ParamInfo paramInfo = this.GameParamInfos[paramNo];

		switch(paramNo)
		{
			// ゲームレベル
			case 0:
			{
				// The level, distance, fever, scroll speed and item rows take effect only while a
				// map exists. Otherwise nothing changes, but the text is still refreshed.
				if(Work.map != null)
				{
					// The level step ignores the hold scale, so it moves one level per repeat.
					int add = paramInfo.addIntParam * ((addType == AddType.Up) ? 1 : -1);
					Work.level	= Utility.ClampAndLoop(Work.level + add, paramInfo.minIntParam, paramInfo.maxIntParam);
					Work.bonusLevel = Work.level;
					// Levels run from 1 to 7, so level - 1 indexes gameLevelInfoList. The map's
					// total distance and loop speed are taken from that entry.
					GameLevelInfo gameLevelInfo = Work.gameLevelInfoList[Work.level - 1];
					Work.map.SetTotalDistance(gameLevelInfo.distance);
					// runningDistance is read back from the map after the new total distance is
					// set, so the two stay equal.
					Work.runningDistance = (int)Work.map.GetTotalDistance();
					Work.map.SetLoopSpeed(gameLevelInfo.speed);
					paramInfo.nowIntParam = Work.level;
				}
				break;
			}
			
			// スコア
			case 1:
			{
				// Score scales with the square of the hold scale: the third consecutive repeat
				// adds 9 and the tenth adds 100.
				long add = paramInfo.addLongParam * this.f_paramScale * this.f_paramScale * ((addType == AddType.Up) ? 1 : -1);
				Work.score	= Utility.ClampAndLoop(Work.score + add, paramInfo.minLongParam, paramInfo.maxLongParam);
				paramInfo.nowLongParam = Work.score;
				break;
			}

			// にゃんこいん
			case 2:
			{
				int add = paramInfo.addIntParam * this.f_paramScale * ((addType == AddType.Up) ? 1 : -1);
				Work.numCoins = Utility.ClampAndLoop(Work.numCoins + add, paramInfo.minIntParam, paramInfo.maxIntParam);
				paramInfo.nowIntParam = Work.numCoins;
				break;
			}
			
			// はこねこ数
			case 3:
			{
				int add = paramInfo.addIntParam * this.f_paramScale * ((addType == AddType.Up) ? 1 : -1);
				Work.numCatBoxes = Utility.ClampAndLoop(Work.numCatBoxes + add, paramInfo.minIntParam, paramInfo.maxIntParam);
				paramInfo.nowIntParam = Work.numCatBoxes;
				break;
			}
				
			// にゃんこカード
			case 4:
			{
				int add = paramInfo.addIntParam * this.f_paramScale * ((addType == AddType.Up) ? 1 : -1);
				Work.numCards = Utility.ClampAndLoop(Work.numCards + add, paramInfo.minIntParam, paramInfo.maxIntParam);
				paramInfo.nowIntParam = Work.numCards;
				break;
			}

			// 小判
			case 5:
			{
				int add = paramInfo.addIntParam * this.f_paramScale * ((addType == AddType.Up) ? 1 : -1);
				Work.money = Utility.ClampAndLoop(Work.money + add, paramInfo.minIntParam, paramInfo.maxIntParam);
				paramInfo.nowIntParam = Work.money;
				break;
			}

			// 走行距離
			case 6:
			{
				if(Work.map != null)
				{
					int add = paramInfo.addIntParam * this.f_paramScale * ((addType == AddType.Up) ? 1 : -1);
					// The new distance is based on Work.runningDistance and set on the map. The
					// map's value is then copied into both the display and Work.
					Work.map.SetTotalDistance(Utility.ClampAndLoop(Work.runningDistance + add, paramInfo.minIntParam, paramInfo.maxIntParam));
					paramInfo.nowIntParam = (int)Work.map.GetTotalDistance();
					Work.runningDistance = (int)Work.map.GetTotalDistance();
				}
				break;
			}

			// フィーバーゲージPT
			case 7:
			{
				if(Work.map != null)
				{
					// The fever gauge step ignores the hold scale.
					int add = paramInfo.addIntParam * ((addType == AddType.Up) ? 1 : -1);
					Work.feverGauge = Utility.ClampAndLoop(Work.feverGauge + add, paramInfo.minIntParam, paramInfo.maxIntParam);
					paramInfo.nowIntParam = Work.feverGauge;
				}
				break;
			}

			// マップスクロール速度
			case 8:
			{
				if(Work.map != null)
				{
					int add = paramInfo.addIntParam * ((addType == AddType.Up) ? 1 : -1);
					// The step ignores the hold scale. The value is read back as an int for
					// display.
					Work.forceMapScrollSpeed = Utility.ClampAndLoop(Work.forceMapScrollSpeed + add, paramInfo.minIntParam, paramInfo.maxIntParam);
					paramInfo.nowIntParam = (int)Work.forceMapScrollSpeed;
				}
				break;
			}

			// スーパーまたたび
			case 9:
			{
				if(Work.map != null)
				{
					int add = paramInfo.addIntParam * this.f_paramScale * ((addType == AddType.Up) ? 1 : -1);
					paramInfo.nowIntParam = Utility.ClampAndLoop(paramInfo.nowIntParam + add, paramInfo.minIntParam, paramInfo.maxIntParam);
					// An item is granted only when add is exactly 1, that is Up at hold scale 1. A
					// held Up at scale 2 gives 2 and grants nothing, and Down gives a negative
					// value.
					if(add == 1)
					{
						// Seconds from a Work.gameSettingParamList entry plus the first
						// character's bonus are turned into frames with SystemWork.FPS and added
						// to the timer, so repeated grants stack.
						float invincibleTime = Work.gameSettingParamList[11] + Work.characterGroup.GetCharacter(0).GetCharacterTypeParams().lostArticleTime;
						Work.superSilvervineTime += (int)((float)invincibleTime * SystemWork.FPS);
					}
				}
				break;
			}

			// マグロ缶
			case 10:
			{
				if(Work.map != null)
				{
					int add = paramInfo.addIntParam * this.f_paramScale * ((addType == AddType.Up) ? 1 : -1);
					paramInfo.nowIntParam = Utility.ClampAndLoop(paramInfo.nowIntParam + add, paramInfo.minIntParam, paramInfo.maxIntParam);
					if(add == 1)
					{
						// Same grant rule as above, with the character's canned-tuna bonus added
						// to the duration.
						float invincibleTime = Work.gameSettingParamList[14] + Work.characterGroup.GetCharacter(0).GetCharacterTypeParams().lostArticleTime + Work.characterGroup.GetCharacter(0).GetCharacterTypeParams().cannedTunaTime;
						Work.cannedTunaTime += (int)((float)invincibleTime * SystemWork.FPS);
					}
				}
				break;
			}

			// 迷探偵キット
			case 11:
			{
				if(Work.map != null)
				{
					int add = paramInfo.addIntParam * this.f_paramScale * ((addType == AddType.Up) ? 1 : -1);
					paramInfo.nowIntParam = Utility.ClampAndLoop(paramInfo.nowIntParam + add, paramInfo.minIntParam, paramInfo.maxIntParam);
					if(add == 1)
					{
						// Same grant rule as above, with the character's spykit bonus added to the
						// duration.
						float invincibleTime = Work.gameSettingParamList[16] + Work.characterGroup.GetCharacter(0).GetCharacterTypeParams().lostArticleTime + Work.characterGroup.GetCharacter(0).GetCharacterTypeParams().spykitBonusTime;
						Work.spykitTime += (int)((float)invincibleTime * SystemWork.FPS);
					}
				}
				break;
			}
		}

		// テキスト更新
		UpdateParamInfoText(no, paramInfo);
	}

	// カード
	private void UpdateCard(int no, AddType addType)
	{
		// パラメータ
		int paramNo = this.f_pageNo * PAGE_PARAM_MAX + no;
		ParamInfo paramInfo = this.CardParamInfos[paramNo];
		// The card step ignores the hold scale. The result is written through SetCardMax, keyed by
		// the collection id in option.
		int add = paramInfo.addIntParam * ((addType == AddType.Up) ? 1 : -1);
		paramInfo.nowIntParam = Utility.ClampAndLoop(paramInfo.nowIntParam + add, paramInfo.minIntParam, paramInfo.maxIntParam);
		Work.SetCardMax(paramInfo.option, paramInfo.nowIntParam);

		// テキスト更新
		UpdateParamInfoText(no, paramInfo);
	}

	private void UpdateCharacter(int no, AddType addType)
	{
		// パラメータ
		int paramNo = this.f_pageNo * PAGE_PARAM_MAX + no;
		ParamInfo paramInfo = this.CharacterParamInfos[paramNo];

		// キャラクター進化レベル
		if(paramNo < Work.GetCharacterTypeMax())
		{
			// The first GetCharacterTypeMax rows are the type-level rows built first in OnAwake.
			// Their option text is parsed back into the type number.
			int add = paramInfo.addIntParam * ((addType == AddType.Up) ? 1 : -1);
			paramInfo.nowIntParam = Utility.ClampAndLoop(paramInfo.nowIntParam + add, paramInfo.minIntParam, paramInfo.maxIntParam);
			Work.SetCharacterLevel(System.Int32.Parse(paramInfo.option), paramInfo.nowIntParam);
		}
		// キャラクター解放
		else
		{
			// The remaining rows toggle acquisition: 1 sets it to true and 0 to false, for the
			// character id in option.
			int add = paramInfo.addIntParam * ((addType == AddType.Up) ? 1 : -1);
			paramInfo.nowIntParam = Utility.ClampAndLoop(paramInfo.nowIntParam + add, paramInfo.minIntParam, paramInfo.maxIntParam);
			Work.SetAcquisitionCharacter(paramInfo.option, (paramInfo.nowIntParam == 1) ? true : false);
		}

		// テキスト更新
		UpdateParamInfoText(no, paramInfo);
	}

	private void UpdateDataDelete(int no, AddType addType)
	{
		// パラメータ
		int paramNo = this.f_pageNo * PAGE_PARAM_MAX + no;
		ParamInfo paramInfo = this.DataDeleteParamInfos[paramNo];

		switch(paramNo)
		{
			// セーブデータ削除
			case 0:
			{
				// This row changes data only when add equals 1: an Up at hold scale 1. Holding Up
				// or pressing Down deletes nothing.
				int add = paramInfo.addIntParam * this.f_paramScale * ((addType == AddType.Up) ? 1 : -1);
				paramInfo.nowIntParam = Utility.ClampAndLoop(paramInfo.nowIntParam + add, paramInfo.minIntParam, paramInfo.maxIntParam);

				if(add == 1)
				{
					// Deletes three user files and three cache files, then rebuilds fresh data and
					// saves it, so the game keeps valid data to load.
					FileManager.DeleteUserFile("SystemData.bin");
					FileManager.DeleteUserFile("CharaData.bin");
					FileManager.DeleteUserFile("AchievementData.bin");
					FileManager.DeleteCacheFile("mvSGSMDvSnLrZmBn");
					FileManager.DeleteCacheFile("spGLpCYTqLHieRVE");
					FileManager.DeleteCacheFile("yUWvbtdYvCCjWfrQ");

					// New system data starts with the initial money and coin amounts and one card
					// for collection id "000".
					Work.systemData = new SaveSystemDataEntity();
					Work.systemData.updated = true;
					Work.systemData.numMoney = ConstParams.INITIAL_NUM_MONEY;
					Work.systemData.numCoins = ConstParams.INITIAL_NUM_COINS;
					Work.AddCardMax("000", 1);
					FileManager.SaveSystemData(Work.systemData);

					Work.achievementData = new SaveAchievementDataEntity();
					FileManager.SaveAchievementData(Work.achievementData);
	
					// キャラクター
					int characterTypeMax = 0;
					// New character data selects character "000".
					Work.characterData = new SaveCharacterDataEntity();
					Work.characterData.updated = true;
					Work.characterData.useChatacterId = "000";
					int lastCharacterType = -1;
					// Counts the types below 999 by watching for a change from the previous entry.
					// For example, types 0,0,1,2,999 give 3.
					foreach(CharacterParams characterParams in Work.characterParamList)
					{
						if(characterParams.type < 999 && lastCharacterType != characterParams.type)
						{
							lastCharacterType = characterParams.type;
							characterTypeMax++;
						}
					}
					
					// Adds one entry per character; only "000" starts acquired.
					foreach(CharacterParams characterParams in Work.characterParamList)
					{
						CharacterDataEntity characterDataEntity = new CharacterDataEntity();
						characterDataEntity.id            = characterParams.id;
						if(characterDataEntity.id == "000")
						{
							characterDataEntity.acquisition = true;
						}
						else
						{
							characterDataEntity.acquisition = false;
						}
						Work.characterData.characterDataList.Add(characterDataEntity);
					}
					// One level entry per counted type: type 0 starts at level 1 and the others at
					// 0.
					for(int type = 0; type < characterTypeMax; type++)
					{
						CharacterLevelEntity characterLevelEntity = new CharacterLevelEntity();
						characterLevelEntity.type = type;
						if(type == 0)
						{
							characterLevelEntity.level = 1;
						}
						else
						{
							characterLevelEntity.level = 0;
						}
						Work.characterData.characterLevelList.Add(characterLevelEntity);
					}
					FileManager.SaveCharacterData(Work.characterData);
	
					// Leaves the switch after the reset. nowIntParam keeps the value just stored,
					// and the text is refreshed below.
					break;
				}
				
				break;
			}
		}
		
		// テキスト更新
		UpdateParamInfoText(no, paramInfo);
	}

	// タイトル作成
	private void MakeTitle(string title)
	{
		// Title at y 400 in 36-point type, above every other element.
		this.f_texts[TEXT_TITLE].SetText(title, Sprite.CenterPoint.Center, "main_font");
		this.f_texts[TEXT_TITLE].SetPosition(0, 400, LAYER_DEBUG - 2);
		this.f_texts[TEXT_TITLE].SetAlignment(Text.AlignmentType.Center);
		this.f_texts[TEXT_TITLE].SetColor(Utility.ToColor(240, 240, 240, 255));
		this.f_texts[TEXT_TITLE].SetFontSize(36.0f);
		this.f_texts[TEXT_TITLE].SetVisible(true);
	}

	// 戻るボタン作成
	private void MakeBackButton()
	{
		// ボタン
		this.f_buttons[BUTTON_BACK].SetPosition(0, -400, LAYER_DEBUG - 1);
		// Back is centered at y -400; Prev and Next share that row at x -200 and 200.
		this.f_buttons[BUTTON_BACK].SetScale(80, 30, 1);
		this.f_buttons[BUTTON_BACK].EnableTouch();
		this.f_buttons[BUTTON_BACK].SetVisible(true);

		// テキスト
		this.f_texts[TEXT_BACK].SetText("戻る", Sprite.CenterPoint.Center, "main_font");
		this.f_texts[TEXT_BACK].SetPosition(0, -400, LAYER_DEBUG - 2);
		this.f_texts[TEXT_BACK].SetAlignment(Text.AlignmentType.Center);
		this.f_texts[TEXT_BACK].SetParent(this.f_buttons[BUTTON_BACK].GetGameObject());
		this.f_texts[TEXT_BACK].SetVisible(true);
	}
	
	// ページボタン作成
	private void MakePageButton(int paramMax)
	{
		// 前へ
		if(this.f_pageNo > 0)
		{
			// ボタン
			this.f_buttons[BUTTON_PREV].SetPosition(-200, -400, LAYER_DEBUG - 1);
			// Prev appears only after the first page, so f_pageNo cannot go below 0 through this
			// button.
			this.f_buttons[BUTTON_PREV].SetScale(80, 30, 1);
			this.f_buttons[BUTTON_PREV].EnableTouch();
			this.f_buttons[BUTTON_PREV].SetVisible(true);

			// テキスト
			this.f_texts[TEXT_PREV].SetText("前へ", Sprite.CenterPoint.Center, "main_font");
			this.f_texts[TEXT_PREV].SetPosition(-200, -400, LAYER_DEBUG - 2);
			this.f_texts[TEXT_PREV].SetAlignment(Text.AlignmentType.Center);
			this.f_texts[TEXT_PREV].SetParent(this.f_buttons[BUTTON_PREV].GetGameObject());
			this.f_texts[TEXT_PREV].SetVisible(true);
		}

		// 次へ
		if(paramMax > (this.f_pageNo + 1) * PAGE_PARAM_MAX)
		{
			// ボタン
			this.f_buttons[BUTTON_NEXT].SetPosition(200, -400, LAYER_DEBUG - 1);
			// Next appears only when rows remain past this page. With 12 rows, page 0 shows it (12
			// > 8) and page 1 does not (12 > 16 fails).
			this.f_buttons[BUTTON_NEXT].SetScale(80, 30, 1);
			this.f_buttons[BUTTON_NEXT].EnableTouch();
			this.f_buttons[BUTTON_NEXT].SetVisible(true);
			
			// テキスト
			this.f_texts[TEXT_NEXT].SetText("次へ", Sprite.CenterPoint.Center, "main_font");
			this.f_texts[TEXT_NEXT].SetPosition(200, -400, LAYER_DEBUG - 2);
			this.f_texts[TEXT_NEXT].SetAlignment(Text.AlignmentType.Center);
			this.f_texts[TEXT_NEXT].SetParent(this.f_buttons[BUTTON_NEXT].GetGameObject());
			this.f_texts[TEXT_NEXT].SetVisible(true);
		}
	}

	// パラメータ情報作成
	private void MakeParamInfo(int no, ParamInfo info)
	{
		// テキスト
		this.f_texts[TEXT_PARAM_NAME_START + no].SetText(info.name, Sprite.CenterPoint.Left, "main_font");
		// Rows step down 80 units from y 280, so row 7 sits at -280. Within a row, the name is
		// left-aligned at x -260, the value right-aligned at 50, up at 120 and down at 230.
		this.f_texts[TEXT_PARAM_NAME_START + no].SetPosition(-260, 280 - no * 80, LAYER_DEBUG - 2);
		this.f_texts[TEXT_PARAM_NAME_START + no].SetColor(Utility.ToColor(240, 240, 240, 255));
		this.f_texts[TEXT_PARAM_NAME_START + no].SetAlignment(Text.AlignmentType.Left);
		this.f_texts[TEXT_PARAM_NAME_START + no].SetVisible(true);

		// テキスト
		this.f_texts[TEXT_PARAM_START + no].SetText(info.GetNowParamText(), Sprite.CenterPoint.Right, "main_font");
		// The value keeps this slot, so UpdateParamInfoText only needs to replace the text.
		this.f_texts[TEXT_PARAM_START + no].SetPosition(50, 280 - no * 80, LAYER_DEBUG - 2);
		this.f_texts[TEXT_PARAM_START + no].SetColor(Utility.ToColor(240, 240, 240, 255));
		this.f_texts[TEXT_PARAM_START + no].SetAlignment(Text.AlignmentType.Right);
		this.f_texts[TEXT_PARAM_START + no].SetVisible(true);

		// ボタン
		this.f_buttons[BUTTON_UP_START + no].SetPosition(120, 280 - no * 80, LAYER_DEBUG - 1);
		// Up and down buttons are 46 by 28, smaller than the menu and Back buttons.
		this.f_buttons[BUTTON_UP_START + no].SetScale(46, 28, 1);
		this.f_buttons[BUTTON_UP_START + no].EnableTouch();
		this.f_buttons[BUTTON_UP_START + no].SetVisible(true);

		// テキスト
		this.f_texts[TEXT_UP_START + no].SetText("上げる", Sprite.CenterPoint.Center, "main_font");
		this.f_texts[TEXT_UP_START + no].SetPosition(120, 280 - no * 80, LAYER_DEBUG - 2);
		this.f_texts[TEXT_UP_START + no].SetAlignment(Text.AlignmentType.Center);
		this.f_texts[TEXT_UP_START + no].SetParent(this.f_buttons[BUTTON_UP_START + no].GetGameObject());
		this.f_texts[TEXT_UP_START + no].SetVisible(true);

		// ボタン
		this.f_buttons[BUTTON_DOWN_START + no].SetPosition(230, 280 - no * 80, LAYER_DEBUG - 1);
		this.f_buttons[BUTTON_DOWN_START + no].SetScale(46, 28, 1);
		this.f_buttons[BUTTON_DOWN_START + no].EnableTouch();
		this.f_buttons[BUTTON_DOWN_START + no].SetVisible(true);

		// テキスト
		this.f_texts[TEXT_DOWN_START + no].SetText("下げる", Sprite.CenterPoint.Center, "main_font");
		this.f_texts[TEXT_DOWN_START + no].SetPosition(230, 280 - no * 80, LAYER_DEBUG - 2);
		this.f_texts[TEXT_DOWN_START + no].SetAlignment(Text.AlignmentType.Center);
		this.f_texts[TEXT_DOWN_START + no].SetParent(this.f_buttons[BUTTON_DOWN_START + no].GetGameObject());
		this.f_texts[TEXT_DOWN_START + no].SetVisible(true);
	}

	// パラメータ情報更新
	private void UpdateParamInfoText(int no, ParamInfo info)
	{
		// テキスト
		this.f_texts[TEXT_PARAM_START + no].SetText(info.GetNowParamText(), Sprite.CenterPoint.Right, "main_font");
	}

	// オブジェクト非表示設定
	private void HideObject()
	{
		// Hides and disables touch on all 23 buttons and all 45 texts, so controls from an earlier
		// screen cannot react.
		for(int buttonNo = 0; buttonNo < BUTTON_MAX; buttonNo++)
		{
			// Moving each object back under this task undoes the label-to-button parenting done
			// while laying out a screen.
			this.f_buttons[buttonNo].SetParent(this.gameObject);
			this.f_buttons[buttonNo].SetVisible(false);
			this.f_buttons[buttonNo].DisableTouch();
		}
		for(int textNo = 0; textNo < TEXT_MAX; textNo++)
		{
			this.f_texts[textNo].SetParent(this.gameObject);
			this.f_texts[textNo].SetVisible(false);
		}
	}
}
