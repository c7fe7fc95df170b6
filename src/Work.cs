/*
 * Holds the game's shared state as static fields: scene references, master data lists, save
 * entities and per-run counters, with helpers that read and update them. The flag helpers treat
 * enum values or 1-based numbers as bit positions in integer masks on the save entities. The card
 * helpers keep one clamped count per id in systemData.cardDataList, and the lookup helpers scan
 * master lists and return the first match. Nothing here assigns the save entities or lists, so
 * they must be set before any helper that dereferences them runs.
 */
using UnityEngine;
using System.Collections.Generic;

////////////////////////////////////////////////////////////////
/// 作業用クラス.
////////////////////////////////////////////////////////////////
public class Work 
{
	/// <summary> レンダリングターゲット. </summary>
	public enum RenderTarget
	{
		Render3D	= 0,
		/// <summary>
		/// The later members count on from 8, so Skybox is 9 and Debug is 10.
		/// </summary>
		Render2D	= 8,
		Skybox,
		Debug,
	}
	/// <summary> カメラタイプ. </summary>
	public enum CameraType
	{
		Main	= 0,
		UI,

		/// <summary>
		/// Max is 2, the number of camera types declared before it.
		/// </summary>
		Max,
	}
	
	/// <summary>システムフラグ</summary>
	public enum SystemFlag
	{
		/// <summary>
		/// Each value is a bit position in systemData.systemFlags: Init is mask 1 and MyPageUpdate
		/// is mask 2.
		/// </summary>
		Init,			// 初回起動.
		MyPageUpdate,	// マイページ更新.
	}
	
	/// <summary>チュートリアルフラグ</summary>
	public enum TutorialFlag
	{
		/// <summary>
		/// Values are bit positions in systemData.tutorialFlags, so FirstResult is mask 32. Num
		/// shares the value 5 with FirstResult, and None at 31 maps to 1 &lt;&lt; 31, the sign bit
		/// of an int.
		/// </summary>
		FirstGame = 0,		// 最初のゲーム→１プレイ目.
		FirstObstacle,		// 最初の障害物→移動.
		FirstCatBox,		// 最初の箱ネコ→箱ネコのバウンド.
		FirstLostArticle,	// 最初の忘れ物→忘れ物の取得.
		FirstDash,			// 最初のダッシュ→スクロールリミット解除.
		FirstResult,		// 最初のリザルト画面→リザルト増減＆紫陽花.
		Num = 5,
		None = 31,
	}

	/// <summary> 失敗原因タイプ. </summary>
	public enum CauseOfDeathType
	{
		/// <summary>
		/// Pushed is 0, and it is also the starting value of causeOfDeathType.
		/// </summary>
		Pushed = 0,	// エネルギー吸収失敗.
		Eaten,		// ライオンに食われた.
		Involved,	// 巻き込まれ.
		Drowned,	// 溺れ死.
	}

	/// <summary> ゲーム設定タイプ. </summary>
	public enum GameSettingType
	{
		/// <summary>
		/// Values run from 0 in declaration order and end with GimmickSpykitTime at 16, seventeen
		/// members in all.
		/// </summary>
		SwipeWeight = 0,			// キャラクタ移動量.
		SwipeLimit,					// キャラクタ戻りリミット.
		CharacterJumpPower,			// キャラクタのジャンプ力.
		ScrollLimit,				// スクロールリミット.
		continueInvincibleTime,		// コンティニュー後の無敵時間.
		FeverTime,					// フィーバーの時間.
		FeverWaitTime,				// フィーバー発生の待機時間.

