/*
 * Drives a Unity Camera, GUILayer and AudioListener on its GameObject, with presets for a 2D
 * orthographic layer or a 3D perspective view. OnAwake finds or adds the three components and then
 * applies the 2D preset, so the setters can write to them from then on. Field of view and far clip
 * plane can be set at once or tweened. A timed setter stores the start value, end value and frame
 * count in a MoveInfo. Each unpaused OnUpdate then advances one step and writes the value back
 * through the same setter with no time.
 */
using UnityEngine;

//--------------------------------
//! @brief ゲーム用カメラ
//--------------------------------
public class GameCamera : Sprite
{
    //! @brief ターゲットのモード
    public enum TargetMode
    {
        Target3D = 0,	//!< 3D用ターゲット設定
        Target2D,       //!< 2D用ターゲット設定

        Num
    }

	//! @brief 射影のモード
	public enum ProjectionMode
	{
		Perspective = 0,	//!< 透視射影
		Orthographic,		//!< 平行投影

		Num
	}

	/// <summary>
	/// Cached by OnAwake. The setters use it without a null check, so they depend on OnAwake having
	/// run.
	/// </summary>
	protected Camera				f_camera;			//!< カメラ
	protected GUILayer				f_guiLayer;			//!< GUILayer
	protected AudioListener			f_audioListener;	//!< AudioListener

	// カメラの画角
	protected MoveInfo f_fovmi = new MoveInfo();

	// 遠クリップ面
	protected MoveInfo f_farmi = new MoveInfo();

	/// @brief 初期化
	public override void OnAwake()
	{
		// カメラコンポーネント初期化
		f_camera		= gameObject.GetComponent<Camera>();

		// GUIレイヤーコンポーネント初期化
		f_guiLayer		= gameObject.GetComponent<GUILayer>();

		// オーディオリスナーコンポーネント初期化
		f_audioListener	= gameObject.GetComponent<AudioListener>();

		// カメラコンポーネントがなかったら生成
		if( f_camera == null )
		{
            f_camera	= gameObject.AddComponent<Camera>();
		}

		// GUIレイヤーコンポーネントがなかったら生成
		if( f_guiLayer == null )
		{
			f_guiLayer	= gameObject.AddComponent<GUILayer>();
		}

		// オーディオリスナーコンポーネントがなかったら生成
		if( f_audioListener == null )
		{
			f_audioListener	= gameObject.AddComponent<AudioListener>();
		}

        // デフォルトセッティング
        SetDefaultSetting(TargetMode.Target2D);

		base.OnAwake();
	}

	/// @brief 更新
	public override void OnUpdate()
	{
		// Tweens hold still while paused or while the time scale is zero, because elapsedTime
		// counts updates, not seconds.
		if (!f_paused && Utility.GetTimeScale() != 0.0f)
		{
			// カメラの画角
			UpdateFieldOfView();

			// 遠クリップ面
			UpdateFar();

			base.OnUpdate();
		}
	}

	/// @brief UnityのCameraコンポーネントを取得する
	/// @return Camera クラスへのポインタ
	/// 保持しているコンポーネントがなければUnityのCameraコンポーネントを直接取得する。
	public Camera GetCamera()
	{
		if( f_camera != null )
		{
			return f_camera;
		}
		// Used when OnAwake has not cached the component yet.
		return gameObject.GetComponent<Camera>();
	}

