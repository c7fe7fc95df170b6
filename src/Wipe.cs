/*
 * Draws full-screen transition overlays as a Task. OnAwake builds one plane sprite and two
 * animation sprites. Play(type, z) sets them up for the chosen WipeType and enters the play phase,
 * and each OnUpdate then advances the overlay from the phase time until that type's end condition
 * moves the task to the stop phase. Callers poll IsPlaying to learn when a transition has
 * finished, and GetWipeType to see which one ran last. Play must follow OnAwake because it uses
 * the sprites created there, and stopping leaves visibility, alpha and colliders as the last step
 * set them.
 */
using UnityEngine;

public class Wipe : Task
{
	/// <summary>
	/// PHASE_PLAY runs _Play on each update; PHASE_STOP runs _Stop, which is empty, so a stopped
	/// wipe keeps its last drawn state.
	/// </summary>
	private const int PHASE_PLAY = 0;
	private const int PHASE_STOP = 1;

	/// <summary>
	/// With SPRITE_MAX at 1, every loop over f_sprites runs exactly once, on SPRITE_MAIN.
	/// </summary>
	private const int SPRITE_MAIN = 0;
	private const int SPRITE_MAX  = 1;

	/// <summary>
	/// Only ANIMATION_MAIN's end is ever waited on; ANIMATION_SUB is played only by
	/// AnimationFadeOut and is never checked.
	/// </summary>
	private const int ANIMATION_MAIN = 0;
	private const int ANIMATION_SUB  = 1;
	private const int ANIMATION_MAX  = 2;

	/// <summary>
	/// Copied from GetPhaseTime at the top of each OnUpdate so every branch of _Play compares
	/// against the same value.
	/// </summary>
	private int f_phaseTime = 0;
	/// <summary>
	/// A single flag covers all sprite indices: once it is true, CreatePlaneSprite does nothing for
	/// any index.
	/// </summary>
	private bool f_createdPlaneSprite = false;

	/// <summary>
	/// Written by Play and read by _Play on every update. It stays Unset until the first Play, and
	/// _Play treats Unset like a blank and stops on it.
	/// </summary>
	private WipeType f_type = WipeType.Unset;
	private Sprite[] f_sprites = new Sprite[SPRITE_MAX];
	private AnimationSprite[] f_animationSprites = new AnimationSprite[ANIMATION_MAX];

	public enum WipeType {
		Unset       = -1,
		WhiteBlank  = 0,
		WhiteFadeIn,
		WhiteFadeOut,
		WhiteHalfFadeIn,
		WhiteHalfFadeOut,
		BlackBlank,
		BlackFadeIn,
		BlackFadeOut,
		BlackHalfFadeIn,
		BlackHalfFadeOut,
		StripeIn,
		StripeOut,
		AnimationFadeIn,
		AnimationFadeOut,
	};

	public Wipe()
	{
	}

	public override void OnAwake()
	{
		base.OnAwake();

		// The task and each sprite created below share PAUSE_GROUP_SYSTEM, so the task and its
		// overlay belong to one pause group.
		SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);

