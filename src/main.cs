/*
 * Runs the app as a phase state machine: each frame OnUpdate first turns a latched back-key press
 * into one of four exit phases, then dispatches to the handler for the current phase. Each screen
 * handler creates its task on first visit, keeps it in a Work field, and on later frames polls
 * IsExited and GetExitCode to pick the next phase. The exit handlers are multi-frame sequences
 * stepped by f_state: they freeze the paused groups and time scale, fade with a separate system
 * wipe, close open screens and restore what they froze. SetCamera must run before OnStart, because
 * OnStart sizes the screen from camera 1.
 */
using UnityEngine;

public class Main : Task
{

	// ==================================================
	// フェイズ
	// ==================================================

	private const int PHASE_BOOT				= 0;
	private const int PHASE_CI					= 1;
	private const int PHASE_TITLE				= 2;
	private const int PHASE_INFORMATION			= 3;
	private const int PHASE_MENU				= 4;
	private const int PHASE_CUSTOMIZE			= 5;
	private const int PHASE_PURCHASE			= 6;
	private const int PHASE_COLLECTION			= 7;
	private const int PHASE_RANKING				= 8;
	private const int PHASE_GAME				= 9;
	private const int PHASE_SETTING				= 10;
	private const int PHASE_RESULT				= 11;
	private const int PHASE_DEBUG				= 99;
	private const int PHASE_EXIT_MENU			= 100;
	private const int PHASE_EXIT_GAME			= 101;
	private const int PHASE_EXIT_APP			= 102;
	private const int PHASE_EXIT_TOMENU			= 103;

	// ==================================================
	// 変数
	// ==================================================

	private int f_touchStartTime		= 0;
	private bool f_adBannerOpened		= false;
	private int f_state					= 0;
	private Wipe f_wipe					= null;
	private bool f_backKeyWaited		= false;
	private int f_returnPhase			= -1;
	private float f_timeScale			= 1.0f;
	private bool[] f_pauseGroups		= new bool [2];
	/// <summary>
	/// Kept apart from f_timeScale, so a suspend in the middle of an exit sequence does not
	/// overwrite the value that sequence will restore.
	/// </summary>
	private float f_tempTimeScale		= 1.0f;

	// ==================================================
	// 宣言
	// ==================================================

	// コンストラクタ
	public Main()
	{
	}

	// 初期化前処理
	public override void OnAwake()
	{
		// 基底処理
		base.OnAwake();

		// パーティトラック初期化
		Work.InitPartyTrack();

		// ポーズグループ設定
		SetPauseGroup(ConstParams.PAUSE_GROUP_MAIN);

		//common
		pdb.LoadImage("common/plane_sprite","SpritePrefabs/@@@@@/image/");

		//フォント
		pdb.LoadFont("main_font","FontPrefabs/");

		//カメラ設定
		SetCamera();

		//重力
		Physics.gravity = new Vector3(0.0f,-29.43f,0);
	}

	/// <summary>
	/// カメラ設定.
	/// </summary>
	private void SetCamera( )
	{
		//カメラ取得
		if ( Work.cameras == null ) {
			// Two slots: index 0 is set up as the perspective camera and index 1 as the 2D camera.
			// The array is created only when missing, so cameras survive later calls.
			Work.cameras = new GameCamera[ 2 ];
		}
		if ( Work.cameras[ 0 ] == null ) {
			Work.cameras[ 0 ] = Utility.AddCamera( "MainCamera" );
		}
		// Everything below is applied on every call, not only when the camera is new. This lets
		// _Game call SetCamera again to reset the camera state when a game starts.
		Work.cameras[ 0 ].SetAudioListener( true );
		Work.cameras[ 0 ].SetClearFlag( CameraClearFlags.SolidColor );
		Work.cameras[ 0 ].SetCullingMask( 0 );
		Work.cameras[ 0 ].SetProjectionMode( GameCamera.ProjectionMode.Perspective );
		Work.cameras[ 0 ].SetFieldOfView( 70f , 0, Sprite.InterpolationMode.Linear);
		Work.cameras[ 0 ].SetNearClipPlane( 1f );
		Work.cameras[ 0 ].SetFarClipPlane( 40f , 0, Sprite.InterpolationMode.Linear);
		Work.cameras[ 0 ].SetNormalizedViewPortRect( 0f, 0f, 3.2f, 4.8f );
		Work.cameras[ 0 ].SetDepth( 2f);
		Work.cameras[ 0 ].SetBackGroundColor(Utility.ToColor(222,250,255,255));
		Work.cameras[ 0 ].SetPosition( 0f, 6.14f, -10.23f );
		Work.cameras[ 0 ].SetRotation( 40f , 0f, 0f, 0, Sprite.InterpolationMode.Linear);

		// A scene object named "Camera" is reused by adding a GameCamera to it. A new camera is
		// created only when no such object exists.
		if ( Work.cameras[ 1 ] == null ) {
			GameObject obj = GameObject.Find("Camera");
			if(obj != null){
				Work.cameras[ 1 ] = obj.AddComponent<GameCamera>();
			}else{
				Work.cameras[ 1 ] = Utility.AddCamera( "UICamera" );
			}
		}
		Work.cameras[ 1 ].SetDefaultSetting( GameCamera.TargetMode.Target2D, false, false );
		// Depth 3 is above camera 0's depth 2, so the 2D layer draws over the perspective view.
		Work.cameras[ 1 ].SetDepth( 3f);
	}

