/*
 * Runs a pause screen as a phase state machine that OnUpdate drives frame by frame. Opening slides
 * the menu in over a half-black wipe, and selecting polls three buttons. Retry and home first pass
 * through a yes/no dialog, then a full-screen wipe. Resume plays the menu's reverse animation
 * instead. Every path ends in Exit(f_exitCode), so the owner learns which choice was made. Sprites
 * and the wipe are created in OnAwake, while OpenPauseMenu builds the layout only once and
 * afterwards just replays the slide-in tweens.
 */
using UnityEngine;

public class Pause : Task
{
	/// <summary>
	/// Phase ids read by GetPhase in OnUpdate; each handler treats GetPhaseTime() == 0 as its entry
	/// frame, running setup once and then polling on later frames.
	/// </summary>
	private const int PHASE_OPEN = 0;
	private const int PHASE_SELECT = 1;
	private const int PHASE_CLOSE = 2;
	private const int PHASE_CHECK = 3;
	private const int PHASE_FADE_OUT = 4;

	/// <summary>
	/// Indices into f_menuSprites; OpenPauseMenu and ClosePauseMenu also address the top entry by
	/// the literal 0.
	/// </summary>
	private const int MENU_PAUSE_UI_TOP		= 0;
	private const int MENU_PAUSE_UI_MIDDLE	= 1;
	private const int MENU_PAUSE_UI_BOTTOM	= 2;
	private const int MENU_MAX				= 3;

	private const int ANIMATION_PAUSE_00    = 0;
    private const int ANIMATION_PAUSE_01	= 1;
	private const int ANIMATION_MAX			= 2;

	private MenuSprite[] f_menuSprites;
    private AnimationSprite[] f_animationSprites;
    private Wipe f_wipe;

    private bool f_createdPauseMenu = false;

	private Dialog f_dialog;

	/// <summary>
	/// Set in _Select and handed to Exit; it also selects the dialog text in _Check and whether
	/// _Close closes the banner.
	/// </summary>
	private int f_exitCode = ConstParams.EXIT_CODE_TO_RESUME_GAME;

    public override void OnAwake()
    {
		base.OnAwake();

		// The task, every menu sprite and every animation sprite are put in the same system pause
		// group.
		SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);