		//ギミック.
		GimmickLionMoveSpeed,			// ライオンの移動速度.
		GimmickCatBallMoveSpeed,		// 玉ネコの移動速度.
		GimmickSmallBoardDurability,	// 小さな板の耐久値.
		GimmickUnderConstructionFriction,	// 工事中の摩擦値.
		GimmickSuperSilvervineTime,			// スーパーシルバーフィッシュの持続時間.
		GimmickSuperSilvervineSpeed,		// スーパーシルバーフィッシュの移動速度.
		HyperSuperSilvervineTime,			// ハイパースーパーシルバーフィッシュの持続時間.
		GimmickCannedTunaTime,				// 猫缶持続時間.
		GimmickCannedRate,					// 猫缶効果率.
		GimmickSpykitTime,					// スパイキット時間.
	}
	
	// セーブデータ・エンティティ.
	public static SaveCharacterDataEntity 		characterData 	= null;	// キャラクターデータ.
	/// <summary>
	/// The three save entities start as null. The achievement and character helpers below
	/// dereference them without checking, so they must be loaded first.
	/// </summary>
	public static SaveAchievementDataEntity		achievementData	= null;	// アチーブメントデータ.
	public static SaveDebugDataEntity			debugData		= null;	// デバックデータ.

	// カメラ.
	public static GameCamera[] cameras;
	
	// 各シーンの参照.
	public static Ci			ci;
	/// <summary>
	/// Scene references are bare static fields with no registration logic, and each holds whatever
	/// was last assigned to it, including null.
	/// </summary>
	public static Title			title;
	public static Information	information;
	public static Menu			menu;	
	public static Customize		customize;
	public static Purchase		purchase;
	public static Collection	collection;
	public static Ranking		ranking;
	public static Game			game;
	public static Result		result;
	public static Setting		setting;
	public static Wipe			wipe;
	public static Pause			pause;
	public static Continues		continues;
	public static GimmickParams	gimmickParams;
	public static Dialog		dialog;
	public static AdBanner		adBanner;
	public static Map			map;
	public static DebugMenu		debugMenu;
	public static GimmickPool	gimmickPool;
	public static MapPool		mapPool;
	public static GameServicesManager gameServicesManager;

	// ゲーム内課金.
	public static PurchaseMenu	purchaseMenu;
	public static FishMongerAlert fishalert;
	public static StoreManager	storeManager;

	// マスターデータ・リスト.
	public static List<CharacterParams> 		characterParamList 		= null;
	/// <summary>
	/// Searched by type and level together through GetCharacterTypeParams.
	/// </summary>
	public static List<CharacterTypeParams> 	characterTypeParamList 	= null;
	public static List<CollectionParams> 		collectionParamList 	= null;
	public static PhysicMaterial				objectPhysicMaterial;

	// キャラ関係.
	public static CharacterGroup				characterGroup;		// キャラクター・グループ.
	public static Character						character;			// キャラクター.
	public static GameCount 					gameCount = null;			// ゲーム中のカウント用.

	// admob ID.
	public static AdmobDataInfo 				admobDataInfo;

	// ゲーム設定リスト.
	public static List<float>					gameSettingParamList	= null;

	// コインリスト.
	public static List<CoinParams>				coinParamList;

	// 実績リスト.
	public static List<AchievementParams>		achievementParamList;
	
	// 足場リスト.
	public static List<GroundParams>			groundParamList = null;
	
	// ギミック配置リスト.
	public static List<GimmickLayoutInfo>		gimmickLayoutInfoList;
	
	// マップデータリスト.
	public static List<MapParams>				mapParamList;

	// ギミック出現リスト
	public static List<GimmickEntryInfo>		gimmickEntryInfoList;	// ギミック登場リスト.
	/// <summary>
	/// Searched by id through GetGimmickAndGroundInfo, and randomGimmickInfoList is searched the
	/// same way through GetRandomGimmickInfo.
	/// </summary>
	public static List<GimmickAndGroundInfo>	gimmickAndGroundInfoList;
	public static List<RandomGimmickInfo>		randomGimmickInfoList;	// ランダムギミック.

	// ギミック登場カウンターList.
	public static List<string>					gimmickEntryIds;

	//実績リスト
	public static List<AchievementEntryParams>	achievementEntryList;

