/*
 * Runs the life cycle of one course gimmick as a phase machine, with all cross-object state kept
 * in the static Work class. Create stores the type, cell position and delay, and OnUpdate then
 * runs the handler for the current phase. _Create waits until the object's z reaches the entry
 * line and the delay has counted down. It then builds the model: some type ranges restyle a fixed
 * base model, and every other type takes a pooled object or loads by file name. It places the
 * model, adds the collider described in the gimmick parameters and moves to idle. Subclasses fill
 * in _Idle, _Play and _Kill. OnLateUpdate shows the object only while gimmicks are enabled and
 * switches its colliders on a z window.
 */
using UnityEngine;

public class Gimmick : Task {
    /// <summary>
    /// GIMMICK_ENTRY_START is compared with the z of this object's transform before any model
    /// exists. The two collision values bound an inclusive window on the model's global z.
    /// </summary>
    protected const float GIMMICK_ENTRY_START = -20F;
    protected const float GIMMICK_COLLISION_ENTRY_START = -10F;
    protected const float GIMMICK_COLLISION_ENTRY_END = 35F;

    /// <summary>
    /// Index into f_models; MODEL_MAX sizes the array, so there is a single model slot.
    /// </summary>
    protected const int MODEL_GIMMICK = 0;

    protected const int MODEL_MAX = 1;

    /// <summary>
    /// Phase codes read by OnUpdate. _Create leaves CREATE for IDLE by itself, while PLAY and KILL
    /// are set through Play(), Kill() or subclass code.
    /// </summary>
    protected const int PHASE_CREATE = 0;

    protected const int PHASE_IDLE = 1;

    protected const int PHASE_PLAY = 2;

    protected const int PHASE_KILL = 3;

    // 向き
    public enum Direction {
        /// <summary>
        /// Moving subclasses turn this into the sign of their x step: CatBall and Lion move +x for
        /// Right, while GimmickCycle moves +x for Left.
        /// </summary>
        Left,
        Right
    }

    // ギミックの種類
    public enum Group {
        /// <summary>
        /// The value set with SetGroup; Num sits after the colours and is their count, not a
        /// colour.
        /// </summary>
        Unset,
        Black, // 黒猫
        White, // 白猫
        Red,   // 赤猫
        Blue,  // 青猫
        Yellow,// 黄猫
        Brown, // 茶猫
        Green, // 緑猫
        Purple,// 紫猫
        Orange,// 橙猫

        Num,
    };

    /// <summary>
    /// Nothing is set up here; Create supplies the data and the update loop builds the model later.
    /// </summary>
    public Gimmick() {
    }

    // オブジェクトの初期化
    public override void OnAwake() {
        base.OnAwake();
    }

    public override void OnStart() {
        base.OnStart();
    }

    public override void OnDestroy() {
        base.OnDestroy();
    }


    // 更新処理
    public override void OnUpdate() {
        // The base update runs before the phase handler; a phase outside 0 to 3 runs no handler.
        base.OnUpdate();

        // フェーズに応じた処理
        switch(phase) {
        case PHASE_CREATE:
            _Create();
            break;
        case PHASE_IDLE:
            _Idle();
            break;
        case PHASE_PLAY:
            _Play();
            break;
        case PHASE_KILL:
            _Kill();
            break;
        }    
    }

    // ギミックIDのセット
    public void SetGimmickId(string gimmickId) {
        // Kept apart from the numeric type; GimmickCatBall reads this string to choose its rolling
        // direction.
        f_gimmickId = gimmickId;
    } 

    // 後更新処理
    public override void OnLateUpdate() {
        // Visibility follows CheckEnable on every late update. Colliders are only switched while
        // the object is visible, and only when CheckColliderEnabled differs from
        // f_colliderEnabled, so Enable/DisableCollider run once per change rather than on every
        // frame.
        base.OnLateUpdate();

        // 有効でなければ非表示
        gameObject.active = CheckEnable();

        // 表示の場合
        if(gameObject.active) {
            // コライダーの有効状態変更
            if(CheckColliderEnabled()) {
                // _Create clears f_colliderEnabled together with its explicit DisableCollider call,
                // so the flag matches the colliders after creation.
                if(!f_colliderEnabled) {
                    f_colliderEnabled = true;
                    EnableCollider();
                }
            } else {
                // Leaving the z window, or the start of super silvervine or invincible time, turns
                // the colliders off once until the condition holds again.
                if(f_colliderEnabled) {
                    f_colliderEnabled = false;
                    DisableCollider();
                }
            }
        }
    }