	/// @brief カメラの画角を更新する
	protected virtual void UpdateFieldOfView()
	{
		if( f_fovmi.processing )
		{
			float	value	= 0.0f;
			float	per		= 0.0f;
			float	add		= 1.0f;

			// targetTime is at least 1 here, since SetFieldOfView starts a tween only for a
			// positive time, so the divisions below never divide by zero.
			int		tar		= f_fovmi.targetTime;
			int		ela		= f_fovmi.elapsedTime;

			// per is the fraction of the way from sv to ev. With targetTime 4 and elapsedTime 2,
			// Linear gives 2/4 = 0.5, Add gives (3×2)/(5×4) = 0.3 (slow start) and Sub gives
			// (7×2)/(5×4) = 0.7 (fast start). All three reach 1 when elapsedTime equals
			// targetTime.
			switch( f_fovmi.interpolationMode )
			{
				case InterpolationMode.Linear:
					per = ( 1.0f / (float) tar ) * (float) ela;
					break;
				case InterpolationMode.Add:
					per = ( (float)(ela + add ) * (float) ela * 0.5f ) / ( (float)(tar + add ) * (float) tar * 0.5f );
					break;
				case InterpolationMode.Sub:
					per = ( (float)((tar * 2) - ela + add ) * (float) ela * 0.5f ) / ( (float)(tar + add ) * (float) tar * 0.5f );
					break;
			}

			// Once the count is reached, the end value is written exactly and the tween stops. A
			// 4-frame tween therefore writes on five updates (elapsedTime 0 to 4), and the first
			// write is the start value.
			if( ela >= tar )
			{
				value = f_fovmi.ev.x;
				f_fovmi.processing = false;
			}
			else
			{
				if( per > 1.0f )
				{
					per = 1.0f;
				}
				if( per < 0.0f )
				{
					per = 0.0f;
				}

				value = f_fovmi.sv.x + ( f_fovmi.ev.x - f_fovmi.sv.x ) * per;
			}

			// カメラの画角の設定
			SetFieldOfView( value );

			// Incremented after the write, so the first update of a tween uses elapsedTime 0.
			f_fovmi.elapsedTime++;
		}
	}

	/// @brief 遠クリップ面を更新する
	protected virtual void UpdateFar()
	{
		// Same stepping as UpdateFieldOfView, applied to f_farmi. It writes through
		// SetFarClipPlane with no time, so the plane is set directly.
		if( f_farmi.processing )
		{
			float	value	= 0.0f;
			float	per		= 0.0f;
			float	add		= 1.0f;

			int		tar		= f_farmi.targetTime;
			int		ela		= f_farmi.elapsedTime;

			switch( f_farmi.interpolationMode )
			{
				case InterpolationMode.Linear:
					per = ( 1.0f / (float) tar ) * (float) ela;
					break;
				case InterpolationMode.Add:
					per = ( (float)(ela + add ) * (float) ela * 0.5f ) / ( (float)(tar + add ) * (float) tar * 0.5f );
					break;
				case InterpolationMode.Sub:
					per = ( (float)((tar * 2) - ela + add ) * (float) ela * 0.5f ) / ( (float)(tar + add ) * (float) tar * 0.5f );
					break;
			}

			if( ela >= tar )
			{
				value = f_farmi.ev.x;
				f_farmi.processing = false;
			}
			else
			{
				if( per > 1.0f )
				{
					per = 1.0f;
				}
				if( per < 0.0f )
				{
					per = 0.0f;
				}

				value = f_farmi.sv.x + ( f_farmi.ev.x - f_farmi.sv.x ) * per;
			}

			// 遠クリップ面の設定
			SetFarClipPlane( value );

			f_farmi.elapsedTime++;
		}
	}

    /// @brief デフォルトセッティングを設定する
    public void SetDefaultSetting( TargetMode mode, bool audioListenerEnable = false, bool motionBlurEnable = false )
    {
		// オーディオリスナーの設定
		SetAudioListener( audioListenerEnable );

        // 2D preset: an orthographic camera that clears only depth and renders just the 2D layer.
        // It has a half-height of 480 and a clip range from -1000 to 1000 around the camera.
        if ( mode == TargetMode.Target2D )
        {
            // クリアーフラグの設定
            SetClearFlag(CameraClearFlags.Depth);

            // カリングマスクの設定
            SetCullingMask(SystemWork.RENDER_TARGET_2D);

            // カメラのプロジェクションモードの設定
            SetProjectionMode(ProjectionMode.Orthographic);

            // 高さは480を指定
            SetOrthographicSize(480.0f);

            // 近クリップ平面の設定
            SetNearClipPlane(-1000.0f);

            // 遠クリップ平面の設定
            SetFarClipPlane(1000.0f);

            // 出力画面を表示領域の設定
            SetNormalizedViewPortRect(0.0f, 0.0f, 640.0f, 960.0f);

            // デプス値の設定
            SetDepth(0.0f);
        }
        else if (mode == TargetMode.Target3D)
        {
			// オーディオリスナーの設定
			SetAudioListener( audioListenerEnable );

            // クリアーフラグの設定
            SetClearFlag(CameraClearFlags.Skybox);

            // カリングマスクの設定
            SetCullingMask(SystemWork.RENDER_TARGET_3D);

            // カメラのプロジェクションモードの設定
            SetProjectionMode(ProjectionMode.Perspective);

            // 画角の設定を90°にして、見える範囲を広げる
            SetFieldOfView(90.0f);

            // 近クリップ面の設定
			SetNearClipPlane(100.0f);

			// 遠クリップ面の設定
			SetFarClipPlane( 80000.0f );

            // 出力画面を表示領域の設定
			SetNormalizedViewPortRect(0.0f, 0.0f, 3.2f, 4.8f);

			// デプス値の設定
			SetDepth( -1.0f );

            // 背景色の設定
            SetBackGroundColor(Utility.ToColor(198, 254, 248));
        }
    }