	// 初期化
	public override void OnStart()
	{
		// 基底処理
		base.OnStart();

		//解像度調整
		gameScreen.Adjust( Work.cameras[1] ,GameScreen.ResolutionMode.Mode640x960 );

		// ワイプ生成
		Work.wipe = AddTask( "Wipe" , "wipe" , true ) as Wipe;
		// Work.wipe is the shared wipe that other code can reach, and it starts as a black blank.
		// The back-key check in OnUpdate waits while it plays.
		Work.wipe.Play( Wipe.WipeType.BlackBlank , ConstParams.LAYER_WIPE);
		
		f_wipe = AddTask( "Wipe" , "systemWipe" , true ) as Wipe;
		f_wipe.Play( Wipe.WipeType.Unset , ConstParams.LAYER_WIPE);
		// The system wipe used by the exit sequences is put in the back-key pause group. The exit
		// sequences pause only the default and system groups, so this wipe is not one they pause.
		f_wipe.SetPauseGroup( ConstParams.PAUSE_GROUP_BACKKEY );
		
		Work.adBanner = AddTask( "AdBanner" , "adBanner" , true ) as AdBanner;
		
		Work.backKeyLocked = false;
	}

	public override void OnDestroy()
	{
		// 基底呼び出し
		base.OnDestroy();

		// カメラ初期化
		foreach( GameCamera cam in Work.cameras ) {
			if ( cam != null ) {
				cam.Exit();
			}
		}
		// Cleared so the next SetCamera builds a new pair instead of reusing exited cameras.
		Work.cameras = null;
	}

	// 停止
	public override void OnSuspend()
	{
		// 基底処理
		base.OnSuspend();

		// Data is saved on suspend because the app may not come back. Each save is skipped when
		// its data was never loaded.
		if ( Work.systemData != null ) {
			FileManager.SaveSystemData( Work.systemData );
		}
		
		if ( Work.characterData != null ) {
			FileManager.SaveCharacterData( Work.characterData );
		}
		
		// Time is frozen while suspended. The previous scale is kept so OnResume can put it back.
		f_tempTimeScale = Utility.GetTimeScale();
		Utility.SetTimeScale( 0.0f );
	}

	// 再開
	public override void OnResume()
	{
		// 基底処理
		base.OnResume();
		
		Utility.SetTimeScale( f_tempTimeScale );
	}