	//アイテムリスト
	public static List<ItemDataInfo>			itemDataInfoList;

	//箱ネコ確率リスト
	public static List<BoxCatInfo>				boxCatInfoList;

	//ゲームLVリスト
	public static List<GameLevelInfo>			gameLevelInfoList;

	// ゲーム内課金リスト.
	public static List<InAppDataInfo>			moneyInAppDataInfoList = null;
	public static List<InAppDataInfo>			coinInAppDataInfoList = null;

	// 称号リスト
	public static List<TitleInfo>				titleInfoList = null;

	// 床・壁.
	public static List<Mesh> 					leftWallMeshList;
	public static List<Mesh> 					rightWallMeshList;

	// ゲーム中に参照するパラメータ.
	public static long		score				= 0;	// スコア
	/// <summary>
	/// GetLevelRate reads this: levels 1 to 7 pick a multiplier, and any other value gives 1.0.
	/// </summary>
	public static int		level				= 0;	// ゲームの難易度.
	public static int		bonusLevel			= 0;	// ボーナス倍率段階.
	public static int		numCoins			= 0;	// コイン枚数.
	public static int		numCatBoxes			= 0;	// 箱ネコ数.
	public static int		numCards			= 0;	// カード獲得数.
	public static int 		money				= 0;	// お金.
	public static int		runningDistance		= 0;	// 走行距離.
	public static int		feverGauge			= 0;	// フィーバーゲージ.
	public static int 		feverTime			= 0;	// フィーバータイム(フィーバー中に取得したパーセント)
	public static int 		addBoxCatBonusRate	= 0;	// 箱ネコボーナス増加量
	public static int 		superSilvervineTime	= 0;	// スーパーシルバーフィッシュ持続時間.
	public static int 		cannedTunaTime 		= 0;	// 猫缶持続時間.
	public static int 		spykitTime 			= 0;	// スパイキット時間.
	public static int 		invincibleTime	 	= 0;	// 無敵時間
	public static int		continueCount		= 0;	// コンティニュー回数.
	public static int		freeContinueMax		= 0;	// 使用：無料回数.

	// コンティニュー時に必要なコイン枚数
	public static int		requiredCoins		= 0;

	public static int 		scene				= 0;	// どのシーンに向かうか.
	public static float		scoreBonusRate		= 1.0f;	// スコア増加量
	public static BuyingType buyingType			= BuyingType.Money;	// フィーバーのタイプ
	public static bool fishmongerAttacked		= false; // いさばやきにあったかのフラグ;

	// ゲーム終了時に参照するパラメータ.
	public static List<string>		usedItemIdList		= null;	// 使用アイテムIDリスト
	public static bool		firstObstacleEntry	= false;	// 最初の障害物.
	public static bool		firstCatBoxEntry	= false;	// 最初の箱ネコ.
	public static bool		firstLostArticleEntry	= false;	// 最初の忘れ物.
	public static bool		gimmicksEnabled		= false;	// 再開時にギミックをスキップする.
	public static string	

							rankingId			= "YOUR_RANKING_ID";	// スコアアタックランキングID.
	/// <summary>
	/// -1 marks the count as not yet computed. GetCharacterTypeMax fills it on the first call and
	/// returns the cached value afterwards, so it must be set back to -1 if characterParamList is
	/// replaced.
	/// </summary>
	public static int 		characterTypeMax 	= -1;		// キャラの種類最大数.
	public static CauseOfDeathType causeOfDeathType = CauseOfDeathType.Pushed;	// 死亡タイプ.

	//端末に保存するもの.
	public static SaveSystemDataEntity	systemData = null;	// システムデータ.

	//ライセンスID.
	public static string			licenseKey = null;
	
	// ゲーム内課金準備フラグ.
	public static bool			inAppLoaded = false;
	