    // コライダーの有効状態チェック
    protected virtual bool CheckColliderEnabled() {
        // True only if the model exists, its global z lies in the inclusive range -10 to 35, and
        // both superSilvervineTime and invincibleTime are at or below zero. For example, z 40
        // gives false, and z 0 with invincibleTime 30 also gives false. Before _Create the slot is
        // null, so the result is false.
        bool enabled = false;
        if(f_models[MODEL_GIMMICK] != null) {
            if(f_models[MODEL_GIMMICK].GetGlobalPosition().z >= GIMMICK_COLLISION_ENTRY_START) {
                if(f_models[MODEL_GIMMICK].GetGlobalPosition().z <= GIMMICK_COLLISION_ENTRY_END &&
                   Work.superSilvervineTime <= 0 && Work.invincibleTime <= 0) {
                            // スーパーマタタビ中でも無敵状態でもない時は有効
                    enabled = true;
                }
            }
        }
        return enabled;
    }

    // 有効チェック
    protected virtual bool CheckEnable() {
        // Returns the global switch, so toggling Work.gimmicksEnabled hides or shows every gimmick
        // that keeps this check on its next late update.
        return(Work.gimmicksEnabled);
    }

    // 作成処理
    private void _Create() {
        // ギミックの種類が未設定の場合は作成しない
        if(f_gimmickType != -1) {
            // ギミックの出現タイミングか
            Vector3 position = gameObject.transform.position;
            // A type of -1 (the value before Create) keeps the gimmick in this phase forever.
            // Otherwise it waits for z >= -20, and then the post-decrement delay check decides.
            // With delay 2 the comparisons see 2, 1, 0, so the build happens on the third eligible
            // update; a delay of 0 or below builds on the first one.
            if(position.z >= GIMMICK_ENTRY_START) {
                // 出現が遅い場合、待ち時間を減らして待機
                if(f_delayTime-- <= 0) {
                    // モデルの作成
                    for(int i = 0; i < f_models.Length; ++i) {
                        // Fills every model slot through AddModel before the parameter lookup, so
                        // the model exists even when the lookup below fails.
                        f_models[i] = AddModel("Model", "model", true);
                    }

                    // Parameters are looked up by the numeric type. A null result skips naming,
                    // placement and colliders.
                    GimmickParams.GimmickInfo gimmickInfo = Work.gimmickParams.GetGimmickInfo(f_gimmickType);
                    // tutorialFlag is read only after the null check below.
                    if(gimmickInfo != null) {
                        // May latch one of the first-entry tutorial flags in Work.
                        CheckFirstEntry(gimmickInfo.tutorialFlag);
                        string fileName = gimmickInfo.fileName;
    
                        // The model is named after the parameter file name even for the special
                        // types below, which load a different base model.
                        f_models[MODEL_GIMMICK].name = fileName;
    
                        // 特殊な作成処理
                        if(f_gimmickType >= 1010 && f_gimmickType < 1020) {     // 小看板
                            // Ranges are half-open: 1010–1019 small board, 1020–1029 big board,
                            // 1080–1089 construction board, 2030–2039 cat ball, 3010–3049 coin,
                            // 3100–3109 bill. For example, type 1025 goes to CreateBigBoard.
                            CreateSmallBoard(f_gimmickType);
                        } else if(f_gimmickType >= 1020 && f_gimmickType < 1030) {      // 大看板
                            CreateBigBoard(f_gimmickType);
                        } else if(f_gimmickType >= 1080 && f_gimmickType < 1090) {      // 工事中の看板
                            CreateUnderConstruction(f_gimmickType);
                        } else if(f_gimmickType >= 2030 && f_gimmickType < 2040) {      // 猫玉
                            CreateCatBall(f_gimmickType);
                        } else if(f_gimmickType >= 3010 && f_gimmickType < 3050) {      // メダル
                            CreateCoin(f_gimmickType);
                        } else if(f_gimmickType >= 3100 && f_gimmickType < 3110) {      // 札
                            CreateMoney(f_gimmickType);
                        } else {
                            // モデルの作成
                            if(fileName == "gimmick_2000" && Work.fishalert != null) {      // 魚屋警告の左
                                // The fish alert starts only when Work.fishalert exists; the model
                                // is still built by CreateModel below either way.
                                Work.fishalert.StartAlert(FishMongerAlert.FishAlertType.Left);
                            }
                            if(fileName == "gimmick_2010" && Work.fishalert != null) {      // 魚屋警告の右
                                Work.fishalert.StartAlert(FishMongerAlert.FishAlertType.Right);
                            }
                            // Every type outside the special ranges builds straight from its
                            // parameter file name.
                            CreateModel(fileName);
                        }
    
                        
                        // 初期設定
                        f_models[MODEL_GIMMICK].SetPosition(f_cellX, 0.1F, f_cellZ);
                        // Placement uses the stored cell x and z with y fixed at 0.1, and the
                        // rotation is reset.
                        f_models[MODEL_GIMMICK].SetRotation(0F, 0F, 0F, 0, Sprite.InterpolationMode.Linear);                    
    
                        // The model object's local offset and rotation are zeroed so that a pooled
                        // object carries no earlier transform into this placement.
                        GameObject modelObject = f_models[MODEL_GIMMICK].GetModelObject();
                        modelObject.transform.localPosition = new Vector3(0F, 0F, 0F);
                        modelObject.transform.localRotation = Quaternion.Euler(0F, 0F, 0F);
    
                        // コライダーの作成
                        switch(gimmickInfo.colliderType) {
                        case GimmickParams.ColliderType.None:       // なし
                            // 処理なし
                            break;
    
                        case GimmickParams.ColliderType.BoxCollider:        // ボックスコライダー
                            // The cast requires colliderInfo to be the subtype matching
                            // colliderType; a mismatch throws InvalidCastException.
                            GimmickParams.BoxColliderInfo boxColliderInfo = (GimmickParams.BoxColliderInfo) gimmickInfo.colliderInfo;
                            AddBoxCollider(boxColliderInfo.center, boxColliderInfo.size, boxColliderInfo.trigger, boxColliderInfo.useMaterial);
                            break;
    
                        case GimmickParams.ColliderType.SphereCollider:     // 球形コライダー
                            GimmickParams.SphereColliderInfo sphereColliderInfo = (GimmickParams.SphereColliderInfo) gimmickInfo.colliderInfo;
                            AddSphereCollider(sphereColliderInfo.center, sphereColliderInfo.radius, sphereColliderInfo.trigger, sphereColliderInfo.useMaterial);
                            break;
    
                        case GimmickParams.ColliderType.CapsuleCollider:        // カプセルコライダー
                            GimmickParams.CapsuleColliderInfo capsuleColliderInfo = (GimmickParams.CapsuleColliderInfo) gimmickInfo.colliderInfo;
                            AddCapsuleCollider(
                                capsuleColliderInfo.center,
                                capsuleColliderInfo.radius,
                                capsuleColliderInfo.height,
                                capsuleColliderInfo.trigger,
                                capsuleColliderInfo.useMaterial);
                            break;
                        }
                        // New colliders stay off on the creation update even when the gimmick
                        // already lies inside the collision window.
                        DisableCollider();
                        f_colliderEnabled = false;
    
                    } else {
                        // Unknown type: no placement or collider, but the phase still leaves
                        // CREATE so the build is not retried on every update.
                        SetPhase(PHASE_IDLE);
                        return;
                    }
    
                    // Reached after a successful build; _Idle of the subclass runs from the next
                    // dispatch.
                    SetPhase(PHASE_IDLE);
                }
            }
        }
    }

