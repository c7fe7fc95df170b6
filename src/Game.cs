/*
 * Runs one play session of an endless runner as a per-frame state machine: OnUpdate dispatches on
 * the current phase to one handler, and each handler moves to the next phase with SetPhase. Boot
 * loads assets over several frames behind a tips dialog, then fade-in, start telop and play
 * follow. Play handles touch steering and jumping, score, fever, items and tutorials, and ends in
 * game-over, continue or retry, or a fishmonger attack that returns to play. Shared game state
 * lives in the static Work object, which these handlers read and reset, while UI, telop and sound
 * handles are kept in fields created during boot.
 */
using System;
using System.IO;
using UnityEngine;

// ゲーム
public class Game : Task
{
	#region 定数定義
	
	// フェーズ以下
	private const int PHASE_BOOT			= 0;
	private const int PHASE_FADE_IN			= 1;
	private const int PHASE_GAME_SATRAT		= 2;
	private const int PHASE_PLAY			= 3;
	private const int PHASE_GAME_FINISH		= 4;
	private const int PHASE_FADE_OUT		= 5;
	private const int PHASE_PAUSE			= 6;
	private const int PHASE_CONTINUES		= 7;
	private const int PHASE_RETRY			= 8;
	private const int PHASE_GAME_OVER		= 9;
	private const int PHASE_FISHMONGER_ATTACK = 10;
	private const int PHASE_TUTORIAL		 = 11;
	
	// メニュー以下
	private const int MENU_TOP_UI    = 0;
	private const int MENU_BOTTOM_UI = 1;
	private const int MENU_MAX       = 2;
	
	// アニメーション以下
	private const int ANIMATION_TELOP            = 0;
	private const int ANIMATION_LINE_WORK_TOP    = 1;
	private const int ANIMATION_LINE_WORK_BOTTOM = 2;
	private const int ANIMATION_MAX              = 3;
	
	// サウンドチャンネル
	private const int SE_CHANNEL_TELOP = 0;
	private const int SE_CHANNEL_MAX   = 1;
	
	#endregion
	
	#region ローカル変数宣言
	
	/// <summary>
	/// Created during boot at frame 24; every UI method below indexes these arrays, so none of them
	/// may run before that frame.
	/// </summary>
	private MenuSprite[]			f_menuSprites;
	private AnimationSprite[]		f_animationSprites;
	private Wipe					f_wipe;
	private bool					f_mainMenuCreated;
	private bool					f_touchedDisplay;
	/// <summary>
	/// Touch x from the previous frame; _Play moves the character by the difference between the
	/// current touch and this value.
	/// </summary>
	private Vector3					f_lastPosition = new Vector3(0, 0, 0);
	
	/// <summary>
	/// Counts frames in which the level-table scroll speed was applied; InitGame resets it.
	/// </summary>
	private int						f_scrollTime;
	private FishMongerAttack		f_fishmongerattack;
	/// <summary>
	/// Non-null while the catnip effect task exists; while it is set, _Play leaves the fever button
	/// alone.
	/// </summary>
	private CatNipGet				f_catNipGet;
	private Effect					f_effectCannedTuna;
	/// <summary>
	/// Tracks whether the spy-kit sound and animation have been started, so they are started once
	/// and stopped once.
	/// </summary>
	private bool					f_spykitPlayed;
	/// <summary>
	/// Frames since fever began, or zero when no fever runs; UpdateFever advances it and compares
	/// it with the fever milestones.
	/// </summary>
	private int						f_feverElapsedTime;
	private int						f_startFeverWaitTime;
	private int						f_endFeverWaitTime;
	/// <summary>
	/// Angle in degrees that drives the bobbing hand and the pulsing balloon on the fever button.
	/// </summary>
	private int						f_feverGaugeAnimTime;
	
	/// <summary>
	/// Phase to return to when the pause screen resumes the game; set by each place that enters
	/// PHASE_PAUSE.
	/// </summary>
	private int						f_returnPhase;
	/// <summary>
	/// Holds the loading tips dialog from boot and later the tutorial dialog.
	/// </summary>
	private Dialog					f_dialog;
	
	/// <summary>
	/// Real time when asset loading begins, used to keep the tips screen up for at least three
	/// seconds.
	/// </summary>
	private float					f_startTime;
	
	private bool					f_showTunaIcon;
	
	private bool					f_feverButtonEnabled;
	
	/// <summary>
	/// Scroll speed saved when the game ends; retry restores it before play resumes.
	/// </summary>
	private float					f_beforeLoopSpeed;
	
	/// <summary>
	/// Tutorial chosen by CheckTutorial; its integer value selects the row of TutorialTextNos.
	/// </summary>
	private Work.TutorialFlag		f_tutorialFlag;
	
	private SoundPlayer.SeChannel[]	f_seChannel = new SoundPlayer.SeChannel[SE_CHANNEL_MAX];
	
	/// <summary>
	/// Camera rotation and position saved before the fishmonger attack and restored when it ends.
	/// </summary>
	private Vector3					f_oldcamrot;
	private Vector3					f_oldcampos;
	
	#endregion
	
	#region 初期化メソッド
	
	/// <summary>
	/// Sets up systems before the first update: sound channel slots start Unset, fog is enabled,
	/// and the menu music clip is replaced by the game music clip; OnDestroy reverses this swap.
	/// </summary>
	public override void OnAwake()
	{
		base.OnAwake();
		
		SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);
		
		for (int i = 0; i < f_seChannel.Length; ++i)
		{
			f_seChannel[i] = SoundPlayer.SeChannel.Unset;
		}
		
		Utility.EnableRenderFog();
		