	// 毎フレーム処理
	public override void OnUpdate()
	{
		// 基底処理
		base.OnUpdate();

		// The press is latched rather than acted on at once. It is handled on the first frame when
		// the shared wipe is idle and Work.backKeyLocked is false.
		if ( Input.GetKeyUp( KeyCode.Escape ) || Input.GetKeyUp( KeyCode.Space ) ) {
			f_backKeyWaited = true;
		}
		if ( f_backKeyWaited && ! Work.wipe.IsPlaying() && ! Work.backKeyLocked ) {
			// During boot and CI the latch is left set, so a press made there takes effect once
			// the title phase starts.
			if ( phase != PHASE_BOOT && phase != PHASE_CI ) {
				if ( phase != PHASE_EXIT_MENU && phase != PHASE_EXIT_GAME && phase != PHASE_EXIT_APP && phase != PHASE_EXIT_TOMENU ) {
					// The back key maps by phase: title asks to quit the app, game asks to leave
					// the game, result and collection fade back to the menu, and any other screen
					// fades back to the title.
					if ( phase == PHASE_TITLE ) {
						f_backKeyWaited = false;
						SetPhase( PHASE_EXIT_APP );
						// Returning skips this frame's phase dispatch, so the exit handler's first
						// run happens on a frame of its own.
						return;
					} else if ( phase == PHASE_GAME ) {
						f_backKeyWaited = false;
						SetPhase( PHASE_EXIT_GAME );
						return;
					} else if ( phase == PHASE_RESULT || phase == PHASE_COLLECTION ) {
						f_backKeyWaited = false;
						SetPhase( PHASE_EXIT_TOMENU );
						return;
					} else {
						f_backKeyWaited = false;
						SetPhase( PHASE_EXIT_MENU );
						return;
					}
				} else {
					// A press made while an exit sequence is already running is dropped instead of
					// being queued.
					f_backKeyWaited = false;
				}
			}
		}
		
		switch( phase ) {
		case PHASE_BOOT:
			_Boot();
			break;
		case PHASE_CI:
			_Ci();
			break;
		case PHASE_TITLE://タイトル
			_Title();
			break;
		case PHASE_INFORMATION://各ページお知らせ
			_Information();
			break;
		case PHASE_MENU:
			_Menu();
			break;
		case PHASE_CUSTOMIZE:
			_Customize();
			break;
		case PHASE_PURCHASE:
			_Purchase();
			break;
		case PHASE_COLLECTION:
			_Collection();
			break;
		case PHASE_RANKING:
			_Ranking();
			break;
		case PHASE_GAME://インゲーム
			_Game();
			break;
		case PHASE_RESULT:
			_Result();
			break;
		case PHASE_SETTING:
			_Setting();
			break;
		case PHASE_DEBUG:
			_Debug();
			break;
		case PHASE_EXIT_MENU:
			_ExitMenu();
			break;
		case PHASE_EXIT_TOMENU:
			_ExitToMenu();
			break;
		case PHASE_EXIT_GAME:
			_ExitGame();
			break;
		case PHASE_EXIT_APP:
			_ExitApp();
			break;
		default:
			break;
		}

		// ５本指長押しで、デバッグモードへ
		if ( SystemWork.DEBUG_MODE && phase != PHASE_DEBUG ) {
			// f_returnPhase records the phase in which debug mode was opened. _Debug goes back to
			// it when the debug menu exits.
			if ( touchPointer.GetTouchCount() == SystemWork.TOUCH_MAX || Input.GetKeyDown( KeyCode.Return ) ) {
				f_returnPhase = phase;
				SetPhase( PHASE_DEBUG );
			}
		}
	}
	
	// ==================================================
	// 処理
	// ==================================================

	// ブート
	private void _Boot()
	{
		// Boot holds no work of its own and moves on to CI in its first frame.
		SetPhase( PHASE_CI );
	}

	// CI
	private void _Ci()
	{
		// Every screen handler follows the same two-frame pattern: create the task and set
		// Work.scene, then on later frames watch for exit.
		if ( Work.ci == null ) {
			Work.ci = AddTask( "Ci" , "ci" , true ) as Ci;
			Work.scene = ConstParams.SCENE_CI;
		} else if( Work.ci.IsExited() ) {
			SetPhase( PHASE_TITLE );
		}
	}

	// タイトル
	private void _Title()
	{
		if ( Work.title == null ) {
			Work.title = AddTask( "Title" , "title" , true ) as Title;
			Work.scene = ConstParams.SCENE_TITLE;
		} else if ( Work.title.IsExited() ) {
			SetPhase( PHASE_MENU );
		}
	}
	
	// information
	private void _Information()
	{
		if ( Work.information == null ) {
			// Nothing is done after exit, so this phase stays until another path changes the
			// phase.
			Work.information = AddTask( "Information" , "information" , true ) as Information;
		} else if ( Work.information.IsExited() ) {
		}
	}