    // 待機
    virtual protected void _Idle() {
    }

    // プレイ
    virtual protected void _Play() {
    }

    // 死亡
    virtual protected void _Kill() {
    }

    // 作成
    public void Create(int gimmickType, float cellX, float cellZ, int delayTime = 0) {
        // Only stores values; the build is deferred to the create phase, where delayTime counts
        // updates once the entry z is reached.
        f_gimmickType = gimmickType;
        f_cellX = cellX;
        f_cellZ = cellZ;
        f_delayTime = delayTime;
    }

    // 各ギミックの特殊な作成
    // モデルの作成
    private void CreateModel(string fileName) {

        // A pool hit is attached and remembered in f_poolObject so that ReleaseGimmickObject can
        // hand it back. On a miss the model loads by name and nothing is remembered.
        GameObject gimmickObject = Work.gimmickPool.GetObject(fileName);

        // 一致するオブジェクトが存在する場合そちらを使用する
        if(null != gimmickObject) {
            f_models[MODEL_GIMMICK].SetModel(gimmickObject);
            f_poolObject = gimmickObject;
        } else {
            f_models[MODEL_GIMMICK].SetModel(fileName);
        }
    }

    // 小看板
    private void CreateSmallBoard(int gimmickType) {
        // Loads the shared 1010 model and zeroes every child's local position. Under the "board"
        // child it resets the rotation and points the two sprite children at this type's art; for
        // example, type 1013 uses "gimmick_1013_00" and "gimmick_1013_01".
        CreateModel("gimmick_1010");

        foreach(Transform t in f_models[MODEL_GIMMICK].GetModelObject().transform) {
            t.gameObject.transform.localPosition = new Vector3(0F, 0F, 0F);

            if(t.gameObject.name == "board") {
                t.gameObject.transform.localRotation = Quaternion.Euler(0F, 0F, 0F);

                foreach(Transform tt in t.gameObject.transform) {
                    if(tt.gameObject.name == "gimmick_1010_00" || tt.gameObject.name == "gimmick_1010_01") {
                        tk2dSprite sprite = tt.gameObject.GetComponent<tk2dSprite>();

                        sprite.SetSprite("gimmick_" + gimmickType + ((tt.gameObject.name == "gimmick_1010_00") ? "_00" : "_01"));
                    }
                }
            }
        }
    }

