/*
 * A Unity component built on Base that owns one tk2d sprite child, created from a prefab, and
 * drives its position, rotation, scale, alpha and UV offset. Each of these can change at once or
 * as a tween counted in frames. A Move or Set call with a positive time fills one MoveInfo, and
 * OnUpdate advances every active tween by one step unless paused, writing through the same instant
 * setters. Touch handling runs in OnLateUpdate: for each polled touch index it combines the
 * pointer phase with a geometric hit test, or with an inside-area flag when layer checking is on,
 * and then calls the OnTouch hooks that subclasses override. Several calls read cv without
 * checking it: GetColor, GetAlpha, GetBoundingBox, SetTexture and timed UV moves. SetImage has to
 * create the sprite before any of them runs.
 */
using UnityEngine;

// スプライト
public class Sprite : Base
{
    // 移動情報
    protected class MoveInfo
	{
        /// <summary>
        /// Set by the Move and Set methods when time &gt; 0. Cleared by the matching Update method
        /// on the step where elapsedTime reaches targetTime, or by a cancel call.
        /// </summary>
        public bool processing = false;         // 処理中フラグ。処理中のみ動作
        /// <summary>
        /// Start value, captured from current state when a tween begins. Alpha uses only x, and UV
        /// uses x and y.
        /// </summary>
        public Vector3 sv = new Vector3();      // 開始位置／倍率等
        public Vector3 ev = new Vector3();      // 終了位置／倍率等
        /// <summary>
        /// Counted in OnUpdate calls, not seconds. With targetTime 3, values are written at elapsed
        /// 0, 1 and 2, and the exact end value at 3, so the tween spans four unpaused frames.
        /// </summary>
        public int targetTime;                  // 目標とする時間
        public int elapsedTime;                 // 経過時間
        public InterpolationMode interpolationMode;     // 補間モード
    }

    // スプライトオブジェクト
    protected GameObject	f_object = null;
    
    // 表示遷移モード
    public enum InterpolationMode
	{
		/// <summary>
		/// Linear gives the fraction e/T, so with T=4 and e=1 it is 0.25. All three modes reach
		/// exactly 1 when e equals T.
		/// </summary>
		Linear,     // 等速

        /// <summary>
        /// (e+1)e/((T+1)T) is a ratio of triangular numbers, so the steps grow. With T=4 the
        /// fractions are 0, 0.1, 0.3, 0.6, 1.
        /// </summary>
        Add,        // 徐々に加速
        /// <summary>
        /// (2T-e+1)e/((T+1)T) mirrors Add, so the steps shrink. With T=4 the fractions are 0, 0.4,
        /// 0.7, 0.9, 1.
        /// </summary>
        Sub,        // 徐々に減速
    }

    // 反転モード
    public enum FlipMode
	{
		/// <summary>
		/// SetFlipMode stores this and GetFlipMode returns it. No method in this class applies it
		/// to the sprite.
		/// </summary>
		None,		// 反転無し
		MirrorH,	// 水平反転
		MirrorV,	// 垂直反転
		Rotate,     // 180度回転
    }

    // 中心位置モード
    public enum CenterPoint
	{
		/// <summary>
		/// SetImage accepts this as a parameter, but its body does not read it.
		/// </summary>
		LeftTop,		// 左上
		Top,			// 上
		RightTop,		// 右上

		Left,           // 左
		Center,     	// 中心
		Right,          // 右

		LeftBottom,     // 左下
		Bottom,         // 下
		RightBottom,    // 右下
    }

    // 画面中心位置モード
    public enum ScreenAlignment
	{
		/// <summary>
		/// Chooses which gameScreen edge offsets SetScreenAlignment puts into f_positionAlignment.
		/// Center adds none.
		/// </summary>
		LeftTop,		// 左上
		Top,			// 上
		RightTop,		// 右上

		Left,           // 左
		Center,     	// 中心
		Right,          // 右

		LeftBottom,     // 左下
		Bottom,         // 下
		RightBottom,    // 右下
    }

    // タッチ状態
    public enum TouchStatus
	{
		/// <summary>
		/// UpdateTouchStatus switches on the pointer's None, Began, Moved, Stationary, Ended and
		/// Canceled values. Out, and the per-sprite choice between Ended and Canceled, are decided
		/// there by this sprite's own test.
		/// </summary>
		None,
        Began,      // 開始
        Moved,      // 対象上を移動中
        Stationary, // 対象上で静止中
        Ended,      // 対象上で離した
        Canceled,   // 対象上で離した（Ended）以外
        Out,        // ターゲットから外れた
    }
    // Layers for SetRenderTarget. No render-texture camera exists (cameras draw only layers 0 and 8) and these pictures sit on the 2D menus, so 8.
    public static class RenderTarget { public const int RenderTextureA = (int)Work.RenderTarget.Render2D; }

    // 表示フラグ
    protected bool f_visible = true;

    // フリップモード
    protected FlipMode f_flipMode;

    // 移動情報
    protected MoveInfo f_pmi  = new MoveInfo();     // 位置
    protected MoveInfo f_rmi  = new MoveInfo();     // 回転
    protected MoveInfo f_smi  = new MoveInfo();     // 拡大
    protected MoveInfo f_ami  = new MoveInfo();     // 透明度
    protected MoveInfo f_umi  = new MoveInfo();     // uv座標

    // 位置
    protected Vector3 f_position = new Vector3();
    /// <summary>
    /// Added to f_position before scaling in SetPosition. It is kept separate, so GetPosition still
    /// returns the value the caller set.
    /// </summary>
    protected Vector3 f_positionOffset = new Vector3();
    /// <summary>
    /// Filled by SetScreenAlignment from gameScreen edge offsets and added in the same way as the
    /// offset.
    /// </summary>
    protected Vector3 f_positionAlignment = new Vector3();

    // 画面中心位置
    protected ScreenAlignment f_screenAlignment = ScreenAlignment.Center;

    // 回転
    protected Vector3 f_rotation = new Vector3();

    // PoolSystemから取得状態であるかどうか
    protected bool f_poolUsed = false;

    // レンダリングターゲット
    protected int f_renderTarget = -1;
    /// <summary>
    /// Remembered together with f_renderTarget so that SetImage can reapply the layer to a newly
    /// created child. A target of -1 means none was requested.
    /// </summary>
    protected bool f_childTargetd = false;

