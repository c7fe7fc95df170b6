using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// ダイアログ処理
/// </summary>
public class Dialog : Task
{
	#region 列挙

	/// <summary>
	/// ダイアログ タイプ
	/// </summary>
	public enum DialogType
	{
		YesNo = 0,										/// <summary> はい　いいえ </summary>
		Yes,											/// <summary> はい　</summary>
		YesClose,										/// <summary> はい　キャンセル </summary>
		BuyCancel,										/// <summary> かう キャンセル </summary>
		Ok,												/// <summary> ＯＫ　</summary>
		Tutorial,										/// <summary> チュートリアル　</summary>
		HowToPlay,										/// <summary> 遊び方　</summary>
		Tips,											/// <summary> Tips　</summary>
		LevelUp,										/// <summary> レベルアップ </summary>
		LevelUpCheck,									/// <summary> レベルアップ確認 </summary>
		Unlock											/// <summary> ロック解除 </summary>
	}

	/// <summary>
	/// アニメーション タイプ
	/// </summary>
	public enum AnimationType
	{
		Scaling = 0,									/// <summary> 拡縮 </summary>
		MovingTop,										/// <summary> 移動（上） </summary>
		MovingBottom,									/// <summary> 移動（下） </summary>
		MovingLeft,										/// <summary> 移動（左） </summary>
		MovingRight,									/// <summary> 移動（右） </summary>
		MovingTips,										/// <summary> 移動（右）Tips用 </summary>
	}

	/// <summary>
	/// ボタン タイプ
	/// </summary>
	public enum ButtonType
	{
		None = -1,
		Yes,											/// <summary> はい　</summary>
		Buy,											/// <summary> かう　</summary>
		No,												/// <summary> いいえ </summary>
		Cancel,											/// <summary> キャンセル　</summary>
		Return,											/// <summary> 戻る　</summary>
		Prev,											/// <summary> 移動（前）</summary>
		Next,											/// <summary> 移動（次）</summary>
		Resume,											/// <summary> 続ける　</summary>
		Back,											/// <summary> 戻る　</summary>
		Ok												/// <summary> ＯＫ　</summary>
	}

	/// <summary>
	/// テキスト 位置
	/// </summary>
	public enum AlignmentType
	{
		Center = 0,										/// <summary> 中央 </summary>
		Left,											/// <summary> 左 </summary>
		Right											/// <summary> 右 </summary>
	}

	/// <summary>
	/// ロード表示 タイプ
	/// </summary>
	public enum LoadingInfoType
	{
		Loading = 0,									/// <summary> Loading </summary>
		Connecting,										/// <summary> Connecting </summary>
	}

	#endregion

	#region 定数

	// スキルタイプ
	private const int SKILL_TYPE_SCORE_BONUS         = 0; /// <summary> スコアボーナス </summary>
	private const int SKILL_TYPE_JUMP_POWER          = 1; /// <summary> ジャンプ力 </summary>
	private const int SKILL_TYPE_JUMP_COUNT          = 2; /// <summary> 連続ジャンプ </summary>
	private const int SKILL_TYPE_CAT_BOX_BONUS       = 3; /// <summary> みっちり箱ボーナス </summary>
	private const int SKILL_TYPE_LOST_ARTICLE_SUCTION= 4; /// <summary> 落とし物吸い寄せ </summary>
	private const int SKILL_TYPE_FEVER_BONUS         = 5; /// <summary> フィーバーボーナス </summary>
	private const int SKILL_TYPE_EAT_CAT             = 6; /// <summary> ねこ食 </summary>
	private const int SKILL_TYPE_COIN_BONUS          = 7; /// <summary> こいんボーナス </summary>
	private const int SKILL_TYPE_ALIVE_COUNT         = 8; /// <summary> 復活 </summary>
	private const int SKILL_TYPE_LOST_ARTICLE_TIME   = 9; /// <summary> 落とし物効果時間 </summary>
	private const int SKILL_TYPE_CANNED_TUNA_TIME    = 10; /// <summary> まぐろ缶効果時間 </summary>
	private const int SKILL_TYPE_COIN_SCORE          = 11; /// <summary> こいん獲得スコア </summary>
	private const int SKILL_TYPE_FISHMONGER_BONUS    = 12; /// <summary> 魚屋スコアボーナス </summary>
	private const int SKILL_TYPE_SPYKIT_BONUS        = 13; /// <summary> 迷探偵キットボーナス </summary>
	private const int SKILL_TYPE_FEVER_TIME          = 14; /// <summary> フィーバー時間 </summary>
	private const int SKILL_TYPE_EAT_CAT_BONUS       = 15; /// <summary> ねこ食ボーナス </summary>

	#endregion

	#region 定数


	/// <summary> ページ数 </summary>
	private const int PAGE_MAX = 11;

	/// <summary> フェーズ 開く </summary>
	private const int PHASE_OPEN = 0;
	/// <summary> フェーズ 選択 </summary>
	private const int PHASE_SELECT = 1;
	/// <summary> フェーズ 閉じる </summary>
	private const int PHASE_CLOSE = 2;
	/// <summary> フェーズ 待つ </summary>
	private const int PHASE_WAIT = 3;

	/// <summary> メニュー ダイアログ </summary>
	private const int MENU_DIALOG = 0;
	/// <summary> メニュー 最大数 </summary>
	private const int MENU_MAX = 1 + MENU_DIALOG;

	/// <summary> アニメーション 00 </summary>
	private const int ANIMATION_00 = 0;
	/// <summary> アニメーション 最大数 </summary>
	private const int ANIMATION_MAX = 1 + ANIMATION_00;

	/// <summary> テキスト 00 </summary>
	private const int TEXT_00 = 0;
	/// <summary> テキスト 01 </summary>
	private const int TEXT_01 = 1 + TEXT_00;
	/// <summary> テキスト 02 </summary>
	private const int TEXT_02 = 1 + TEXT_01;
	/// <summary> テキスト 03 </summary>
	private const int TEXT_03 = 1 + TEXT_02;
	/// <summary> テキスト 04 </summary>
	private const int TEXT_04 = 1 + TEXT_03;
	/// <summary> テキスト 05 </summary>
	private const int TEXT_05 = 1 + TEXT_04;
	/// <summary> テキスト 06 </summary>
	private const int TEXT_06 = 1 + TEXT_05;
	/// <summary> テキスト 07</summary>
	private const int TEXT_07 = 1 + TEXT_06;
	/// <summary> テキスト 08 </summary>
	private const int TEXT_08 = 1 + TEXT_07;
	/// <summary> テキスト 09 </summary>
	private const int TEXT_09 = 1 + TEXT_08;
	/// <summary> テキスト 10 </summary>
	private const int TEXT_10 = 1 + TEXT_09;
	/// <summary> テキスト 11 </summary>
	private const int TEXT_11 = 1 + TEXT_10;
	/// <summary> テキスト 12 </summary>
	private const int TEXT_12 = 1 + TEXT_11;
	/// <summary> テキスト 13 </summary>
	private const int TEXT_13 = 1 + TEXT_12;
	/// <summary> テキスト 14 </summary>
	private const int TEXT_14 = 1 + TEXT_13;
	/// <summary> テキスト 最大数 </summary>
	private const int TEXT_MAX = 1 + TEXT_14;

	#endregion

	#region コンポーネント定義

	/// <summary> メニュースプライト </summary>
	private MenuSprite[] f_menuSprites;
	/// <summary> アニメーションスプライト </summary>
	private AnimationSprite[] f_animationSprites;
	/// <summary> スプライト </summary>
	private Sprite[] f_sprites;
	/// <summary> テキスト </summary>
	private Text[] f_texts;
	/// <summary> ワイプ </summary>
	private Wipe f_wipe;

	#endregion

	#region メンバ定義

	/// <summary> ダイアログタイプ </summary>
	private DialogType f_dialogType;
	/// <summary> アニメーションタイプ </summary>
	private AnimationType f_animationType;

	/// <summary> 選択情報 </summary>
	private ButtonType f_select = ButtonType.None;
	/// <summary> 終了コード </summary>
	private int f_exitCode;
	/// <summary> ページ番号 </summary>
	private int f_pageNo;
	/// <summary> オブジェクト名 ベース  </summary>
	private string f_dialogbase;

	/// <summary> レイヤー </summary>
	private float f_layer = -50.0f;
	/// <summary> 表示テキスト </summary>
	private string f_infoText = string.Empty;

	/// <summary> ページ最大 </summary>
	private int f_pageMax;

	/// <summary> 開くサウンド名 </summary>
	private string f_openSoundName = "se_popup";


	/// <summary> キャラクター </summary>
	private Character f_character;
	/// <summary> テキスト情報リスト </summary>
	private List<TextInfo> f_textInfos = new List<TextInfo>();
	/// <summary> ページリスト </summary>
	private List<int> f_pageList = new List<int>();
	/// <summary> 共通パラメータ </summary>
	private int f_commonParam;
	/// <summary> 共通文字列パラメータ </summary>
	private string f_commonString = string.Empty;