    // 大看板
    private void CreateBigBoard(int gimmickType) {
        // Only the first child named gimmick_1020_00 gets restyled; for example, type 1024 uses
        // sprite "gimmick_1024_00".
        CreateModel("gimmick_1020");

        foreach(Transform t in f_models[MODEL_GIMMICK].GetModelObject().transform) {
            if(t.gameObject.name == "gimmick_1020_00") {
                tk2dSprite sprite = t.gameObject.GetComponent<tk2dSprite>();

                sprite.SetSprite("gimmick_" + gimmickType + "_00");
                break;
            }
        }
    }

    // 工事中の看板
    private void CreateUnderConstruction(int gimmickType) {
        // Every type from 1080 to 1089 uses the same base model.
        CreateModel("gimmick_1080");
    }


    // 猫球
   private void CreateCatBall(int f_gimmickType) {
        // Every type from 2030 to 2039 uses the same base model.
        CreateModel("gimmick_2030");
    }

    // メダル
    private void CreateCoin(int gimmickType) {
        // Both children must be found for the shadow adjustment at the end to run.
        GameObject coinObject = null;
        GameObject shadowObject = null;

        // メダルの方は配置位置により作成を変更
        CreateModel("gimmick_3010");

        foreach(Transform t in f_models[MODEL_GIMMICK].GetModelObject().transform) {
            if(t.gameObject.name == "gimmick_3010") {
                coinObject = t.gameObject;
                tk2dSpriteAnimator animator = coinObject.GetComponent<tk2dSpriteAnimator>();

                // The tens digit picks the clip: 3010–3014 play "gimmick_3010", up to 3040–3044
                // playing "gimmick_3040". Units digits 5 to 9 play no clip here.
                switch(gimmickType) {
                case 3010:
                case 3011:
                case 3012:
                case 3013:
                case 3014:
                    animator.Play("gimmick_3010");
                    break;

                case 3020:
                case 3021:
                case 3022:
                case 3023:
                case 3024:
                    animator.Play("gimmick_3020");
                    break;

                case 3030:
                case 3031:
                case 3032:
                case 3033:
                case 3034:
                    animator.Play("gimmick_3030");
                    break;

                case 3040:
                case 3041:
                case 3042:
                case 3043:
                case 3044:
                    animator.Play("gimmick_3040");
                    break;
                }

                // The units digit picks the height: 0→41, 1→140, 2→240, 3→90, 4→190. Other digits
                // keep the loaded position.
                switch(gimmickType % 10) {
                case 0:
                    coinObject.transform.localPosition = new Vector3(0F, 41F, 0F);
                    break;
                case 1:
                    coinObject.transform.localPosition = new Vector3(0F, 140F, 0F);
                    break;
                case 2:
                    coinObject.transform.localPosition = new Vector3(0F, 240F, 0F);
                    break;
                case 3:
                    coinObject.transform.localPosition = new Vector3(0F, 90F, 0F);
                    break;
                case 4:
                    coinObject.transform.localPosition = new Vector3(0F, 190F, 0F);
                    break;
                }
            } else if(t.gameObject.name == "shadow") {
                shadowObject = t.gameObject;
            }
        }

        // The shadow shrinks as the coin rises. At y 41 the scale is (1.4385, 0.959); at y 240 it
        // is (1.14, 0.76).
        if(null != coinObject && null != shadowObject) {
            Vector3 p = coinObject.transform.localPosition;

            // モデルビュアーの影の情報がなかったのでここで設定
            shadowObject.transform.localPosition = new Vector3(0F, 1F, 0F);
           shadowObject.transform.localScale = new Vector3(1.5F - (p.y * 0.0015f), 1F - (p.y * 0.001f), 1F);
        }
   }