    // タッチの有効設定状態
    protected bool f_touchEnabled = false;
    // タッチチェックを検知するスプライト内判定するかどうか
    protected bool f_touchInsideArea = false;
    // コリジョンレイヤ内判定するかどうか
    protected bool f_touchLayer = false;

    // タッチサイズ
    protected BoxCollider f_boxCollider;

    // タッチ検出数の上限
    protected int f_touchDetectionMax = 1;

    //タッチチェックを検知するスプライトを非表示の時も判定するかどうか
    protected bool f_hideTouched = false;

    // 押されている状態
    protected bool[] f_touched = new bool[SystemWork.TOUCH_MAX];

    // タッチ状態
    protected TouchStatus[] f_touchStatus = new TouchStatus[SystemWork.TOUCH_MAX];

    // タッチ判定中心位置
    protected Vector2 f_touchAreaCenterPoint = new Vector2();
    /// <summary>
    /// Added to f_touchAreaCenterPoint in UpdateTouchAreaColider to give the collider centre.
    /// </summary>
    protected Vector2 f_touchAreaCenterPointOffset = new Vector2();

    // 画面位置倍率
    protected float f_positionScale = 1.0f;

    // tk2d
    protected tk2dSprite cv = null;

    // UV座標
    protected Vector2 f_uvPosition = new Vector2(-1,-1);

    public Sprite()
	{
	}

    public override void OnAwake()
	{
        base.OnAwake();
        
        // タッチ状態を初期化
		for(int i = 0; i < SystemWork.TOUCH_MAX; i++) {
			// Touches start as Ended here, whereas EnableTouch, DisableTouch and
			// SetTouchDetectionMax reset them to None.
			f_touched[i] = false;
			f_touchStatus[i] = TouchStatus.Ended;
		}

		// A collider that is already assigned is kept. Otherwise an existing BoxCollider on the
		// object is reused before a new one is added.
		if (f_boxCollider == null) {
			f_boxCollider = gameObject.GetComponent("BoxCollider") as BoxCollider;
			if (f_boxCollider == null) {
				f_boxCollider = gameObject.AddComponent("BoxCollider") as BoxCollider;
			}
		}
		if (f_boxCollider != null)
		{
			// The collider starts disabled and as a trigger. UpdateTouchSetting turns it on only
			// for layer-check touch.
			f_boxCollider.enabled = false;
			f_boxCollider.isTrigger = true;
		}

		// 画面位置倍率を取得
		if (gameScreen != null) {
			// Stays at 1.0 when there is no gameScreen. SetPosition multiplies x and y by it.
			f_positionScale = gameScreen.GetPositionScale();
		}
	}

    public override void OnUpdate()
	{
        base.OnUpdate();

        // Tweens freeze while paused and keep their elapsedTime, so they resume where they
        // stopped. Touch tracking in OnLateUpdate is not gated by the pause flag.
        if (f_paused == false)
        {
            UpdatePosition();
            UpdateRotation();
            UpdateScale();
            UpdateAlpha();
            UpdateUVPoint();
        }
    }

    public override void OnLateUpdate()
    {
        base.OnLateUpdate();

        // Running in LateUpdate lets Update-time work, including tweens that move the sprite,
        // finish before the hit tests read transform.position.
        UpdateTouchStatus();
    }

    public virtual void Exit()
    {
        // Destroys the whole GameObject, and the instantiated sprite child goes with it.
        Destroy(gameObject);
    }

    // 位置を更新
    protected virtual  void UpdatePosition()
    {
        // 位置が移動中であれば
        if (f_pmi.processing == true)
        {
            float x = 0;
            float y = 0;
            float z = 0;
            float f = 0;
            float a = 1;

            int targetTime = f_pmi.targetTime;
            int elapsedTime = f_pmi.elapsedTime;
            switch (f_pmi.interpolationMode)
            {
                case InterpolationMode.Linear:
                    // MovePosition starts a tween only when time > 0, so targetTime here is at
                    // least 1.
                    f = (1.0f / targetTime) * elapsedTime;
                    break;
                case InterpolationMode.Add:
                    f = (elapsedTime + a) * elapsedTime * 0.5f / ((targetTime + a) * targetTime * 0.5f);
                    break;
                case InterpolationMode.Sub:
                    f = (targetTime * 2 - elapsedTime + a) * elapsedTime * 0.5f / ((targetTime + a) * targetTime * 0.5f);
                    break;

            }
            // The final step writes ev exactly instead of the computed value, so the sprite ends
            // on its target. It then clears processing.
            if (elapsedTime >= targetTime)
            {
                x = f_pmi.ev.x;
                y = f_pmi.ev.y;
                z = f_pmi.ev.z;
                f_pmi.processing = false;
            } else {
                if (f > 1.0)
                {
                    f = 1.0f;
                }
                if (f < 0.0)
                {
                    f = 0.0f;
                }

                // Example: sv.x=0, ev.x=100 and f=0.3 give x=30.
                x = f_pmi.sv.x + ((f_pmi.ev.x - f_pmi.sv.x) * f);
                y = f_pmi.sv.y + ((f_pmi.ev.y - f_pmi.sv.y) * f);
                z = f_pmi.sv.z + ((f_pmi.ev.z - f_pmi.sv.z) * f);
            }
            // Goes through the virtual SetPosition, so offset, alignment and scale are applied and
            // subclass overrides see every step.
            SetPosition(x, y, z);
            // Incremented after writing. The first tween frame therefore writes sv (f=0), and the
            // step where elapsedTime equals targetTime writes ev.
            f_pmi.elapsedTime++;
        }
    }