	// メニュー
	private void _Menu()
	{
		if ( Work.menu == null ) {
			Work.menu = AddTask( "Menu" , "menu" , true ) as Menu;
			Work.scene = ConstParams.SCENE_MENU;
		} else {
			if ( Work.menu.IsExited() ) {
				// Each exit code from the menu selects a target phase. An exit code that matches
				// none of these leaves the phase unchanged.
				if ( Work.menu.GetExitCode() == ConstParams.EXIT_CODE_TO_GAME ) {
					SetPhase( PHASE_GAME );
				} else if ( Work.menu.GetExitCode() == ConstParams.EXIT_CODE_TO_TITLE ) {
					SetPhase( PHASE_TITLE );
				} else if ( Work.menu.GetExitCode() == ConstParams.EXIT_CODE_TO_CUSTOMIZE ) {
					SetPhase( PHASE_CUSTOMIZE );
				} else if ( Work.menu.GetExitCode() == ConstParams.EXIT_CODE_TO_COLLECTION ) {
					SetPhase( PHASE_COLLECTION );
				} else if ( Work.menu.GetExitCode() == ConstParams.EXIT_CODE_TO_SETTING ) {
					SetPhase( PHASE_SETTING );
				} else if ( Work.menu.GetExitCode() == ConstParams.EXIT_CODE_TO_PURCHASE ) {
					SetPhase( PHASE_PURCHASE );
				}
			}
		}
	}

	// カスタマイズ
	private void _Customize()
	{
		if ( Work.customize == null ) {
			Work.customize = AddTask( "Customize" , "customize" , true ) as Customize;
			Work.scene = ConstParams.SCENE_CUSTOMIZE;
		} else {
			if ( Work.customize.IsExited() ) {
				if ( Work.customize.GetExitCode() == ConstParams.EXIT_CODE_TO_MENU ) {
					SetPhase( PHASE_MENU );
				}
			}
		}
	}

	// 購入
	private void _Purchase()
	{
		if ( Work.purchase == null ) {
			Work.purchase = AddTask( "Purchase" , "purchase" , true ) as Purchase;
			Work.scene = ConstParams.SCENE_PUECHASE;
		} else {
			if ( Work.purchase.IsExited() ) {
				if ( Work.purchase.GetExitCode() == ConstParams.EXIT_CODE_TO_MENU ) {
					SetPhase( PHASE_MENU );
				}
			}
		}
	}

	// コレクション
	private void _Collection()
	{
		if ( Work.collection == null ) {
			Work.collection = AddTask( "Collection" , "collection" , true ) as Collection;
			Work.scene = ConstParams.SCENE_COLLECTION;
		} else {
			if ( Work.collection.IsExited() ) {
				if ( Work.collection.GetExitCode() == ConstParams.EXIT_CODE_TO_MENU ) {
					SetPhase( PHASE_MENU );
				}
			}
		}
	}

	// ランキング
	private void _Ranking()
	{
		if ( Work.ranking == null ) {
			// As with information, an exit here does not change the phase.
			Work.ranking = AddTask( "Ranking" , "ranking" , true ) as Ranking;
		} else {
			if ( Work.ranking.IsExited() ) {
			}
		}
	}

	// インゲーム
	private void _Game()
	{
		if ( Work.game == null ) {

			//パーティトラックイベント送信
			Work.SendEventIDToPartyTrack( ConstParams.PT_PLAY_COUNT );

			Work.game = AddTask( "Game" , "game" , true ) as Game;
			Work.scene = ConstParams.SCENE_GAME;
			// The camera and screen setup is reapplied for every new game.
			SetCamera();
			gameScreen.Adjust( Work.cameras[1] ,GameScreen.ResolutionMode.Mode640x960 );
		} else {
			if ( Work.game.IsExited() ) {
				if ( Work.game.GetExitCode() == ConstParams.EXIT_CODE_TO_RESULT ) {
					SetPhase( PHASE_RESULT );
				} else if ( Work.game.GetExitCode() == ConstParams.EXIT_CODE_TO_RESUME_GAME ) {
				} else if ( Work.game.GetExitCode() == ConstParams.EXIT_CODE_TO_MENU ) {
					SetPhase( PHASE_MENU );
				}
				// Cleared on every exit, whatever the code, so the next visit to this phase
				// creates a fresh game task.
				Work.game = null;
			}
		}
	}