    // 札
   private void CreateMoney(int gimmickType) {
        // Uses the same height table as coins for units 0 to 2. Other digits keep the loaded
        // position, and the loop stops at the first matching child.
        CreateModel("gimmick_3100");

        // 札の方は配置位置により作成を変更
        foreach(Transform t in f_models[MODEL_GIMMICK].GetModelObject().transform) {
            if(t.gameObject.name == "gimmick_3100") {
                switch(gimmickType % 10) {
                case 0:
                    t.gameObject.transform.localPosition = new Vector3(0F, 41F, 0F);
                    break;
                case 1:
                    t.gameObject.transform.localPosition = new Vector3(0F, 140F, 0F);
                    break;
                case 2:
                    t.gameObject.transform.localPosition = new Vector3(0F, 240F, 0F);
                    break;
                }

                break;
            }
        }
   }

    // ボックスコライダーの追加
    protected void AddBoxCollider(Vector3 center, Vector3 size, bool trigger, bool useMaterial = false) {
        // The model must already exist. The helper sets center, size and trigger in turn and
        // attaches the shared Work.objectPhysicMaterial only when useMaterial is true.
        f_models[MODEL_GIMMICK].AddBoxCollider();
        f_models[MODEL_GIMMICK].SetBoxColliderCenter(center.x, center.y, center.z);
        f_models[MODEL_GIMMICK].SetBoxColliderSize(size.x, size.y, size.z);
        f_models[MODEL_GIMMICK].SetBoxColliderTrigger(trigger);

        // マテリアルの設定
        if(useMaterial) {
            f_models[MODEL_GIMMICK].SetBoxColliderPhysicMaterial(Work.objectPhysicMaterial);
        }
    }

    // 球形コライダーの追加
    protected void AddSphereCollider(Vector3 center, float radius, bool trigger, bool useMaterial = false) {
        // Same pattern as the box helper, with a radius instead of a size.
        f_models[MODEL_GIMMICK].AddSphereCollider();
        f_models[MODEL_GIMMICK].SetSphereColliderCenter(center.x, center.y, center.z);
        f_models[MODEL_GIMMICK].SetSphereColliderRadius(radius);
        f_models[MODEL_GIMMICK].SetSphereColliderTrigger(trigger);

        // マテリアルの設定
        if(useMaterial) {
            f_models[MODEL_GIMMICK].SetSphereColliderPhysicMaterial(Work.objectPhysicMaterial);
        }
    }

    // カプセルコライダーの追加
    protected void AddCapsuleCollider(Vector3 center, float radius, float height, bool trigger, bool useMaterial = false) {
        // Same pattern as the box helper, with both radius and height.
        f_models[MODEL_GIMMICK].AddCapsuleCollider();
        f_models[MODEL_GIMMICK].SetCapsuleColliderCenter(center.x, center.y, center.z);
        f_models[MODEL_GIMMICK].SetCapsuleColliderRadius(radius);
        f_models[MODEL_GIMMICK].SetCapsuleColliderHeight(height);
        f_models[MODEL_GIMMICK].SetCapsuleColliderTrigger(trigger);

        // マテリアルの設定
        if(useMaterial) {
            f_models[MODEL_GIMMICK].SetCapsuleColliderPhysicMaterial(Work.objectPhysicMaterial);
        }
    }

    // ギミックのワールド位置の取得
    public Vector3 GetGlobalPosition() {
        // 座標を返す
        return(f_models[MODEL_GIMMICK].GetGlobalPosition());
    }