    // 回転を更新
    protected virtual   void UpdateRotation()
    {
        // 回転が移動中であれば
        if (f_rmi.processing == true)
        {
            float x = 0;
            float y = 0;
            float z = 0;
            float f = 0;
            float a = 1;

            int targetTime = f_rmi.targetTime;
            int elapsedTime = f_rmi.elapsedTime;
            switch (f_rmi.interpolationMode)
            {
                case InterpolationMode.Linear:
                    f = (1.0f / targetTime) * elapsedTime;
                    break;
                case InterpolationMode.Add:
                    f = (elapsedTime + a) * elapsedTime * 0.5f / ((targetTime + a) * targetTime * 0.5f);
                    break;
                case InterpolationMode.Sub:
                    f = (targetTime * 2 - elapsedTime + a) * elapsedTime * 0.5f / ((targetTime + a) * targetTime * 0.5f);
                    break;

            }
            if (elapsedTime >= targetTime)
            {
                x = f_rmi.ev.x;
                y = f_rmi.ev.y;
                z = f_rmi.ev.z;
                f_rmi.processing = false;
            }
            else
            {
                if (f > 1.0)
                {
                    f = 1.0f;
                }
                if (f < 0.0)
                {
                    f = 0.0f;
                }

                // Euler angles are interpolated component by component. A z tween from 350 to 10
                // therefore turns back through 180 instead of crossing 0.
                x = f_rmi.sv.x + ((f_rmi.ev.x - f_rmi.sv.x) * f);
                y = f_rmi.sv.y + ((f_rmi.ev.y - f_rmi.sv.y) * f);
                z = f_rmi.sv.z + ((f_rmi.ev.z - f_rmi.sv.z) * f);
            }
            // time defaults to 0 here, so the angle applies at once and updates f_rotation without
            // restarting the tween.
            SetRotation(x, y, z);
            f_rmi.elapsedTime++;
        }
    }

    // 拡大縮小を更新
    protected virtual   void UpdateScale()
    {
        // 拡大縮小中であれば
        if (f_smi.processing == true)
        {
            float x = 0;
            float y = 0;
            float z = 0;
            float f = 0;
            float a = 1;

            int targetTime = f_smi.targetTime;
            int elapsedTime = f_smi.elapsedTime;
            switch (f_smi.interpolationMode)
            {
                case InterpolationMode.Linear:
                    f = (1.0f / targetTime) * elapsedTime;
                    break;
                case InterpolationMode.Add:
                    f = (elapsedTime + a) * elapsedTime * 0.5f / ((targetTime + a) * targetTime * 0.5f);
                    break;
                case InterpolationMode.Sub:
                    f = (targetTime * 2 - elapsedTime + a) * elapsedTime * 0.5f / ((targetTime + a) * targetTime * 0.5f);
                    break;

            }
            if (elapsedTime >= targetTime)
            {
                x = f_smi.ev.x;
                y = f_smi.ev.y;
                z = f_smi.ev.z;
                f_smi.processing = false;
            }
            else
            {
                if (f > 1.0)
                {
                    f = 1.0f;
                }
                if (f < 0.0)
                {
                    f = 0.0f;
                }

                x = f_smi.sv.x + ((f_smi.ev.x - f_smi.sv.x) * f);
                y = f_smi.sv.y + ((f_smi.ev.y - f_smi.sv.y) * f);
                z = f_smi.sv.z + ((f_smi.ev.z - f_smi.sv.z) * f);
            }
            // With time 0, SetScale writes only cv.scale. If there is no tk2d sprite, each step
            // changes nothing visible, but the tween still runs to completion.
            SetScale(x, y, z);
            f_smi.elapsedTime++;
        }
    }

    // アルファを更新
    protected virtual   void UpdateAlpha()
    {
        // 透過度が変化中であれば
        if (f_ami.processing == true)
        {
            float a = 0;
            float f = 0;
            // s plays the role that a has in the other Update methods, because a holds the
            // resulting alpha here.
            float s =1;

            int targetTime = f_ami.targetTime;
            int elapsedTime = f_ami.elapsedTime;
            switch (f_ami.interpolationMode)
            {
                case InterpolationMode.Linear:
                    f = (1.0f / targetTime) * elapsedTime;
                    break;
                case InterpolationMode.Add:
                    f = (elapsedTime + s) * elapsedTime * 0.5f / ((targetTime + s) * targetTime * 0.5f);
                    break;
                case InterpolationMode.Sub:
                    f = (targetTime * 2 - elapsedTime + s) * elapsedTime * 0.5f / ((targetTime + s) * targetTime * 0.5f);
                    break;

            }
            if (elapsedTime >= targetTime)
            {
                // Alpha uses only the x component, on the 0-255 scale that SetAlpha expects.
                a = f_ami.ev.x;
                f_ami.processing = false;
            }
            else
            {
                if (f > 1.0)
                {
                    f = 1.0f;
                }
                if (f < 0.0)
                {
                    f = 0.0f;
                }

                a = f_ami.sv.x + ((f_ami.ev.x - f_ami.sv.x) * f);
            }
            // SetAlpha with time 0 converts the value to 0-1 and applies it at once. Without cv
            // nothing changes.
            SetAlpha(a);
            f_ami.elapsedTime++;
        }
    }

    // UV座標を更新
    protected  void UpdateUVPoint()
    {
        // UV座標が移動中であれば
        if (f_umi.processing == true)
        {
            Rect r = new Rect();

            float f = 0;
            float s = 1;
            
            float nx = 0;
            float ny = 0;

            int targetTime = f_umi.targetTime;
            int elapsedTime = f_umi.elapsedTime;
            switch (f_umi.interpolationMode)
            {
                case InterpolationMode.Linear:
                    f = (1.0f / targetTime) * elapsedTime;
                    break;
                case InterpolationMode.Add:
                    f = (elapsedTime + s) * elapsedTime * 0.5f / ((targetTime + s) * targetTime * 0.5f);
                    break;
                case InterpolationMode.Sub:
                    f = (targetTime * 2 - elapsedTime + s) * elapsedTime * 0.5f / ((targetTime + s) * targetTime * 0.5f);
                    break;

            }
            if (elapsedTime >= targetTime)
            {
                nx = f_umi.ev.x;
                ny = f_umi.ev.y;
                f_umi.processing = false;
            }
            else
            {
                if (f > 1.0)
                {
                    f = 1.0f;
                }
                if (f < 0.0)
                {
                    f = 0.0f;
                }

                nx = f_umi.sv.x + ((f_umi.ev.x - f_umi.sv.x) * f);
                ny = f_umi.sv.y + ((f_umi.ev.y - f_umi.sv.y) * f);
            }
            // Goes through SetUVsFromPixelCoords, so f_uvPosition follows each step and SetScale
            // can reapply it later.
            SetUVsFromPixelCoords(nx, ny);
            f_umi.elapsedTime++;
        }
    }