	// バックキー制御.
	public static bool backKeyLocked				= false;	// バックキーのバックを抑制する(デバックのメニューが出たら不具合が出るので)
	
	// マップシーン専用 ////////////////
	public static float forceMapScrollSpeed = 0.0f;// マップシーンてのスクロールの強さ
	
	// ゲームシーン専用 ////////////////
	public static bool isOnMud				= false;// 泥を踏んでスローになっているかのフラグ.
	public static bool fevered 				= false; // フィーバー突入のフラグ.

	public static bool firstConnected;
	
	///////////////////////////////////////////////////////////////////////////////
	/// システムフラグのセット.
	///////////////////////////////////////////////////////////////////////////////
	public static void SetSystemFlag(SystemFlag flag){
		// ORs in the one bit chosen by the enum value and leaves the others intact, so
		// MyPageUpdate (1) sets mask 2. systemData must already be assigned.
		systemData.systemFlags |= 1 << (int)flag;
	}
	///////////////////////////////////////////////////////////////////////////////
	/// システムフラグのリセット.
	///////////////////////////////////////////////////////////////////////////////
	public static void ResetSystemFlag(SystemFlag flag){
		// The inverted mask clears only that bit: flags 3 become 2 when Init is reset.
		systemData.systemFlags &= ~(1 << (int)flag);
	}
	///////////////////////////////////////////////////////////////////////////////
	/// システムフラグのチェック.
	///////////////////////////////////////////////////////////////////////////////
	public static bool CheckSystemFlag(SystemFlag flag){
		// True when the flag's bit is set, whatever the other bits hold.
		if((systemData.systemFlags & (1 << (int)flag)) != 0){
			return true;
		}else{
			return false;
		}
	}

	///////////////////////////////////////////////////////////////////////////////
	/// チュートリアルフラグのセット.
	///////////////////////////////////////////////////////////////////////////////
	public static void SetTutorialFlag(TutorialFlag flag){
		// Uses the same bit scheme as the system flags, but on tutorialFlags: FirstDash (4) sets
		// mask 16.
		systemData.tutorialFlags |= 1 << (int)flag;
	}
	///////////////////////////////////////////////////////////////////////////////
	/// チュートリアルフラグのリセット.
	///////////////////////////////////////////////////////////////////////////////
	public static void ResetTutorialFlag(TutorialFlag flag){
		// Clears only the chosen bit: tutorialFlags 48 become 32 when FirstDash is reset.
		systemData.tutorialFlags &= ~(1 << (int)flag);
	}
	///////////////////////////////////////////////////////////////////////////////
	/// チュートリアルフラグのチェック.
	///////////////////////////////////////////////////////////////////////////////
	public static bool CheckTutorialFlag(TutorialFlag flag){
		if((systemData.tutorialFlags & (1 << (int)flag)) != 0){
			return true;
		}else{
			return false;
		}
	}
	
	///////////////////////////////////////////////////////////////////////////////
	/// カードの枚数を返す.
	/// in  : カードの名前
	/// ret : 所持カードの枚数
	///////////////////////////////////////////////////////////////////////////////
	public static int GetCardMax(string id){
		
		// A linear search for the first record with this id. A missing card returns 0, the same as
		// a card held zero times.
		foreach(SaveCardData saveCardData in systemData.cardDataList){
			if(saveCardData.id == id){
				return saveCardData.max;
			}
		}
		return 0;
	}