    // ギミックのワールド向きの取得
    public Vector3 GetGlobalRotation() {
        // モデルがない場合はとりあえず0を返す
        if(f_models[MODEL_GIMMICK] == null) {
            // Before the model is built, callers get a zero rotation instead of a null
            // dereference.
            return new Vector3(0f, 0f, 0f);
        }
        // 向きを返す
        return(f_models[MODEL_GIMMICK].GetGlobalRotation());
    }

    // コライダーの有効化
    public void EnableCollider() {
        // コライダーの有効化
        if(f_models[MODEL_GIMMICK] != null) {
            // Calls all three collider kinds, because colliderType may have added any one of them.
            f_models[MODEL_GIMMICK].EnableBoxCollider();
            f_models[MODEL_GIMMICK].EnableSphereCollider();
            f_models[MODEL_GIMMICK].EnableCapsuleCollider();
        }
    }

    // コライダーの無効化
    public void DisableCollider() {
        // コライダーの無効化
        if(f_models[MODEL_GIMMICK] != null) {
            // Mirrors EnableCollider for all three collider kinds.
            f_models[MODEL_GIMMICK].DisableBoxCollider();
            f_models[MODEL_GIMMICK].DisableSphereCollider();
            f_models[MODEL_GIMMICK].DisableCapsuleCollider();
        }
    }

    // 待機を要求
    public void Idle() {
        // These three only set the phase; the matching handler then runs from OnUpdate's dispatch.
        SetPhase(PHASE_IDLE);
    }

    // プレイを要求
    public void Play() {
        SetPhase(PHASE_PLAY);
    }

    // 削除を要求
    public void Kill() {
        SetPhase(PHASE_KILL);
    }

    // 向きのセット/取得
    public void SetDirection(Direction direction) {
        f_direction = direction;
    }

    public Direction GetDirection() {
        return f_direction;
    }

    // グループのセット/取得
    public void SetGroup(Group group) {
        // Stored for callers; nothing in this class reads it.
        f_group = group;
    }

    public Group GetGroup() {
        return f_group;
    }

    // 登場グループ番号のセット/取得
    public void SetEntryGroup(int entryGroup) {
        f_entryGroup = entryGroup;
    }

    public int GetEntryGroup() {
        return f_entryGroup;
    }

    // ギミックオブジェクトを解放
    public void ReleaseGimmickObject() {
        // Returns only a pool-sourced object and clears the reference, so a second call does
        // nothing; a model loaded by name is left untouched.
        if(f_poolObject != null) {
            Work.gimmickPool.ResetObject(f_poolObject);
            f_poolObject = null;
        }
    }

    // 最初の登場チェック
    void CheckFirstEntry(Work.TutorialFlag tutorialFlag) {
        // Each flag latches true on the first gimmick carrying the matching tutorial flag and is
        // never cleared here.
        if(!Work.firstObstacleEntry && tutorialFlag == Work.TutorialFlag.FirstObstacle) {
            Work.firstObstacleEntry = true;
        }
        if(!Work.firstCatBoxEntry && tutorialFlag == Work.TutorialFlag.FirstCatBox) {
            Work.firstCatBoxEntry = true;
        }
        if(!Work.firstLostArticleEntry && tutorialFlag == Work.TutorialFlag.FirstLostArticle) {
            Work.firstLostArticleEntry = true;
        }
    }

    // パラメータ
    protected Gimmick.Direction f_direction;
    protected Gimmick.Group f_group;
    /// <summary>
    /// Set only by CreateModel on a pool hit.
    /// </summary>
    protected GameObject f_poolObject;
    protected int f_entryGroup;
    protected string f_gimmickId;

    /// <summary>
    /// Null until _Create fills it; CheckColliderEnabled, GetGlobalRotation and the collider
    /// toggles check for null.
    /// </summary>
    protected Model[] f_models = new Model[MODEL_MAX];

    /// <summary>
    /// Starts true, so before creation the first visible late update takes the off branch, where
    /// DisableCollider's null guard makes it a no-op.
    /// </summary>
    protected bool f_colliderEnabled = true;

    // プライベート
    private int f_gimmickType = -1;
    private float f_cellX;
    private float f_cellZ;
    /// <summary>
    /// Updates left to wait after the entry z is reached; it goes negative on the build update.
    /// </summary>
    private int f_delayTime;
}