    // タッチの状態を更新
    protected virtual   void UpdateTouchStatus()
    {
		// タッチ可能になっていれば
		if (f_touchEnabled == true) {
			// Only indices below f_touchDetectionMax are polled. Higher indices keep their last
			// status.
			for(int i = 0; i < f_touchDetectionMax; i++) {
				switch(touchPointer.GetTouchStatus(i)) {
				case TouchStatus.None:
					f_touchStatus[i] = TouchStatus.None;
					f_touched[i] = false;
					break;
				case TouchStatus.Began:		// 開始
					// A touch is claimed only if it begins over this sprite. With layer checking
					// on, the inside-area flag must also be set, and this method clears that flag
					// at the end of every run.
					if (HitTestPoint(touchPointer.GetTouchPosition(i)) == true) {
						if((f_touchLayer == false) || (IsTouchInsideArea() == true)) {
							f_touched[i] = true;
							f_touchStatus[i] = TouchStatus.Began;
                            OnTouchBegan(i);
                        }
                    }
					break;
				case TouchStatus.Moved:			// 対象上を移動中
					// Later phases are handled only for touches that this sprite claimed on Began.
					if (f_touched[i] == true) {
						// && binds tighter than ||, so this reads (hit test && no layer check) ||
						// (layer check && inside flag). With layer checking on, only the flag
						// matters after Began.
						if (((HitTestPoint(touchPointer.GetTouchPosition(i)) == true) && (f_touchLayer == false)) ||
                            (f_touchLayer == true) && (IsTouchInsideArea() == true)) {
							f_touchStatus[i] = TouchStatus.Moved;
                            OnTouchMoved(i);
                        } else {
							// Out does not release the claim. f_touched stays true, so the touch
							// returns to Moved if it comes back over the sprite.
							f_touchStatus[i] = TouchStatus.Out;
                            OnTouchOut(i);
                        }
                    }
					break;
				case TouchStatus.Stationary:	// 対象上で静止中
					if (f_touched[i] == true) {
						if (((HitTestPoint(touchPointer.GetTouchPosition(i)) == true) && (f_touchLayer == false)) ||
                            (f_touchLayer == true) && (IsTouchInsideArea() == true)) {
							f_touchStatus[i] = TouchStatus.Stationary;
                            OnTouchStationary(i);
						} else {
							f_touchStatus[i] = TouchStatus.Out;
                            OnTouchOut(i);
						}
					}
					break;
				case TouchStatus.Ended:			// 対象上で離した
				case TouchStatus.Canceled:		// 対象上で離した（Ended）以外
					// Release over the sprite reports Ended and release elsewhere reports
					// Canceled, even when the pointer itself said Canceled.
					if (f_touched[i] == true) {
						if (((HitTestPoint(touchPointer.GetTouchPosition(i)) == true) && (f_touchLayer == false)) ||
                            (f_touchLayer == true) && (IsTouchInsideArea() == true)) {
							f_touchStatus[i] = TouchStatus.Ended;
                            OnTouchEnded(i);
                        } else {
							f_touchStatus[i] = TouchStatus.Canceled;
                            OnTouchCanceled(i);
                        }
                    }
					// The claim is dropped for every ended touch, including touches that were
					// never claimed.
					f_touched[i] = false;
					break;
				}
			}
		}
        // タッチ検知範囲チェックを更新
        SetInsideAreaTouch(false);
    }

    // タッチの状態を取得
    public TouchStatus GetTouchStatus(int no = 0)
	{
		// Valid for 0 up to TOUCH_MAX-1. Slots at or above the detection max hold whatever was
		// last written or reset.
		return f_touchStatus[no];
	}

    // タッチ検出
    public void SetTouchDetectionMax(int detectionMax)
    {
		// フラグが変わっていれば
		if (f_touchDetectionMax != detectionMax) {
			// タッチ状態を初期化
			for(int i = 0; i < SystemWork.TOUCH_MAX; i++) {
				f_touched[i] = false;
				f_touchStatus[i] = TouchStatus.None;
			}
			// The change test compares the raw argument against the clamped stored value. If
			// TOUCH_MAX were 5, passing 10 twice would reset the states both times. A value of 0
			// stops all polling.
			f_touchDetectionMax = Utility.Clamp(detectionMax, 0, SystemWork.TOUCH_MAX);
        }
    }
    public int GetTouchDetectionMax()
    {
        return f_touchDetectionMax;
    }

    // タッチ判定有効状態を設定
    public void EnableTouch()
    {
		// Every slot is reset to None with f_touched false, so a touch already held down when
		// touch is enabled is ignored until a new Began.
		f_touchEnabled = true;

		// タッチ状態を初期化
		for(int i = 0; i < SystemWork.TOUCH_MAX; i++) {
			f_touched[i] = false;
			f_touchStatus[i] = TouchStatus.None;
		}

		// タッチチェック更新
		UpdateTouchSetting();
    }

    // タッチ判定無効状態を設定
    public void DisableTouch()
    {
		// After disabling, GetTouchStatus reports None for every slot, and UpdateTouchSetting then
		// switches the collider off.
		f_touchEnabled = false;

		// タッチ状態を初期化
		for(int i = 0; i < SystemWork.TOUCH_MAX; i++) {
			f_touched[i] = false;
			f_touchStatus[i] = TouchStatus.None;
		}

		// タッチチェック更新
		UpdateTouchSetting();
    }

    // タッチ判定が有効か調べる
    public bool IsTouchEnabled()
    {
        return f_touchEnabled;
    }

    // コリジョンを有効設定状態を設定
    public virtual    void EnableBoxCollider()
    {
		// コリジョンがあれば
		if (f_boxCollider != null) {
			f_boxCollider.enabled = true;
		}
    }

    // コリジョン無効状態を設定
    public virtual    void DisableBoxCollider()
       {
		// コリジョンがあれば
		if (f_boxCollider != null) {
			f_boxCollider.enabled = false;
		}
    }

    // 非表示時もタッチするかどうか
    public void SetHideTouch(bool hideTouch)
    {
        // Matters only while the sprite is hidden and layer checking is on. HitTestPoint does not
        // look at visibility.
        f_hideTouched = hideTouch;
        UpdateTouchSetting();
    }

    // タッチ判定サイズを設定
    public void SetTouchAreaSize(float width, float height)
    {
		if (f_boxCollider != null) {
			// Only the touch collider changes, with a depth of 1 in z. HitTestPoint measures the
			// sprite itself, not this size.
			f_boxCollider.size = new Vector3(width, height, 1.0f);
		}
    }