	#endregion

	#region メニュー定義

	// 「YES・NO」
	private static string[] ButtonNames = new string[] {
		"button_yes",
		"button_buy",
		"button_no",
		"button_cancel",
		"button_return",
		"button_prev",
		"button_next",
		"button_resume",
		"button_back",
		"button_ok",
		};

	#endregion

	#region テキスト定義

	private static string[] SkillNames = {
		"スコアボーナス",
		"ジャンプ力",
		"連続ジャンプ",
		"みっちり箱ボーナス",
		"落とし物吸い寄せ",
		"フィーバーボーナス",
		"ねこ食",
		"こいんボーナス",
		"復活",
		"落とし物効果時間",
		"まぐろ缶効果時間",
		"こいん獲得スコア",
		"魚屋スコアボーナス",
		"迷探偵キットボーナス",
		"フィーバー時間",
		"ねこ食ボーナス"
	};

	#endregion

	#region イメージリスト
	/// <summary> 遊び方、イメージリスト </summary>
	private string[] img_list = new string[] {
		"img_tutorial_000",
		"img_tutorial_001",
		"img_tutorial_010",
		"img_tutorial_011",
		"img_tutorial_012",
		"img_tutorial_020",
		"img_tutorial_021",
		"img_tutorial_022",
		"img_tutorial_030",
		"img_tutorial_031",
		"img_tutorial_032",
		"img_tutorial_040",
		"img_tutorial_060",
		"img_tutorial_050",
	};
	#endregion

	#region カラーリスト
	private Color COLOR_DEFAULT = Utility.ToColor(93, 54, 38, 255);
	private Color COLOR_RED = Utility.ToColor(255, 153, 170, 255);
	#endregion

	/// <summary>
	/// タスク 初期化処理
	/// </summary>
	public override void OnAwake()
	{
		base.OnAwake();

		// システムポーズグループを設定
		SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);