		for(int no = 0; no < f_sprites.Length; no++){
			f_sprites[no] = AddSprite("Sprite", null);
			f_sprites[no].SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);
		}
		for(int no = 0; no < f_animationSprites.Length; no++){
			f_animationSprites[no] = AddSprite("AnimationSprite", "animationSprites") as AnimationSprite;
			f_animationSprites[no].SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);
		}
	}

	public override void OnStart()
	{
		base.OnStart();

		// Entering play while f_type is still Unset means that, if Play is not called first, the
		// first update stops the task at once through the Unset case.
		SetPhase(PHASE_PLAY);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		f_phaseTime = GetPhaseTime();

		switch(GetPhase()){
		case PHASE_PLAY:
			_Play();
			break;
		case PHASE_STOP:
			_Stop();
			break;
		}
	}

	private void _Play()
	{
		// Each case ramps alpha linearly with f_phaseTime and stops at the step where the ramp
		// reaches its end value. The fade-in cases then hide the plane and disable its collider,
		// while the fade-out cases pin the final alpha and leave the overlay shown.
		switch(f_type){
		case WipeType.Unset:
		case WipeType.WhiteBlank:
		case WipeType.BlackBlank:
			// Blank types have no ramp: the overlay set by Play stays at full alpha and the task
			// stops on the update where phase time is 0.
			if(f_phaseTime == 0){
				SetPhase(PHASE_STOP);
			}
			break;
		case WipeType.WhiteFadeIn:
		case WipeType.BlackFadeIn:
			// 255 - 17t gives 255 at t=0 and 0 at t=15 because 17 * 15 = 255, so the fade takes 15
			// steps.
			f_sprites[SPRITE_MAIN].SetAlpha(255.0f - (17.0f * f_phaseTime), 0, Sprite.InterpolationMode.Linear);
			if(f_phaseTime >= 15){
				f_sprites[SPRITE_MAIN].SetVisible(false);
				f_sprites[SPRITE_MAIN].DisableBoxCollider();
				SetPhase(PHASE_STOP);
			}
			break;
		case WipeType.WhiteFadeOut:
		case WipeType.BlackFadeOut:
			// 17t reaches 255 at t=15, and the line below then writes 255 directly as the end
			// value.
			f_sprites[SPRITE_MAIN].SetAlpha(17.0f * f_phaseTime, 0, Sprite.InterpolationMode.Linear);
			if(f_phaseTime >= 15){
				f_sprites[SPRITE_MAIN].SetAlpha(255.0f, 0, Sprite.InterpolationMode.Linear);
				SetPhase(PHASE_STOP);
			}
			break;
		case WipeType.WhiteHalfFadeIn:
		case WipeType.BlackHalfFadeIn:
			// Half fades start from 150 rather than 255: 18.75 * 8 = 150, so 150 - 18.75t reaches
			// 0 at t=8.
			f_sprites[SPRITE_MAIN].SetAlpha(150.0f - (18.75f * f_phaseTime), 0, Sprite.InterpolationMode.Linear);
			if(f_phaseTime >= 8){
				f_sprites[SPRITE_MAIN].SetVisible(false);
				f_sprites[SPRITE_MAIN].DisableBoxCollider();
				SetPhase(PHASE_STOP);
			}
			break;
		case WipeType.WhiteHalfFadeOut:
		case WipeType.BlackHalfFadeOut:
			f_sprites[SPRITE_MAIN].SetAlpha(18.75f * f_phaseTime, 0, Sprite.InterpolationMode.Linear);
			if(f_phaseTime >= 8){
				f_sprites[SPRITE_MAIN].SetAlpha(150.0f, 0, Sprite.InterpolationMode.Linear);
				SetPhase(PHASE_STOP);
			}
			break;
		case WipeType.StripeIn:
			for(int no = 0; no < SPRITE_MAX; no++){
				// 85 * 3 = 255, so the stripe fades away in three steps.
				f_sprites[no].SetAlpha(255.0f - (85.0f * f_phaseTime), 0, Sprite.InterpolationMode.Linear);
			}
			if(f_phaseTime >= 3){
				for(int no = 0; no < SPRITE_MAX; no++){
					f_sprites[no].SetVisible(false);
					f_sprites[no].DisableBoxCollider();
				}
				SetPhase(PHASE_STOP);
			}
			break;
		case WipeType.StripeOut:
			for(int no = 0; no < SPRITE_MAX; no++){
				// Starts from the 128 set by Play. At t=7 the ramp gives 18.2 * 7 + 128 = 255.4,
				// which is over 255, so the loop below writes exactly 255.
				f_sprites[no].SetAlpha((18.2f * f_phaseTime) + 128.0f, 0, Sprite.InterpolationMode.Linear);
			}
			if(f_phaseTime >= 7){
				for(int no = 0; no < SPRITE_MAX; no++){
					f_sprites[no].SetAlpha(255.0f, 0, Sprite.InterpolationMode.Linear);
				}
				SetPhase(PHASE_STOP);
			}
			break;
		case WipeType.AnimationFadeIn:
			// The plane fades over the same 15 steps as WhiteFadeIn, but the task only stops once
			// the main close animation has also ended, however long that runs past t=15.
			if(f_phaseTime < 15){
				f_sprites[SPRITE_MAIN].SetAlpha(255.0f - (17.0f * f_phaseTime), 0, Sprite.InterpolationMode.Linear);
			}else{
				f_sprites[SPRITE_MAIN].SetVisible(false);
				f_sprites[SPRITE_MAIN].DisableBoxCollider();
				if(!f_animationSprites[ANIMATION_MAIN].IsAnimationPlaying()){
					SetPhase(PHASE_STOP);
				}
			}
			break;
		case WipeType.AnimationFadeOut:
			// The sound plays once, on the update where phase time equals 10. Only
			// ANIMATION_MAIN's end stops the task, whatever the smoke animation on ANIMATION_SUB
			// is doing.
			if(f_phaseTime == 10){
				soundPlayer.PlaySeOneShot("se_dash");
			}
			if(!f_animationSprites[ANIMATION_MAIN].IsAnimationPlaying()){
				SetPhase(PHASE_STOP);
			}
			break;
		}
	}

	private void _Stop()
	{
	}

	/// <summary>
	/// Stores the type, configures the sprites for it, then re-enters PHASE_PLAY so _Play starts
	/// over for the new type. Calling it during a running wipe replaces that setup.
	/// </summary>
	public void Play(WipeType type, float z = -256.0f)
	{
		f_type = type;

		switch(f_type){
		case WipeType.Unset:
			// Hides every sprite and turns off the plane's collider, clearing whatever an earlier
			// wipe left; _Play then stops on the first update.
			for(int no = 0; no < SPRITE_MAX; no++){
				f_sprites[no].SetVisible(false);
				f_sprites[no].DisableBoxCollider();
			}
			f_animationSprites[ANIMATION_MAIN].SetVisible(false);
			f_animationSprites[ANIMATION_SUB ].SetVisible(false);
			break;
		case WipeType.WhiteBlank:
		case WipeType.WhiteFadeIn:
			// Blank and fade-in share one setup: a screen-sized white plane at full alpha with its
			// collider on. Only _Play tells them apart.
			CreatePlaneSprite(SPRITE_MAIN);
			f_sprites[SPRITE_MAIN].SetPosition(0.0f, 0.0f, z);
			f_sprites[SPRITE_MAIN].SetScale(gameScreen.GetWidth(), gameScreen.GetHeight(), 1.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetColor(Utility.ToColor(255, 255, 255, 255));
			f_sprites[SPRITE_MAIN].SetAlpha(255.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetVisible(true);
			f_sprites[SPRITE_MAIN].SetRenderTarget(RenderTargetRoot.DisplayAreaSystemType.AutoSelect);
			f_sprites[SPRITE_MAIN].EnableBoxCollider();
			f_animationSprites[ANIMATION_MAIN].SetVisible(false);
			f_animationSprites[ANIMATION_SUB ].SetVisible(false);
			break;
		case WipeType.WhiteFadeOut:
			CreatePlaneSprite(SPRITE_MAIN);
			f_sprites[SPRITE_MAIN].SetPosition(0.0f, 0.0f, z);
			f_sprites[SPRITE_MAIN].SetScale(gameScreen.GetWidth(), gameScreen.GetHeight(), 1.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetColor(Utility.ToColor(255, 255, 255, 255));
			// Fade-out starts fully transparent, and _Play raises the alpha to 255.
			f_sprites[SPRITE_MAIN].SetAlpha(0.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetVisible(true);
			f_sprites[SPRITE_MAIN].SetRenderTarget(RenderTargetRoot.DisplayAreaSystemType.AutoSelect);
			f_sprites[SPRITE_MAIN].EnableBoxCollider();
			f_animationSprites[ANIMATION_MAIN].SetVisible(false);
			f_animationSprites[ANIMATION_SUB ].SetVisible(false);
			break;
		case WipeType.WhiteHalfFadeIn:
			CreatePlaneSprite(SPRITE_MAIN);
			f_sprites[SPRITE_MAIN].SetPosition(0.0f, 0.0f, z);
			f_sprites[SPRITE_MAIN].SetScale(gameScreen.GetWidth(), gameScreen.GetHeight(), 1.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetColor(Utility.ToColor(255, 255, 255, 255));
			// Half types start from, or ramp to, 150 instead of 255, so the overlay stays partly
			// transparent.
			f_sprites[SPRITE_MAIN].SetAlpha(150.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetVisible(true);
			f_sprites[SPRITE_MAIN].SetRenderTarget(RenderTargetRoot.DisplayAreaSystemType.AutoSelect);
			f_sprites[SPRITE_MAIN].EnableBoxCollider();
			f_animationSprites[ANIMATION_MAIN].SetVisible(false);
			f_animationSprites[ANIMATION_SUB ].SetVisible(false);
			break;
		case WipeType.WhiteHalfFadeOut:
			CreatePlaneSprite(SPRITE_MAIN);
			f_sprites[SPRITE_MAIN].SetPosition(0.0f, 0.0f, z);
			f_sprites[SPRITE_MAIN].SetScale(gameScreen.GetWidth(), gameScreen.GetHeight(), 1.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetColor(Utility.ToColor(255, 255, 255, 255));
			f_sprites[SPRITE_MAIN].SetAlpha(0.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetVisible(true);
			f_sprites[SPRITE_MAIN].SetRenderTarget(RenderTargetRoot.DisplayAreaSystemType.AutoSelect);
			f_sprites[SPRITE_MAIN].EnableBoxCollider();
			f_animationSprites[ANIMATION_MAIN].SetVisible(false);
			f_animationSprites[ANIMATION_SUB ].SetVisible(false);
			break;
		// The black variants repeat the white setups step for step, differing only in the color
		// passed to ToColor.
		case WipeType.BlackBlank:
		case WipeType.BlackFadeIn:
			CreatePlaneSprite(SPRITE_MAIN);
			f_sprites[SPRITE_MAIN].SetPosition(0.0f, 0.0f, z);
			f_sprites[SPRITE_MAIN].SetScale(gameScreen.GetWidth(), gameScreen.GetHeight(), 1.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetColor(Utility.ToColor(0, 0, 0, 255));
			f_sprites[SPRITE_MAIN].SetAlpha(255.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetVisible(true);
			f_sprites[SPRITE_MAIN].SetRenderTarget(RenderTargetRoot.DisplayAreaSystemType.AutoSelect);
			f_sprites[SPRITE_MAIN].EnableBoxCollider();
			f_animationSprites[ANIMATION_MAIN].SetVisible(false);
			f_animationSprites[ANIMATION_SUB ].SetVisible(false);
			break;
		case WipeType.BlackFadeOut:
			CreatePlaneSprite(SPRITE_MAIN);
			f_sprites[SPRITE_MAIN].SetPosition(0.0f, 0.0f, z);
			f_sprites[SPRITE_MAIN].SetScale(gameScreen.GetWidth(), gameScreen.GetHeight(), 1.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetColor(Utility.ToColor(0, 0, 0, 255));
			f_sprites[SPRITE_MAIN].SetAlpha(0.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetVisible(true);
			f_sprites[SPRITE_MAIN].SetRenderTarget(RenderTargetRoot.DisplayAreaSystemType.AutoSelect);
			f_sprites[SPRITE_MAIN].EnableBoxCollider();
			f_animationSprites[ANIMATION_MAIN].SetVisible(false);
			f_animationSprites[ANIMATION_SUB ].SetVisible(false);
			break;
		case WipeType.BlackHalfFadeIn:
			CreatePlaneSprite(SPRITE_MAIN);
			f_sprites[SPRITE_MAIN].SetPosition(0.0f, 0.0f, z);
			f_sprites[SPRITE_MAIN].SetScale(gameScreen.GetWidth(), gameScreen.GetHeight(), 1.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetColor(Utility.ToColor(0, 0, 0, 255));
			f_sprites[SPRITE_MAIN].SetAlpha(150.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetVisible(true);
			f_sprites[SPRITE_MAIN].SetRenderTarget(RenderTargetRoot.DisplayAreaSystemType.AutoSelect);
			f_sprites[SPRITE_MAIN].EnableBoxCollider();
			f_animationSprites[ANIMATION_MAIN].SetVisible(false);
			f_animationSprites[ANIMATION_SUB ].SetVisible(false);
			break;
		case WipeType.BlackHalfFadeOut:
			CreatePlaneSprite(SPRITE_MAIN);
			f_sprites[SPRITE_MAIN].SetPosition(0.0f, 0.0f, z);
			f_sprites[SPRITE_MAIN].SetScale(gameScreen.GetWidth(), gameScreen.GetHeight(), 1.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetColor(Utility.ToColor(0, 0, 0, 255));
			f_sprites[SPRITE_MAIN].SetAlpha(0.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetVisible(true);
			f_sprites[SPRITE_MAIN].SetRenderTarget(RenderTargetRoot.DisplayAreaSystemType.AutoSelect);
			f_sprites[SPRITE_MAIN].EnableBoxCollider();
			f_animationSprites[ANIMATION_MAIN].SetVisible(false);
			f_animationSprites[ANIMATION_SUB ].SetVisible(false);
			break;
		case WipeType.StripeIn:
			for(int no = 0; no < SPRITE_MAX; no++){
				CreatePlaneSprite(no);
				// Stripe types scale the plane to 24 by 1 instead of the screen size and set no
				// color.
				f_sprites[no].SetScale(24.0f, 1.0f, 1.0f, 0, Sprite.InterpolationMode.Linear);
				f_sprites[no].SetAlpha(255.0f, 0, Sprite.InterpolationMode.Linear);
				f_sprites[no].SetVisible(true);
				f_sprites[no].SetRenderTarget(RenderTargetRoot.DisplayAreaSystemType.AutoSelect);
				f_sprites[no].EnableBoxCollider();
			}
			// Only SPRITE_MAIN gets the z position, set after the loop; with SPRITE_MAX at 1 it is
			// the only plane sprite.
			f_sprites[SPRITE_MAIN].SetPosition(0.0f, 0.0f, z);
			f_animationSprites[ANIMATION_MAIN].SetVisible(false);
			f_animationSprites[ANIMATION_SUB ].SetVisible(false);
			break;
		case WipeType.StripeOut:
			for(int no = 0; no < SPRITE_MAX; no++){
				CreatePlaneSprite(no);
				f_sprites[no].SetScale(24.0f, 1.0f, 1.0f, 0, Sprite.InterpolationMode.Linear);
				f_sprites[no].SetAlpha(128.0f, 0, Sprite.InterpolationMode.Linear);
				f_sprites[no].SetVisible(true);
				f_sprites[no].SetRenderTarget(RenderTargetRoot.DisplayAreaSystemType.AutoSelect);
				f_sprites[no].EnableBoxCollider();
			}
			f_sprites[SPRITE_MAIN].SetPosition(0.0f, 0.0f, z);
			f_animationSprites[ANIMATION_MAIN].SetVisible(false);
			f_animationSprites[ANIMATION_SUB ].SetVisible(false);
			break;
		case WipeType.AnimationFadeIn:
			CreatePlaneSprite(SPRITE_MAIN);
			f_sprites[SPRITE_MAIN].SetPosition(0.0f, 0.0f, z);
			f_sprites[SPRITE_MAIN].SetScale(gameScreen.GetWidth(), gameScreen.GetHeight(), 1.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetColor(Utility.ToColor(255, 255, 255, 255));
			f_sprites[SPRITE_MAIN].SetAlpha(255.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetVisible(true);
			f_sprites[SPRITE_MAIN].SetRenderTarget(RenderTargetRoot.DisplayAreaSystemType.AutoSelect);
			f_sprites[SPRITE_MAIN].EnableBoxCollider();
			// The close animation plays once over the fading plane, and it is the animation _Play
			// waits on before stopping.
			f_animationSprites[ANIMATION_MAIN].PlayAnimation("wipe_close_ssa", false);
			f_animationSprites[ANIMATION_MAIN].SetPosition(0.0f, 0.0f, z);
			f_animationSprites[ANIMATION_MAIN].SetAnimationPlayCount(1);
			f_animationSprites[ANIMATION_MAIN].SetRenderTarget(RenderTargetRoot.DisplayAreaSystemType.AutoSelect);
			f_animationSprites[ANIMATION_MAIN].SetPlayType(AnimationSprite.PlayType.Frame);
			f_animationSprites[ANIMATION_MAIN].SetVisible(true);
			f_animationSprites[ANIMATION_SUB ].SetVisible(false);
			break;
		case WipeType.AnimationFadeOut:
			// The plane is configured but left hidden at alpha 0, with no CreatePlaneSprite call
			// and no collider, so only the two animations appear.
			for(int no = 0; no < SPRITE_MAX; no++){
				f_sprites[no].SetVisible(false);
			}
			f_sprites[SPRITE_MAIN].SetPosition(0.0f, 0.0f, z);
			f_sprites[SPRITE_MAIN].SetScale(gameScreen.GetWidth(), gameScreen.GetHeight(), 1.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetColor(Utility.ToColor(255, 255, 255, 255));
			f_sprites[SPRITE_MAIN].SetAlpha(0.0f, 0, Sprite.InterpolationMode.Linear);
			f_sprites[SPRITE_MAIN].SetVisible(false);
			f_sprites[SPRITE_MAIN].SetRenderTarget(RenderTargetRoot.DisplayAreaSystemType.AutoSelect);
			f_animationSprites[ANIMATION_MAIN].PlayAnimation("wipe_open_cat_ssa", false);
			// The cat animation sits 0.1 below z while the smoke sits at z, which gives the two a
			// fixed depth order.
			f_animationSprites[ANIMATION_MAIN].SetPosition(0.0f, 0.0f, z - 0.1f);
			f_animationSprites[ANIMATION_MAIN].SetAnimationPlayCount(1);
			f_animationSprites[ANIMATION_MAIN].SetPlayType(AnimationSprite.PlayType.Frame);
			f_animationSprites[ANIMATION_MAIN].SetRenderTarget(RenderTargetRoot.DisplayAreaSystemType.AutoSelect);
			f_animationSprites[ANIMATION_MAIN].SetVisible(true);
			f_animationSprites[ANIMATION_SUB ].PlayAnimation("wipe_open_smoke_ssa", false);
			f_animationSprites[ANIMATION_SUB ].SetPosition(0.0f, 0.0f, z);
			f_animationSprites[ANIMATION_SUB ].SetAnimationPlayCount(1);
			f_animationSprites[ANIMATION_SUB ].SetPlayType(AnimationSprite.PlayType.Frame);
			f_animationSprites[ANIMATION_SUB ].SetRenderTarget(RenderTargetRoot.DisplayAreaSystemType.AutoSelect);
			f_animationSprites[ANIMATION_SUB ].SetVisible(true);
			break;
		}

		// Set last so that the first step of _Play sees a fully configured overlay.
		SetPhase(PHASE_PLAY);
	}

	public void Stop()
	{
		// Changes the phase only; sprites, alpha and colliders keep their current state.
		SetPhase(PHASE_STOP);
	}

	public bool IsPlaying()
	{
		// True only in PHASE_PLAY. Because OnStart enters that phase, it reads true until the
		// first update even if Play was never called.
		return (GetPhase() == PHASE_PLAY ? true : false);
	}

	public WipeType GetWipeType()
	{
		return f_type;
	}

	public void CreatePlaneSprite(int no = 0)
	{
		// The image is set only on the first call, at index SPRITE_MAIN + no; every later call
		// skips it, whatever its index.
		if(!f_createdPlaneSprite){
			f_sprites[SPRITE_MAIN + no].SetImage("plane_sprite", Sprite.CenterPoint.Center);
			f_createdPlaneSprite = true;
		}
	}
}