    // タッチ判定サイズを取得
    public Vector3 GetTouchAreaSize()
	{
        // Requires f_boxCollider, which OnAwake finds or adds.
        return f_boxCollider.size;
    }

    // タッチ判定の中心位置を指定
    public void SetTouchAreaCenterPoint(float x, float y)
    {
		f_touchAreaCenterPoint.Set(x, y);

		UpdateTouchAreaColider();
    }
    public void SetTouchAreaCenterPoint(Vector3 centerPoint)
    {
        SetTouchAreaCenterPoint(centerPoint.x, centerPoint.y);
    }
    public Vector3 GetTouchAreaCenterPoint()
    {
        if (f_boxCollider != null) {
            // Returns the collider centre, which includes the offset, not the value passed to
            // SetTouchAreaCenterPoint. It is zero when there is no collider.
            return f_boxCollider.center;
        }

        return  Vector3.zero;
    }

    // タッチ判定の状態を更新
    public void UpdateTouchAreaColider()
    {
		// コリジョンがあれば
		if (f_boxCollider != null) {
			// Example: a centre of (10, 0) and an offset of (0, -5) put the collider centre at
			// (10, -5, 0).
			float x = f_touchAreaCenterPoint.x + f_touchAreaCenterPointOffset.x;
			float y = f_touchAreaCenterPoint.y + f_touchAreaCenterPointOffset.y;
			f_boxCollider.center = new Vector3(x, y, 0.0f);
        }

    }

    // タッチ判定中心位置の補正量を指定
    public void SetTouchAreaCenterPointOffset(float x, float y)
	{
		f_touchAreaCenterPointOffset.Set(x, y);

		UpdateTouchAreaColider();
    }
    public void SetTouchAreaCenterPointOffset(Vector3 centerPoint)
    {
        SetTouchAreaCenterPointOffset(centerPoint.x, centerPoint.y);
    }
    public Vector3 GetTouchAreaCenterPointOffset()
	{
		return (Vector3)f_touchAreaCenterPointOffset;
	}

    // スプライト内タッチするかどうかを設定
    public void SetInsideAreaTouch( bool inside)
	{
		// UpdateTouchStatus sets this back to false at the end of every LateUpdate. A caller must
		// raise it again each frame for the layer-check path to keep seeing the touch.
		f_touchInsideArea = inside;
	}

    // コリジョン内かどうかを返す
    public bool IsTouchInsideArea()
	{
		return f_touchInsideArea;
	}

    // コリジョンレイヤ内適応を設定
    public void EnableLayerCheckTouch()
    {
        f_touchLayer = true;

        // タッチチェック更新
        UpdateTouchSetting();
    }

    // コリジョンレイヤ内適応を解除
    public void DisableLayerCheckTouch()
    {
        f_touchLayer = false;

        // タッチチェック更新
        UpdateTouchSetting();
    }

    // コリジョンレイヤ内適応状態を返す
    public bool IsTouchLayerCheck()
    {
        return f_touchLayer;
    }

    // タッチチェック更新
    public void UpdateTouchSetting()
    {
		// タッチ有効であれば
		if (IsTouchEnabled() == true) {
			// タッチ範囲中のみ適応中であれば
			if (IsTouchLayerCheck() == true) {
				// The collider is enabled only when touch and layer checking are both on and the
				// sprite is visible or hideTouched is set. Every other combination disables it.
				if(IsVisible() == true)
				{
					// 表示中であれば 当たりチェック「有効」
					EnableBoxCollider();
				}else{
					// 非表示中だが非表示中にも判定する場合なら 当たりチェック「有効」
					if(f_hideTouched == true) {
						EnableBoxCollider();
					} else {
						// 当たりチェック「無効」
						DisableBoxCollider();
					}
				}
			}else{
				// 当たりチェック「無効」
				DisableBoxCollider();
			}
		}else{
			// 当たりチェック「無効」
			DisableBoxCollider();
		}
	}

    /// 位置座標調査
    public bool IsPositionMoving()
	{
	    // 位置が移動中であれば
		return f_pmi.processing;
    }

    // 位置移動をキャンセル
    public void CancelPositionMoving()
    {
        // Stops the tween where the last frame left it. The sprite does not jump to ev.
        f_pmi.processing = false;
    }

    // 位置を設定（瞬間移動）
    public virtual   void SetPosition(float x, float y, float z)
    {
        f_position.x = x;
        f_position.y = y;
        f_position.z = z;

        // Example: position.x 10, offset 2, alignment -100 and scale 0.5 give x = -44. z gets
        // offset and alignment but is not scaled.
        float xx = (f_position.x + f_positionOffset.x + f_positionAlignment.x) * f_positionScale;
        float yy = (f_position.y + f_positionOffset.y + f_positionAlignment.y) * f_positionScale;
        float zz = (f_position.z + f_positionOffset.z + f_positionAlignment.z);
        transform.localPosition = new Vector3(xx,yy,zz);
    }
    public virtual void SetPosition(Vector3 position)
	{
        SetPosition(position.x, position.y, position.z);
    }

    // 位置を移動
    public virtual   void MovePosition(float x, float y, float z, int time = 0, InterpolationMode interpolationMode = InterpolationMode.Linear)
    {
		// 移動時間が「0」以下であれば瞬間移動
		if (time <= 0) {
			// An instant move does not clear f_pmi.processing, so a running tween overwrites it on
			// the next unpaused frame.
			SetPosition (x, y, z);
		} else {
			// The tween starts from the logical position without offset or alignment, so a later
			// offset change shifts the whole path.
			f_pmi.sv.x = f_position.x;
			f_pmi.sv.y = f_position.y;
			f_pmi.sv.z = f_position.z;
			f_pmi.ev.x = x;
			f_pmi.ev.y = y;
			f_pmi.ev.z = z;		
			f_pmi.targetTime = time;
			f_pmi.elapsedTime = 0;		
			f_pmi.interpolationMode = interpolationMode;		
			f_pmi.processing = true;	// 移動中フラグをon
		}
    }
	public virtual void MovePosition(Vector3 position, int time = 0 , InterpolationMode interpolationMode = InterpolationMode.Linear)
	{
		MovePosition(position.x, position.y, position.z, time , interpolationMode);
	}

