/*
 * Loads the map's models, fills two shared object pools kept in Work, and runs the level's
 * scrollers. OnAwake loads assets, builds MapPool and GimmickPool, and creates the first scroller.
 * OnUpdate moves the main scroller and, every 20 seconds of movement, may create a scroller of
 * another loop type to hand over to. Each CreateNextBlock call picks a gimmick entry (or continues
 * the current one) and builds one ScrollObject from its next layout. Per-entry group counters
 * track coin gimmicks, and MapPool hands out inactive instances by name and takes them back.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;


/// <summary>
/// マップ
/// </summary>
public class Map : Task {
	
	// ループ状態
	public enum LoopState {
		/// <summary>
		/// Only Init is tested in this file: while the state is Init, CreateNextBlock always uses
		/// the flat layout "100000" and never chooses an entry.
		/// </summary>
		Init = 0,		// 初期状態
		Start,			// 開始中
		InGame,			// ゲーム中
		Finish,			// 終了中
	};
	
	// ループタイプ
	public enum LoopTypeLabel {
		/// <summary>
		/// OnUpdate casts Random.Range(0, 3) to this enum, so these three members with values 0 to
		/// 2 are exactly the loop types it can choose.
		/// </summary>
		AngleUp = 0,	// 上昇中
		AngleDown,		// 降下中
		Position,		// 上下移動中
	};
	
	// グループ情報
	public class GroupInfo {
		/// <summary>
		/// Matched against f_gimmickParentGroup, the sequence number given to each chosen entry.
		/// </summary>
		public int parentGroup;								// 親グループ
		/// <summary>
		/// Both arrays are indexed by (int)Gimmick.Group, so group values must stay below 10.
		/// groups is the live count that SubGimmickGroupCounter lowers; total only grows.
		/// </summary>
		public int[] groups = new int[10];	// グループ
		public int[] total = new int[10];	// 累計
	};
	
	// エントリー情報リスト
	public class EntryIdList {
		/// <summary>
		/// Taken from the id's digits in OnStart as id / 100 % 100.
		/// </summary>
		public int level;						// レベル
		public List< string > ids;				// ID
		public EntryIdList() {
			ids = new List< string >();
		}
	};
	
	// モデルのロードリスト
	private static string[] Models = new string[] {
		"map_101000",
		"map_101001",
		"map_101002",
		"map_101003",
		"map_101080",
		"map_101081",
		"map_101082",
		"map_101090",
		"map_400000",
		"map_500000",
		"matatabi_rolling",
		"michiri_model",
		"obj_build_00_plain_end_left",
		"obj_build_00_plain_end_right",
		"obj_build_00_plain_left",
		"obj_build_00_plain_right",
		"obj_roof_00_plain",
		"road_plain_00",
	};
	/// <summary>
	/// The meshes of every child of these models are collected into Work.leftWallMeshList in
	/// OnAwake.
	/// </summary>
	private static string[] LeftWallModels = new string[] {
		"map_200000",
		"map_200001",
		"map_200002",
		"map_200003",
		"map_200004",
		"map_200005",
		"map_200006",
		"map_200007",
		"map_200008",
		"map_200009",
		"map_200010",
		"map_200080",
		"map_200081",
		"map_200082",
		"map_200100",
	};
	/// <summary>
	/// Collected into Work.rightWallMeshList in the same order as the left walls.
	/// </summary>
	private static string[] RightWallModels = new string[] {
		"map_300000",
		"map_300001",
		"map_300002",
		"map_300003",
		"map_300004",
		"map_300005",
		"map_300006",
		"map_300007",
		"map_300008",
		"map_300009",
		"map_300010",
		"map_300080",
		"map_300081",
		"map_300082",
		"map_300100",
	};
	/// <summary>
	/// Loaded from the sprite path rather than the model path, and released in OnDestroy.
	/// </summary>
	private static string[] GimmickImages = new string[] {
		"gimmick_shadow_sign_s",
	};

	// メンバ変数
	private RollDownScroller f_rollDownScroller;		// ロールダウンスクローラー
	private RollUpScroller f_rollUpScroller;			// ロールアップスクローラー
	/// <summary>
	/// Starts as Position; OnAwake copies it into f_nextLoopType, so the initial AngleDown below is
	/// replaced before any update.
	/// </summary>
	private LoopTypeLabel f_loopType = LoopTypeLabel.Position;		// ループタイプ
	private LoopTypeLabel f_nextLoopType = LoopTypeLabel.AngleDown;	// 次のループタイプ
	/// <summary>
	/// Reset to local origin and identity rotation each time it is created or taken over.
	/// </summary>
	private BaseScroller f_mainScroller;				// メインスクローラー
	/// <summary>
	/// Set only while a handover is pending, that is, while f_changed is true.
	/// </summary>
	private BaseScroller f_nextScroller;				// 次のスクローラー
	private LoopState f_loopState;			// ループ状態
	private bool f_changed;					// スクローラー切り替えフラグ
	private string f_groundId = string.Empty;				// 地面ID
	private string f_gimmickId = string.Empty;				// ギミックID
	/// <summary>
	/// Both the scroller switch and the 20 second timer run only while the speed is above 0.5.
	/// </summary>
	private float f_loopSpeed = 5.0f;		// ループ速度
	/// <summary>
	/// Seconds of movement since the last scroller decision.
	/// </summary>
	private float f_timerCounter;			// タイマー
	/// <summary>
	/// Appended to each ScrollObject task name.
	/// </summary>
	private int f_counter;					// カウンタ
	private int f_scrollCount;				// スクローラー数

	/// <summary>
	/// The entry being played block by block; null makes the next CreateNextBlock choose a new
	/// entry.
	/// </summary>
	private GimmickEntryInfo f_gimmickEntryInfo;		// ギミック特別出現情報
	/// <summary>
	/// Index into f_gimmickLayoutInfos of the block CreateNextBlock returns next.
	/// </summary>
	private int f_gimmickEntryCount;					// ギミック特異出現情報の出現数
	/// <summary>
	/// Filled in OnStart: one list per level, each holding the entry ids with that level.
	/// </summary>
	private List< EntryIdList > f_entryIdList = new List< EntryIdList >();		// エントリーID情報
	/// <summary>
	/// Per-entry copies of the layouts, with random cells already resolved, so the shared layout
	/// data is left unchanged.
	/// </summary>
	private List< GimmickLayoutInfo > f_gimmickLayoutInfos = new List< GimmickLayoutInfo >();	// ギミック配置情報
	private LinkedList< GroupInfo > f_groupInfos = new LinkedList< GroupInfo >();		// グループ情報
	private int f_gimmickParentGroup;					// 親グループ(連番)
	private float f_totalDistance;				// 落ち始めてからの合計距離
	/// <summary>
	/// -1 means no count has been drawn yet; otherwise the number of new entries to wait before a
	/// level 91 entry.
	/// </summary>
	private int f_fishmongerEntryNum = -1;		// 魚屋さんの出現数
	private int f_fishmongerEntryCounter;		// 魚屋さんの出現数協力
	/// <summary>
	/// -1 means no count has been drawn yet; reaching the count allows thousand-digit-3 gimmicks
	/// for one entry.
	/// </summary>
	private int f_itemEntryNum = -1;			// アイテムの出現数
	private int f_itemEntryCounter;				// アイテムカウンター
	/// <summary>
	/// The previous entry id, used to keep the same entry from being chosen twice in a row.
	/// </summary>
	private string f_entryLayoutId = string.Empty;			// 選択されたエントリーのレイアウトID
	
	//---------------------------------------------------------
	// タスク処理
	//---------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	public override void OnAwake()
	{
		base.OnAwake();
		
		// Unused assets are freed before the map's models are loaded.
		ResourceLoader.UnloadUnused();
		
		// モデルの読込
		pdb.LoadModel(Models, "ModelPrefabs/@@@@@/map/assets/");
		pdb.LoadModel(LeftWallModels, "ModelPrefabs/@@@@@/map/assets/");
		pdb.LoadModel(RightWallModels, "ModelPrefabs/@@@@@/map/assets/");
		
		// マッププールを生成
		Work.mapPool = new GameObject("MapPool").AddComponent("MapPool") as MapPool;
		
		// 地面プールの準備
		foreach(GroundParams groundParam in Work.groundParamList)
		{
			// Empty names and the two base grounds are skipped here because the base grounds get
			// larger pools below; every other ground gets two instances.
			if(groundParam.groundName != string.Empty &&
				groundParam.groundName != "map_101000" &&
				groundParam.groundName != "map_101080" )
			{
				Work.mapPool.AddObject(groundParam.groundName, 2);
			}
			if(groundParam.otherName != string.Empty)
			{
				// otherName is pooled separately with two instances.
				Work.mapPool.AddObject(groundParam.otherName, 2);
			}
		}
		// 基準の地面プールの作成
		Work.mapPool.AddObject("map_101000", ConstParams.SCROLL_OBJECT_MAX * 2);
		Work.mapPool.AddObject("map_101080", ConstParams.SCROLL_OBJECT_MAX);
		// 壁は、メインとネクストの両方で１つずつ使います
		Work.mapPool.AddObject("map_200000", ConstParams.SCROLL_OBJECT_MAX * 2);
		// The right wall is sized like the left wall so both the main and next scroller can hold
		// one per object.
		Work.mapPool.AddObject("map_300000", ConstParams.SCROLL_OBJECT_MAX * 2);
		// トンネルは、メインとネクストの両方で１つずつ使います
		Work.mapPool.AddObject("map_400000", ConstParams.SCROLL_OBJECT_MAX * 2);	// トンネル左側
		
		// 左壁の頂点配列を用意
		Work.leftWallMeshList = new List< Mesh >();
		// Meshes are appended in model order, then child order, so a mesh's index in the list
		// depends on both; each child is expected to carry a MeshFilter.
		foreach(string modelName in LeftWallModels)
		{
			GameObject wallModel = pdb.GetModel(modelName);
			foreach(Transform tf in wallModel.transform)
			{
				MeshFilter meshFilter = tf.gameObject.GetComponent< MeshFilter >();
				Work.leftWallMeshList.Add(meshFilter.sharedMesh);
			}
		}
		// 右壁の頂点配列を用意
		Work.rightWallMeshList = new List< Mesh >();
		foreach(string modelName in RightWallModels)
		{
			GameObject wallModel = pdb.GetModel(modelName);
			foreach(Transform tf in wallModel.transform)
			{
				MeshFilter meshFilter = tf.gameObject.GetComponent< MeshFilter >();
				Work.rightWallMeshList.Add(meshFilter.sharedMesh);
			}
		}
		// Runs again after the meshes are collected, once the prefabs have been read.
		ResourceLoader.UnloadUnused();
		
		// ギミック表示に使用される画像の読込
		pdb.LoadModel(GimmickImages, "SpritePrefabs/@@@@@/image/gimmick/assets/");
		
		// ギミックの格納されたファイルの読込
		foreach(GimmickParams.GimmickInfo gimmickInfo in Work.gimmickParams.GetGimmickInfos())
		{
			// Only gimmicks with a file name and the existence flag are loaded; OnDestroy uses the
			// same test to release them.
			if(gimmickInfo.fileName != string.Empty && gimmickInfo.existence == true)
			{
				pdb.LoadModel(gimmickInfo.fileName, "SpritePrefabs/@@@@@/image/gimmick/assets/");
			}
		}

		
		// ギミックプールの生成
		StockGimmick();
		
		// メインスクローラーの生成
		f_mainScroller = CreateScroller(f_loopType);
		// The first scroller builds its initial content before it is placed at the map's origin.
		f_mainScroller.CreateFirstScroller();
		f_mainScroller.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		f_mainScroller.transform.localRotation = Quaternion.identity;
		
		// Keeps the two loop types equal until OnUpdate draws a new one.
		f_nextLoopType = f_loopType;
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public override void OnStart()
	{
		base.OnStart();
		
		EntryIdList entryIdList = null;
		int gimmickEntryIdsCount = Work.gimmickEntryIds.Count;
		int gimmickEntryIdInt = 0;
		int gimmickEntryIdLevel = 0;
		for(int i=0; i<gimmickEntryIdsCount; i++)
		{
			// int.Parse throws if an entry id is not numeric.
			gimmickEntryIdInt = int.Parse(Work.gimmickEntryIds[i]);
			// For example "109105" gives 109105 / 100 = 1091, and 1091 % 100 = 91, the level
			// CreateNextBlock uses for the fishmonger entry.
			gimmickEntryIdLevel = ( gimmickEntryIdInt / 100 % 100 );
			
			// Ids of the same level share one list, created the first time that level appears.
			entryIdList = GetEntryIdList( gimmickEntryIdLevel );
			if(entryIdList == null)
			{
				entryIdList = new EntryIdList();
				entryIdList.level = gimmickEntryIdLevel;
				this.f_entryIdList.Add( entryIdList );
			}
			entryIdList.ids.Add(Work.gimmickEntryIds[i]);
		}
		
		// 落下開始からの合計距離を初期化
		this.f_totalDistance = 0.0f;
	}
	
	/// <summary>
	/// スクローラーを生成する
	/// </summary>
	private BaseScroller CreateScroller(LoopTypeLabel type)
	{
		BaseScroller newScroller = null;
		switch(type)
		{
		case LoopTypeLabel.Position:
			// Each case adds a child task of the matching scroller type, so every enum member
			// produces a scroller.
			newScroller = AddTask("TranslateScroller", "translateScroller", true) as TranslateScroller;
			break;
		case LoopTypeLabel.AngleUp:
			newScroller = AddTask("RollUpScroller", "rollUpScroller", true) as RollUpScroller;
			break;
		case LoopTypeLabel.AngleDown:
			newScroller = AddTask("RollDownScroller", "rollDownScroller", true) as RollDownScroller;
			break;
		}
		// Every new scroller is initialised with 100 before being parented to the map.
		newScroller.Initialize(100.0f);

		// 親をセットしクリアする
		newScroller.transform.parent = transform;
		// Position is reset after parenting so the scroller sits at the map's origin.
		newScroller.transform.localPosition = Vector3.zero;
		
		return newScroller;
	}
	
	/// <summary>
	/// 破棄
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		// マッププールを削除する
		if( Work.mapPool != null &&
			Work.mapPool.GetGameObject() != null )
		{
			// Destroying the pool's GameObject removes the instances still parented to it.
			Destroy( Work.mapPool.GetGameObject() );
		}
		// ギミックプールを削除する
		if( Work.gimmickPool != null &&
			Work.gimmickPool.GetGameObject() != null )
		{
			Destroy( Work.gimmickPool.GetGameObject() );
		}
		// Cleared because the meshes belong to models released just below.
		Work.leftWallMeshList = null;
		Work.rightWallMeshList = null;
		
		// モデルの解放
		pdb.UnloadModel(Models);
		// Releases models in the same groups OnAwake loaded them.
		pdb.UnloadModel(LeftWallModels);
		pdb.UnloadModel(RightWallModels);
		pdb.UnloadModel(GimmickImages);
		
		// ギミック格納ファイルの解放
		foreach(GimmickParams.GimmickInfo gimmickInfo in Work.gimmickParams.GetGimmickInfos())
		{
			// Same filter as OnAwake, so only gimmick files that were loaded are released.
			if(gimmickInfo.fileName != string.Empty && gimmickInfo.existence == true)
			{
				pdb.UnloadModel(gimmickInfo.fileName);
			}
		}
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	public override void OnUpdate()
	{
		base.OnUpdate();
		
		// 現在のスクローラーを更新させる。
		if(f_mainScroller.UpdateScroll(f_changed, f_nextScroller) == true)
		{
			// 次のスクローラーをメインスクローラーに設定する
			f_nextScroller.transform.parent = transform;
			// The old main scroller is passed in before the reference to it is replaced on the
			// next line.
			f_nextScroller.SetFirstScroller(f_mainScroller);
			f_mainScroller = f_nextScroller;
			f_mainScroller.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			f_mainScroller.transform.localRotation = Quaternion.identity;
			// Clearing these lets a later update create another next scroller.
			f_nextScroller = null;
			f_changed = false;
		}
		
		// 次のスクローラーを生成するかどうかを決める
		if( f_timerCounter >= 20.0f && GetLoopSpeed() > 0.5f && Work.fevered == false )
		{
			// For example, if the current type is Position and Position is drawn again (a one in
			// three chance), no scroller is created, but the timer still resets, so the next
			// chance comes 20 seconds later.
			f_nextLoopType = (LoopTypeLabel)Random.Range(0, 3);
			if( f_loopType != f_nextLoopType )
			{
				// 次のスクローラーを生成する
				f_nextScroller = CreateScroller(f_nextLoopType);
				// The main scroller is told about its successor so UpdateScroll can carry out the
				// handover.
				f_mainScroller.SetNextScroller(f_nextScroller);
				f_changed = true;
				
				f_loopType = f_nextLoopType;
			}
			// Reset whether or not a new scroller was made.
			f_timerCounter = 0.0f;
		}
		
		if( GetLoopSpeed() > 0.5f && Work.fevered == false )
		{
			// Time stops counting while the map is slow or fevered, so those periods do not
			// shorten the 20 second wait.
			f_timerCounter += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// ギミックプールを作成する
	/// </summary>
	void StockGimmick()
	{
		// Each gimmick id gets a fixed number of instances; a layout needing more of one id at
		// once than its count gets no instance from the pool.
		Work.gimmickPool = new GameObject("GimmickPool").AddComponent("GimmickPool") as GimmickPool;
		Work.gimmickPool.AddObject("gimmick_1000", 8);
		Work.gimmickPool.AddObject("gimmick_1001", 8);
		Work.gimmickPool.AddObject("gimmick_1002", 8);
		Work.gimmickPool.AddObject("gimmick_1010", 4);
		Work.gimmickPool.AddObject("gimmick_1020", 4);
		Work.gimmickPool.AddObject("gimmick_1030", 2);
		Work.gimmickPool.AddObject("gimmick_1040", 4);
		Work.gimmickPool.AddObject("gimmick_1041", 4);
		Work.gimmickPool.AddObject("gimmick_1042", 4);
		Work.gimmickPool.AddObject("gimmick_1043", 4);
		Work.gimmickPool.AddObject("gimmick_1050", 4);
		Work.gimmickPool.AddObject("gimmick_1051", 4);
		Work.gimmickPool.AddObject("gimmick_1060", 2);
		Work.gimmickPool.AddObject("gimmick_1061", 2);
		Work.gimmickPool.AddObject("gimmick_1070", 8);
		Work.gimmickPool.AddObject("gimmick_1071", 8);
		Work.gimmickPool.AddObject("gimmick_1072", 2);
		Work.gimmickPool.AddObject("gimmick_1080", 8);
		Work.gimmickPool.AddObject("gimmick_1090", 4);
		Work.gimmickPool.AddObject("gimmick_1091", 4);
		Work.gimmickPool.AddObject("gimmick_1092", 4);
		Work.gimmickPool.AddObject("gimmick_1093", 4);
		Work.gimmickPool.AddObject("gimmick_1094", 2);
		Work.gimmickPool.AddObject("gimmick_1095", 2);
		// ジャンプ台
		Work.gimmickPool.AddObject("gimmick_1100", 4);
		Work.gimmickPool.AddObject("gimmick_1101", 4);
		
		// 浮き輪
		Work.gimmickPool.AddObject("gimmick_2000", 1);
		Work.gimmickPool.AddObject("gimmick_2010", 1);
		
		// 特別ボーナス
		Work.gimmickPool.AddObject("gimmick_3000", 2);
		// 背景
		Work.gimmickPool.AddObject("gimmick_3010", 64);	// 基準の地面と同時に消えるので
		// キャラクターの方向性(みちこ)
		Work.gimmickPool.AddObject("gimmick_3100", 2);
		// タケ
		Work.gimmickPool.AddObject("gimmick_3200", 2);
		// お店
		Work.gimmickPool.AddObject("gimmick_3210", 2);
		// 森のジジジ
		Work.gimmickPool.AddObject("gimmick_3220", 2);
		// 魚屋さん
		Work.gimmickPool.AddObject("gimmick_3230", 2);
	}
	
	/// <summary>
	/// 次のブロックを生成する
	/// </summary>
	public ScrollObject CreateNextBlock( bool isItem = true )
	{
		// The task name includes f_counter so several ScrollObjects can coexist as tasks.
		ScrollObject scrollObject = AddTask("ScrollObject", "scrollObject" + f_counter, true) as ScrollObject;

		GimmickLayoutInfo gimmickLayoutInfo = null;
		GimmickLayoutInfo nextGimmickLayoutInfo = null;
		int randomIndex = 0;
		int level = Work.level;
		string layoutId = string.Empty;
		int gimmickIdsMax = ConstParams.GIMMICK_LAYOUT_CELL_MAX * ConstParams.GIMMICK_LAYOUT_ROW_MAX;
		int parentGroup = f_gimmickParentGroup;
		// In the Init state a copy of the flat layout is used, and the entry state and
		// f_gimmickLayoutInfos are left untouched.
		if( f_loopState == Map.LoopState.Init )
		{
			layoutId = "100000";
			gimmickLayoutInfo = Work.GetGimmickLayoutInfo(layoutId);
			f_gimmickEntryCount = 0;
			
			// 地形がバラけないように、同じ地形を取れます。
			nextGimmickLayoutInfo = new GimmickLayoutInfo();
			nextGimmickLayoutInfo.id = gimmickLayoutInfo.id;
			for(int i=0;i<ConstParams.GIMMICK_LAYOUT_ROW_MAX; i++)
			{
				for(int j=0; j<ConstParams.GIMMICK_LAYOUT_CELL_MAX; j++)
				{
					// Cells are stored row by row: the cell at row i and column j is at i *
					// CELL_MAX + j.
					nextGimmickLayoutInfo.cell[ i * ConstParams.GIMMICK_LAYOUT_CELL_MAX + j ] = gimmickLayoutInfo.cell[ i * ConstParams.GIMMICK_LAYOUT_CELL_MAX + j ];
					nextGimmickLayoutInfo.group[ i * ConstParams.GIMMICK_LAYOUT_CELL_MAX + j ] = gimmickLayoutInfo.group[ i * ConstParams.GIMMICK_LAYOUT_CELL_MAX + j ];
				}
			}
		}
		else
		{
			// Only when no entry is active is a new one chosen; otherwise the next stored block is
			// returned.
			if( f_gimmickEntryInfo == null )
			{
				bool isFishmonger = false;
				bool isFirstLost = false;		// 初回ロスト
				// Level 90 skips both fishmonger and item counting.
				if( level != 90 ) {
					GameLevelInfo gameLevelInfo = null;
					gameLevelInfo = Work.gameLevelInfoList.Find(delegate(GameLevelInfo c) {
						return c.level == Work.level;
					});
					if( gameLevelInfo != null ) {
						// 魚屋さんのエントリー数を決める
						if( this.f_fishmongerEntryNum == -1 ) {
							// The int overload of Random.Range excludes the maximum. Example:
							// drawing 3 on one call, the next three new-entry calls raise the
							// counter to 1, 2, 3, and the third of them forces level 91 and resets
							// the count to -1 for a new draw.
							this.f_fishmongerEntryNum = Random.Range( gameLevelInfo.fishmongerEntryMin, gameLevelInfo.fishmongerEntryMax );
							this.f_fishmongerEntryCounter = 0;
						}
						else {
							this.f_fishmongerEntryCounter++;
							if( this.f_fishmongerEntryCounter >= this.f_fishmongerEntryNum ) {
								this.f_fishmongerEntryNum = -1;
								isFishmonger = true;
								
								level = 91;
							}
						}
						
						// アイテムのエントリー数を決める
						if( this.f_itemEntryNum == -1 ) {
							// Counted the same way as the fishmonger; reaching the count sets
							// isFirstLost for the entry chosen on that call.
							this.f_itemEntryNum = Random.Range( gameLevelInfo.itemEntryMin, gameLevelInfo.itemEntryMax );
							this.f_itemEntryCounter = 0;
						}
						else {
							this.f_itemEntryCounter++;
							if( this.f_itemEntryCounter >= this.f_itemEntryNum ) {
								this.f_itemEntryNum = -1;
								isFirstLost = true;
							}
						}
					}
				}
				
				// 通常のエントリーに紛れないように設定します
				if( isFishmonger == true ) {
					level = 91;
				}
				
				// Level 91 lookups reach only entry ids whose middle digits are 91, so these never
				// mix with the ordinary levels.
				EntryIdList entryIdList = GetEntryIdList( level );
				// もし、そのレベルのエントリー情報がなかったら平坦モードにします。
				if( entryIdList == null )
				{
					// With no entries for the level, a single copy of the flat layout is stored.
					// Its entry info comes from GetGimmickEntryInfo("100000"), and the block ends
					// after one use because the stored list holds only one layout.
					layoutId = "100000";
					gimmickLayoutInfo = Work.GetGimmickLayoutInfo(layoutId);
					f_gimmickEntryInfo = Work.GetGimmickEntryInfo(layoutId);
					nextGimmickLayoutInfo = new GimmickLayoutInfo();
					nextGimmickLayoutInfo.id = gimmickLayoutInfo.id;
					f_gimmickEntryCount = 0;
					f_gimmickLayoutInfos.Clear();
					// 地形がバラけないように、同じ地形を取れます。
					for(int i=0; i<ConstParams.GIMMICK_LAYOUT_ROW_MAX; i++)
					{
						for(int j=0; j<ConstParams.GIMMICK_LAYOUT_CELL_MAX; j++)
						{
							nextGimmickLayoutInfo.cell[ i * ConstParams.GIMMICK_LAYOUT_CELL_MAX + j ] = gimmickLayoutInfo.cell[ i * ConstParams.GIMMICK_LAYOUT_CELL_MAX + j ];
							nextGimmickLayoutInfo.group[ i * ConstParams.GIMMICK_LAYOUT_CELL_MAX + j ] = gimmickLayoutInfo.group[ i * ConstParams.GIMMICK_LAYOUT_CELL_MAX + j ];
						}
					}
					f_gimmickLayoutInfos.Add( nextGimmickLayoutInfo );
				}
				else
				{
					// 次のエントリー情報から無作為に選ぶ
					// 同じエントリーが続かないようにします
					for( int index=0; index<100; index++ )
					{
						// Up to 100 tries are made to avoid repeating the previous id; if the
						// level has only one id, it is used anyway.
						randomIndex = Random.Range(0, entryIdList.ids.Count);
						layoutId = entryIdList.ids[randomIndex];
						if( layoutId != this.f_entryLayoutId )
						{
							break;
						}
					}
					this.f_entryLayoutId = layoutId;
					f_gimmickEntryInfo = Work.GetGimmickEntryInfo(layoutId);
					f_gimmickEntryCount = 0;
					f_gimmickLayoutInfos.Clear();
					// Every block of this entry is created with this new number, so its coins are
					// counted in their own GroupInfo.
					f_gimmickParentGroup++;	// 親グループの更新
					// Once the parent group number reaches 10, the group info of the entry ten
					// numbers back is dropped, so about ten recent entries keep their coin counters
					// alive.
					if( f_gimmickParentGroup >= 10 ) RemoveGroupInfo( f_gimmickParentGroup - 10 );
					// エントリーから生成
					string gimmickLayoutId = string.Empty;
					// Each gimmick layout id of the entry becomes one stored block, in the entry's
					// order.
					for(int index=0; index<f_gimmickEntryInfo.gimmickIds.Count; index++)
					{
						gimmickLayoutId = f_gimmickEntryInfo.gimmickIds[index];
						gimmickLayoutInfo = Work.GetGimmickLayoutInfo(gimmickLayoutId);
						nextGimmickLayoutInfo = new GimmickLayoutInfo();
						nextGimmickLayoutInfo.id = gimmickLayoutInfo.id;
						for(int i=0; i<ConstParams.GIMMICK_LAYOUT_ROW_MAX; i++)
						{
							for(int j=0; j<ConstParams.GIMMICK_LAYOUT_CELL_MAX; j++)
							{
								nextGimmickLayoutInfo.cell[ i * ConstParams.GIMMICK_LAYOUT_CELL_MAX + j ] = gimmickLayoutInfo.cell[ i * ConstParams.GIMMICK_LAYOUT_CELL_MAX + j ];
								nextGimmickLayoutInfo.group[ i * ConstParams.GIMMICK_LAYOUT_CELL_MAX + j ] = gimmickLayoutInfo.group[ i * ConstParams.GIMMICK_LAYOUT_CELL_MAX + j ];
								
								// エントリーした時にランダムの場合は選出しておきます
								// こうすると１つのエントリーで表示するギミックが一定になります
								string selectGimmickId = nextGimmickLayoutInfo.cell[ i * ConstParams.GIMMICK_LAYOUT_CELL_MAX + j ];
								if( selectGimmickId != string.Empty) {
									if( IdManager.GetGimmickType( int.Parse( selectGimmickId ) ) == IdManager.GimmickType.Random )
									{
										RandomGimmickInfo randomGimmickInfo = Work.GetRandomGimmickInfo( selectGimmickId );
										// Weighted pick: with probabilities 50, 30 and 20 (sum
										// 100) a draw of 65 passes 50, stops at the running sum 80
										// and takes the second id. If no running sum exceeds the
										// draw, the random id itself stays in the cell.
										randomIndex = Random.Range(0, randomGimmickInfo.sumProbability);
										int sumProbability = 0;
										for(int index2=0; index2<randomGimmickInfo.gimmickIds.Count; index2++)
										{
											sumProbability += randomGimmickInfo.probabilities[index2];
											if( randomIndex < sumProbability )
											{
												selectGimmickId = randomGimmickInfo.gimmickIds[index2];
												// お店や初回ロストが重なってはいけない
												if(selectGimmickId != string.Empty) {
													int gimmickId = int.Parse( selectGimmickId );
													// A thousands digit of 3 (e.g. 3230 / 1000 = 3)
													// marks the special gimmicks. They are emptied
													// unless isFirstLost is set, and while the
													// FirstLostArticle tutorial flag is unset they
													// become "3230".
													if( gimmickId / 1000 % 10 == 3 ) {
														if( isFirstLost == false ) {
															selectGimmickId = string.Empty;
														}
														else if( Work.CheckTutorialFlag(Work.TutorialFlag.FirstLostArticle) == false ) {
															// 初回ロストのチュートリアルを終わらせる
															selectGimmickId = "3230";	// 初回ロスト
														}
													}
												}
												break;
											}
										}
									}
									// The resolved id is written back so all later uses of this
									// block show the same gimmick.
									nextGimmickLayoutInfo.cell[ i * ConstParams.GIMMICK_LAYOUT_CELL_MAX + j ] = selectGimmickId;
									
									// 音符ギミックがあれば、カウンターを増やす
									if( selectGimmickId != string.Empty ) {
										// Coin gimmicks increase the counter for their cell's
										// group in the current entry's GroupInfo, which is created
										// on first use.
										GimmickParams.GimmickInfo gimmickInfo = Work.gimmickParams.GetGimmickInfo( int.Parse( selectGimmickId ) );
										if( IdManager.GetGimmickType(gimmickInfo.index) == IdManager.GimmickType.Coin )
										{
											Gimmick.Group gimmickGroup = nextGimmickLayoutInfo.group[ i * ConstParams.GIMMICK_LAYOUT_CELL_MAX + j ];
											AddGimmickGroupCounter(f_gimmickParentGroup, gimmickGroup);
										}
									}
								}
							}
						}
						f_gimmickLayoutInfos.Add( nextGimmickLayoutInfo );
					}
				}
			}
			// Returns the stored blocks in order, advancing one per call.
			nextGimmickLayoutInfo = f_gimmickLayoutInfos[f_gimmickEntryCount];
			f_gimmickEntryCount++;
			// The entry ends when either the entry's id count or the stored block count is
			// reached; resetting both makes the next call choose a new entry.
			if( f_gimmickEntryInfo != null && f_gimmickEntryInfo.gimmickIds != null && f_gimmickEntryCount >= f_gimmickEntryInfo.gimmickIds.Count )
			{
				f_gimmickEntryCount = 0;
				f_gimmickEntryInfo = null;
			}
			if( f_gimmickEntryCount >= f_gimmickLayoutInfos.Count )
			{
				f_gimmickEntryCount = 0;
				f_gimmickEntryInfo = null;
			}
		}
		
		// 地形モデル名を取得
		GimmickAndGroundInfo gimmickAndGroundInfo = Work.GetGimmickAndGroundInfo(nextGimmickLayoutInfo.id);
		// A ground listed for this layout is preferred; otherwise any ground from groundParamList
		// is chosen at random.
		if(gimmickAndGroundInfo != null && gimmickAndGroundInfo.groundIds.Count > 0)
		{
			randomIndex = Random.Range(0, gimmickAndGroundInfo.groundIds.Count);
			f_groundId = gimmickAndGroundInfo.groundIds[randomIndex];
		}
		else
		{
			randomIndex = Random.Range(0, Work.groundParamList.Count);
			f_groundId = Work.groundParamList[randomIndex].id;
		}
		
		scrollObject.name = string.Empty + f_groundId;
		// The ScrollObject receives the parent group number current after this call's entry
		// choice.
		scrollObject.Create(f_groundId, nextGimmickLayoutInfo, f_gimmickParentGroup);
		
		return scrollObject;
	}
	
	/// <summary>
	/// ループ速度の取得
	/// </summary>
	public float GetLoopSpeed()
	{
		// The debug override applies only while the normal speed is above zero, so a stopped map
		// stays stopped.
		if(SystemWork.DEBUG_MODE && Work.forceMapScrollSpeed > 0.0f && f_loopSpeed > 0.0f)
		{
			return Work.forceMapScrollSpeed;
		}
		return f_loopSpeed;
	}
	
	/// <summary>
	/// ループ速度の設定
	/// </summary>
	public void SetLoopSpeed(float speed)
	{
		f_loopSpeed = speed;
	}
	
	/// <summary>
	/// ループ状態の設定
	/// </summary>
	public void SetLoopState(LoopState loopState)
	{
		// CreateNextBlock reads this state to decide between the flat start layout and entry
		// selection.
		f_loopState = loopState;
	}
	
	/// <summary>
	/// ループ状態の取得
	/// </summary>
	public LoopState GetLoopState()
	{
		return f_loopState;
	}
	
	/// <summary>
	/// グループ情報の取得
	/// </summary>
	public GroupInfo GetGroupInfo( int parentGroup, bool notExistCreate = true )
	{
		// Searches linearly for the first match; by default a missing group is created, so the
		// result is then never null.
		foreach( GroupInfo groupInfo in this.f_groupInfos )
		{
			if( groupInfo.parentGroup == parentGroup ) {
				return groupInfo;
			}
		}
		if( notExistCreate ) {
			return AddGroupInfo( parentGroup );
		}
		
		return null;
	}
	
	/// <summary>
	/// グループ情報を取得し、なかったら生成します
	/// </summary>
	public GroupInfo AddGroupInfo( int parentGroup )
	{
		// Appends without checking for an existing number; GetGroupInfo would then find the
		// earlier one.
		GroupInfo groupInfo = new GroupInfo();
		groupInfo.parentGroup = parentGroup;
		this.f_groupInfos.AddLast( groupInfo );
		return groupInfo;
	}
	
	/// <summary>
	/// グループ情報を削除する
	/// </summary>
	public void RemoveGroupInfo( int parentGroup )
	{
		// The loop breaks right after removing because a LinkedList cannot be changed while it is
		// being enumerated.
		foreach( GroupInfo groupInfo in this.f_groupInfos )
		{
			if( groupInfo.parentGroup == parentGroup ) {
				f_groupInfos.Remove( groupInfo );
				break;
			}
		}
	}
	
	/// <summary>
	/// ギミックのグループ番号を設定する
	/// </summary>
	public void SetGimmickGroupCounter(int parentGroup, Gimmick.Group group, int value)
	{
		// Creates the group info if it is missing, then overwrites only the live counter.
		GroupInfo groupInfo = GetGroupInfo( parentGroup );
		if( groupInfo != null ) {
			groupInfo.groups[(int)group] = value;
		}
	}
	
	/// <summary>
	/// ギミックのグループ番号を取得する
	/// </summary>
	public int GetGimmickGroupCounter(int parentGroup, Gimmick.Group group)
	{
		// Reading a missing group also creates one with zero counts.
		GroupInfo groupInfo = GetGroupInfo( parentGroup );
		if( groupInfo != null ) {
			return groupInfo.groups[(int)group];
		}
		return 0;
	}
	
	/// <summary>
	/// ギミックのグループ番号を増やす
	/// </summary>
	public void AddGimmickGroupCounter(int parentGroup, Gimmick.Group group)
	{
		// Both the live counter and the total are raised; only the live one is lowered later.
		GroupInfo groupInfo = GetGroupInfo( parentGroup );
		if( groupInfo != null ) {
			groupInfo.groups[(int)group] ++;
			groupInfo.total[(int)group] ++;
		}
	}
	
	/// <summary>
	/// ギミックのグループ番号を減らす
	/// </summary>
	public void SubGimmickGroupCounter(int parentGroup, Gimmick.Group group)
	{
		// Never creates a group info, and the live counter stops at 0; the total is not changed.
		GroupInfo groupInfo = GetGroupInfo( parentGroup, false );
		if( groupInfo != null ) {
			groupInfo.groups[(int)group] --;
			if( groupInfo.groups[(int)group] < 0 ) {
				groupInfo.groups[(int)group] = 0;
			}
		}
	}
	
	/// <summary>
	/// エントリーリストを取得する
	/// </summary>
	public EntryIdList GetEntryIdList( int level )
	{
		// Returns the first list with the level, or null, which CreateNextBlock treats as "use the
		// flat layout".
		foreach( EntryIdList entryIdList in this.f_entryIdList ) {
			if( entryIdList.level == level )
			{
				return entryIdList;
			}
		}
		return null;
	}
	
	/// <summary>
	/// 合計距離を増やす
	/// </summary>
	public void AddTotalDistance( float addValue )
	{
		// The total starts at zero in OnStart and is only changed through these methods.
		f_totalDistance += addValue;
	}
	
	/// <summary>
	/// 合計距離をセットする
	/// </summary>
	public void SetTotalDistance( float value )
	{
		f_totalDistance = value;
	}
	
	/// <summary>
	/// 合計距離を取得する
	/// </summary>
	public float GetTotalDistance()
	{
		return f_totalDistance;
	}
	
	/// <summary>
	/// ギミック配置情報をセットする
	/// </summary>
	public void SetGimmickEntryInfo( GimmickEntryInfo gimmickEntryInfo )
	{
		// A non-null value makes CreateNextBlock skip entry selection and continue reading
		// f_gimmickLayoutInfos from f_gimmickEntryCount.
		f_gimmickEntryInfo = gimmickEntryInfo;
	}
	
	/// <summary>
	/// Drops the current entry and its stored blocks so the next CreateNextBlock chooses a new
	/// entry.
	/// </summary>
	public void ResetGimmickEntry()
	{
		f_gimmickEntryInfo = null;
		f_gimmickEntryCount = 0;
		f_gimmickLayoutInfos.Clear();
	}
}

/// <summary>
/// マッププール
/// </summary>
public class MapPool : Base {
	/// <summary>
	/// Holds every instance created by the pool; an inactive instance is free and an active one is
	/// in use.
	/// </summary>
	private List< GameObject > f_objectList = new List< GameObject >();		// オブジェクトリスト
	
	/// <summary>
	/// 破棄
	/// </summary>
	public override void OnDestroy()
	{
		// Only the list is cleared; the instances are not destroyed here.
		if(f_objectList != null)
		{
			f_objectList.Clear();
			f_objectList = null;
		}
	}
	
	/// <summary>
	/// オブジェクトの追加
	/// </summary>
	public GameObject AddObject(string fileName)
	{
		// When the model is not loaded, nothing is added and null is returned.
		GameObject model = pdb.GetModel(fileName);
		if(model != null)
		{
			GameObject modelObject = Instantiate(model, transform.localPosition, transform.rotation) as GameObject;
			// The name is the key GetObject matches, so each instance is named after its model.
			modelObject.name = fileName;
			modelObject.transform.parent = transform;
			modelObject.active = false;
			f_objectList.Add(modelObject);
			return modelObject;
		}
		return null;
	}
	
	/// <summary>
	/// Adds up to num instances; fewer are added if the model is missing.
	/// </summary>
	public void AddObject(string fileName, int num)
	{
		for(int i=0; i<num; i++)
		{
			AddObject(fileName);
		}
	}
	
	/// <summary>
	/// オブジェクトの取得
	/// </summary>
	public GameObject GetObject(string fileName)
	{
		// Returns the first free instance with that name and marks it in use, or null once all of
		// them are in use.
		foreach(GameObject modelObject in f_objectList)
		{
			if(modelObject != null &&
				modelObject.name == fileName &&
				modelObject.active == false)
			{
				modelObject.active = true;
				return modelObject;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Instances not created by this pool are ignored.
	/// </summary>
	public void ResetObject(GameObject resetObject)
	{
		foreach(GameObject modelObject in f_objectList)
		{
			if(modelObject == resetObject)
			{
				// 必ず、親を戻してから
				modelObject.transform.parent = transform;
				// Position is set in world space while rotation is local, so the reparenting above
				// has to happen first for the rotation to be relative to the pool.
				modelObject.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
				modelObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
				modelObject.active = false;
			}
		}
	}
}