		SystemWork.soundPlayer.RemoveAudioClipByName("bgm_menu");
		ResourceLoader.UnloadUnused();
		SystemWork.soundPlayer.AddAudioClip(ResourceLoader.LoadAudioClip("bgm_game", "SoundPrefabs/"));
	}
	
	public override void OnStart()
	{
		base.OnStart();
		Utility.SetTimeScale(1f);
	}
	
	/// <summary>
	/// Releases the asset groups loaded in _Boot and undoes global side effects that pause and
	/// fever may leave behind, namely the BGM volume offset, the default pause group and the time
	/// scale, then swaps back to the menu music clip.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		pdb.UnloadImage(Images);
		pdb.UnloadAnimation(AnimationImages);
		pdb.UnloadMenu(MenuImages);
		
		pdb.UnloadModel(Models);
		
		if (soundPlayer != null)
		{
			soundPlayer.SetBgmVolumeOffset(1f);
		}
		Base.Pause(ConstParams.PAUSE_GROUP_DEFAULT, false);
		Utility.SetTimeScale(1f);
		
		SystemWork.soundPlayer.RemoveAudioClipByName("bgm_game");
		ResourceLoader.UnloadUnused();
		SystemWork.soundPlayer.AddAudioClip(ResourceLoader.LoadAudioClip("bgm_menu", "SoundPrefabs/"));
	}
	
	#endregion
	
	
	/// <summary>
	/// Moves to the pause screen when the app is suspended, but only from normal play; the other
	/// phases keep running as they were.
	/// </summary>
	public override void OnSuspend()
	{
		base.OnSuspend();
		if(GetPhase() == PHASE_PLAY)
		{
			f_returnPhase = PHASE_PLAY;
			SetPhase(PHASE_PAUSE);
		}
	}
	
	#region ゲームループ部
	
	// ゲームループ部
	public override void OnUpdate()
	{
		base.OnUpdate();
		
		switch (GetPhase())
		{
		case PHASE_BOOT:
			_Boot();
			break;
		case PHASE_FADE_IN:
			_FadeIn();
			break;
		case PHASE_GAME_SATRAT:
			_GameStart();
			break;
		case PHASE_PLAY:
			_Play();
			break;
		case PHASE_GAME_FINISH:
			_GameFinish();
			break;
		case PHASE_FADE_OUT:
			_FadeOut();
			break;
		case PHASE_PAUSE:
			_Pause();
			break;
		case PHASE_CONTINUES:
			_Continues();
			break;
		case PHASE_RETRY:
			_Retry();
			break;
		case PHASE_GAME_OVER:
			_GameOver();
			break;
		case PHASE_FISHMONGER_ATTACK:
			_FishmongerAttack();
			break;
		case PHASE_TUTORIAL:
			_Tutorial();
			break;
		}
	}
	
	#endregion
	
	#region 各フェーズ
	
	// ブート
	private void _Boot()
	{
		if (phaseTime == 0)
		{
			Work.level = 0;
			
			pdb.LoadAnimation("common/assets/tips_nowloading_ssa", "SpritePrefabs/@@@@@/anime/");
			
			pdb.LoadMenu("common/tips_cat_running", "MenuPrefabs/@@@@@/");
		}
		if (phaseTime == 1)
		{
			// Random.Range with integers excludes the upper bound, so this picks one of 25 odd
			// text indices, from 1 to 49.
			string tips = Utility.GetText("tips", UnityEngine.Random.Range(0, 25)*2 + 1);
			
			f_dialog = AddTask("Dialog", "dialog", true) as Dialog;
			f_dialog.Initialized(Dialog.DialogType.Tips,
									tips,
									ConstParams.LAYER_TIPS,
									Dialog.AnimationType.MovingTips);
			f_dialog.SetLoadingInfo(
									Dialog.LoadingInfoType.Loading,
									320,
									-400);
		}
		
		if (phaseTime == 20)
		{
			f_startTime = Time.realtimeSinceStartup;
			pdb.LoadImage(Images, "SpritePrefabs/@@@@@/image/");
		}
		
		if (phaseTime == 21)
		{
			pdb.LoadAnimation(AnimationImages, "SpritePrefabs/@@@@@/anime/");
		}
		
		if (phaseTime == 22)
		{
			pdb.LoadMenu(MenuImages, "MenuPrefabs/@@@@@/");
		}
		
		if (phaseTime == 23)
		{
			pdb.LoadModel(Models, "ModelPrefabs/@@@@@/");
		}
		
		// Menu and animation sprite holders must exist before OpenMainMenu, PlayTelop or
		// UpdateScore are called in later phases.
		if (phaseTime == 24)
		{
			f_menuSprites		= new MenuSprite[MENU_MAX];
			for (int i = 0; i < f_menuSprites.Length; ++i)
			{
				f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite", true);
			}
			
			f_animationSprites	= new AnimationSprite[ANIMATION_MAX];
			for (int i = 0; i < f_animationSprites.Length; ++i)
			{
				f_animationSprites[i] = AddSprite("AnimationSprite", "animationSprites", true) as AnimationSprite;
			}
			Work.objectPhysicMaterial = ResourceLoader.LoadPhysicMaterial("physic_material_object", "Materials/");
		}
		
		if (phaseTime == 25)
		{
			// The character group is created before the map and alert tasks, and the map starts
			// scrolling at speed 5 behind the tips dialog.
			Work.characterGroup = AddTask("CharacterGroup", "characterGroup", true) as CharacterGroup;
			Work.characterGroup.Create(Work.characterData.useChatacterId);
			
			Work.map = AddTask("Map", "map", true) as Map;
			Work.map.SetLoopState(Map.LoopState.Start);
			Work.map.SetLoopSpeed(5f);
			Work.fishalert = AddTask("FishMongerAlert", "fishmongeralert", true) as FishMongerAlert;
		}
		
		if (phaseTime == 27)
		{
			float same = Time.realtimeSinceStartup;
			
			// 少なくとも3秒間は表示
			// 見ることは無いが、どちらにせよ表示は必要。
			if (same - f_startTime < 3)
			{
				// Rewinding the phase time to 26 makes the frame-27 check repeat until three
				// seconds of real time have passed since frame 20; jumping to 46 skips ahead so
				// the tips close at 47 and initialisation follows 15 frames later at 62.
				SetPhaseTime(26);
			}
			else
			{
				SetPhaseTime(46);
			}
		}
		
		if(phaseTime == 47)
		{
			f_dialog.EndTips();
		}
		if (phaseTime == 62)
		{
			f_wipe = AddTask("Wipe", "wipe(Game)", true) as Wipe;
			
			// The resets must run before UseItem, because InitLostArticleTime clears the item
			// timers that UseItem then sets from the equipped items.
			InitGame();
			InitScore();
			InitLostArticleTime();
			UseItem();
			
			// The tips assets are released by name only after the dialog has been told to end at
			// frame 47.
			pdb.UnloadAnimation("tips_nowloading_ssa");
			pdb.UnloadMenu("tips_cat_running");
			
			SetPhase(PHASE_FADE_IN);
		}
	}

	// 画面開け
	private void _FadeIn()
	{
		if (GetPhaseTime() == 0)
		{
			Work.wipe.Play(Wipe.WipeType.AnimationFadeIn, ConstParams.LAYER_WIPE);
			
			Work.adBanner.Close();
		}
		else if (!Work.wipe.IsPlaying())
		{
			Work.backKeyLocked = false;
			SetPhase(PHASE_GAME_SATRAT);
		}
		
		// ゲーム中は常にダッシュ
		UpdateAdvancedRun();
	}

	// ゲームスタート
	private void _GameStart()
	{
		if (GetPhaseTime() == 0)
		{
			f_seChannel[SE_CHANNEL_TELOP] = soundPlayer.PlaySe("jingle_start", 0f, false, SoundPlayer.SeChannel.Unset);
			
			PlayTelop(TelopType.GameStart);
		}
		else if(IsTelopPlaing() == false)
		{
			OpenMainMenu(5);
			Work.map.SetLoopState(Map.LoopState.InGame);
			SetPhase(PHASE_PLAY);
			f_wipe.Play(Wipe.WipeType.BlackHalfFadeIn, ConstParams.LAYER_GAME_TELOP+0.1f);
		}
		
		// Game music starts once the jingle channel is idle and is not started again if it is
		// already playing on Play0.
		if(soundPlayer.IsSePlaying(f_seChannel[SE_CHANNEL_TELOP]) == false)
		{
			f_seChannel[SE_CHANNEL_TELOP] = SoundPlayer.SeChannel.Unset;
			
			if (soundPlayer.IsBgmPlaying(SoundPlayer.BgmChannel.Play0) == false)
			{
				soundPlayer.PlayBgm("bgm_game", 0f, true);
			}
		}
		
		// ゲーム中は常にダッシュ
		UpdateAdvancedRun();
	}

	// ゲーム
	private void _Play()
	{
		if (CheckTutorial())
		{
			SetPhase(PHASE_TUTORIAL);
			return;
		}
		
		if (f_menuSprites[MENU_TOP_UI].IsButtonDecided("button_pause"))
		{
			f_returnPhase = PHASE_PLAY;
			SetPhase(PHASE_PAUSE);
			return;
		}
		
		// While catnip runs, the fever button is handled by UpdateLostArticleTime instead;
		// otherwise it is enabled only when fever time has built up and fever is not active.
		if (f_catNipGet == null)
		{
			if (Work.feverTime > 0 && !Work.fevered)
			{
				EnableFeverButton();
			}
			else
			{
				DisableFeverButton();
			}
		}
		
		// The level table sets the speed only when neither catnip nor fever is controlling it.
		if (Work.superSilvervineTime <= 0 && f_feverElapsedTime <= 0)
		{
			UpdateMapScrollSpeed();
		}
		
		// フィーバーON
		if (f_menuSprites[MENU_TOP_UI].IsButtonDecided("button_fever"))
		{
			if (Work.characterGroup.GetCharacter(0).IsAlive())
			{
				soundPlayer.PlayVoiceOneShot("voice_fever");
				Work.fevered = true;
			}
		}
		else if (SystemWork.touchPointer.GetTouchStatus(0) == Sprite.TouchStatus.Began)
		{
			SetLastPosition();
		}
		else if (SystemWork.touchPointer.GetTouchStatus(0) == Sprite.TouchStatus.Moved)
		{
			// Horizontal drag since the last frame. For example, with a clamp of 40 and a divisor
			// of 100 (entries 1 and 0 of gameSettingParamList), a 55-pixel drag is clamped to 40
			// and moves the group by 0.4.
			float deltaPosition = SystemWork.touchPointer.GetTouchPosition(0).x - f_lastPosition.x;
			
			// 最大移動量制限
			if (Utility.Abs(deltaPosition) > Work.gameSettingParamList[1])
			{
				deltaPosition = Work.gameSettingParamList[1] * (deltaPosition >= 0 ? 1 : -1);
			}
			
			if (Work.characterGroup.GetCharacter(0).IsVisible())
			{
				Work.characterGroup.SetPositionRelative(
					(deltaPosition / Work.gameSettingParamList[0]),
					0);
			}
			SetLastPosition();
		}
		else if (SystemWork.touchPointer.GetTouchStatus(0) == Sprite.TouchStatus.Ended)
		{
			if (Work.characterGroup.GetCharacter(0).IsVisible())
			{
				Work.characterGroup.Jump();
			}
			ResetLastPosition();
		}
		
		// 移動量の方が多くて0になってしまう可能性があるので
		Work.score += (int)Work.map.GetLoopSpeed();
		
		
		UpdateGame();
		
		UpdateAdvancedRun();
		
		UpdateScore();
		
		UpdateLostArticleTime();
		
		UpdateCharacterBlink();
		
		UpdateFever();
		
		UpdateTunaIcon();
		
		// ゲームオーバー判定
		if (Work.characterGroup.IsGameOver())
		{
			SetPhase(PHASE_GAME_FINISH);
		}
		else if (Work.fishmongerAttacked)
		{
			SetPhase(PHASE_FISHMONGER_ATTACK);
		}
	}
	
	// ゲームオーバー演出
	private void _GameFinish()
	{
		if (phaseTime == 0)
		{
			f_touchedDisplay = false;
			Work.map.SetLoopState(Map.LoopState.Finish);
			f_beforeLoopSpeed = Work.map.GetLoopSpeed();
			Work.map.SetLoopSpeed(0);
			if (soundPlayer.IsBgmPlaying(SoundPlayer.BgmChannel.Play0))
			{
				soundPlayer.StopBgm(SoundPlayer.BgmChannel.Play0, 0.5f);
				soundPlayer.StopBgm(SoundPlayer.BgmChannel.Play1, 0.5f);
			}
			// なぜ SePlay の Play1 の音を止めているのか分からない･･･
			if (Work.cannedTunaTime > 0 || Work.spykitTime > 0)
			{
				soundPlayer.StopSe(SoundPlayer.SeChannel.Play1, 0);
			}
		}
		
		
		if (phaseTime == PHASE_FISHMONGER_ATTACK)
		{
			soundPlayer.PlayVoiceOneShot("voice_scream");
			Vector3 pos = Work.characterGroup.GetCharacter(0).GetGlobalPosition();
			pos.y+=0.5f;
			pos.z-=0.5f;
			
			Effect e = AddTask("Effect", "effect", true) as Effect;
			// The last argument is 1 when the character is on the negative x side and 0 otherwise.
			e.PlayEffect(EffectType.SerifDead, pos, pos.x < 0 ? 1 : 0);
			
		}
		
		if (phaseTime <= 24)
		{
			// The argument to Utility.Sin grows by 45 per frame, giving a side-to-side shake of
			// amplitude 0.2.
			Work.cameras[0].SetPositionOffset(0.2f * Utility.Sin(phaseTime * 45), 0, 0);
		}
		
		if (phaseTime == 55)
		{
			soundPlayer.PlaySeOneShot("jingle_gameover");
			
			Work.cameras[0].SetPositionOffset(0, 0, 0);
			
			CloseMainMenu();
		}
		else if (phaseTime >= 56)
		{
			// A release counts only after a press seen in this phase, so a touch held over from
			// play cannot skip the screen.
			if (SystemWork.touchPointer.GetTouchStatus(0) == Sprite.TouchStatus.Began)
			{
				f_touchedDisplay = true;
			}
			
			if ((SystemWork.touchPointer.GetTouchStatus(0) == Sprite.TouchStatus.Ended
				&& f_touchedDisplay)
				|| GetPhaseTime() >= 90)
			{
				f_touchedDisplay = false;
				SetPhase(PHASE_CONTINUES);
			}
		}
	}
	
	// 画面閉じ
	private void _FadeOut()
	{
		if (GetPhaseTime() == 0)
		{
			soundPlayer.StopBgm(SoundPlayer.BgmChannel.Play0, 0.5f);
			soundPlayer.StopBgm(SoundPlayer.BgmChannel.Play1, 0.5f);
			
			Work.wipe.Play(Wipe.WipeType.WhiteFadeOut, ConstParams.LAYER_WIPE);
		}
		else if (!Work.wipe.IsPlaying())
		{
			Exit(ConstParams.EXIT_CODE_TO_RESULT);
		}
	}
	
	// ポーズ
	private void _Pause()
	{
		if (Work.pause == null)
		{
			soundPlayer.SetBgmVolumeOffset(0f);
			soundPlayer.StopSeAll(0f);
			soundPlayer.StopVoiceAll(0f);
			CloseMainMenu(0);
			Base.Pause(ConstParams.PAUSE_GROUP_DEFAULT, true);
			Utility.SetTimeScale(0);
			Work.pause = AddTask("Pause", "pause", true) as Pause;
		}
		else if (Work.pause.IsExited())
		{
			Base.Pause(ConstParams.PAUSE_GROUP_DEFAULT, false);
			// The default group is unpaused for every exit code; the time scale is restored only
			// on resume, because the other two branches leave this task.
			if (Work.pause.GetExitCode() == ConstParams.EXIT_CODE_TO_RESUME_GAME)
			{
				soundPlayer.SetBgmVolumeOffset(1f);
				soundPlayer.SetSeVolumeOffset(1f);
				Utility.SetTimeScale(1f);
				OpenMainMenu(0);
				// Returns to the phase that opened the pause, which is either play or the
				// fishmonger attack.
				SetPhase(f_returnPhase);
			}
			else if (Work.pause.GetExitCode() == ConstParams.EXIT_CODE_TO_RETRY_GAME)
			{
				soundPlayer.StopBgmAll(0f);
				soundPlayer.StopSeAll(0f);
				soundPlayer.StopVoiceAll(0f);
				Exit(ConstParams.EXIT_CODE_TO_RETRY_GAME);
			}
			else if (Work.pause.GetExitCode() == ConstParams.EXIT_CODE_TO_MENU)
			{
				soundPlayer.StopBgmAll(0f);
				soundPlayer.StopSeAll(0f);
				soundPlayer.StopVoiceAll(0f);
				Exit(ConstParams.EXIT_CODE_TO_MENU);
			}
		}
	}
	
	// コンティニュー
	private void _Continues()
	{
		if (Work.continues == null)
		{
			if (soundPlayer.IsBgmPlaying(SoundPlayer.BgmChannel.Play0))
			{
				soundPlayer.StopBgm(SoundPlayer.BgmChannel.Play0, 0.5f);
				soundPlayer.StopBgm(SoundPlayer.BgmChannel.Play1, 0.5f);
			}
			HideTelop(false);
			CloseMainMenu(0);
			Base.Pause(ConstParams.PAUSE_GROUP_DEFAULT, true);
			Utility.SetTimeScale(0);
			// The AddTask flag here is false, unlike the other task creations in this class.
			Work.continues = AddTask("Continues", "continues", false) as Continues;
		}
		else
		{
			if (!Work.continues.IsExited())
			{
				if (Work.continues.IsCloseWait())
				{
					HideTelop();
					if (Work.continues.GetContinueType() == Continues.ContinueType.Retry)
					{
						SetPhase(PHASE_RETRY);
					}
					else
					{
						Work.backKeyLocked = true;
						
						if (soundPlayer.IsBgmPlaying(SoundPlayer.BgmChannel.Play0))
						{
							soundPlayer.StopBgmAll(0f);
						}
						
						Work.runningDistance = (int)Work.map.GetTotalDistance();
						Work.scoreBonusRate = Work.PersentToRate(Work.characterGroup.GetCharacter(0).GetCharacterTypeParams().scoreBonusRate);
						
						Exit(ConstParams.EXIT_CODE_TO_RESULT);
					}
				}
			}
		}
	}
	
	// リトライ
	private void _Retry()
	{
		if (phaseTime == 0)
		{
			Work.continueCount++;
			
			Work.characterGroup.RemoveCharacterAll();
			Work.characterGroup.InitPool();
			Work.characterGroup.AliveMainCharacter();
			
			// gameSettingParamList[4] is in seconds; multiplying by FPS turns it into frames for
			// the per-frame countdown in UpdateGame.
			Work.invincibleTime = (int)(Work.gameSettingParamList[4] * SystemWork.FPS);
			
			if (Work.continueCount >= Work.freeContinueMax)
			{
				// Five extra characters for each continue beyond the free count, capped at 20; for
				// example, two past the limit gives 10 and four or more gives 20.
				int value = (Work.continueCount - Work.freeContinueMax) * 5;
				if (value > 20)
				{
					value = 20;
				}
				
				for (int i = 0; i < value; ++i)
				{
					// Random.Range with integers returns 0 to 49 here, so each extra character
					// uses one of the first 50 character parameter entries.
					Character c = Work.characterGroup.AddCharacter(Work.GetCharacterParams(UnityEngine.Random.Range(0,50)).id);
					c.Enable();
					c.SetPosition(0, 1, 0);
				}
			}
		}
		
		if (phaseTime == 5)
		{
			Base.Pause(ConstParams.PAUSE_GROUP_DEFAULT, false);
			Utility.SetTimeScale(1f);
		}
		
		if (phaseTime == PHASE_FISHMONGER_ATTACK)
		{
			if (Work.continues != null)
			{
				Work.map.SetLoopSpeed(f_beforeLoopSpeed);
				
				Work.continues.Close();
				OpenMainMenu(0);
				Work.map.SetLoopState(Map.LoopState.InGame);
				
				soundPlayer.PlayBgm("bgm_game", 0f, true);
				// The item loops are restarted on Play1 because the game-over and continue phases
				// stopped that channel.
				if (Work.cannedTunaTime > 0)
				{
					soundPlayer.PlayBgm("se_catfood", 0f, true, SoundPlayer.BgmChannel.Play1);
				}
				if (Work.spykitTime > 0)
				{
					soundPlayer.PlayBgm("se_detective", 0f, true, SoundPlayer.BgmChannel.Play1);
				}
				
				Work.backKeyLocked = false;
				SetPhase(PHASE_PLAY);
			}
		}
	}
	
	// ゲームオーバー
	private void _GameOver()
	{
		if (Work.result == null)
		{
			Work.scoreBonusRate = Work.PersentToRate(Work.characterGroup.GetCharacter(0).GetCharacterTypeParams().scoreBonusRate);
			Work.result = AddTask("Result", "result", true) as Result;
		}
		else if (Work.result.IsExited())
		{
			if (Work.result.GetExitCode() == ConstParams.EXIT_CODE_TO_GAME)
			{
				Base.Pause(ConstParams.PAUSE_GROUP_DEFAULT, false);
				Utility.SetTimeScale(1f);
				Exit(ConstParams.EXIT_CODE_TO_RETRY_GAME);
			}
			else if (Work.result.GetExitCode() == ConstParams.EXIT_CODE_TO_MENU)
			{
				Base.Pause(ConstParams.PAUSE_GROUP_DEFAULT, false);
				Utility.SetTimeScale(1f);
				Exit(ConstParams.EXIT_CODE_TO_MENU);
			}
		}
	}
	
	// 魚屋さんからの攻撃
	private void _FishmongerAttack()
	{
		if (f_menuSprites[MENU_TOP_UI].IsButtonDecided("button_pause"))
		{
			f_returnPhase = PHASE_FISHMONGER_ATTACK;
			SetPhase(PHASE_PAUSE);
			return;
		}
		
		
		if (f_fishmongerattack == null)
		{
			// Makes the character fully visible, since the invincibility blink may have left it at
			// alpha 0.
			Work.characterGroup.SetAlpha(255);
			Gimmick fishmonger = Work.characterGroup.GetCharacter(0).GetFishmongerGimmick();
			
			f_oldcamrot = Work.cameras[0].GetRotation();
			f_oldcampos = Work.cameras[0].GetPosition();
			
			f_fishmongerattack = AddTask("FishMongerAttack", "fishmongerattack", true) as FishMongerAttack;
			f_fishmongerattack.SetParent(fishmonger.GetParent());
		}
		else
		{
			// When the attack may end, the camera is moved back to the saved values over 10
			// frames, the flag that triggered this phase is cleared, and the task field is reset
			// so the next attack creates a new one.
			if(f_fishmongerattack.IsExitAble() || f_fishmongerattack.IsExited())
			{
				Work.cameras[0].SetRotation(
					f_oldcamrot.x,
					f_oldcamrot.y,
					f_oldcamrot.z,
					PHASE_FISHMONGER_ATTACK,
					Sprite.InterpolationMode.Add
					);
				
				Work.cameras[0].MovePosition(
					f_oldcampos.x,
					f_oldcampos.y,
					f_oldcampos.z,
					PHASE_FISHMONGER_ATTACK,
					Sprite.InterpolationMode.Add
					);

				Work.fishmongerAttacked = false;
				
				SetPhase(PHASE_PLAY);
				f_fishmongerattack = null;
			}
		}
		
		UpdateScore();
	}
	
	
	private void _Tutorial()
	{
		if (f_dialog == null)
		{
			Base.Pause(ConstParams.PAUSE_GROUP_DEFAULT, true);
			Utility.SetTimeScale(0);
			
			f_dialog = AddTask("Dialog", "dialog", true) as Dialog;
			f_dialog.InitializeTutorial(TutorialTextNos[(int)f_tutorialFlag]);
		}
		else
		{
			if (f_dialog.IsExited())
			{
				// チュートリアルの再生フラグは直ぐに保存しておく
				Work.systemData.updated = true;
				FileManager.SaveSystemData(Work.systemData);
				
				Base.Pause(ConstParams.PAUSE_GROUP_DEFAULT, false);
				Utility.SetTimeScale(1f);
				SetPhase(PHASE_PLAY);
			}
		}
	}
	
	// チュートリアルを表示するか
	private bool CheckTutorial()
	{
		if (phaseTime >= PHASE_FISHMONGER_ATTACK)
		{
			if (!Work.CheckTutorialFlag(Work.TutorialFlag.FirstGame))
			{
				Work.SetTutorialFlag(Work.TutorialFlag.FirstGame);
				f_tutorialFlag = Work.TutorialFlag.FirstGame;
				return true;
			}
			
			if (!Work.CheckTutorialFlag(Work.TutorialFlag.FirstObstacle) && Work.firstObstacleEntry)
			{
				Work.SetTutorialFlag(Work.TutorialFlag.FirstObstacle);
				f_tutorialFlag = Work.TutorialFlag.FirstObstacle;
				return true;
			}
			
			if (!Work.CheckTutorialFlag(Work.TutorialFlag.FirstCatBox) && Work.firstCatBoxEntry)
			{
				Work.SetTutorialFlag(Work.TutorialFlag.FirstCatBox);
				f_tutorialFlag = Work.TutorialFlag.FirstCatBox;
				return true;
			}
			
			if (!Work.CheckTutorialFlag(Work.TutorialFlag.FirstLostArticle) && Work.firstLostArticleEntry)
			{
				Work.SetTutorialFlag(Work.TutorialFlag.FirstLostArticle);
				f_tutorialFlag = Work.TutorialFlag.FirstLostArticle;
				return true;
			}
			
			// The dash tutorial waits until the fever gauge is full, which is also when the fever
			// button first becomes usable.
			if (!Work.CheckTutorialFlag(Work.TutorialFlag.FirstDash) && Work.feverGauge >= 100)
			{
				Work.SetTutorialFlag(Work.TutorialFlag.FirstDash);
				f_tutorialFlag = Work.TutorialFlag.FirstDash;
				return true;
			}
		}
		
		return false;
	}
	
	#endregion
	
	#region プライベートメソッド
	
	/// <summary>
	/// Asset groups loaded during boot from frame 20 and released in OnDestroy.
	/// </summary>
	private static string[] Images = {
		"chara/assets/cat_large",
		"chara/assets/cat_large_shade",
		"chara/assets/cat_small",
		"chara/assets/cat_small_shade",
		
		"play/assets/eff_3010",
		"play/assets/eff_3020",
		"play/assets/eff_3030",
		"play/assets/eff_3040",
		
		"play/assets/eff_serif_dead_00",
		"play/assets/eff_fish_number0_0",
		"play/assets/eff_fish_number0_1",
		"play/assets/eff_fish_number0_2",
		"play/assets/eff_fish_number0_3",
		"play/assets/eff_fish_number0_4",
		"play/assets/eff_fish_number0_5",
		"play/assets/eff_fish_number0_6",
		"play/assets/eff_fish_number0_7",
		"play/assets/eff_fish_number0_8",
		"play/assets/eff_fish_number0_9",
		"play/assets/eff_serif_00",
		"play/assets/eff_serif_01",
		"play/assets/eff_serif_02",
		"play/assets/eff_serif_03",
		"play/assets/eff_serif_04",
		"play/assets/eff_serif_05",
		"play/assets/eff_serif_06",
		"play/assets/eff_serif_07",
		"play/assets/eff_serif_08",
		"play/assets/eff_serif_09",
		"play/assets/eff_serif_10",
		"play/assets/eff_fish_00",
		"play/assets/eff_fish_01",
		"play/assets/eff_fish_02",
		"play/assets/eff_fish_03",
		"play/assets/eff_fish_04",
		"play/assets/eff_detective_00",
		"play/assets/eff_detective_01",
		"play/assets/eff_detective_02",
		"play/assets/icon_fish_alert00",
		"play/assets/icon_fish_alert01_l",
		"play/assets/icon_fish_alert01_r",
		
		"play/assets/eff_mudsplash",
		"play/assets/eff_clash",
		
		"play/assets/eff_smoke00",
		"play/assets/eff_smoke01",
		"play/assets/eff_splash_00",
		"play/assets/eff_sweat_00",
		
		"gimmick/assets/eff_2030_00",
		"gimmick/assets/eff_2030_01",
		"gimmick/assets/eff_2030_02"
	};
	
	private static string[] MenuImages = {
		"play/menu_pause_middle",
		"play/menu_pause_bottom",
		"play/menu_play_bottom",
		"play/menu_play_top"
	};
	
	private static string[] AnimationImages = {
		"play/assets/telop_gamestart_m_ssa",
		"play/assets/eff_play_get_catbox_ssa",
		"play/assets/eff_play_get_card_ssa",
		"play/assets/eff_play_get_koban_ssa",
		"play/assets/eff_play_emotion_catbox_ssa",
		"play/assets/eff_play_emotion_coin_ssa",
		"play/assets/eff_linework_top_ssa",
		"play/assets/eff_linework_bottom_ssa",
		"play/assets/eff_matatabi_telop_ssa",
		"play/assets/obj_pause00_ssa",
		"play/assets/obj_pause01_ssa",
		"play/assets/eff_tuna_shine_00_ssa",
		
		"play/assets/eff_play_light01_ssa",
	};
	
	private static string[] Models = {
		"map/assets/matatabi_rolling",
		"map/assets/3d_eff_matatabi_rolling_00",
		"map/assets/3d_eff_matatabi_rolling_01",
	};

	private enum TelopType
	{
		GameStart,
		GameOver,
	}
	
	/// <summary>
	/// Animation names indexed by the integer value of TelopType.
	/// </summary>
	private static string[] TelopAnimations = {
		"telop_gamestart_m_ssa",
		"telop_gameover_m_ssa"
	};
	
	
	/// <summary>
	/// Text numbers of the dialog pages for each tutorial; the row is chosen by the integer value
	/// of Work.TutorialFlag.
	/// </summary>
	private static int[][] TutorialTextNos = {
		new int[] {11, 0, 1},
		new int[] {2, 3, 4},
		new int[] {5, 6, 7},
		new int[] {8, 9, 10},
		new int[] {12}
	};
	
	
	
	// 上にダッシュさせる
	private void UpdateAdvancedRun()
	{
		Character character = Work.characterGroup.GetCharacter(0);
		if (character.IsAlive())
		{
			Vector3 pos = character.GetPosition();
			if (pos.z > 0)
			{
				if (Work.fevered || Work.invincibleTime > 0)
				{
					Work.characterGroup.SetVelocityToZ(-2.5f);
				}
				else if (character.IsJumped() || !character.IsAutoMoved())
				{
					Work.characterGroup.SetVelocityToZ(-0.5f);
				}
				else
				{
					Work.characterGroup.SetVelocityToZ(-1.5f);
				}
			}
			else if (pos.z < 0)
			{
				character.SetPosition(pos.x, 0);
			}
		}
	}
	
	// ゲームカウントの制御
	private void UpdateGame()
	{
		// 無敵時間の制御
		if (Work.invincibleTime > 0)
		{
			--Work.invincibleTime;
		}
	}
	
	
	// ゲーム変数の初期化
	private void InitGame()
	{
		f_scrollTime		= 0;
		f_feverElapsedTime	= 0;
		
		Work.fevered				= false;
		Work.level					= 1;
		Work.bonusLevel				= 1;
		Work.continueCount			= 0;
		Work.invincibleTime			= 0;
		Work.addBoxCatBonusRate		= 0;
		Work.cannedTunaTime			= 0;
		Work.spykitTime				= 0;
		Work.feverGauge				= 0;
		Work.feverTime				= 0;
		Work.firstObstacleEntry		= false;
		Work.firstCatBoxEntry		= false;
		Work.firstLostArticleEntry	= false;
		Work.fishmongerAttacked		= false;
		Work.gimmicksEnabled		= true;
		Work.causeOfDeathType		= Work.CauseOfDeathType.Pushed;
		
		Work.gameCount				= new GameCount();
	}

	// スコアを位置合わせ
	private void UpdateScore()
	{
		f_menuSprites[MENU_TOP_UI].SetNumberVolume("number_00_m_blue0", Work.score);
		f_menuSprites[MENU_BOTTOM_UI].SetNumberVolume("number_00_s_bronze0", Work.numCoins);
		f_menuSprites[MENU_BOTTOM_UI].SetNumberVolume("number_00_s_green0", Work.numCatBoxes);
		f_menuSprites[MENU_BOTTOM_UI].SetNumberVolume("number_00_s_pink0", Work.numCards);
		f_menuSprites[MENU_BOTTOM_UI].SetNumberVolume("number_00_s_yellow0", Work.money);
		f_menuSprites[MENU_TOP_UI].SetSliderValue("slider_gauge_fever", Work.feverGauge / 100.0f);
	}
	
	// スコアの初期化
	private void InitScore()
	{
		Work.score			= 0;
		Work.numCoins		= 0;
		Work.numCatBoxes	= 0;
		Work.numCards		= 0;
		Work.money			= 0;
	}
	
	// アイテムの使用
	private void UseItem()
	{
		RandomGimmickInfo info = Work.GetRandomGimmickInfo("4000");
		for (int i = 0; i < info.gimmickIds.Count; ++i)
		{
			switch(info.gimmickIds[i])
			{
				// The default weights add up to 100 (13+15+25+27+20).
				case "3100":	info.probabilities[i] = 13;	break;
				case "3200":	info.probabilities[i] = 15;	break;
				case "3210":	info.probabilities[i] = 25;	break;
				case "3220":	info.probabilities[i] = 27;	break;
				case "3230":	info.probabilities[i] = 20;	break;
			}
		}
		
		foreach (string usedItemIds in Work.usedItemIdList)
		{
			switch (usedItemIds)
			{
				case "100":		// キャットニップ
				Work.superSilvervineTime = (int)(Work.gameSettingParamList[13] * SystemWork.FPS);
				break;
				
			case "101":		// すご招き銀(袋) 果てのおもちゃ箱に置いて着て
				CharacterTypeParams tmp = Work.GetCharacterTypeParams(4, 6);
				Work.addBoxCatBonusRate += tmp.catBoxBonusRate;
				break;
				
			// This item replaces the weights with 13, 5, 15, 17 and 50, also summing to 100, so
			// half of the picks go to gimmick 3230.
			case "102":		// 腹減り魚
				for (int i = 0; i < info.gimmickIds.Count; ++i)
				{
					switch(info.gimmickIds[i])
					{
						case "3100":	info.probabilities[i] = 13;	break;
						case "3200":	info.probabilities[i] = 5;	break;
						case "3210":	info.probabilities[i] = 15;	break;
						case "3220":	info.probabilities[i] = 17;	break;
						case "3230":	info.probabilities[i] = 50;	break;
					}
				}
				break;
			}
		}
	}

	// 落とし物”サードネチャー”使用時間の更新
	private void UpdateLostArticleTime()
	{
		// キャットニップ
		if (Work.superSilvervineTime > 0 && f_feverElapsedTime <= 0)
		{
			if (f_catNipGet == null)
			{
				if (Work.feverGauge >= 100)
				{
					DisableFeverButton();
				}
				// 演出開始
				f_catNipGet = AddTask("CatNipGet", "catNipGet", true) as CatNipGet;
				f_catNipGet.InitializeTotalPlayFrameCount(Work.superSilvervineTime);
				
				Work.map.SetLoopSpeed(Work.gameSettingParamList[12]);
				// Sets invincibility to 1024 seconds' worth of frames, effectively lasting until
				// the effect ends.
				Work.invincibleTime = SystemWork.FPS * 1024;
			}
			else
			{
				if (f_catNipGet.IsExited())
				{
					if (Work.feverGauge >= 100)
					{
						EnableFeverButton();
					}
					// One second of invincibility is left after catnip ends, and
					// UpdateCharacterBlink shows it as the fast blink.
					Work.invincibleTime = SystemWork.FPS;
					Work.superSilvervineTime = 0;
				}
			}
		}
		
		// 缶つな
		if (Work.cannedTunaTime > 0)
		{
			if (f_effectCannedTuna == null)
			{
				soundPlayer.PlayBgm("se_catfood", 0f, true, SoundPlayer.BgmChannel.Play1);
				
				Character character = Work.characterGroup.GetCharacter(0);
				f_effectCannedTuna = AddTask("Effect", "effect", true) as Effect;
				f_effectCannedTuna.PlayEffect(EffectType.TunaCanGet, character.GetGlobalPosition(), 0);
				f_effectCannedTuna.SetParent(character.GetCharacterSprite().GetGameObject());
			}
			
			// Counts down once per play frame and keeps the tuna icon visible; when the count
			// reaches zero the else branch removes the effect and icon once.
			--Work.cannedTunaTime;
			ShowTunaIcon();
		}
		else
		{
			if (f_effectCannedTuna != null)
			{
				soundPlayer.StopBgm(SoundPlayer.BgmChannel.Play1);
				f_effectCannedTuna.EndEffect();
				f_effectCannedTuna = null;
				HideTunaIcon();
			}
		}
		
		// 探偵変身キット
		if (Work.spykitTime > 0)
		{
			// 吹き出しも出す
			if (!f_spykitPlayed)
			{
				soundPlayer.PlayBgm("se_detective", 0f, true, SoundPlayer.BgmChannel.Play1);
				
				Character character = Work.characterGroup.GetCharacter(0);
				character.PlaySpykit();

				f_spykitPlayed = true;
			}
			--Work.spykitTime;
		}
		else
		{
			if (f_spykitPlayed)
			{
				soundPlayer.StopBgm(SoundPlayer.BgmChannel.Play1);
				
				Character character = Work.characterGroup.GetCharacter(0);
				character.StopSpykit();

				f_spykitPlayed = false;
			}
		}
	}
	
	// 落とし物時間の初期化
	private void InitLostArticleTime()
	{
		Work.superSilvervineTime = 0;	// キャットニップ
		Work.cannedTunaTime = 0;		// 缶つな
		Work.spykitTime = 0;			// 探偵変身キット
	}
	// マップスクロール速度の更新
	private void UpdateMapScrollSpeed()
	{
		int distance = (int)Work.map.GetTotalDistance();
		
		GameLevelInfo info = null;
		foreach (GameLevelInfo tmp in Work.gameLevelInfoList)
		{
			if (tmp.distance > distance)
			{
				info = tmp;
				break;
			}
		}
		
		if (info == null)
		{
			info = Work.gameLevelInfoList[Work.gameLevelInfoList.Count - 1];
		}
		
		Work.level = info.level;
		Work.bonusLevel = Work.level;
		Work.map.SetLoopSpeed(info.speed);
		
		++f_scrollTime;
	}
	
	/// <summary>
	/// Makes the character blink according to the invincibility counter: fully visible at zero,
	/// toggling every two frames while more than one second remains, and every frame during the
	/// last second.
	/// </summary>
	private void UpdateCharacterBlink()
	{
		int invincibleTime = Work.invincibleTime;
		
		if (invincibleTime == 0)
		{
			// 通常時の明滅
			Work.characterGroup.SetAlpha(255);
		}
		else if (invincibleTime > SystemWork.FPS)
		{
			// 酔いを除去中の明滅
			if (invincibleTime % 4 == 0)
			{
				Work.characterGroup.SetAlpha(255);
			}
			else if (invincibleTime % 4 == 2)
			{
				Work.characterGroup.SetAlpha(0);
			}
		}
		else
		{
			// 残時間１秒以下時の明滅
			if (invincibleTime % 2 == 0)
			{
				Work.characterGroup.SetAlpha(255);
			}
			else if (invincibleTime % 2 == 1)
			{
				Work.characterGroup.SetAlpha(0);
			}
		}
	}
	
	/// <summary>
	/// Drives a fever by matching f_feverElapsedTime against milestones: start effects at 0, fever
	/// level at start-wait minus one second, a map lap at feverTime, and the end at feverTime plus
	/// end-wait. For example, with gameSettingParamList[6] = 2 and 30 FPS, start-wait is 60 and
	/// end-wait is 66 frames, and the fever level begins at frame 30.
	/// </summary>
	private void UpdateFever()
	{
		// Playing fever
		if (Work.fevered)
		{
			Work.map.SetLoopSpeed(Work.gameSettingParamList[12]);
			
			if (f_feverElapsedTime == 0)
			{
				// Start
				soundPlayer.PlayBgm("jingle_fever", 0f, true);
				soundPlayer.PlaySeOneShot("se_dash");
				PlayLineWork();
				f_startFeverWaitTime = (int)(Work.gameSettingParamList[6] * SystemWork.FPS);
				f_endFeverWaitTime = (int)(Work.gameSettingParamList[6] * (SystemWork.FPS * 1.1f));
				// feverTime is extended by the lead-in so the lap and end milestones fall later by
				// the same amount.
				Work.feverTime += f_startFeverWaitTime - SystemWork.FPS;
				Work.invincibleTime = f_startFeverWaitTime + SystemWork.FPS;
				Work.map.ResetGimmickEntry();
				
				Work.map.SetLoopState(Map.LoopState.Init);
			}
			else if (f_feverElapsedTime == f_startFeverWaitTime - SystemWork.FPS)
			{
				Work.level = ConstParams.LEVEL_FEVER;
				Work.map.ResetGimmickEntry();
				
				Work.map.SetLoopState(Map.LoopState.InGame);
			}
			else if (f_feverElapsedTime == Work.feverTime)
			{
				// Lap
				Work.map.ResetGimmickEntry();
				
				Work.map.SetLoopState(Map.LoopState.Init);
			}
			else if (f_feverElapsedTime == Work.feverTime + f_endFeverWaitTime)
			{
				// End
				soundPlayer.PlayBgm("bgm_game", 0f, true);
				StopLineWork();
				Work.fevered = false;
				Work.level = 0;
				Work.feverTime = 0;
				Work.feverGauge = 0;
				f_feverElapsedTime = 0;
				
				Work.map.ResetGimmickEntry();
				Work.map.SetLoopState(Map.LoopState.InGame);
				return;
			}
			
			if (f_feverElapsedTime >= f_startFeverWaitTime && f_feverElapsedTime <= Work.feverTime + f_endFeverWaitTime)
			{
				// The gauge drains linearly after start-wait; for example, with feverTime 300 and
				// start-wait 60 it is 100 at frame 60 and 50 at frame 210.
				Work.feverGauge = 100 - (int)((100 / (float)Work.feverTime) * (float)(f_feverElapsedTime - f_startFeverWaitTime));
			}
			
			++f_feverElapsedTime;
		}
		else if (f_feverButtonEnabled)
		{
			// While the fever button can be pressed, the hand bobs 10 units about y 424 and the
			// balloon pulses between 0.8 and 1.2; a 20-degree step per frame gives an 18-frame
			// cycle.
			Vector3 handPos = new Vector3(-180, 424, 0);
			float move = 10 * Mathf.Sin(f_feverGaugeAnimTime * Mathf.Deg2Rad);
			f_menuSprites[0].SetPosition("obj_hand", handPos.x, handPos.y + move, handPos.z);
			move = 0.2f * Mathf.Sin(f_feverGaugeAnimTime * Mathf.Deg2Rad);
			f_menuSprites[0].SetScale("icon_feverballoon", 1.0f - move, 1.0f - move, 1f, 0, Sprite.InterpolationMode.Linear);
			f_feverGaugeAnimTime += 20;
		}
	}
	
	// 操作用変数
	private void SetLastPosition()
	{
		Vector3 tmp = SystemWork.touchPointer.GetTouchPosition(0);
		
		f_lastPosition.x = tmp.x;
		f_lastPosition.y = tmp.y;
		f_lastPosition.z = tmp.z;
	}
	
	/// <summary>
	/// Resets the drag origin after a release, so the next drag starts measuring from a new press.
	/// </summary>
	private void ResetLastPosition()
	{
		f_lastPosition.x = 0;
		f_lastPosition.y = 0;
		f_lastPosition.z = 0;
	}
	
	// メインメニュー開く
	private void OpenMainMenu(int time = 5)
	{
		if (!f_mainMenuCreated)
		{
			f_menuSprites[0].SetMenu("menu_play_top", true);
			f_menuSprites[0].SetNumberValue("number_00_m_blue0", 0, MenuSprite.AlignmentType.Right);
			f_menuSprites[0].SetScreenAlignment(Sprite.ScreenAlignment.Top);
			f_menuSprites[0].SetSliderValue("slider_gauge_fever", 0f);
			f_menuSprites[0].SetPosition(0, 0, ConstParams.LAYER_GAME_UI);
			
			f_menuSprites[0].DisableSlider("slider_gauge");
			f_menuSprites[0].SetVisible("icon_feverballoon", false);
			f_menuSprites[0].SetVisible("obj_hand", false);
			f_menuSprites[0].SetVisible("icon_eff_tuna_00", false);
			f_menuSprites[0].SetVisible("icon_tuna_00", false);
			f_menuSprites[0].ChangeSprite("face_00", "gauge_fever_parts_03_m");
			
			// Setting the flag to true first lets DisableFeverButton pass its guard and actually
			// hide the button parts.
			f_feverButtonEnabled = true;
			DisableFeverButton();
			
			f_showTunaIcon = false;
			
			
			f_menuSprites[1].SetMenu("menu_play_bottom", true);
			f_menuSprites[1].SetPosition(0, 0, ConstParams.LAYER_GAME_UI);
			f_menuSprites[1].SetScreenAlignment(Sprite.ScreenAlignment.Bottom);
			f_menuSprites[1].SetNumberValue("number_00_s_bronze0", 0, MenuSprite.AlignmentType.Left);
			f_menuSprites[1].SetNumberValue("number_00_s_yellow0", 0, MenuSprite.AlignmentType.Left);
			f_menuSprites[1].SetNumberValue("number_00_s_green0", 0, MenuSprite.AlignmentType.Right);
			f_menuSprites[1].SetNumberValue("number_00_s_pink0", 0, MenuSprite.AlignmentType.Right);

			f_mainMenuCreated = true;
		}
		
		f_menuSprites[0].SetScale(2.0f, 2.0f, 1, 0, Sprite.InterpolationMode.Linear);
		f_menuSprites[0].SetScale(1, 1, 1, time);
		f_menuSprites[1].SetScale(2.0f, 2.0f, 1, 0, Sprite.InterpolationMode.Linear);
		f_menuSprites[1].SetScale(1, 1, 1, time);
	}
	
	// フィーバーボタンを有効にする
	private void EnableFeverButton()
	{
		if (!f_feverButtonEnabled)
		{
			f_menuSprites[0].ChangeSprite("face1", "gauge_fever_parts_04_m");
			f_menuSprites[0].EnableButton("button_fever");
			f_menuSprites[0].SetVisible("icon_feverballoon", true);
			f_menuSprites[0].SetVisible("obj_hand", true);
			f_feverButtonEnabled = true;
		}
	}
	
	// フィーバーボタンを無効にする
	private void DisableFeverButton()
	{
		if (f_feverButtonEnabled)
		{
			f_menuSprites[0].ChangeSprite("face1", "gauge_fever_parts_03_m");
			f_menuSprites[0].DisableButton("button_fever");
			f_menuSprites[0].SetVisible("icon_feverballoon", false);
			f_menuSprites[0].SetVisible("obj_hand", false);
			f_feverButtonEnabled = false;
		}
	}
	
	// ツナ缶アイコンを表示する
	private void ShowTunaIcon()
	{
		f_menuSprites[0].SetVisible("icon_eff_tuna_00", true);
		f_menuSprites[0].SetVisible("icon_tuna_00", true);
		f_showTunaIcon = true;
	}
	
	// ツナ缶アイコンを隠す
	private void HideTunaIcon()
	{
		f_menuSprites[0].SetVisible("icon_eff_tuna_00", false);
		f_menuSprites[0].SetVisible("icon_tuna_00", false);
		f_showTunaIcon = false;
	}
	
	// ツナ缶アイコンを更新する
	private void UpdateTunaIcon()
	{
		if (f_showTunaIcon)
		{
			float rotate = f_menuSprites[0].GetRotation("icon_eff_tuna_00").z;
			rotate += 10;
			f_menuSprites[0].SetRotation("icon_eff_tuna_00", 0, 0, rotate);
		}
	}
	
	// メインメニュー閉じる
	private void CloseMainMenu(int time = 5)
	{
		if (f_mainMenuCreated)
		{
			f_menuSprites[0].SetScale(1, 1, 1, 0, Sprite.InterpolationMode.Linear);
			f_menuSprites[0].SetScale(2, 2, 1, time);
			f_menuSprites[1].SetScale(1, 1, 1, 0, Sprite.InterpolationMode.Linear);
			f_menuSprites[1].SetScale(2, 2, 1, time);
		}
	}
	
	// テロップ演出
	private void PlayTelop(TelopType type)
	{
		f_wipe.Play(Wipe.WipeType.BlackHalfFadeOut, ConstParams.LAYER_GAME_TELOP+0.1f);
		f_animationSprites[ANIMATION_TELOP].PlayAnimation(TelopAnimations[(int)type], false);
		f_animationSprites[ANIMATION_TELOP].SetPosition(0, 0, ConstParams.LAYER_GAME_TELOP);
		f_animationSprites[ANIMATION_TELOP].SetAnimationPlayCount(1);
		f_animationSprites[ANIMATION_TELOP].SetRenderTarget(8);
		f_animationSprites[ANIMATION_TELOP].SetVisible(true);
	}
	
	// テロップ演出
	private void HideTelop(bool wipeHided = true)
	{
		if (wipeHided)
		{
			f_wipe.Play(Wipe.WipeType.Unset, ConstParams.LAYER_GAME_TELOP+0.1f);
		}
		f_animationSprites[ANIMATION_TELOP].SetVisible(false);
	}
	
	// テロップ演出の表示中か
	private bool IsTelopPlaing()
	{
		if (f_animationSprites[ANIMATION_TELOP].IsAnimationEnded()
			&& !f_wipe.IsPlaying())
		{
			return false;
		}
		
		return true;
	}
	
	
	// 走り線演出
	private void PlayLineWork()
	{
		// 上
		f_animationSprites[ANIMATION_LINE_WORK_TOP].PlayAnimation("eff_linework_top_ssa", false);
		f_animationSprites[ANIMATION_LINE_WORK_TOP].SetPosition(0, SystemWork.gameScreen.GetRangeTop(), 200f);
		f_animationSprites[ANIMATION_LINE_WORK_TOP].SetRenderTarget(8);
		f_animationSprites[ANIMATION_LINE_WORK_TOP].SetVisible(true);
		// 下
		f_animationSprites[ANIMATION_LINE_WORK_BOTTOM].PlayAnimation("eff_linework_bottom_ssa", false);
		f_animationSprites[ANIMATION_LINE_WORK_BOTTOM].SetPosition(0, SystemWork.gameScreen.GetRangeBottom(), 200f);
		f_animationSprites[ANIMATION_LINE_WORK_BOTTOM].SetRenderTarget(8);
		f_animationSprites[ANIMATION_LINE_WORK_BOTTOM].SetVisible(true);
	}
	
	// 走り線演出
	private void StopLineWork()
	{
		f_animationSprites[ANIMATION_LINE_WORK_TOP].StopAnimation();
		f_animationSprites[ANIMATION_LINE_WORK_TOP].SetVisible(false);
		f_animationSprites[ANIMATION_LINE_WORK_BOTTOM].StopAnimation();
		f_animationSprites[ANIMATION_LINE_WORK_BOTTOM].SetVisible(false);
	}
	#endregion
}