    // 位置を取得
    public Vector3 GetPosition()
	{
		// Returns the logical position last passed to SetPosition, not transform.localPosition.
		return new Vector3(f_position.x, f_position.y, f_position.z);
    }

    // 位置移動中キャンセル
    public virtual  void CancelMovePosition()
    {
        f_pmi.processing  = false;	// 移動中フラグをoff
    }

    // 位置補正量を設定（瞬間移動）
    public virtual  void SetPositionOffset(float x, float y, float z)
	{
		f_positionOffset.x = x;
		f_positionOffset.y = y;
		f_positionOffset.z = z;

		// Reapplies the stored position so the new offset takes effect immediately.
		SetPosition (GetPosition());
    }
    public virtual  void SetPositionOffset(Vector3 positionOffset)
    {
        f_positionOffset = positionOffset;

        SetPosition(GetPosition());
    }
    // 位置補正量を取得
    public Vector3 GetPositionOffset()
	{
		return new Vector3(f_positionOffset.x, f_positionOffset.y, f_positionOffset.z);
    }

    // 画面中心位置を設定（瞬間移動）
    public void SetScreenAlignment(ScreenAlignment alignment)
    {
		// Does nothing when the value is unchanged. Since the initial value is Center, a first
		// call with Center leaves f_positionAlignment at zero.
		if (f_screenAlignment != alignment) {
			f_screenAlignment = alignment;

			switch (f_screenAlignment) {
			case ScreenAlignment.Top:     // 上
				f_positionAlignment.x =  0.0f;
				// The non-centre cases read gameScreen. Only the default branch resets z; the
				// others leave it as it was.
				f_positionAlignment.y =  gameScreen.GetOffsetRangeTop();
				break;
			case ScreenAlignment.Bottom:  // 下
				f_positionAlignment.x =  0.0f;
				f_positionAlignment.y =  gameScreen.GetOffsetRangeBottom();
				break;
			case ScreenAlignment.LeftTop:     // 左上
				f_positionAlignment.x =  gameScreen.GetOffsetRangeLeft();
				f_positionAlignment.y =  gameScreen.GetOffsetRangeTop();
				break;
			case ScreenAlignment.Left:    // 左
				f_positionAlignment.x =  gameScreen.GetOffsetRangeLeft();
				f_positionAlignment.y =  0.0f;
				break;
			case ScreenAlignment.LeftBottom:  // 左下
				f_positionAlignment.x =  gameScreen.GetOffsetRangeLeft();
				f_positionAlignment.y =  gameScreen.GetOffsetRangeBottom();
				break;
			case ScreenAlignment.RightTop:    // 右上
				f_positionAlignment.x =  gameScreen.GetOffsetRangeRight();
				f_positionAlignment.y =  gameScreen.GetOffsetRangeTop();
				break;
			case ScreenAlignment.Right:   // 右
				f_positionAlignment.x =  gameScreen.GetOffsetRangeRight();
				f_positionAlignment.y =  0.0f;
				break;
			case ScreenAlignment.RightBottom: // 右下
				f_positionAlignment.x =  gameScreen.GetOffsetRangeRight();
				f_positionAlignment.y =  gameScreen.GetOffsetRangeBottom();
				break;
			default:                // 中心
				f_positionAlignment.x =  0.0f;
				f_positionAlignment.y =  0.0f;
				f_positionAlignment.z =  0.0f;
				break;
			}
			SetPosition(GetPosition());
		}
    }

    // 画面中心位置を取得
    public ScreenAlignment GetScreenAlignment()
    {
        return f_screenAlignment;
    }

    // 回転中かどうか
    public bool IsRotating()
    {
        // 回転が移動中であれば
        return f_rmi.processing;
    }

	// 回転
    public void SetRotation(float x, float y, float z, int time = 0, InterpolationMode interpolationMode = InterpolationMode.Linear)
    {
		// 移動時間が「0」以下であれば瞬間移動
		if (time <= 0) {
			// As with position, an instant set leaves any running rotation tween active.
			f_rotation.Set(x, y, z);

			transform.localRotation = Quaternion.Euler(x, y, z);
		} else {
			// Starts from the stored f_rotation, not from the transform's current angles.
			f_rmi.sv.x = f_rotation.x;
			f_rmi.sv.y = f_rotation.y;
			f_rmi.sv.z = f_rotation.z;
			f_rmi.ev.x = x;
			f_rmi.ev.y = y;
			f_rmi.ev.z = z;		

			f_rmi.targetTime = time;
			f_rmi.elapsedTime = 0;		
			f_rmi.interpolationMode = interpolationMode;		
			f_rmi.processing = true;	// 移動中フラグをon
		}
    }
    public void SetRotation(Vector3 rotation, int time = 0, InterpolationMode interpolationMode = InterpolationMode.Linear)
    {
        SetRotation(rotation.x, rotation.y, rotation.z, time, interpolationMode);
    }
    public Vector3 GetRotation()
	{
		return new Vector3(f_rotation.x, f_rotation.y, f_rotation.z);
    }

    // 拡縮中かどうか
    public bool IsScaling()
	{
	    // 拡大縮小中であれば
		return f_smi.processing;
    }

    // 拡縮
    public void SetScale(float x, float y, float z, int time = 0, InterpolationMode interpolationMode = InterpolationMode.Linear)
    {
		// 移動時間が「0」以下であれば瞬間移動
		if (time <= 0) {
			// An instant scale writes only the tk2d scale and leaves transform.localScale as it
			// was. With no cv it does nothing.
			if (cv != null) {
				cv.scale = new Vector3(x, y, z);

                if (f_uvPosition.x != -1)
                {
                    // Reapplies the stored UV pixel position after rescaling. An x of -1 is the
                    // initial marker for "none set".
                    cv.SetUVPositionFromPixelCoords(f_uvPosition);
                }
			}
		} else {
			// The tween start comes from cv.scale when a sprite exists, otherwise from the
			// transform.
			Vector3 sv = new Vector3(1, 1, 1);
			if (cv == null) {
				sv = transform.localScale;
			} else {
				sv = cv.scale;
			}

			f_smi.sv.x = sv.x;
			f_smi.sv.y = sv.y;
			f_smi.sv.z = sv.z;
			f_smi.ev.x = x;
			f_smi.ev.y = y;
			f_smi.ev.z = z;
			f_smi.targetTime = time;
			f_smi.elapsedTime = 0;
			f_smi.interpolationMode = interpolationMode;		
			f_smi.processing = true;	// 移動中フラグをon
		}
    }
    public void SetScale(Vector3 scale, int time = 0, InterpolationMode interpolationMode = InterpolationMode.Linear)
    {
        SetScale(scale.x, scale.y, scale.z, time, interpolationMode);
    }
    public Vector3 GetScale()
    {
        // Reads transform.localScale, which SetScale does not write when a tk2d sprite exists.
        return new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
    }