	// リザルト
	private void _Result()
	{
		if ( Work.result == null ) {
			Work.result = AddTask( "Result" , "result" , true ) as Result;
		} else if ( Work.result.IsExited() ) {
			if ( Work.result.GetExitCode() == ConstParams.EXIT_CODE_TO_GAME ) {
				SetPhase( PHASE_GAME );
			} else if ( Work.result.GetExitCode() == ConstParams.EXIT_CODE_TO_MENU ) {
				SetPhase( PHASE_MENU );
			}
		}
	}

	// 設定
	private void _Setting()
	{
		if ( Work.setting == null ) {
			Work.setting = AddTask( "Setting" , "setting" , true ) as Setting;
			Work.scene = ConstParams.SCENE_SETTING;
		}else {
			if ( Work.setting.IsExited() ) {
				if ( Work.setting.GetExitCode() == ConstParams.EXIT_CODE_TO_MENU ) {
					SetPhase( PHASE_MENU );
				}
			}
		}
	}

	// デバッグ
	private void _Debug()
	{
		// On entry, the ad banner is hidden if it is active, and f_adBannerOpened records this so
		// the banner is shown again only if it was hidden here.
		if ( Work.debugMenu == null ) {
			// 閉じる前に隠す
			
			if ( Work.adBanner != null && ! Work.adBanner.IsIdled() ) {
				f_adBannerOpened = true;
				Work.adBanner.Hide();
			}
			
			Work.debugMenu = AddTask( "DebugMenu" , "debugMenu" , true ) as DebugMenu;
		} else if ( Work.debugMenu.IsExited() ) {
			// 広告関連
			if ( Work.adBanner != null && f_adBannerOpened ) {
				f_adBannerOpened = false;
				Work.adBanner.Show();
			}
			
			// Goes back to the phase that was running when debug mode was opened.
			SetPhase( f_returnPhase );
		}
	}

	private void _ExitMenu()
	{
		// A phase time of zero marks the first frame in this phase, so the step counter starts
		// over on each entry.
		if ( GetPhaseTime() == 0 ) {
			f_state = 0;
		}
		if ( f_state == 0 ) {
			// The current pause state of both groups is saved before forcing both paused, so step
			// 1 can restore the exact prior state rather than unpausing blindly.
			f_pauseGroups[ 0 ] = CheckPause( ConstParams.PAUSE_GROUP_DEFAULT );
			f_pauseGroups[ 1 ] = CheckPause( ConstParams.PAUSE_GROUP_SYSTEM );
			Pause( ConstParams.PAUSE_GROUP_DEFAULT, true );
			Pause( ConstParams.PAUSE_GROUP_SYSTEM, true );

			f_timeScale = Utility.GetTimeScale();
			// The time scale is zeroed only after saving it. Step 1 restores it once the fade-out
			// finishes.
			Utility.SetTimeScale( 0.0f );

			// サウンド停止
			soundPlayer.StopSeAll( 0.5f );
			soundPlayer.StopVoiceAll( 0.5f );

			// The fade runs on the system wipe; step 1 waits for it to finish.
			f_wipe.Play( Wipe.WipeType.WhiteFadeOut , ConstParams.LAYER_WIPE);
			++f_state;
		} else if ( f_state == 1 ) {
			if ( ! f_wipe.IsPlaying() ) {
				Pause( ConstParams.PAUSE_GROUP_DEFAULT, f_pauseGroups[ 0 ] );
				Pause( ConstParams.PAUSE_GROUP_SYSTEM, f_pauseGroups[ 1 ] );
				Utility.SetTimeScale( f_timeScale );

				// The shared wipe holds the screen blank while the system wipe is cleared and the
				// screens close behind it.
				Work.wipe.Play( Wipe.WipeType.WhiteBlank , ConstParams.LAYER_WIPE);
				++f_state;
			}
		} else if ( f_state == 2 ) {
			// メニュー閉じる
			if ( Work.menu != null ) {
				// Each screen that may be open is closed with exit code -1. Null checks skip
				// screens that were never created.
				Work.menu.Exit( -1 );
			}
			// カスタマイズ閉じる
			if ( Work.customize != null ) {
				Work.customize.Exit( -1 );
			}
			// 購入
			if ( Work.purchase != null ) {
				Work.purchase.Exit( -1 );
			}
			// コレクション
			if( Work.collection != null ) {
				Work.collection.Exit( -1 );
			}
			// 設定
			if( Work.setting != null ) {
				Work.setting.Exit( -1 );
			}
			// リザルト
			if ( Work.result != null ) {
				Work.result.Exit( -1 );
			}
			
			f_wipe.Play( Wipe.WipeType.Unset , ConstParams.LAYER_WIPE);
			++f_state;
		} else if ( f_state == 3 ) {
			// One extra frame passes after the closes before the blank is set again and the phase
			// moves to the title.
			Work.wipe.Play( Wipe.WipeType.WhiteBlank , ConstParams.LAYER_WIPE);
			SetPhase( PHASE_TITLE );
		}
	}
	