	/// <summary>
	/// Writes an absolute count clamped to 0–99, so 150 stores 99 and -3 stores 0. The card is
	/// marked new whether its record already existed or is created here.
	/// </summary>
	public static void SetCardMax(string id, int value)
	{
		bool flag = false;
		foreach(SaveCardData saveCardData in systemData.cardDataList)
		{
			if(saveCardData.id == id)	{
				saveCardData.max = Utility.Clamp(value, 0, 99);
				saveCardData.newCard = true;
				flag = true;
				break;
			}
		}
		// No record matched, so a new one is appended with the same clamp and the new mark.
		if(!flag)
		{
			SaveCardData saveCardData = new SaveCardData();
			saveCardData.id = id;
			saveCardData.newCard = true;
			saveCardData.max = Utility.Clamp(value, 0, 99);
			systemData.cardDataList.Add(saveCardData);
		}
	}
	///////////////////////////////////////////////////////////////////////////////
	/// カードの枚数を増やす.
	/// in  : カードの名前.
	/// in  : 増やす枚数.
	/// ret : void.
	///////////////////////////////////////////////////////////////////////////////
	public static void AddCardMax(string id, int addValue = 1)
	{
		// Adds to the stored count and clamps it to 0–99, so 98 plus 5 stores 99, and a negative
		// addValue can lower the count. Existing records keep their new mark; only a newly created
		// record is marked new.
		bool flag = false;
		foreach(SaveCardData saveCardData in systemData.cardDataList)
		{
			if(saveCardData.id == id)
			{
				saveCardData.max = Utility.Clamp((saveCardData.max + addValue), 0, 99);
				flag = true;
				break;
			}
		}
		
		// A missing card starts from addValue alone, clamped, so adding -2 creates a record at 0.
		if(!flag)
		{
			SaveCardData saveCardData = new SaveCardData();
			saveCardData.id = id;
			saveCardData.max = Utility.Clamp(addValue, 0, 99);
			saveCardData.newCard = true;
			systemData.cardDataList.Add(saveCardData);
		}
	}
	
	///////////////////////////////////////////////////////////////////////////////
	/// カードが新たに手に入れたものかを判定.
	/// in   : カードの保存名
	/// ret : true:	新カード
	///		  false:既取得カード
	///////////////////////////////////////////////////////////////////////////////
	public static bool IsNewCard(string id)
	{
		// Returns the new mark of the first matching record, and an unknown id reads as not new.
		foreach(SaveCardData saveCardData in systemData.cardDataList)
		{
			if(saveCardData.id == id)
			{
				return saveCardData.newCard;
			}
		}
		return false;
	}

	public static void SetNewCard(string id, bool newCard){
		// Only updates an existing record; an unknown id is ignored rather than created.
		foreach(SaveCardData saveCardData in systemData.cardDataList){
			if(saveCardData.id == id){
				saveCardData.newCard = newCard;
				break;
			}
		}
	}

	public static bool IsAcquisitionCharacter(string chracterId)
	{
		// The loop variable reuses the name of the static characterData field, so inside the loop
		// the field is reached as Work.characterData. Null entries are skipped, and a null list or
		// an unknown id gives false.
		if(	characterData.characterDataList != null){
			foreach(CharacterDataEntity characterData in Work.characterData.characterDataList){
				if(characterData == null){
					continue;
				}
				if(characterData.id == chracterId){
					return characterData.acquisition;
				}
			}
		}
		return false;
	}

	public static void SetAcquisitionCharacter(string chracterId, bool acquisition){
		// Updates the first record with this id and stops. Nothing is created when the id is
		// absent or the list is null.
		if(	characterData.characterDataList != null){
			foreach(CharacterDataEntity characterData in Work.characterData.characterDataList){
				if(characterData == null) {
					continue;
				}
				if(characterData.id == chracterId){
					characterData.acquisition = acquisition;
					break;
				}
			}
		}
	}

	public static CharacterDataEntity GetCharacterDataEntity(string chracterId){
		// Returns null when no record has this id.
		return characterData.characterDataList.Find(c => c.id == chracterId);
	}

	public static int GetCharacterType(string chracterId){
		// The id must exist in characterParamList. Otherwise Find returns null, and reading type
		// then throws NullReferenceException.
		CharacterParams chara = characterParamList.Find(c => c.id == chracterId);
		return chara.type;
	}

	public static CharacterLevelEntity GetCharacterLevelEntity(int characterType){
		return characterData.characterLevelList.Find(c => c.type == characterType);
	}