    // 表示設定（「true」：表示／「false」：非表示）
    public virtual void SetVisible(bool visible)
    {
		f_visible = visible;
		if (cv != null) {
			// The renderer and the touch collider are updated only when a tk2d sprite exists.
			// f_visible is stored regardless, and SetImage reapplies it.
			cv.renderer.enabled = visible;

			// タッチチェック更新
			UpdateTouchSetting();
        }
    }

    // 表示中かどうかを判定
    public virtual bool IsVisible()
	{
		return f_visible;
	}

    // レイヤーを設定
    public void SetLayer(int layer)
    {
        gameObject.layer = layer;
    }
    public int GetLayer()
    {
        return gameObject.layer;
    }

    // 色を設定
    public virtual void SetColor(Color color)
    {
		if (cv != null) {
			cv.color = color;
        }
    }

    // 色を返す
    public virtual Color GetColor()
    {
        // Requires cv. GetAlpha and SetAlpha read the colour through this call.
        return cv.color;
    }

    // 透過度を設定
    public virtual void SetAlpha(float alpha, int time = 0, InterpolationMode interpolationMode = InterpolationMode.Linear)
    {
		if (cv != null) {
			Color c = GetColor();

			// 移動時間が「0」以下であれば瞬間移動
			if (time <= 0) {
				// alpha is on a 0-255 scale, so 128 becomes about 0.502.
				c.a = alpha * (1.0f / 255.0f);
				SetColor(c);
			} else {
				// The start value is converted back to 0-255 so the tween runs in the same units
				// as the target.
				f_ami.sv.x = c.a / (1.0f / 255.0f);
				f_ami.ev.x = alpha;

				f_ami.targetTime = time;
				f_ami.elapsedTime = 0;
				f_ami.interpolationMode = interpolationMode;
				f_ami.processing = true;	// 移動中フラグをon
			}
		}
    }

	// 透過度取得
    public virtual float GetAlpha()
	{
        // Returns a value on the 0-255 scale, so a colour alpha of 0.5 gives 127.5.
        return (GetColor().a / (1.0f / 255.0f));
    }

	// 透過中かどうか
	public bool IsAlphaMoving()
	{
	    // 透過度が変化中であれば
		return f_ami.processing;
    }

    // 反転モード
    public virtual void SetFlipMode(FlipMode flipMode)
    {
        f_flipMode = flipMode;
    }
    public  virtual FlipMode GetFlipMode()
    {
        return f_flipMode;
    }