	/// @brief クリアーフラグの設定
	public void SetClearFlag( CameraClearFlags flags )
	{
		f_camera.clearFlags = flags;
	}

	/// @brief カリングマスクの設定
	public void SetCullingMask( int target )
	{
		// Keeps exactly one layer, because target is a layer index. For example, 8 gives mask 256
		// and replaces any previous mask.
		f_camera.cullingMask = 1 << target;
	}

	/// @brief クリアーバックグラウンドカラーの設定
	public void SetBackGroundColor( Color color )
	{
		f_camera.backgroundColor = color;
	}

	/// @brief カメラのプロジェクションモードの設定
	public void SetProjectionMode( ProjectionMode mode )
	{
		// Anything other than Orthographic, including Num, selects perspective.
		f_camera.orthographic = ( mode == ProjectionMode.Orthographic ) ? true : false;
	}

	/// @brief 画角の設定
	public void SetFieldOfView(float value, int time = 0, InterpolationMode interpolationMode = InterpolationMode.Linear)
	{
		// Zero or a negative time applies the value now. A positive time starts a tween of that
		// many updates from the current field of view, replacing any tween in progress.
		if( time <= 0 )
		{
			f_camera.fieldOfView = value;
		}
		else
		{
			f_fovmi.sv.x				= f_camera.fieldOfView;			// 初期値
			f_fovmi.ev.x				= value;						// 終了値
			f_fovmi.targetTime			= time;							// フレーム数
			f_fovmi.elapsedTime			= 0;							// 経過フレーム
			f_fovmi.interpolationMode	= interpolationMode;			// 補間方式
			f_fovmi.processing			= true;							// 処理中
		}
	}

	/// @brief 画角の取得
	public float GetFieldOfView()
	{
		return f_camera.fieldOfView;
	}

	/// @brief 高さの設定
	public void SetOrthographicSize(float size)
	{
		f_camera.orthographicSize = size;
	}

	/// @brief 近クリップ面の設定
	public void SetNearClipPlane( float near )
	{
		f_camera.nearClipPlane = near;
	}

	/// @brief 遠クリップ面の設定
	public void SetFarClipPlane( float far, int time = 0, InterpolationMode interpolationMode = InterpolationMode.Linear)
	{
		// Same rule as SetFieldOfView. The tween starts from the camera's current far plane.
		if( time <= 0 )
		{
			f_camera.farClipPlane = far;
		}
		else
		{
			f_farmi.sv.x				= f_camera.farClipPlane;		// 初期値
			f_farmi.ev.x				= far;							// 終了値
			f_farmi.targetTime			= time;							// フレーム数
			f_farmi.elapsedTime			= 0;							// 経過フレーム
			f_farmi.interpolationMode	= interpolationMode;			// 補間方式
			f_farmi.processing			= true;							// 処理中
		}
	}

	/// @brief 出力画面を表示領域の設定
	public void SetNormalizedViewPortRect(float x, float y, float w, float h)
	{
		f_camera.rect = new Rect( x, y, w, h );
	}

	/// @brief デプス値の設定
	public void SetDepth( float depth )
	{
		f_camera.depth = depth;
	}

	/// @brief フックゲームオブジェクトの設定
	public void SetHookGameObject( GameObject hookObject )
	{
		// A null hook detaches the camera to the scene root. Otherwise the camera becomes a child
		// of the hook and follows its transform.
		if( hookObject == null )
		{
			transform.parent = null;
		}
		else
		{
			transform.parent = hookObject.transform;
		}
	}

	/// @brief AudioListenerのオン・オフ設定
	public void SetAudioListener( bool enable )
	{
		f_audioListener.enabled = enable;
	}
}