	/// <summary>
	/// Same four steps as _ExitMenu; only the final phase differs, which here is the menu.
	/// </summary>
	private void _ExitToMenu()
	{
		if ( GetPhaseTime() == 0 ) {
			f_state = 0;
		}
		if ( f_state == 0 ) {
			f_pauseGroups[ 0 ] = CheckPause( ConstParams.PAUSE_GROUP_DEFAULT );
			f_pauseGroups[ 1 ] = CheckPause( ConstParams.PAUSE_GROUP_SYSTEM );
			Pause( ConstParams.PAUSE_GROUP_DEFAULT, true );
			Pause( ConstParams.PAUSE_GROUP_SYSTEM, true );

			f_timeScale = Utility.GetTimeScale();
			Utility.SetTimeScale( 0.0f );

			// サウンド停止
			soundPlayer.StopSeAll( 0.5f );
			soundPlayer.StopVoiceAll( 0.5f );

			f_wipe.Play( Wipe.WipeType.WhiteFadeOut , ConstParams.LAYER_WIPE);
			++f_state;
		} else if ( f_state == 1 ) {
			if ( ! f_wipe.IsPlaying() ) {
				Pause( ConstParams.PAUSE_GROUP_DEFAULT, f_pauseGroups[ 0 ] );
				Pause( ConstParams.PAUSE_GROUP_SYSTEM, f_pauseGroups[ 1 ] );
				Utility.SetTimeScale( f_timeScale );

				Work.wipe.Play( Wipe.WipeType.WhiteBlank , ConstParams.LAYER_WIPE);
				++f_state;
			}
		} else if ( f_state == 2 ) {
			// メニュー閉じる
			if ( Work.menu != null ) {
				Work.menu.Exit( -1 );
			}
			// カスタマイズ閉じる
			if ( Work.customize != null ) {
				Work.customize.Exit( -1 );
			}
			// 購入
			if ( Work.purchase != null ) {
				Work.purchase.Exit( -1 );
			}
			// コレクション
			if( Work.collection != null ) {
				Work.collection.Exit( -1 );
			}
			// 設定
			if( Work.setting != null ) {
				Work.setting.Exit( -1 );
			}
			// リザルト
			if ( Work.result != null ) {
				Work.result.Exit( -1 );
			}
			
			f_wipe.Play( Wipe.WipeType.Unset , ConstParams.LAYER_WIPE);
			++f_state;
		} else if ( f_state == 3 ) {
			Work.wipe.Play( Wipe.WipeType.WhiteBlank , ConstParams.LAYER_WIPE);
			SetPhase( PHASE_MENU );
		}
	}
	