    // スプライトの設定
    public virtual void SetImage(string imageName, CenterPoint centerPoint = CenterPoint.Center, bool poolUsed = true)
    {
		GameObject	go;

		// pdb supplies the prefab by name. A null result leads to the warning below and leaves the
		// sprite unchanged.
		go = pdb.GetImage (imageName);
		if (go != null) {
			// On first use the child is created only if f_object is still null. Later, a different
			// name destroys the old child before the new prefab is instantiated.
			if (cv == null) {
				// 初回
				if( f_object == null ) {
					// Prefabからインスタンスを作成
					f_object = Instantiate(go, transform.localPosition, transform.rotation) as GameObject;
					
					// 親子関係を設定
					f_object.transform.parent = this.transform;
				
					// スプライトクラスを取得
					cv = f_object.GetComponent("tk2dSprite") as tk2dSprite;
				}
			} else {
				// スプライト名が変わったかどうかをチェック
				if (f_object.name != imageName) {
					// 異なるスプライト名だった場合

					// いったん削除
					Destroy(f_object);

					// Prefabからインスタンスを作成
					f_object = Instantiate(go, transform.localPosition, transform.rotation) as GameObject;
					
					// 親子関係を設定
					f_object.transform.parent = this.transform;
					
					// スプライトクラスを取得
					cv = f_object.GetComponent("tk2dSprite") as tk2dSprite;
                }
            }

			// Naming the instance after the image lets a later call with the same name skip
			// re-instantiation.
			f_object.name = imageName;

			// 位置・拡大・回転を初期化
			f_object.transform.localPosition = new Vector3 (0, 0, 0);
			f_object.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			// The child is reset to the parent's origin, unit scale and zero rotation, so only
			// this object's transform places it.
			f_object.transform.localRotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);		
			
			// 配置状態を反映
			SetVisible(f_visible);

			// レンダリングターゲットを指定していれば
			if (f_renderTarget != -1) {
				// Reapplies the remembered layer so the new child renders on the same target.
				SetRenderTarget(f_renderTarget, f_childTargetd);
			}
		} else {
			Debug.LogWarning ("Warning don't load prefab name:" + imageName);
		}
    }

    // 現在のスプライト情報に基づく大きさ・位置・姿勢の矩形情報を返す
    public virtual BoundingBox GetBoundingBox()
    {
        // 現在の位置
        Vector3 position = GetGlobalPosition();
        Vector3 rotation = GetGlobalRotation();
        Vector3 scale = GetGlobalScale();


        float width = 0;
        float height = 0;
        float x = position.x;
        float y = position.y;


        // スプライトサイズ＝矩形領域のサイズ
        Vector2 size = cv.GetSize();
        // Uses GetSize and the global scale but not cv.scale. HitTestPoint, by contrast, uses the
        // clip size multiplied by cv.scale.
        width = size.x * scale.x;
        height = size.y * scale.y;

        // スプライト中心の矩形中心に対する相対位置
        Vector2 center = cv.GetCenterPoint();
        x = position.x + center.x;
        y = position.y + center.y;


        // xx and yy reduce to the sprite's centre offset. That offset is then rotated by the
        // global z angle to place the box centre.
        float xx = x - position.x;
        float yy = y - position.y;

        // 回転を加味
        float radian = rotation.z * Mathf.PI / 180;
        float cosx = xx * Mathf.Cos(radian);
        float siny = yy * Mathf.Sin(radian);
        float sinx = xx * Mathf.Sin(radian);
        float cosy = yy * Mathf.Cos(radian);

        return new BoundingBox(position.x + cosx - siny, position.y + sinx + cosy, width, height, rotation.z);
    }

    // 指定座標にスプライトのバウンディングボックスが入っているかどうかを返す
    public virtual  bool HitTestPoint(Vector3 point)
    {
        // 現在の位置
        Vector3 position = GetGlobalPosition();
        Vector3 rotation = GetGlobalRotation();
        Vector3 scale = GetGlobalScale();


        float x = 0;
        float y = 0;

		// With no tk2d sprite there is nothing to hit.
		if (cv == null) {
			return false;
		}

		// スプライトサイズ＝矩形領域のサイズ
		Vector2 size = cv.GetClipSize();
		Vector2 s = (Vector2)cv.scale;
		// Example: a clip of 100x50 with cv.scale 1 and global scale 1 gives half extents of 50
		// and 25.
		float width = size.x * s.x * scale.x;
		float height = size.y * s.y * scale.y;

        // スプライト中心の矩形中心に対する相対位置
        Vector2 center = cv.GetCenterPoint();
        x = center.x;
        y = center.y;

		// 矩形中心の座標とチェックポイントの相対距離
		float xx = point.x - position.x;
		float yy = point.y - position.y;

		// 回転を加味
		float radian = rotation.z * Mathf.PI / 180;
		// Rotating by the negative angle brings the point into the sprite's unrotated frame.
		// Example: at 90 degrees, an offset of (0, 30) becomes (30, 0), which is inside 50 and 25,
		// so it hits.
		float cosx = xx * Mathf.Cos(-radian);
		float siny = yy * Mathf.Sin(-radian);
		float sinx = xx * Mathf.Sin(-radian);
		float cosy = yy * Mathf.Cos(-radian);

		// The comparison is strict, so a point exactly on an edge does not hit. The sprite's
		// centre offset is added before comparing.
		if (Mathf.Abs(x + cosx - siny) < (width / 2) &&
           Mathf.Abs(y + sinx + cosy) < (height / 2)) {
            return true;
        }

        return false;
    }

    // スプライトの種類指定
    public void SetImageFromSpriteName(string spriteName)
	{
		if (cv != null) {
			cv.SetSprite (spriteName);
		}
    }

    // スプライトのUV座標指定
    public void SetUVsFromPixelCoords(float x, float y)
    {
        SetUVsFromPixelCoords(new Vector2(x,y));
    }
    public void SetUVsFromPixelCoords(Vector2 position)
    {
        if (cv != null)
        {
            // f_uvPosition is updated only when there is a sprite to apply the position to.
            cv.SetUVPositionFromPixelCoords(position);

            // 位置を保持
            f_uvPosition = position;
        }
    }

    // スプライトのUV座標指定
    public void MoveUVsFromPixelCoords(float x, float y, int time = 0, InterpolationMode interpolationMode = InterpolationMode.Linear)
    {
		// 移動時間が「0」以下であれば瞬間移動
		if (time <= 0) {
			SetUVsFromPixelCoords(x, y);
		} else {
        	// Requires cv when time > 0. The tween starts from the sprite's current UV position.
        	Vector2 p = cv.GetUVPosition();

			f_umi.sv.x = p.x;
			f_umi.sv.y = p.y;
			f_umi.ev.x = x;
			f_umi.ev.y = y;

			f_umi.targetTime = time;
			f_umi.elapsedTime = 0;
			f_umi.interpolationMode = interpolationMode;
			f_umi.processing = true;	// 移動中フラグをon
		}
    }
    public void MoveUVsFromPixelCoords(Vector2 position, int time = 0, InterpolationMode interpolationMode = InterpolationMode.Linear)
    {
		// 移動時間が「0」以下であれば瞬間移動
		if (time <= 0) {
			SetUVsFromPixelCoords(position);
		} else {
			MoveUVsFromPixelCoords(position.x, position.y, time , interpolationMode);
		}
    }

    // スプライトの種類指定
    public void SetTexture(Texture texture)
    {
        // Requires cv.
        cv.SetTexture(texture);
    }

    // レンダリングターゲットを設定
    public void SetRenderTarget(int target, bool childTargetd = true)
    {
        f_renderTarget = target;
        f_childTargetd = childTargetd;

        // This object's layer is always set. With childTargetd, children and grandchildren are set
        // too, but deeper levels are not.
        gameObject.layer = target;

        if (childTargetd == true)
        {
            foreach (Transform child in transform)
            {
                GameObject g = child.gameObject;
                g.layer = target;

                foreach (Transform child2 in child)
                {
                    GameObject g2 = child2.gameObject;
                    g2.layer = target;
                }
            }
        }
    }
    public int GetRenderTarget()
    {
        // Reads the current layer, so a later SetLayer call shows here even though f_renderTarget
        // keeps the older value.
        return gameObject.layer;
    }

    // 大域位置を返す
    public Vector3 GetGlobalPosition()
    {
        return transform.position;
    }

    // 大域姿勢を返す
    public Vector3 GetGlobalRotation()
    {
		return transform.eulerAngles;
    }

    // 大域スケールを返す
    public Vector3 GetGlobalScale()
    {
        return transform.lossyScale;
    }

    // トランスフォームを返す
    public Transform GetTransform()
    {
        return transform;
    }

    // ゲームオブジェクトを返す
    public GameObject GetImageObject()
    {
        return f_object;
    }

    // タッチされた
    protected virtual void OnTouchBegan(int touchNo)
    {
    }
    /// <summary>
    /// Called after f_touchStatus is written, so GetTouchStatus inside an override already returns
    /// Moved.
    /// </summary>
    protected virtual void OnTouchMoved(int touchNo)
    {
    }
    protected virtual void OnTouchStationary(int touchNo)
    {
    }
    /// <summary>
    /// Called on every frame that a claimed touch stays off the sprite, not just once when it
    /// leaves.
    /// </summary>
    protected virtual void OnTouchOut(int touchNo)
    {
    }

    // 画面から指を離した
    protected virtual void OnTouchEnded(int touchNo)
    {
    }

    // タッチ失敗
    protected virtual void OnTouchCanceled(int touchNo)
    {
    }
}