	public static int GetCharacterLevel(int characterType){
		// Falls back to 0 when the level list is null or has no entry for this type.
		if(characterData.characterLevelList != null){
			CharacterLevelEntity level = characterData.characterLevelList.Find(c => c.type == characterType);
			if(level != null){
				return level.level;
			}
		}
		return 0;
	}

	public static void SetCharacterLevel(int characterType, int level){
		if(characterData.characterLevelList != null){
			// Needs an existing entry for the type, since none is created. A missing entry makes
			// Find return null before the assignment.
			CharacterLevelEntity levelEntity = characterData.characterLevelList.Find(c => c.type == characterType);
			levelEntity.level = level;
		}
	}
	public static int GetCharacterTypeMax(){
		// Counts runs of equal type in list order and skips types of 999 and above. Types 0, 0, 1,
		// 2, 999 give 3, but 0, 1, 0 also give 3, so the list must be grouped by type for the
		// result to match the number of distinct types.
		if(characterTypeMax == -1)
		{
			int num = 0;
			int type = -1;

			foreach( CharacterParams charParams in characterParamList )
			{
				if(charParams.type < 999 && type != charParams.type)
				{
					type = charParams.type;
					num++;
				}
			}
			characterTypeMax = num;
		}
		return characterTypeMax;
	}

	#region SaveAchievementDataEntity

	///////////////////////////////////////////////////////////////////////////////
	/// 実績クリアフラグのセット
	///////////////////////////////////////////////////////////////////////////////
	public static void SetAchievementClearFlag(int flag){
		// Achievement numbers are 1-based, so flag 1 sets bit 0. The & 31 keeps the shift within
		// 0–31, so flag 33 also maps to bit 0 and flag 0 maps to bit 31.
		achievementData.clearFlags |= 1 << ((flag-1) & 31);
	}
	///////////////////////////////////////////////////////////////////////////////
	/// 実績クリアフラグのリセット
	///////////////////////////////////////////////////////////////////////////////
	public static void ResetAchievementClearFlag(int flag){
		
		// Clears the same bit that SetAchievementClearFlag sets for this number.
		achievementData.clearFlags &= ~(1 << ((flag-1) & 31));
	}
	
	///////////////////////////////////////////////////////////////////////////////
	/// 実績クリアフラグのチェック
	///////////////////////////////////////////////////////////////////////////////
	public static bool CheckAchievementClearFlag(int flag){
		
		// C# masks an int shift count to its low five bits, so this picks the same bit as the & 31
		// in the setter and the resetter.
		if((achievementData.clearFlags & (1 << (flag-1))) != 0){
			return true;
		}else{
			return false;
		}
	}
	
	#endregion SaveAchievementDataEntity
	
	
	///////////////////////////////////////////////////////////////////////////////
	/// キャラクタIDからパラメータテーブルの取得.
	///////////////////////////////////////////////////////////////////////////////
	public static CharacterParams GetCharacterParams(string chracterId){
		return characterParamList.Find(c => c.id == chracterId);
	}

	///////////////////////////////////////////////////////////////////////////////
	/// キャラクターをキャラ番号から検索しパラメーターを返す.
	/// in  : キャラ番号.
	/// ret : キャラクターのパラメータ.
	///////////////////////////////////////////////////////////////////////////////
	public static CharacterParams GetCharacterParams(int chracterNo){
		// A direct index: chracterNo must be in range, or the list throws
		// ArgumentOutOfRangeException.
		return characterParamList[chracterNo];
	}
	
	public static int CharacterIdToCharacterNo(string characterId)
	{
		// Returns the zero-based position of the first match. An unknown id also returns 0, which
		// cannot be told apart from the first character.
		int characterNo = 0;
		foreach(CharacterParams characterParams in characterParamList)
		{
			if(characterParams.id == characterId)
			{
				return characterNo;
			}
			characterNo++;
		}
		return 0;
	}