	private void _ExitGame()
	{
		if ( GetPhaseTime() == 0 ) {
			f_state = 0;
		}
		if ( f_state == 0 ) {
			if ( Work.dialog == null ) {
				// The dialog text is chosen by whether a result screen exists.
				int textID = 43;
				if ( Work.result != null ) {
					textID = 45;
				}
				string message = Utility.GetText( "dialog" , textID );
				Work.dialog = AddTask( "Dialog", "dialog", true ) as Dialog;
				// Pausing and time freezing happen in the same frame the dialog opens, so gameplay
				// stops behind it.
				Work.dialog.InitializedBackKey( Dialog.DialogType.YesNo, message, -900f, Dialog.AnimationType.Scaling );

				f_pauseGroups[ 0 ] = CheckPause( ConstParams.PAUSE_GROUP_DEFAULT );
				f_pauseGroups[ 1 ] = CheckPause( ConstParams.PAUSE_GROUP_SYSTEM );
				Pause( ConstParams.PAUSE_GROUP_DEFAULT, true );
				Pause( ConstParams.PAUSE_GROUP_SYSTEM, true );

				f_timeScale = Utility.GetTimeScale();
				Utility.SetTimeScale( 0.0f );
			} else {
				if ( Work.dialog.IsExited() ) {
					// Button 0 confirms: sounds fade and the system wipe fades out, while the
					// pause stays until step 1.
					if ( Work.dialog.GetSelectButton() == 0 ) {
						soundPlayer.StopSeAll( 0.5f );
						soundPlayer.StopVoiceAll( 0.5f );
						f_wipe.Play( Wipe.WipeType.WhiteFadeOut , ConstParams.LAYER_WIPE);
						++f_state;
					} else {
						// Any other button cancels: the saved pause and time scale are restored
						// and play goes back to the game phase.
						Pause( ConstParams.PAUSE_GROUP_DEFAULT, f_pauseGroups[ 0 ] );
						Pause( ConstParams.PAUSE_GROUP_SYSTEM, f_pauseGroups[ 1 ] );
						Utility.SetTimeScale( f_timeScale );
						SetPhase( PHASE_GAME );
					}
				}
			}
		} else if ( f_state == 1 ) {
			if ( ! f_wipe.IsPlaying() ) {
				Pause( ConstParams.PAUSE_GROUP_DEFAULT, f_pauseGroups[ 0 ] );
				Pause( ConstParams.PAUSE_GROUP_SYSTEM, f_pauseGroups[ 1 ] );
				Utility.SetTimeScale( f_timeScale );
				
				Work.wipe.Play( Wipe.WipeType.WhiteBlank , ConstParams.LAYER_WIPE);
				++f_state;
			}
		} else if ( f_state == 2 ) {
			// ゲームを閉じて、メニュー画面へ
			Work.game.Exit( ConstParams.EXIT_CODE_TO_RESUME_GAME );
			f_wipe.Play( Wipe.WipeType.Unset , ConstParams.LAYER_WIPE);
			++f_state;
		} else if ( f_state == 3 ) {
			SetPhase( PHASE_MENU );
		}
	}

	private void _ExitApp()
	{
		// One-step exit: this opens a yes/no dialog the first time, freezing pause groups and time
		// in the same way as the other exit sequences.
		if ( Work.dialog == null ) {
			string message = Utility.GetText( "dialog" , 41 );
			Work.dialog = AddTask( "Dialog", "dialog", true ) as Dialog;
			Work.dialog.InitializedBackKey( Dialog.DialogType.YesNo, message, -900f, Dialog.AnimationType.Scaling );

			f_pauseGroups[ 0 ] = CheckPause( ConstParams.PAUSE_GROUP_DEFAULT );
			f_pauseGroups[ 1 ] = CheckPause( ConstParams.PAUSE_GROUP_SYSTEM );
			Pause( ConstParams.PAUSE_GROUP_DEFAULT, true );
			Pause( ConstParams.PAUSE_GROUP_SYSTEM, true );

			f_timeScale = Utility.GetTimeScale();
			Utility.SetTimeScale( 0.0f );
		} else {
			if ( Work.dialog.IsExited() ) {
				if ( Work.dialog.GetSelectButton() == 0 ) {
					// Button 0 quits the application. Any other button restores the saved pause
					// and time state and goes back to the title.
					Application.Quit();
				} else {
					Pause( ConstParams.PAUSE_GROUP_DEFAULT, f_pauseGroups[ 0 ] );
					Pause( ConstParams.PAUSE_GROUP_SYSTEM, f_pauseGroups[ 1 ] );
					Utility.SetTimeScale( f_timeScale );
					SetPhase( PHASE_TITLE );
				}
			}
		}
	}
}