		// 配列生成
		f_menuSprites = new MenuSprite[MENU_MAX];
		for (int i = 0; i < f_menuSprites.Length; i++)
		{
			// メニュースプライト追加
			f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite");
			f_menuSprites[i].SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);
		}

		// 配列生成
		f_animationSprites = new AnimationSprite[ANIMATION_MAX];
		for (int i = 0; i < f_animationSprites.Length; i++)
		{
			// アニメーションスプライト追加
			f_animationSprites[i] = AddSprite("AnimationSprite", "animationSprites") as AnimationSprite;
			f_animationSprites[i].SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);
		}

		f_texts = new Text[TEXT_MAX];

		// ワイプ追加
		f_wipe = AddTask("Wipe", "wipe") as Wipe;
	}

	/// <summary>
	/// タスク 開始処理
	/// </summary>
	public override void OnStart()
	{
		base.OnStart();
	}

	/// <summary>
	/// タスク 破棄処理
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();

		// 遊び方、イメージのアンロード
		if (f_dialogType == DialogType.Tutorial || f_dialogType == DialogType.HowToPlay)
		{
			pdb.UnloadMenu("menu_tutorial");
			for (int indexImage = 0; indexImage < f_pageList.Count; indexImage++)
			{
				pdb.UnloadImage(img_list[f_pageList[indexImage]]);
			}
		}
	}

	/// <summary>
	/// タスク 更新処理
	/// </summary>
	public override void OnUpdate()
	{
		base.OnUpdate();

		switch (GetPhase())
		{
			// 開く
			case PHASE_OPEN:
				_Open();
				break;
			// 選択
			case PHASE_SELECT:
				_Select();
				break;
			// 待つ
			case PHASE_WAIT:
				_Wait();
				break;
			// 閉じる
			case PHASE_CLOSE:
				_Close();
				break;
		}
	}

	#region 初期化

	/// <summary>
	/// ダイアログ初期化
	/// </summary>
	/// <param name="dialogType"> ダイアログ タイプ </param>
	/// <param name="infoText"> 表示メッセージ  </param>
	/// <param name="layer"> レイヤー </param>
	/// <param name="animationType"> アニメーション タイプ </param>
	public void Initialized(DialogType dialogType, string infoText, float layer = -10000.0f,
							AnimationType animationType = AnimationType.Scaling)
	{
		// ダイアログタイプ
		f_dialogType = dialogType;
		// 表示メッセージ
		f_infoText = infoText;
		// アニメーションタイプ
		f_animationType = animationType;
		// レイヤー
		f_layer = (layer == -10000.0f) ? ConstParams.LAYER_DIALOG_UI : layer;
	}

	/// <summary>
	/// ダイアログ初期化 ※バックキー処理専用（PAUSE_GROUP_BACKKEYを使用します）
	/// </summary>
	/// <param name="dialogType"> ダイアログ タイプ </param>
	/// <param name="infoText"> 表示メッセージ  </param>
	/// <param name="layer"> レイヤー </param>
	/// <param name="animationType"> アニメーション タイプ </param>
	public void InitializedBackKey(DialogType dialogType, string infoText, float layer = -10000.0f,
							AnimationType animationType = AnimationType.Scaling)
	{
		// ダイアログタイプ
		f_dialogType = dialogType;
		// 表示メッセージ
		f_infoText = infoText;
		// アニメーションタイプ
		f_animationType = animationType;
		// レイヤー
		f_layer = (layer == -10000.0f) ? ConstParams.LAYER_DIALOG_UI : layer;

		// バックキー処理専用のポーズグループ
		SetPauseGroup(ConstParams.PAUSE_GROUP_BACKKEY);
		for (int i = 0; i < f_menuSprites.Length; i++)
		{
			f_menuSprites[i].SetPauseGroup(ConstParams.PAUSE_GROUP_BACKKEY);
		}
		for (int i = 0; i < f_animationSprites.Length; i++)
		{
			f_animationSprites[i].SetPauseGroup(ConstParams.PAUSE_GROUP_BACKKEY);
		}
		f_wipe.SetPauseGroup(ConstParams.PAUSE_GROUP_BACKKEY);
	}

	/// <summary>
	/// ダイアログ初期化 レベルアップ
	/// </summary>
	/// <param name="infoText"> 表示メッセージ  </param>
	/// <param name="layer"> レイヤー </param>
	/// <param name="animationType"> アニメーション タイプ </param>
	public void InitializedLevelUp(string infoText, string characterId, int level = -1, float layer = -10000.0f,
							AnimationType animationType = AnimationType.Scaling)
	{
		// キャラクタID
		f_commonString = characterId;
		// ダイアログタイプ
		f_dialogType = DialogType.LevelUp;
		// 表示メッセージ
		f_infoText = infoText;
		// アニメーションタイプ
		f_animationType = animationType;
		// レイヤー
		f_layer = (layer == -10000.0f) ? ConstParams.LAYER_DIALOG_UI : layer;
		// キャラクター動的生成
		f_character = AddTask("Character", "character") as Character;
		// パラメータ
		f_commonParam = level;

		// テキスト動的生成
		for (int index = 0; index < TEXT_MAX; index++)
		{
			f_texts[index] = AddText("Text", "text");
			f_texts[index].SetFontSize(32.0f);
			f_texts[index].SetColor(Utility.ToColor(30, 30, 30, 255));
			f_texts[index].SetRenderTarget(8, true);
			f_texts[index].SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);
		}
	}

	/// <summary>
	/// ダイアログ初期化 LVUP確認
	/// </summary>
	/// <param name="infoText"> 表示メッセージ  </param>
	/// <param name="layer"> レイヤー </param>
	/// <param name="animationType"> アニメーション タイプ </param>
	public void InitializedLevelUpCheck(string infoText, string characterId, int level = -1,  float layer = -10000.0f,
							AnimationType animationType = AnimationType.Scaling)
	{
		// キャラクタID
		f_commonString = characterId;
		// ダイアログタイプ
		f_dialogType = DialogType.LevelUpCheck;
		// 表示メッセージ
		f_infoText = infoText;
		// アニメーションタイプ
		f_animationType = animationType;
		// レイヤー
		f_layer = (layer == -10000.0f) ? ConstParams.LAYER_DIALOG_UI : layer;
		// キャラクター動的生成
		f_character = AddTask("Character", "character") as Character;
		// パラメータ
		f_commonParam = level;

		// テキスト動的生成
		for (int index = 0; index < TEXT_MAX; index++)
		{
			f_texts[index] = AddText("Text", "text");
			f_texts[index].SetFontSize(32.0f);
			f_texts[index].SetColor(Utility.ToColor(30, 30, 30, 255));
			f_texts[index].SetRenderTarget(8, true);
			f_texts[index].SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);
		}
	}

	/// <summary>
	/// ダイアログ初期化 アンロック
	/// </summary>
	/// <param name="infoText"> 表示メッセージ  </param>
	/// <param name="layer"> レイヤー </param>
	/// <param name="animationType"> アニメーション タイプ </param>
	public void InitializedUnlock(string infoText, string characterId, float layer = -10000.0f,
							AnimationType animationType = AnimationType.Scaling)
	{
		// キャラクタID
		f_commonString = characterId;
		// ダイアログタイプ
		f_dialogType = DialogType.Unlock;
		// 表示メッセージ
		f_infoText = infoText;
		// アニメーションタイプ
		f_animationType = animationType;
		// レイヤー
		f_layer = (layer == -10000.0f) ? ConstParams.LAYER_DIALOG_UI : layer;
		// キャラクター動的生成
		f_character = AddTask("Character", "character") as Character;
	}
	
	/// <summary>
	/// ダイアログ初期化 チュートリアル
	/// </summary>
	/// <param name="layer"> レイヤー </param>
	public void InitializeTutorial(int[] pageList, float layer = -10000.0f)
	{
		pdb.LoadMenu("menu_tutorial", "MenuPrefabs/@@@@@/tutorial/");
		f_sprites = new Sprite[1];
		f_sprites[0] = AddSprite("Sprite", "sprite");
		f_sprites[0].SetRenderTarget(8, true);
		f_sprites[0].SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);
		// ダイアログタイプ
		f_dialogType = DialogType.Tutorial;
		// 表示メッセージ
		f_infoText = " ";
		// アニメーションタイプ
		f_animationType = AnimationType.MovingTop;
		// レイヤー
		f_layer = (layer == -10000.0f) ? ConstParams.LAYER_DIALOG_UI : layer;
		// リストコピー
		for (int indexPage = 0; indexPage < pageList.Length; indexPage++)
		{
			f_pageList.Add(pageList[indexPage]);
			pdb.LoadImage(img_list[pageList[indexPage]], "SpritePrefabs/@@@@@/image/tutorial/assets/");
		}
		f_pageMax = pageList.Length;
	}

	/// <summary>
	/// ダイアログ初期化 遊び方
	/// </summary>
	/// <param name="layer"> レイヤー </param>
	public void InitializeHowToPlay(int[] pageList, float layer = -10000.0f)
	{
		pdb.LoadMenu("menu_tutorial", "MenuPrefabs/@@@@@/tutorial/");
		f_sprites = new Sprite[1];
		f_sprites[0] = AddSprite("Sprite", "sprite");
		f_sprites[0].SetRenderTarget(8, true);
		// ダイアログタイプ
		f_dialogType = DialogType.HowToPlay;
		// 表示メッセージ
		f_infoText = " ";
		// アニメーションタイプ
		f_animationType = AnimationType.MovingTop;
		// レイヤー
		f_layer = (layer == -10000.0f) ? ConstParams.LAYER_DIALOG_UI : layer;
		// リストコピー
		for (int indexPage = 0; indexPage < pageList.Length; indexPage++)
		{
			f_pageList.Add(pageList[indexPage]);
			pdb.LoadImage(img_list[pageList[indexPage]], "SpritePrefabs/@@@@@/image/tutorial/assets/");
		}
		f_pageMax = pageList.Length;
	}

	/// <summary>
	/// ロード情報設定
	/// </summary>
	/// <param name="loadType"> ロード情報 タイプ </param>
	/// <param name="x"> X位置 </param>
	/// <param name="y"> Y位置 </param>
	public void SetLoadingInfo(LoadingInfoType loadType, float x = 320.0f, float y = -400.0f)
	{
		// 「Loading・Connecting」を設定 (Loading does the same)
		Loading.ShowLoadingInfo(f_animationSprites[ANIMATION_00], loadType, x, y, f_layer);
	}

	/// <summary>
	/// Tips終了
	/// </summary>
	public void EndTips()
	{
		// タイプチェック
		if (f_dialogType != DialogType.Tips)
		{
			return;
		}

		// キャットバルーンを非表示
		f_menuSprites[MENU_DIALOG].SetVisible("tips_cat_balloon_ssa", false);

		// テキストを非表示
		f_menuSprites[MENU_DIALOG].SetVisible("text_00", false);

		// アニメを非表示
		f_animationSprites[ANIMATION_00].SetVisible(false);

		// フェーズ変更
		SetPhase(PHASE_CLOSE);
	}
	#endregion

	#region 処理

	/// <summary>
	/// メニュー オープン処理
	/// </summary>
	private void _Open()
	{
		// Phase time 0 is the first frame of the open phase. Build, animation, sound and wipe
		// start here once; later frames only wait for them to finish.
		if (GetPhaseTime() == 0)
		{
			// ダイアログ生成
			switch (f_dialogType)
			{
				// はい・いいえ
				case DialogType.YesNo:
					CreateDialogYesNo();
					break;
				// はい
				case DialogType.Yes:
					CreateDialogYes();
					break;
				// はい・キャンセル
				case DialogType.YesClose:
					CreateDialogYesCancel();
					break;
				// かう・キャンセル
				case DialogType.BuyCancel:
					CreateDialogBuyCancel();
					break;
				// ＯＫ
				case DialogType.Ok:
					CreateDialogOk();
					break;
				// チュートリアル
				case DialogType.Tutorial:
					CreateDialogTutorial();
					break;
				// 遊び方
				case DialogType.HowToPlay:
					CreateDialogHowToPlay();
					break;
				// Tips
				case DialogType.Tips:
					CreateDialogTips();
					break;
				// レベルアップ
				case DialogType.LevelUp:
					CreateDialogLevelUp();
					break;
				// レベルアップ確認
				case DialogType.LevelUpCheck:
					CreateDialogLevelUpCheck();
					break;
				// アンロック
				case DialogType.Unlock:
					CreateDialogUnlock();
					break;
			}

			// アニメーション再生
			OpenAnimation();

			// サウンド再生
			if (!string.IsNullOrEmpty(f_openSoundName))
			{
				soundPlayer.PlaySeOneShot(f_openSoundName);
			}

			// Tipsはキャットバルーン非表示
			if (f_dialogType == DialogType.Tips)
			{
				// キャットバルーンを非表示
				f_menuSprites[MENU_DIALOG].SetVisible("tips_cat_balloon_ssa", false);
				// テキストを非表示
				f_menuSprites[MENU_DIALOG].SetVisible("text_00", false);
			}

			// ワイプ再生
			if (f_dialogType != DialogType.Tips)
			{
				// The wipe is drawn 10 layer units behind the dialog.
				f_wipe.Play(Wipe.WipeType.BlackHalfFadeOut, f_layer + 10.0f);
			}
		}
		else
		{
			// Input only begins once the menu has stopped moving, rotating and scaling and the
			// wipe has finished, so nothing can be pressed mid-animation.
			if (!IsMenuSpriteAnimated() && !f_wipe.IsPlaying())
			{
				// Tipsは待つ
				if (f_dialogType == DialogType.Tips)
				{
					SetPhase(PHASE_WAIT);
				}
				else
				{
					SetPhase(PHASE_SELECT);
				}
			}
		}
	}

	/// <summary>
	/// メニュー セレクト処理
	/// </summary>
	private void _Select()
	{
		switch (f_dialogType)
		{
			case DialogType.Tutorial:
			case DialogType.HowToPlay:
				// Prev
				if (f_pageNo > 0)
				{
					f_menuSprites[MENU_DIALOG].ChangeSprite("Background_prev", "button_f_prev_def_m");
				}
				else
				{
					f_menuSprites[MENU_DIALOG].ChangeSprite("Background_prev", "button_f_prev_inv_m");
				}
				// NEXT
				if (f_pageNo < f_pageList.Count - 1)
				{
					f_menuSprites[MENU_DIALOG].ChangeSprite("Background_next", "button_f_next_def_m");
				}
				else
				{
					f_menuSprites[MENU_DIALOG].ChangeSprite("Background_next", "button_f_next_inv_m");
				}
				// 前へ
				if (f_menuSprites[MENU_DIALOG].IsButtonDecided("button_prev") && f_pageNo > 0)
				{
					f_pageNo--;
					SetTutorialPage(f_pageNo);
				}
				// 次へ
				if (f_menuSprites[MENU_DIALOG].IsButtonDecided("button_next") && f_pageNo < f_pageList.Count - 1)
				{
					f_pageNo++;
					SetTutorialPage(f_pageNo);
				}
				// つづける
				if (f_menuSprites[MENU_DIALOG].IsButtonDecided("button_resume"))
				{
					SetPhase(PHASE_CLOSE);
				}
				// 戻る
				if (f_menuSprites[MENU_DIALOG].IsButtonDecided("button_back"))
				{
					SetPhase(PHASE_CLOSE);
				}
				// NEXTお知らせ
				f_menuSprites[MENU_DIALOG].SetPosition("dialog_tutorial_parts2", 252.0f, 448.0f + 10.0f * Mathf.Sin(phaseTime / 2.0f), -1.0f);
				break;
			default:
				// A button's index in ButtonNames is cast to ButtonType, so both lists must stay
				// in the same order. Only the first button decided in a frame is kept.
				for (int i = 0; i < ButtonNames.Length; i++)
				{
					if (f_menuSprites[MENU_DIALOG].IsButtonDecided(ButtonNames[i]))
					{
						// This choice is what GetSelectButton reports; Tutorial and HowToPlay
						// leave it as None.
						f_select = (ButtonType)i;

						SetPhase(PHASE_CLOSE);
						break;
					}
				}
				break;
		}
	}

	/// <summary>
	/// Tips処理
	/// </summary>
	private void _Wait()
	{
		// バブルとテキスト表示
		if (GetPhaseTime() == 15)
		{
			f_menuSprites[MENU_DIALOG].SetVisible("text_00", true);
		}
		if (GetPhaseTime() == 16)
		{
			f_menuSprites[MENU_DIALOG].SetVisible("tips_cat_balloon_ssa", true);
		}
	}

	/// <summary>
	/// メニュー クローズ処理
	/// </summary>
	private void _Close()
	{
		if (GetPhaseTime() == 0)
		{
			// アニメーション再生
			CloseAnimation();

			// ワイプ再生
			if (f_dialogType != DialogType.Tips)
			{
				f_wipe.Play(Wipe.WipeType.BlackHalfFadeIn, f_layer + 10.0f);
			}
		}
		else
		{
			// Other dialogs exit once both the animation and the wipe end. Tips has no wipe and
			// leaves on a fixed 15 frames, matching its 15-frame slide.
			if (!IsMenuSpriteAnimated() && !f_wipe.IsPlaying() && f_dialogType != DialogType.Tips)
			{
				Exit(-1);
			}
			else if (f_dialogType == DialogType.Tips)
			{
				if (GetPhaseTime() >= 15)
				{
					Exit(-1);
				}
			}
		}
	}

	#endregion

	#region ダイアログ生成
	
	/// <summary>
	/// ダイアログ生成 はい・いいえ
	/// </summary>
	private void CreateDialogYesNo()
	{
		// オブジェクト名ベース
		f_dialogbase = "menu_dialog_00";
		// メニュー設定
		f_menuSprites[MENU_DIALOG].SetMenu("menu_dialog_00");
		// 表示位置
		f_menuSprites[MENU_DIALOG].SetPosition(0, 0, f_layer);
		// テキスト
		f_menuSprites[MENU_DIALOG].SetText("text_00", f_infoText);

		// ボタン一括非表示
		HideButtonAll();
		// ボタンサウンド設定
		SetButtonSound(ButtonType.Yes, "se_decision");
		SetButtonSound(ButtonType.No, "se_cancel");

		// ボタン表示
		ShowButton(ButtonType.Yes);
		ShowButton(ButtonType.No);
		// ボタン位置
		SetButtonAlignment(ButtonType.Yes, AlignmentType.Left);
		SetButtonAlignment(ButtonType.No, AlignmentType.Right);
	}

	/// <summary>
	/// ダイアログ生成 はい
	/// </summary>
	private void CreateDialogYes()
	{
		// オブジェクト名ベース
		f_dialogbase = "menu_dialog_00";
		// メニュー設定
		f_menuSprites[MENU_DIALOG].SetMenu("menu_dialog_00");
		// 表示位置
		f_menuSprites[MENU_DIALOG].SetPosition(0, 0, f_layer);
		// テキスト
		f_menuSprites[MENU_DIALOG].SetText("text_00", f_infoText);

		// ボタン一括非表示
		HideButtonAll();
		// ボタンサウンド設定
		SetButtonSound(ButtonType.Yes, "se_decision");

		// ボタン表示
		ShowButton(ButtonType.Yes);
		// ボタン位置
		SetButtonAlignment(ButtonType.Yes, AlignmentType.Center);
	}

	/// <summary>
	/// ダイアログ生成 はい・キャンセル
	/// </summary>
	private void CreateDialogYesCancel()
	{
		// オブジェクト名ベース
		f_dialogbase = "menu_dialog_00";
		// メニュー設定
		f_menuSprites[MENU_DIALOG].SetMenu("menu_dialog_00");
		// 表示位置
		f_menuSprites[MENU_DIALOG].SetPosition(0, 0, f_layer);
		// テキスト
		f_menuSprites[MENU_DIALOG].SetText("text_00", f_infoText);

		// ボタン一括非表示
		HideButtonAll();
		// ボタン表示
		ShowButton(ButtonType.Yes);
		ShowButton(ButtonType.Cancel);
		// ボタンサウンド設定
		SetButtonSound(ButtonType.Yes, "se_decision");
		SetButtonSound(ButtonType.Cancel, "se_cancel");
		// ボタン位置
		SetButtonAlignment(ButtonType.Yes, AlignmentType.Left);
		SetButtonAlignment(ButtonType.Cancel, AlignmentType.Right);
	}

	/// <summary>
	/// ダイアログ生成 かう・キャンセル
	/// </summary>
	private void CreateDialogBuyCancel()
	{
		// オブジェクト名ベース
		f_dialogbase = "menu_dialog_00";
		// メニュー設定
		f_menuSprites[MENU_DIALOG].SetMenu("menu_dialog_00");
		// 表示位置
		f_menuSprites[MENU_DIALOG].SetPosition(0, 0, f_layer);
		// テキスト
		f_menuSprites[MENU_DIALOG].SetText("text_00", f_infoText);

		// ボタン一括非表示
		HideButtonAll();
		// ボタン表示
		ShowButton(ButtonType.Buy);
		ShowButton(ButtonType.Cancel);
		// ボタンサウンド設定
		SetButtonSound(ButtonType.Buy, "se_decision");
		SetButtonSound(ButtonType.Cancel, "se_cancel");
		// ボタン位置
		SetButtonAlignment(ButtonType.Buy, AlignmentType.Left);
		SetButtonAlignment(ButtonType.Cancel, AlignmentType.Right);
	}

	/// <summary>
	/// ダイアログ生成 ＯＫ
	/// </summary>
	private void CreateDialogOk()
	{
		// オブジェクト名ベース
		f_dialogbase = "menu_dialog_00";
		// メニュー設定
		f_menuSprites[MENU_DIALOG].SetMenu("menu_dialog_00");
		// 表示位置
		f_menuSprites[MENU_DIALOG].SetPosition(0, 0, f_layer);
		// テキスト
		f_menuSprites[MENU_DIALOG].SetText("text_00", f_infoText);

		// ボタン一括非表示
		HideButtonAll();
		// ボタンサウンド設定
		SetButtonSound(ButtonType.Ok, "se_decision");

		// ボタン表示
		ShowButton(ButtonType.Ok);
		// ボタン位置
		SetButtonAlignment(ButtonType.Ok, AlignmentType.Center);
	}

	/// <summary>
	/// ダイアログ生成 チュートリアル
	/// </summary>
	private void CreateDialogTutorial()
	{
		// オブジェクト名ベース
		f_dialogbase = "menu_tutorial";
		// メニュー設定
		f_menuSprites[MENU_DIALOG].SetMenu("menu_tutorial");
		// 表示位置
		f_menuSprites[MENU_DIALOG].SetPosition(0, 0, f_layer);
		// ページ表示
		SetTutorialPage(f_pageNo);

		// ボタン一括非表示
		HideButtonAll();
		// ボタン表示
		ShowButton(ButtonType.Prev);
		ShowButton(ButtonType.Next);
		ShowButton(ButtonType.Resume);
		// ボタンサウンド設定
		SetButtonSound(ButtonType.Prev, "se_decision");
		SetButtonSound(ButtonType.Next, "se_decision");
		SetButtonSound(ButtonType.Resume, "se_decision");
	}

	/// <summary>
	/// ダイアログ生成 遊び方
	/// </summary>
	private void CreateDialogHowToPlay()
	{
		// オブジェクト名ベース
		f_dialogbase = "menu_tutorial";
		// メニュー設定
		f_menuSprites[MENU_DIALOG].SetMenu("menu_tutorial");
		// 表示位置
		f_menuSprites[MENU_DIALOG].SetPosition(0, 0, f_layer);
		// ページ表示
		SetTutorialPage(f_pageNo);

		// ボタン一括非表示
		HideButtonAll();
		// ボタン表示
		ShowButton(ButtonType.Prev);
		ShowButton(ButtonType.Next);
		ShowButton(ButtonType.Back);
		// ボタンサウンド設定
		SetButtonSound(ButtonType.Prev, "se_decision");
		SetButtonSound(ButtonType.Next, "se_decision");
		SetButtonSound(ButtonType.Back, "se_cancel");
	}

	/// <summary>
	/// ダイアログ生成 Tips
	/// </summary>
	private void CreateDialogTips()
	{
		// オブジェクト名ベース
		f_dialogbase = "tips_cat_running";
		// メニュー設定
		f_menuSprites[MENU_DIALOG].SetMenu("tips_cat_running");
		// 表示位置
		f_menuSprites[MENU_DIALOG].SetPosition(0, 0, f_layer);
		// テキスト
		f_menuSprites[MENU_DIALOG].SetText("text_00", f_infoText);

		// バブルとテキストを非表示
		f_menuSprites[MENU_DIALOG].SetVisible("tips_cat_balloon_ssa", false);
		f_menuSprites[MENU_DIALOG].SetVisible("text_00", false);

		// ボタン一括非表示
		HideButtonAll();
	}

	/// <summary>
	/// ダイアログ生成 レベルアップ
	/// </summary>
	private void CreateDialogLevelUp()
	{
		#region UI表示

		// オブジェクト名ベース
		f_dialogbase = "menu_dialog_00";
		// メニュー設定
		f_menuSprites[MENU_DIALOG].SetMenu("menu_dialog_00");
		// 表示位置
		f_menuSprites[MENU_DIALOG].SetPosition(0, 0, f_layer);
		// テキスト
		f_menuSprites[MENU_DIALOG].SetText("text_00", f_infoText);

		// 背景アニメーション再生
		f_animationSprites[ANIMATION_00].PlayAnimation("obj_lvup00_ssa");
		// 表示位置
		f_animationSprites[ANIMATION_00].SetPosition(0, 374, f_layer - 20);
		f_animationSprites[ANIMATION_00].SetPlayType(AnimationSprite.PlayType.Frame);
		f_animationSprites[ANIMATION_00].SetRenderTarget(8, true);
		f_animationSprites[ANIMATION_00].SetAnimationPlayCount(0);
		f_animationSprites[ANIMATION_00].SetVisible(true);
		// Parented to the frame so the background animation scales and slides with it.
		f_animationSprites[ANIMATION_00].SetParent(f_menuSprites[MENU_DIALOG].GetGameObject("menu_dialog_00"));

		// キャラを生成
		f_character.Create2D(f_commonString, Work.GetCharacterLevel(Work.GetCharacterType(f_commonString)));
		f_character.SetScale(1.5f, 1.5f, 1.5f);
		f_character.SetPosition2D(0, 150, f_layer - 30);
		f_character.SetParent(f_menuSprites[MENU_DIALOG].GetGameObject("menu_dialog_00"));
		f_character.SetPose(Character.PoseType.Happy);
		// Level-up and unlock share this character setup: 1.5x scale, 150 up, 30 layer units in
		// front, parented to the frame so it moves with the open and close animation.
		f_character.HideShadow();

		// ボタン一括非表示
		HideButtonAll();
		// ボタンサウンド設定
		SetButtonSound(ButtonType.Ok, "se_decision");
		// ボタン表示
		ShowButton(ButtonType.Ok);
		// ボタン位置
		SetButtonAlignment(ButtonType.Ok, AlignmentType.Center);

		#endregion

		#region 上下中テキスト作成
		
		// フォントサイズ
		float offsetFontSize = 24;

		// 上下中テキスト情報初期化
		f_textInfos.Add(new TextInfo(new Vector3(0, 129, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Center));	// キャラ名
		f_textInfos.Add(new TextInfo(new Vector3(0, 85, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Center));	// レベルヘッダ
		f_textInfos.Add(new TextInfo(new Vector3(-90, 52, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Left));	// LV（変化前）
		f_textInfos.Add(new TextInfo(new Vector3(0, 52, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Center));	// →
		f_textInfos.Add(new TextInfo(new Vector3(90, 52, f_layer - 15), COLOR_RED, Text.AlignmentType.Center));		// LV（変化後）
		f_textInfos.Add(new TextInfo(new Vector3(0, 8, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Center));		// スキルヘッダ

		f_textInfos.Add(new TextInfo(new Vector3(-276, -25, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Left));	// スキル名(1)
		f_textInfos.Add(new TextInfo(new Vector3(50, -25, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Center));	// LV（変化前）
		f_textInfos.Add(new TextInfo(new Vector3(140, -25, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Center));	// →
		f_textInfos.Add(new TextInfo(new Vector3(230, -25, f_layer - 15), COLOR_RED, Text.AlignmentType.Center));		// LV（変化後）
		
		f_textInfos.Add(new TextInfo(new Vector3(-276, -58, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Left));	// スキル名(2)
		f_textInfos.Add(new TextInfo(new Vector3(50, -58, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Center));	// LV（変化前）
		f_textInfos.Add(new TextInfo(new Vector3(140, -58, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Center));	// →
		f_textInfos.Add(new TextInfo(new Vector3(230, -58, f_layer - 15), COLOR_RED, Text.AlignmentType.Center));		// LV（変化後）
		
		int level;
		// 対象キャラ情報取得
		CharacterParams charaParam = Work.GetCharacterParams(f_commonString);
		// 対象レベルパラメー取得
		CharacterLevelEntity cLevelEntity = Work.GetCharacterLevelEntity(charaParam.type);
		// -1 means no level was passed in, so the character's stored level is used; every lookup
		// below depends on this being resolved first.
		if (f_commonParam == -1)
		{
			f_commonParam = cLevelEntity.level;
		}
		// 現在のレベルのパラメータ
		CharacterTypeParams charaCurrentTypeParam = Work.GetCharacterTypeParams(cLevelEntity.type, f_commonParam - 1);
		// 次のレベルのパラメータ
		CharacterTypeParams charaNextTypeParam = Work.GetCharacterTypeParams(cLevelEntity.type, f_commonParam);
		// 現在のレベル
		level = f_commonParam - 1;
		int charaType = cLevelEntity.type;

		// テキストを設定
		string levelSkillBefore = Utility.GetText("system", level - 1);
		string levelSkillAfter = Utility.GetText("system", level);
		
		// スキルタイプ配列
		int[] skillTypes = new int[charaParam.skillNames.Length];

		// スキルチェック
		CharacterTypeParams charaBeforeParam = Work.GetCharacterTypeParams(charaType, level);

		// スキルタイプチェック
		for (int skillTypeCount = 0; skillTypeCount < charaParam.skillNames.Length; skillTypeCount++)
		{
			// Skill types are found by matching the character's skill name against SkillNames, so
			// that array must stay in the same order as the SKILL_TYPE_ constants. An unmatched
			// name leaves the entry at 0, which is read as the score bonus.
			for (int skillNameCount = 0; skillNameCount < SkillNames.Length; skillNameCount++)
			{
				if (charaParam.skillNames[skillTypeCount] == SkillNames[skillNameCount])
				{
					skillTypes[skillTypeCount] = skillNameCount;
					break;
				}
			}
		}

		// 表示テキスト
		f_texts[TEXT_00].SetText("【" + charaParam.name + "】", Sprite.CenterPoint.Center, "main_font");
		f_texts[TEXT_01].SetText("レベル", Sprite.CenterPoint.Center, "main_font");
		f_texts[TEXT_02].SetText(levelSkillBefore, Sprite.CenterPoint.Left, "main_font");
		f_texts[TEXT_03].SetText("→", Sprite.CenterPoint.Center, "main_font");
		f_texts[TEXT_04].SetText(levelSkillAfter, Sprite.CenterPoint.Center, "main_font");
		f_texts[TEXT_05].SetText("スキル", Sprite.CenterPoint.Center, "main_font");
        // スキル1 - スキルIDの順番とスキルタイプの順番が一致しない為、正しくテキストに変換する
		f_texts[TEXT_06].SetText(charaParam.skillNames[0], Sprite.CenterPoint.Left, "main_font");
		// Only the first two skills are shown; a character with fewer than two skill names throws
		// here.
		f_texts[TEXT_07].SetText(GetSkillParam(charaCurrentTypeParam, skillTypes[0]), Sprite.CenterPoint.Center, "main_font");
		f_texts[TEXT_08].SetText("→", Sprite.CenterPoint.Center, "main_font");
		f_texts[TEXT_09].SetText(GetSkillParam(charaNextTypeParam, skillTypes[0]), Sprite.CenterPoint.Center, "main_font");
        // スキル2 - スキルIDの順番とスキルタイプの順番が一致しない為、正しくテキストに変換する
		f_texts[TEXT_10].SetText(charaParam.skillNames[1], Sprite.CenterPoint.Left, "main_font");
		f_texts[TEXT_11].SetText(GetSkillParam(charaCurrentTypeParam, skillTypes[1]), Sprite.CenterPoint.Center, "main_font");
		f_texts[TEXT_12].SetText("→", Sprite.CenterPoint.Center, "main_font");
		f_texts[TEXT_13].SetText(GetSkillParam(charaNextTypeParam, skillTypes[1]), Sprite.CenterPoint.Center, "main_font");

		// 上下中テキスト生成
		for (int i = 0; i < f_textInfos.Count; i++)
		{
			// 位置調整
			f_texts[TEXT_00 + i].SetPosition(f_textInfos[i].position);
			// アライメント調整
			f_texts[TEXT_00 + i].SetAlignment(f_textInfos[i].alignmentType);
			// カラー設定
			f_texts[TEXT_00 + i].SetColor(f_textInfos[i].color);
			// 親設定
			f_texts[TEXT_00 + i].SetParent(f_menuSprites[MENU_DIALOG].GetGameObject("menu_dialog_00"));
			// 表示
			f_texts[TEXT_00 + i].SetVisible(true);
			// フォント調整対象外
			if (i > 0)
			{
				// フォントサイズ調整
				f_texts[TEXT_00 + i].SetFontSize(offsetFontSize);
			}
		}
		#endregion
	}

	/// <summary>
	/// ダイアログ生成 レベルアップ確認
	/// </summary>
	private void CreateDialogLevelUpCheck()
	{
		#region UI表示

		// オブジェクト名ベース
		f_dialogbase = "menu_dialog_00";
		// メニュー設定
		f_menuSprites[MENU_DIALOG].SetMenu("menu_dialog_00");
		// 表示位置
		f_menuSprites[MENU_DIALOG].SetPosition(0, 0, f_layer);

		// 背景のみ伸ばす
		// 表示位置
		f_menuSprites[MENU_DIALOG].SetPosition("dialog_00_top", 0, 168 + 138, 0);
		// The middle of the frame is stretched and the top and bottom are pushed out by 138 each
		// way to make room for the extra rows, which is also why the buttons below are lowered by
		// 50.
		f_menuSprites[MENU_DIALOG].SetPosition("dialog_00_middle", 0, 0, -10.0f);
		f_menuSprites[MENU_DIALOG].SetScale("dialog_00_middle", 648, 464, 0, 0, Sprite.InterpolationMode.Linear);
		f_menuSprites[MENU_DIALOG].SetPosition("dialog_00_bottom", 0, -168 - 138, 0);

		// テキスト
		f_menuSprites[MENU_DIALOG].SetText("text_00", string.Empty);

		#endregion

		#region 上下中テキスト作成
		
		// フォントサイズ
		float offsetFontSize = 24;

		// 上下中テキスト情報初期化
		f_textInfos.Add(new TextInfo(new Vector3(0, 149, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Center));	// 表示メッセージ
		f_textInfos.Add(new TextInfo(new Vector3(0, 79, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Center));	// キャラ名
		f_textInfos.Add(new TextInfo(new Vector3(0, 35, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Center));	// レベルヘッダ
		f_textInfos.Add(new TextInfo(new Vector3(-90, 2, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Left));	// LV（変化前）
		f_textInfos.Add(new TextInfo(new Vector3(0, 2, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Center));	// →
		f_textInfos.Add(new TextInfo(new Vector3(90, 2, f_layer - 15), COLOR_RED, Text.AlignmentType.Center));		// LV（変化後）
		f_textInfos.Add(new TextInfo(new Vector3(0, -42, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Center));	// スキルヘッダ

		f_textInfos.Add(new TextInfo(new Vector3(-276, -75, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Left));	// スキル名(1)
		f_textInfos.Add(new TextInfo(new Vector3(50, -75, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Center));	// LV（変化前）
		f_textInfos.Add(new TextInfo(new Vector3(140, -75, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Center));	// →
		f_textInfos.Add(new TextInfo(new Vector3(230, -75, f_layer - 15), COLOR_RED, Text.AlignmentType.Center));		// LV（変化後）
		
		f_textInfos.Add(new TextInfo(new Vector3(-276, -108, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Left));	// スキル名(2)
		f_textInfos.Add(new TextInfo(new Vector3(50, -108, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Center));	// LV（変化前）
		f_textInfos.Add(new TextInfo(new Vector3(140, -108, f_layer - 15), COLOR_DEFAULT, Text.AlignmentType.Center));	// →
		f_textInfos.Add(new TextInfo(new Vector3(230, -108, f_layer - 15), COLOR_RED, Text.AlignmentType.Center));		// LV（変化後）
		
		int level;
		// 対象キャラ情報取得
		CharacterParams charaParam = Work.GetCharacterParams(f_commonString);
		// 対象レベルパラメー取得
		CharacterLevelEntity cLevelEntity = Work.GetCharacterLevelEntity(charaParam.type);
		if (f_commonParam == -1)
		{
			f_commonParam = cLevelEntity.level;
		}
		// 現在のレベルのパラメータ
		CharacterTypeParams charaCurrentTypeParam = Work.GetCharacterTypeParams(cLevelEntity.type, f_commonParam - 1);
		// 次のレベルのパラメータ
		CharacterTypeParams charaNextTypeParam = Work.GetCharacterTypeParams(cLevelEntity.type, f_commonParam);
		// 現在のレベル
		level = f_commonParam - 1;
		int charaType = cLevelEntity.type;

		// テキストを設定
		string levelSkillBefore = Utility.GetText("system", level - 1);
		string levelSkillAfter = Utility.GetText("system", level);
		
		// スキルタイプ配列
		int[] skillTypes = new int[charaParam.skillNames.Length];

		// スキルチェック
		CharacterTypeParams charaBeforeParam = Work.GetCharacterTypeParams(charaType, level);

		// スキルタイプチェック
		for (int skillTypeCount = 0; skillTypeCount < charaParam.skillNames.Length; skillTypeCount++)
		{
			for (int skillNameCount = 0; skillNameCount < SkillNames.Length; skillNameCount++)
			{
				if (charaParam.skillNames[skillTypeCount] == SkillNames[skillNameCount])
				{
					skillTypes[skillTypeCount] = skillNameCount;
					break;
				}
			}
		}

		// 表示テキスト
		f_texts[TEXT_00].SetText(f_infoText, Sprite.CenterPoint.Center, "main_font");
		// Compared with the LevelUp layout, every row moves down one slot because slot 0 holds the
		// message. All fifteen slots, TEXT_00..TEXT_14, are used.
		f_texts[TEXT_01].SetText("【" + charaParam.name + "】", Sprite.CenterPoint.Center, "main_font");
		f_texts[TEXT_02].SetText("レベル", Sprite.CenterPoint.Center, "main_font");
		f_texts[TEXT_03].SetText(levelSkillBefore, Sprite.CenterPoint.Left, "main_font");
		f_texts[TEXT_04].SetText("→", Sprite.CenterPoint.Center, "main_font");
		f_texts[TEXT_05].SetText(levelSkillAfter, Sprite.CenterPoint.Center, "main_font");
		f_texts[TEXT_06].SetText("スキル", Sprite.CenterPoint.Center, "main_font");
        // スキル1 - スキルIDの順番とスキルタイプの順番が一致しない為、正しくテキストに変換する
		f_texts[TEXT_07].SetText(charaParam.skillNames[0], Sprite.CenterPoint.Left, "main_font");
		f_texts[TEXT_08].SetText(GetSkillParam(charaCurrentTypeParam, skillTypes[0]), Sprite.CenterPoint.Center, "main_font");
		f_texts[TEXT_09].SetText("→", Sprite.CenterPoint.Center, "main_font");
		f_texts[TEXT_10].SetText(GetSkillParam(charaNextTypeParam, skillTypes[0]), Sprite.CenterPoint.Center, "main_font");
        // スキル2 - スキルIDの順番とスキルタイプの順番が一致しない為、正しくテキストに変換する
		f_texts[TEXT_11].SetText(charaParam.skillNames[1], Sprite.CenterPoint.Left, "main_font");
		f_texts[TEXT_12].SetText(GetSkillParam(charaCurrentTypeParam, skillTypes[1]), Sprite.CenterPoint.Center, "main_font");
		f_texts[TEXT_13].SetText("→", Sprite.CenterPoint.Center, "main_font");
		f_texts[TEXT_14].SetText(GetSkillParam(charaNextTypeParam, skillTypes[1]), Sprite.CenterPoint.Center, "main_font");

		// 上下中テキスト生成
		for (int i = 0; i < f_textInfos.Count; i++)
		{
			// 位置調整
			f_texts[TEXT_00 + i].SetPosition(f_textInfos[i].position);
			// アライメント調整
			f_texts[TEXT_00 + i].SetAlignment(f_textInfos[i].alignmentType);
			// カラー設定
			f_texts[TEXT_00 + i].SetColor(f_textInfos[i].color);
			// 親設定
			f_texts[TEXT_00 + i].SetParent(f_menuSprites[MENU_DIALOG].GetGameObject("menu_dialog_00"));
			// 表示
			f_texts[TEXT_00 + i].SetVisible(true);
			// フォント調整対象外
			if (i > 0)
			{
				// フォントサイズ調整
				f_texts[TEXT_00 + i].SetFontSize(offsetFontSize);
			}
		}

		// ボタン一括非表示
		HideButtonAll();
		// ボタン表示
		ShowButton(ButtonType.Yes);
		ShowButton(ButtonType.Cancel);
		// ボタンサウンド設定
		SetButtonSound(ButtonType.Yes, "se_decision");
		SetButtonSound(ButtonType.Cancel, "se_cancel");
		// ボタン位置
		SetButtonAlignment(ButtonType.Yes, AlignmentType.Left, -50.0f);
		SetButtonAlignment(ButtonType.Cancel, AlignmentType.Right, -50.0f);

		#endregion
	}
	
	/// <summary>
	/// ダイアログ生成 アンロック
	/// </summary>
	private void CreateDialogUnlock()
	{
		#region UI表示

		// オブジェクト名ベース
		f_dialogbase = "menu_dialog_00";
		// メニュー設定
		f_menuSprites[MENU_DIALOG].SetMenu("menu_dialog_00");
		// 表示位置
		f_menuSprites[MENU_DIALOG].SetPosition(0, 0, f_layer);
		// テキスト
		f_menuSprites[MENU_DIALOG].SetText("text_00", f_infoText);

		// 背景アニメーション再生
		f_animationSprites[ANIMATION_00].PlayAnimation("obj_unlock00_ssa");
		// 表示位置
		f_animationSprites[ANIMATION_00].SetPosition(0, 374, f_layer - 20);
		f_animationSprites[ANIMATION_00].SetPlayType(AnimationSprite.PlayType.Frame);
		f_animationSprites[ANIMATION_00].SetRenderTarget(8, true);
		f_animationSprites[ANIMATION_00].SetAnimationPlayCount(0);
		f_animationSprites[ANIMATION_00].SetVisible(true);
		f_animationSprites[ANIMATION_00].SetParent(f_menuSprites[MENU_DIALOG].GetGameObject("menu_dialog_00"));

		// キャラを生成
		f_character.Create2D(f_commonString, Work.GetCharacterLevel(Work.GetCharacterType(f_commonString)));
		f_character.SetScale(1.5f, 1.5f, 1.5f);
		f_character.SetPosition2D(0, 150, f_layer - 30);
		f_character.SetParent(f_menuSprites[MENU_DIALOG].GetGameObject("menu_dialog_00"));
		f_character.SetPose(Character.PoseType.Happy);
		f_character.HideShadow();

		// ボタン一括非表示
		HideButtonAll();
		// ボタンサウンド設定
		SetButtonSound(ButtonType.Ok, "se_decision");
		// ボタン表示
		ShowButton(ButtonType.Ok);
		// ボタン位置
		SetButtonAlignment(ButtonType.Ok, AlignmentType.Center);

		#endregion
	}
	#endregion
	
	#region ヘルパー

	/// <summary>
	/// メニュー アニメーション取得
	/// </summary>
	/// <returns></returns>
	protected bool IsMenuSpriteAnimated()
	{
		if (f_menuSprites[MENU_DIALOG].IsPositionMoving()
			|| f_menuSprites[MENU_DIALOG].IsRotating()
			|| f_menuSprites[MENU_DIALOG].IsScaling())
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// アニメーション開始処理
	/// </summary>
	protected void OpenAnimation()
	{
		switch (f_animationType)
		{
			// 拡縮
			case AnimationType.Scaling:
				// 縮小開始
				f_menuSprites[MENU_DIALOG].SetScale(f_dialogbase, 1.0f, 0.5f, 0, 0, Sprite.InterpolationMode.Linear);
				// 拡大開始
				f_menuSprites[MENU_DIALOG].SetScale(f_dialogbase, 1.0f, 1.0f, 1.0f, 5, Sprite.InterpolationMode.Sub);
				break;
			// 移動（上）
			case AnimationType.MovingTop:
				// メニュー位置をずらす
				f_menuSprites[MENU_DIALOG].SetPosition(f_dialogbase, 0.0f, 900.0f, f_layer);

				// 下へスライド
				f_menuSprites[MENU_DIALOG].MovePosition(f_dialogbase, 0.0f, 0.0f, f_layer, 5, Sprite.InterpolationMode.Sub);

				// f_sprites exists only for Tutorial and HowToPlay; other dialogs skip the image.
				if (f_sprites != null)
				{
					// チュートリアル背景をずらす
					f_sprites[0].SetPosition(0, 118 + 900, -700.0f);
					// 下へスライド
					f_sprites[0].MovePosition(0, 118, -700.0f, 5, Sprite.InterpolationMode.Sub);
				}
				break;
			// 移動（Tips用）
			case AnimationType.MovingTips:
				// メニュー位置をずらす
				f_menuSprites[MENU_DIALOG].SetPosition(f_dialogbase, -640, 960, f_layer);

				// (0, 0)へスライド
				f_menuSprites[MENU_DIALOG].MovePosition(f_dialogbase, 0.0f, 0.0f, f_layer, 15, Sprite.InterpolationMode.Linear);
				break;

		}
	}

	protected void CloseAnimation()
	{
		switch (f_animationType)
		{
			// 拡縮
			case AnimationType.Scaling:
				// 拡大開始
				f_menuSprites[MENU_DIALOG].SetScale(f_dialogbase, 1.0f, 1.0f, 1.0f, 0, Sprite.InterpolationMode.Linear);
				// 縮小開始
				f_menuSprites[MENU_DIALOG].SetScale(f_dialogbase, 1.0f, 0.0f, 0.0f, 5, Sprite.InterpolationMode.Add);
				break;
			// 移動（上）
			case AnimationType.MovingTop:
				// 上へスライド
				f_menuSprites[MENU_DIALOG].MovePosition(f_dialogbase, 0.0f, 900.0f, f_layer, 5, Sprite.InterpolationMode.Add);

				if (f_sprites != null)
				{
					// チュートリアル背景をずらす
					f_sprites[0].SetPosition(0, 118, -700.0f);
					// 上へスライド
					f_sprites[0].MovePosition(0, 118 + 900, -700.0f, 5, Sprite.InterpolationMode.Add);
				}
				break;
			// 移動（Tips用）
			case AnimationType.MovingTips:
				// メニュー位置をずらす
				f_menuSprites[MENU_DIALOG].SetPosition(f_dialogbase, 0, 0, f_layer);

				// (640, -960)へスライド
				f_menuSprites[MENU_DIALOG].MovePosition(f_dialogbase, 640, -960, f_layer, 15, Sprite.InterpolationMode.Linear);
				break;
		}
	}

	#endregion

	#region パブリック

	/// <summary>
	/// 選択ボタン取得
	/// </summary>
	/// <returns> タッチボタン </returns>
	public ButtonType GetSelectButton()
	{
		return f_select;
	}

	/// <summary>
	/// ボタン 表示
	/// </summary>
	/// <param name="buttonType"> ボタンタイプ </param>
	public void ShowButton(ButtonType buttonType)
	{
		// 表示
		f_menuSprites[MENU_DIALOG].SetVisible(ButtonNames[(int)buttonType], true);
	}

	/// <summary>
	/// ボタン 非表示
	/// </summary>
	/// <param name="buttonType"> ボタンタイプ </param>
	public void HideButton(ButtonType buttonType)
	{
		// 非表示
		f_menuSprites[MENU_DIALOG].SetVisible(ButtonNames[(int)buttonType], false);
	}

	/// <summary>
	/// ボタン 非表示
	/// </summary>
	public void HideButtonAll()
	{
		for (int i = 0; i < ButtonNames.Length; i++)
		{
			f_menuSprites[MENU_DIALOG].SetVisible(ButtonNames[i], false);
		}
	}

	/// <summary>
	/// ボタン 位置決め
	/// </summary>
	/// <param name="buttonType"> ボタンタイプ </param>
	/// <param name="alignmentType"> アラインメント タイプ</param>
	/// <param name="offsetY"> Y方向オフセット </param>
	public void SetButtonAlignment(ButtonType buttonType, AlignmentType alignmentType, float offsetY = 0.0f)
	{
		// Left and right are set to a fixed -160 or +160. Only Y keeps the menu's own value, plus
		// offsetY.
		Vector3 pos = f_menuSprites[MENU_DIALOG].GetPosition(ButtonNames[(int)buttonType]);

		float posX = 0.0f;
		if (alignmentType == AlignmentType.Center)
		{
			posX = 0.0f;
		}
		if (alignmentType == AlignmentType.Left)
		{
			posX = -160.0f;
		}
		if (alignmentType == AlignmentType.Right)
		{
			posX = 160.0f;
		}

		// ボタン位置
		f_menuSprites[MENU_DIALOG].SetPosition(ButtonNames[(int)buttonType], posX, pos.y + offsetY, pos.z); 
	}

	/// <summary>
	/// ボタン サウンド設定
	/// </summary>
	/// <param name="buttonType"> ボタンタイプ </param>
	/// <param name="soundName"> サウンド名 </param>
	public void SetButtonSound(ButtonType buttonType, string soundName)
	{
		// ボタンサウンド設定
		f_menuSprites[MENU_DIALOG].SetButtonSound(ButtonNames[(int)buttonType],
												soundName,
												MenuSprite.ButtonEventType.Decided);
	}

	/// <summary>
	/// 表示サウンド設定
	/// </summary>
	/// <param name="soundName"> サウンド名 </param>
	public void SetOpenSound(string soundName)
	{
		f_openSoundName = soundName;
	}
	
	/// <summary>
	/// チュートリアルページ
	/// </summary>
	/// <param name="pageNo"> ページ番号 </param>
	private void SetTutorialPage(int pageNo)
	{
		// pageNo indexes the shown order in f_pageList, while page is the img_list index stored
		// there; text and image are looked up by page, the counter by pageNo. Example: pageList
		// {3, 0}, pageNo 0 → page 3, text rows 11 and 10, counter shows 1 of 2.
		int page = f_pageList[pageNo];

		// テキスト取得
		string sub_title = Utility.GetText("tutorial", page * 3 + 2);
		string description = Utility.GetText("tutorial", page * 3 + 1);
		// If the subtitle row is absent the page is left unchanged; texts, counter and image keep
		// the previous page's content.
		if (sub_title == null)
		{
			return;
		}
		// 説明テキスト
		f_menuSprites[MENU_DIALOG].SetText("text_00", description);
		// サブタイトルテキスト
		f_menuSprites[MENU_DIALOG].SetText("text_01", sub_title);
		// ページ情報
		f_menuSprites[MENU_DIALOG].SetNumberValue("number_00_s_orange1", pageNo + 1, MenuSprite.AlignmentType.Right);
		f_menuSprites[MENU_DIALOG].SetNumberValue("number_01_s_orange1", f_pageMax, MenuSprite.AlignmentType.Left);
		// Relies on f_sprites, which only the Tutorial and HowToPlay initializers create; calling
		// this for any other dialog type throws.
		f_sprites[0].SetImage(img_list[page], Sprite.CenterPoint.Center, true);
	}

	/// <summary>
	/// 能力標記取得
	/// </summary>
	/// <param name="characterTypeParam"></param>
	/// <param name="skillType"></param>
	/// <returns></returns>
	private string GetSkillParam(CharacterTypeParams characterTypeParam, int skillType)
	{
		// 上昇かどうか
		bool isUp = true;

		// 関数内共通文字列
		string result = string.Empty;

		switch (skillType)
		{
			case SKILL_TYPE_SCORE_BONUS:
				// 文字列を変換
				result = characterTypeParam.scoreBonusRate.ToString() + "％";

				// 文字列の正、負をチェック
				isUp = IsNegativeNumber(characterTypeParam.scoreBonusRate, true);
				break;
			case SKILL_TYPE_JUMP_POWER:
				// 文字列を変換
				result = Mathf.Abs(characterTypeParam.jumpPowerRate).ToString() + "％";

				// 文字列の正、負をチェック
				isUp = IsNegativeNumber(characterTypeParam.jumpPowerRate, false);
				break;
			case SKILL_TYPE_JUMP_COUNT:
				// 文字列を変換
				result = characterTypeParam.jumpCount.ToString() + "回";

				// 文字列の正、負をチェック
				isUp = IsNegativeNumber(characterTypeParam.jumpCount, true);
				break;
			case SKILL_TYPE_CAT_BOX_BONUS:
				// 文字列を変換
				result = characterTypeParam.catBoxBonusRate.ToString() + "％";

				// 文字列の正、負をチェック
				isUp = IsNegativeNumber(characterTypeParam.catBoxBonusRate, true);
				break;
			case SKILL_TYPE_LOST_ARTICLE_SUCTION:
				// 文字列を変換
				result = characterTypeParam.lostArticleSuctionRate.ToString() + "％";

				// 文字列の正、負をチェック
				isUp = IsNegativeNumber(characterTypeParam.lostArticleSuctionRate, true);
				break;
			case SKILL_TYPE_FEVER_BONUS:
				// 文字列を変換
				result = characterTypeParam.feverBonusRate.ToString() + "％";

				// 文字列の正、負をチェック
				isUp = IsNegativeNumber(characterTypeParam.feverBonusRate, true);
				break;
			case SKILL_TYPE_EAT_CAT:
				// Eat-cat is a yes/no flag with no number; the switch below turns it into あり or
				// なし.
				result = string.Empty;

				// 有無をチェック
				isUp = characterTypeParam.eatCat;
				break;
			case SKILL_TYPE_COIN_BONUS:
				// 文字列を変換
				result = characterTypeParam.coinBonusRate.ToString() + "％";

				// 文字列の正、負をチェック
				isUp = IsNegativeNumber(characterTypeParam.coinBonusRate, true);
				break;
			case SKILL_TYPE_ALIVE_COUNT:
				// 文字列を変換
				result = characterTypeParam.aliveCount.ToString() + "回";

				// 文字列の正、負をチェック
				isUp = IsNegativeNumber(characterTypeParam.aliveCount, true);
				break;
			case SKILL_TYPE_LOST_ARTICLE_TIME:
				// 文字列を変換
				result = characterTypeParam.lostArticleTime.ToString() + "秒";

				// 文字列の正、負をチェック
				isUp = IsNegativeNumber((int)characterTypeParam.lostArticleTime, true);
				break;
			case SKILL_TYPE_CANNED_TUNA_TIME:
				// 文字列を変換
				result = characterTypeParam.cannedTunaTime.ToString() + "秒";

				// 文字列の正、負をチェック
				isUp = IsNegativeNumber((int)characterTypeParam.cannedTunaTime, true);
				break;
			case SKILL_TYPE_COIN_SCORE:
				// 文字列を変換
				result = characterTypeParam.coinScoreRate.ToString() + "％";

				// 文字列の正、負をチェック
				isUp = IsNegativeNumber(characterTypeParam.coinScoreRate, true);
				break;
			case SKILL_TYPE_FISHMONGER_BONUS:
				// 文字列を変換
				result = characterTypeParam.fishmongerBonusRate.ToString() + "％";

				// 文字列の正、負をチェック
				isUp = IsNegativeNumber(characterTypeParam.fishmongerBonusRate, true);
				break;
			case SKILL_TYPE_SPYKIT_BONUS:
				// 文字列を変換
				result = characterTypeParam.spykitBonusTime.ToString() + "秒";

				// 文字列の正、負をチェック
				isUp = IsNegativeNumber((int)characterTypeParam.spykitBonusTime, true);
				break;
			case SKILL_TYPE_FEVER_TIME:
				// 文字列を変換
				result = characterTypeParam.feverTime.ToString() + "秒";

				// 文字列の正、負をチェック
				isUp = IsNegativeNumber((int)characterTypeParam.feverTime, true);
				break;
			case SKILL_TYPE_EAT_CAT_BONUS:
				// 文字列を変換
				result = characterTypeParam.eatCatBonusRate.ToString() + "％";

				// 文字列の正、負をチェック
				isUp = IsNegativeNumber(characterTypeParam.eatCatBonusRate, true);
				break;
		}

		switch (skillType)
		{
			// 回数は付加なし
			case SKILL_TYPE_JUMP_COUNT:
				break;
			case SKILL_TYPE_ALIVE_COUNT:
				break;
			// ねこ食はあり、なし
			case SKILL_TYPE_EAT_CAT:
				if (isUp)
				{
					result += "あり";
				}
				else
				{
					result += "なし";
				}
				break;

			default:
				if (isUp)
				{
					result += "ＵＰ";
				}
				else
				{
					result += "ＤＯＷＮ";
				}
				break;
		}

		return result;
	}

	/// <summary>
	/// 数字の正負判定
	/// </summary>
	/// <param name="value"></param>
	/// <param name="zero"></param>
	/// <returns></returns>
	private bool IsNegativeNumber(int value, bool zero = true)
	{
		// 0の場合
		if (value == 0)
		{
			return zero;
		}
		else
		{
			return (value > 0);
		}
	}
	#endregion

	#region テキスト情報

	/// <summary>
	/// テキスト情報
	/// </summary>
	public class TextInfo
	{
		public Vector3 position;
		public Color color;
		public Text.AlignmentType alignmentType;

		public TextInfo(Vector3 inPosition, Color inColor, Text.AlignmentType inAlignmentType)
		{
			position = inPosition;
			color = inColor;
			alignmentType = inAlignmentType;
		}
	}

	#endregion
}