	///////////////////////////////////////////////////////////////////////////////
	/// キャラクタータイプとレベルからパラメータテーブルの取得.
	///////////////////////////////////////////////////////////////////////////////
	public static CharacterTypeParams GetCharacterTypeParams(int type, int level){
		// Both type and level must match; returns null when no such pair exists.
		return characterTypeParamList.Find(c => (c.type == type) && (c.level == level));
	}
	
	///////////////////////////////////////////////////////////////////////////////
	/// コレクションIDからパラメータテーブルの取得.
	///////////////////////////////////////////////////////////////////////////////
	public static CollectionParams GetCollectionParams(string characterId){
		// Returns the first collection whose id equals the argument, or null.
		return collectionParamList.Find(c => c.id == characterId);
	}

	///////////////////////////////////////////////////////////////////////////////
	/// タブ№でそのタブに所属しているキャラをListにして渡す.
	///////////////////////////////////////////////////////////////////////////////
	public static List<CollectionParams> GetCollectionList(int tabNo = -1){
		// The default -1 fails the tabNo != -1 test for every entry, so a call with no argument
		// returns an empty list. Any other value returns the matching entries in list order.
		List<CollectionParams> collectionList = new List<CollectionParams>();
		foreach( CollectionParams collectionParams in collectionParamList ){
			if(tabNo != -1 && collectionParams.tabNo == tabNo)
			{
				collectionList.Add(collectionParams);
			}
		}
		return collectionList;
	}

	public static string GetCollectionCharacterID(int tabNo, int collectionNo)
	{
		foreach( CollectionParams collectionParams in collectionParamList )
		{
			// Both the tab number and the collection number must match; returns null when no entry
			// fits.
			if(collectionParams.tabNo == tabNo && collectionParams.collectionNo == collectionNo)
			{
				return collectionParams.id;
			}
		}
		return null;
	}

	///////////////////////////////////////////////////////////////////////////////
	/// 小判IDからパラメータテーブルの取得.
	///////////////////////////////////////////////////////////////////////////////
	public static CoinParams GetCoinParams(string coinId){
		// Returns the first coin with this id, or null.
		return coinParamList.Find(c => c.id == coinId);
	}

	///////////////////////////////////////////////////////////////////////////////
	/// アチーブメントNoからパラメータテーブルの取得.
	///////////////////////////////////////////////////////////////////////////////
	public static AchievementParams GetAchievementParams(int achievementNo){
		// Matches on the no field, not on list position; returns null when absent.
		return achievementParamList.Find(c => c.no == achievementNo);
	}

	///////////////////////////////////////////////////////////////////////////////
	/// 足場のIDからパラメータテーブルの取得.
	///////////////////////////////////////////////////////////////////////////////
	public static GroundParams GetGroundParam(string groundId){
		// A linear scan that returns the first ground with this id, or null. The gimmick and
		// random gimmick lookups below work the same way on their own lists.
		foreach(GroundParams groundParam in groundParamList){
			if(groundParam.id == groundId){
				return groundParam;
			}
		}
		return null;
	}

	public static GimmickLayoutInfo GetGimmickLayoutInfo(string gimmickLayoutId){
		foreach(GimmickLayoutInfo layoutInfo in gimmickLayoutInfoList){
			if(layoutInfo.id == gimmickLayoutId){
				return layoutInfo;
			}
		}
		return null;
	}

	public static GimmickEntryInfo GetGimmickEntryInfo(string gimmickEntryId){
		foreach(GimmickEntryInfo gimmickEntryInfo in gimmickEntryInfoList){
			if(gimmickEntryInfo.id == gimmickEntryId){
				return gimmickEntryInfo;
			}
		}
		return null;
	}