        f_menuSprites = new MenuSprite[MENU_MAX];
        for (int i = 0; i < f_menuSprites.Length; i++)
        {
            f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite");
            f_menuSprites[i].SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);
        }

        f_animationSprites = new AnimationSprite[ANIMATION_MAX];
        for (int i = 0; i < f_animationSprites.Length; i++)
        {
			// The as cast gives null if the added sprite is not an AnimationSprite, and the next
			// line would then throw.
			f_animationSprites[i] = AddSprite("AnimationSprite", "animationSprites") as AnimationSprite;
			f_animationSprites[i].SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);
		}

		f_wipe = AddTask("Wipe", "wipe") as Wipe;
    }

    public override void OnStart()
    {
		base.OnStart();

        // The menu starts sliding in here, and _Open calls OpenPauseMenu again on its first frame;
        // since f_createdPauseMenu is then set, that second call only restarts the tweens.
        this.OpenPauseMenu();

		if(Work.adBanner.IsIdled() == true)
		{
			Work.adBanner.Open();
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

        switch (GetPhase())
        {
		case PHASE_OPEN:
			this._Open();
			break;
		case PHASE_SELECT:
			this._Select();
			break;
		case PHASE_CLOSE:
			this._Close();
			break;
		case PHASE_CHECK:
			this._Check();
			break;
		case PHASE_FADE_OUT:
			this._FadeOut();
			break;
		}
	}

	private void _Open()
	{
		if(GetPhaseTime() == 0)
		{
            this.OpenPauseMenu();
			this.soundPlayer.PlayVoiceOneShot("se_popup");

			this.f_wipe.Play(Wipe.WipeType.BlackHalfFadeOut, ConstParams.LAYER_PAUSE_UI + 0.1f);
		}
		else if(this.f_wipe.IsPlaying() == false && f_menuSprites[MENU_PAUSE_UI_MIDDLE].IsScaling() == false)
		{
			SetPhase(PHASE_SELECT);
		}
	}

	private void _Select()
	{
		if(GetPhaseTime() == 0)
		{
			// Runs on every entry to this phase, including the return from a dialog answered No,
			// so buttons come back after being disabled.
			this.EnableSelectButton();
		}
        // Buttons are checked in the order resume, retry, home; only the first decided one acts in
        // a frame.
        if (f_menuSprites[MENU_PAUSE_UI_BOTTOM].IsButtonDecided("button_resume") == true)
        {
			f_exitCode = ConstParams.EXIT_CODE_TO_RESUME_GAME;
			SetPhase(PHASE_CLOSE);
        }
        else if (f_menuSprites[MENU_PAUSE_UI_BOTTOM].IsButtonDecided("button_retry") == true)
		{
			f_exitCode = ConstParams.EXIT_CODE_TO_RETRY_GAME;
			// Retry and home need confirmation, so they go to the dialog rather than closing.
			SetPhase(PHASE_CHECK);
        }
		else if (f_menuSprites[MENU_PAUSE_UI_BOTTOM].IsButtonDecided("button_home") == true)
        {
			f_exitCode = ConstParams.EXIT_CODE_TO_MENU;
			SetPhase(PHASE_CHECK);
		}
	}

	private void _Check()
	{
		if(GetPhaseTime() == 0)
		{
			// Only retry and home lead here, so one of the two branches always replaces the empty
			// string.
			string _text = string.Empty;
			if(f_exitCode == ConstParams.EXIT_CODE_TO_MENU)
			{
				_text = Utility.GetText("dialog", 35);
			}
			else if(f_exitCode == ConstParams.EXIT_CODE_TO_RETRY_GAME)
			{
				_text = Utility.GetText("dialog", 37);
			}

			// A fresh dialog task is added on each entry to this phase.
			f_dialog = AddTask("Dialog", "dialog") as Dialog;
			f_dialog.Initialized(Dialog.DialogType.YesNo, _text, -10000, Dialog.AnimationType.Scaling);
		}
		else if(f_dialog.IsExited() == true)
		{
			switch(f_dialog.GetSelectButton())
			{
			case Dialog.ButtonType.Yes:
				SetPhase(PHASE_FADE_OUT);
				break;
			case Dialog.ButtonType.No:
				SetPhase(PHASE_SELECT);
				break;
			}
		}
	}

	private void _Close()
	{
		if(GetPhaseTime() == 0)
		{
			this.DisableSelectButton();
			this.ClosePauseMenu();

			// Fades the half-black wipe back out while the menu tweens away.
			this.f_wipe.Play(Wipe.WipeType.BlackHalfFadeIn, -10.0f);
		}
		else if(this.f_wipe.IsPlaying() == false && f_menuSprites[MENU_PAUSE_UI_MIDDLE].IsScaling() == false)
		{
			// In this file _Close is entered only from resume, so f_exitCode is the resume code
			// here and the banner is closed.
			if(f_exitCode != ConstParams.EXIT_CODE_TO_MENU)
			{
				Work.adBanner.Close();
			}

			Exit(f_exitCode);
		}
	}

	private void _FadeOut()
	{
		if(GetPhaseTime() == 0)
		{
			this.DisableSelectButton();
			// Uses the shared Work.wipe on the wipe layer, not the task's own half wipe, so the
			// whole screen is covered before exiting.
			Work.wipe.Play(Wipe.WipeType.AnimationFadeOut, ConstParams.LAYER_WIPE);
		}
		else if(Work.wipe.IsPlaying() == false && this.GetPhaseTime() >= 30)
		{
			Exit(f_exitCode);
		}
	}

    /// <summary>
    /// time is the tween duration. With the default of 10, the top sprite scales 0.5 to 1 over 5,
    /// the middle panel slides from y 950 over 10, and the buttons slide from x 1024 over 10, 15
    /// and 20, giving a staggered entry.
    /// </summary>
    private void OpenPauseMenu(int time = 10)
	{
		if(this.f_createdPauseMenu == false)
		{
			// One-time build: the top sprite is parented to its animation at scale 1, then moved
			// to y 380, aligned to the screen top and collapsed to scale 0.
			f_menuSprites[0].SetPosition(0, 0, ConstParams.LAYER_PAUSE_UI);
            f_menuSprites[0].SetScale(1f, 1f, 1f, 0, Sprite.InterpolationMode.Linear);
            f_animationSprites[0].PlayAnimation("obj_pause00_ssa");
            f_animationSprites[0].SetPosition(0, 0, ConstParams.LAYER_PAUSE_UI - 1);
            f_animationSprites[0].SetAnimationPlayCount(0);
			f_animationSprites[0].SetRenderTarget(8, true);
			f_animationSprites[0].SetVisible(true);
			f_animationSprites[0].SetPlayType(AnimationSprite.PlayType.Frame);
			f_animationSprites[0].SetParent(f_menuSprites[0].GetGameObject());

			f_menuSprites[0].SetPosition(0, 380, ConstParams.LAYER_PAUSE_UI);
			f_menuSprites[0].SetScreenAlignment(Sprite.ScreenAlignment.Top);
			f_menuSprites[0].SetScale(0, 0, 0, 0, Sprite.InterpolationMode.Linear);

            f_menuSprites[MENU_PAUSE_UI_MIDDLE].SetMenu("menu_pause_middle");
			f_menuSprites[MENU_PAUSE_UI_MIDDLE].SetPosition(0, 0, ConstParams.LAYER_PAUSE_UI);
            // Shows the current counters from Work; they are written only on the first build.
            f_menuSprites[MENU_PAUSE_UI_MIDDLE].SetNumberVolume("number_00_s_bronze0", Work.numCoins);
            f_menuSprites[MENU_PAUSE_UI_MIDDLE].SetNumberVolume("number_00_s_green0", Work.numCatBoxes);
            f_menuSprites[MENU_PAUSE_UI_MIDDLE].SetNumberVolume("number_00_s_pink0", Work.numCards);
            f_menuSprites[MENU_PAUSE_UI_MIDDLE].SetNumberVolume("number_00_s_yellow0", Work.money);

            f_animationSprites[1].PlayAnimation("obj_pause01_ssa");
            f_animationSprites[1].SetPosition(200, 10, ConstParams.LAYER_PAUSE_UI - 1);
            f_animationSprites[1].SetAnimationPlayCount(0);
			f_animationSprites[1].SetRenderTarget(8, true);
			f_animationSprites[1].SetPlayType(AnimationSprite.PlayType.Frame);
			f_animationSprites[1].SetVisible(true);
			f_animationSprites[1].SetParent(f_menuSprites[MENU_PAUSE_UI_MIDDLE].GetGameObject());

			f_menuSprites[MENU_PAUSE_UI_BOTTOM].SetMenu("menu_pause_bottom");
			f_menuSprites[MENU_PAUSE_UI_BOTTOM].SetPosition(0, 0, ConstParams.LAYER_PAUSE_UI);
			f_menuSprites[MENU_PAUSE_UI_BOTTOM].SetScreenAlignment(Sprite.ScreenAlignment.Bottom);
			f_menuSprites[MENU_PAUSE_UI_BOTTOM].SetButtonSound("button_resume", "se_cancel", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_PAUSE_UI_BOTTOM].SetButtonSound("button_retry", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_PAUSE_UI_BOTTOM].SetButtonSound("button_home", "se_decision", MenuSprite.ButtonEventType.Decided);


			// Buttons stay disabled during the slide-in; _Select enables them once the tweens
			// finish.
			this.DisableSelectButton();

			this.f_createdPauseMenu = true;
		}

		// Every call snaps to the same start pose before tweening, so repeat opens look identical.
		f_menuSprites[0].SetScale(0.5f, 0.5f, 1.0f, 0, Sprite.InterpolationMode.Linear);
        f_menuSprites[MENU_PAUSE_UI_MIDDLE].SetPosition(0, 950, ConstParams.LAYER_PAUSE_UI);

        f_menuSprites[MENU_PAUSE_UI_BOTTOM].SetScale(1f, 1f, 1f, 0, Sprite.InterpolationMode.Linear);
        f_menuSprites[MENU_PAUSE_UI_BOTTOM].SetPosition("button_resume", 1024, -94, 0);
        f_menuSprites[MENU_PAUSE_UI_BOTTOM].SetPosition("button_retry", 1024, -204, 0);
        f_menuSprites[MENU_PAUSE_UI_BOTTOM].SetPosition("button_home", 1024, -314, 0);

        f_menuSprites[0].SetScale(1f, 1f, 1f, time/2, Sprite.InterpolationMode.Linear);
        f_menuSprites[MENU_PAUSE_UI_MIDDLE].MovePosition(0, 0, ConstParams.LAYER_PAUSE_UI, time, Sprite.InterpolationMode.Sub);

        f_menuSprites[MENU_PAUSE_UI_BOTTOM].MovePosition("button_resume", 0, -94, 0, time, Sprite.InterpolationMode.Sub);
        f_menuSprites[MENU_PAUSE_UI_BOTTOM].MovePosition("button_retry", 0, -204, 0, time + 5, Sprite.InterpolationMode.Sub);
        f_menuSprites[MENU_PAUSE_UI_BOTTOM].MovePosition("button_home", 0, -314, 0, time + 10, Sprite.InterpolationMode.Sub);
    }

    /// <summary>
    /// Reverses OpenPauseMenu: it snaps to the open pose, then tweens out with Add interpolation
    /// over time, and the buttons leave at time, time+1 and time+2. It does nothing if the menu was
    /// never built.
    /// </summary>
    private void ClosePauseMenu(int time = 5)
	{
		if(f_createdPauseMenu == true)
		{
            f_menuSprites[0].SetScale(1f, 1f, 1f, 0, Sprite.InterpolationMode.Linear);
            f_menuSprites[MENU_PAUSE_UI_MIDDLE].SetPosition(0, 0, ConstParams.LAYER_PAUSE_UI);

            f_menuSprites[MENU_PAUSE_UI_BOTTOM].SetPosition("button_resume", 0, -94, 0);
            f_menuSprites[MENU_PAUSE_UI_BOTTOM].SetPosition("button_retry", 0, -204, 0);
            f_menuSprites[MENU_PAUSE_UI_BOTTOM].SetPosition("button_home", 0, -314, 0);

            f_menuSprites[0].SetScale(0, 0, 0, time, Sprite.InterpolationMode.Linear);
            f_menuSprites[MENU_PAUSE_UI_MIDDLE].MovePosition(0, 950, ConstParams.LAYER_PAUSE_UI, time, Sprite.InterpolationMode.Add);

            f_menuSprites[MENU_PAUSE_UI_BOTTOM].MovePosition("button_resume", 1024, -94, 0, time, Sprite.InterpolationMode.Add);
            f_menuSprites[MENU_PAUSE_UI_BOTTOM].MovePosition("button_retry", 1024, -204, 0, time + 1, Sprite.InterpolationMode.Add);
            f_menuSprites[MENU_PAUSE_UI_BOTTOM].MovePosition("button_home", 1024, -314, 0, time + 2, Sprite.InterpolationMode.Add);
        }
    }

	/// <summary>
	/// The button names must match those polled in _Select.
	/// </summary>
	private void EnableSelectButton()
	{
		this.f_menuSprites[MENU_PAUSE_UI_BOTTOM].EnableButton("button_resume");
		this.f_menuSprites[MENU_PAUSE_UI_BOTTOM].EnableButton("button_retry");
		this.f_menuSprites[MENU_PAUSE_UI_BOTTOM].EnableButton("button_home");
	}

	private void DisableSelectButton()
	{
		this.f_menuSprites[MENU_PAUSE_UI_BOTTOM].DisableButton("button_resume");
		this.f_menuSprites[MENU_PAUSE_UI_BOTTOM].DisableButton("button_retry");
		this.f_menuSprites[MENU_PAUSE_UI_BOTTOM].DisableButton("button_home");
	}
}