	public static GimmickAndGroundInfo GetGimmickAndGroundInfo(string gimmickEntryId){
		foreach(GimmickAndGroundInfo gimmickEntryInfo in gimmickAndGroundInfoList){
			if(gimmickEntryInfo.id == gimmickEntryId){
				return gimmickEntryInfo;
			}
		}
		return null;
	}

	public static RandomGimmickInfo GetRandomGimmickInfo(string gimmickId){
		foreach(RandomGimmickInfo info in randomGimmickInfoList){
			if(info.id == gimmickId){
				return info;
			}
		}
		return null;
	}

	///////////////////////////////////////////////////////////////////////////////
	/// ゲーム中の箱ねこ出現確率からパラメータテーブルの取得.
	///////////////////////////////////////////////////////////////////////////////
	public static BoxCatInfo GetBoxCatInfo(int gameLevel){
		// An exact match on gameLevel, so a level with no row gives null.
		return boxCatInfoList.Find(c => c.gameLevel == gameLevel);
	}

	///////////////////////////////////////////////////////////////////////////////
	/// ゲームレベルからパラメータテーブルの取得.
	///////////////////////////////////////////////////////////////////////////////
	public static GameLevelInfo GetGameLevelInfo(int gameLevel){
		// An exact match on level; returns null when no row exists.
		return gameLevelInfoList.Find(c => c.level == gameLevel);
	}

	///////////////////////////////////////////////////////////////////////////////
	/// パーセントから倍率への変換式.
	///////////////////////////////////////////////////////////////////////////////
	public static float PersentToRate(int persent){
		// Adds the percentage to a base of 1: 20 gives 1.2, 0 gives 1.0 and -50 gives 0.5.
		return 1.0f + (float)persent / 100.0f;
	}

	///////////////////////////////////////////////////////////////////////////////
	/// ネコの数と難易度の倍率からスコアを返す.
	///////////////////////////////////////////////////////////////////////////////
	public static int GetCatScore(int catNumber)
	{
		// characterGroup must be assigned, since GetCharacter(0) is called on it before the score
		// is computed.
		Character character = Work.characterGroup.GetCharacter(0);
		// 50 points per cat, times the level multiplier, truncated: 3 cats at level 4 give 50 * 3
		// * 2.5 = 375.
		int score = (int)(50 * catNumber * GetLevelRate());
		return score;
	}

	public static float GetLevelRate(){
		// Levels 1 to 7 read rateLevel[level - 1], so level 4 gives 2.5. Level 0, negative levels
		// and levels above 7 give 1.0.
		float[] rateLevel = {1.0f, 1.5f, 2.0f, 2.5f, 3.0f, 5.0f, 8.0f};
		//難易度配列を超えていたら　戻り値　1.0f
		if(level <= 0 || level > rateLevel.Length)
		{
			return 1.0f;
		}
		return rateLevel[level - 1];
	}

	public static int GetCollectionCardGetNum()
	{
		int count = 0;
		foreach (SaveCardData saveCardData in systemData.cardDataList)
		{
			// Card ids are parsed as integers, so a non-numeric id throws FormatException. Only
			// ids below 540 are counted.
			if(int.Parse(saveCardData.id) < 540)
			{
				count ++;
			}
		}
		return count;
	}
	
	// ゲーム内課金参照パラメータ(通貨)
	public enum BuyingType{
		Money,
		Coin,
	};
	
	public static void InitPartyTrack()
	{
		int appId = 0;
		string appKey = "YOUR_PARTYTRACK_APP_KEY";
		// Starts the Partytrack SDK with this app id and key.
		Partytrack.start(appId, appKey);
	}
	
	public static void SendPaymentToPartyTrack(string itemName, int itemPrice)
	{
		// Reports one unit at itemPrice in Japanese yen, with the price widened to double.
		Partytrack.sendPayment(itemName,1,"JPY",(double)itemPrice);
	}
	
	public static void SendEventIDToPartyTrack(int eventID)
	{
		// Reports an event by its numeric id.
		Partytrack.sendEvent(eventID);
	}
}
