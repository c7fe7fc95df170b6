using UnityEngine;

/// <summary>
/// One effect at a world position, created with AddTask("Effect", ...) and often parented to a
/// character or gimmick with SetParent. It shows the images the screens load (play/assets/eff_*,
/// title/assets/effect_smoke*) or plays their SpriteStudio animations (eff_play_*_ssa).
/// One-shot effects end themselves, so a caller's slot reads null again once the task is gone;
/// Sweat, DetectiveGet and TunaCanGet run until EndEffect.
/// </summary>
public class Effect : Task
{
	// Lifetimes in frames.
	private const int LIFE_UNTIL_END		= -1;	// until EndEffect
	private const int LIFE_DEFAULT			= 30;	// option2 not given
	private const int LIFE_ANIMATION_MAX	= 90;	// a one-shot animation that never reports its end

	// Frames per image of a cycled image effect.
	private const int CYCLE_TIME			= 5;

	// Gap between the digits of a score, in world units.
	private const float DIGIT_SPACE			= 0.25f;

	private static string[] CoinImages = {
		"eff_3010",
		"eff_3020",
		"eff_3030",
		"eff_3040",
	};

	private static string[] DetectiveImages = {
		"eff_detective_00",
		"eff_detective_01",
		"eff_detective_02",
	};

	private EffectType		f_effectType;
	private Sprite3D[]		f_sprites;				// images shown (a score has one per digit)
	private AnimationSprite	f_animation;			// SpriteStudio animation, if the type uses one
	private string[]		f_cycleImages;			// images shown in turn on f_sprites[0]
	private int				f_lifeTime;				// frames to live, or LIFE_UNTIL_END
	private int				f_frame;				// frames since PlayEffect
	private bool			f_2d;					// drawn by the UI camera (title)

	/// <summary>
	/// Counts the effect's frames and ends a one-shot effect when its animation or time is over.
	/// </summary>
	public override void OnUpdate()
	{
		base.OnUpdate();
		if (IsExited()) {
			return;
		}
		f_frame++;

		// Looping images
		if (f_cycleImages != null && f_frame % CYCLE_TIME == 0) {
			f_sprites[0].SetImage(f_cycleImages[(f_frame / CYCLE_TIME) % f_cycleImages.Length]);
		}

		if (f_lifeTime == LIFE_UNTIL_END) {
			return;
		}
		if (f_animation != null && f_animation.IsAnimationEnded()) {
			Exit();
			return;
		}
		if (f_frame >= f_lifeTime) {
			Exit();
		}
	}

	/// <summary>
	/// Starts the effect at a world position (title effects: a 2D position). What option and option2
	/// mean depends on the type (see EffectType).
	/// </summary>
	public void PlayEffect(EffectType effectType, Vector3 position, int option = 0, int option2 = 0)
	{
		f_effectType = effectType;
		f_frame = 0;
		f_lifeTime = LIFE_DEFAULT;
		transform.position = position;

		// The random ones take their time from option2 (10..50); 0 means not given.
		int randomLife = (option2 > 0) ? option2 : LIFE_DEFAULT;

		switch (effectType) {
		// Animations
		case EffectType.CardGet:
			PlayAnimation("eff_play_get_card_ssa", 1);
			break;
		case EffectType.CatBoxGet:
			PlayAnimation("eff_play_get_catbox_ssa", 1);
			break;
		case EffectType.KobanGet:
			PlayAnimation("eff_play_get_koban_ssa", 1);
			break;
		case EffectType.CatGetJoy:
			PlayAnimation("eff_play_emotion_catbox_ssa", 1);
			break;
		case EffectType.CoinGetJoy:
			PlayAnimation("eff_play_emotion_coin_ssa", 1);
			break;
		case EffectType.TunaCanGet:
			PlayAnimation("eff_tuna_shine_00_ssa", 0);
			f_lifeTime = LIFE_UNTIL_END;
			break;

		// Images
		case EffectType.CoinGet:
			ShowImages(new string[] { CoinImages[Mathf.Clamp(option, 0, CoinImages.Length - 1)] }, 0.0f, 1.0f);
			Rise(0.6f, 15);
			f_lifeTime = 15;
			break;
		case EffectType.Clash:
			// option: 0 large cat, 1 small cat
			ShowImages(new string[] { "eff_clash" }, 0.0f, (option == 0) ? 1.0f : 0.5f);
			f_lifeTime = 10;
			break;
		case EffectType.MudSplash:
			ShowImages(new string[] { "eff_mudsplash" }, 0.0f, (option == 0) ? 1.0f : 0.5f);
			f_lifeTime = 10;
			break;
		case EffectType.Dust16:
			ShowImages(new string[] { "eff_smoke00" }, 0.0f, 1.0f);
			Rise(0.2f, 12);
			f_lifeTime = 12;
			break;
		case EffectType.Dust17:
			ShowImages(new string[] { "eff_smoke01" }, 0.0f, 1.0f);
			Rise(0.2f, 12);
			f_lifeTime = 12;
			break;
		case EffectType.Splash:
			ShowImages(new string[] { "eff_splash_00" }, 0.0f, 1.0f);
			f_lifeTime = 20;
			break;
		case EffectType.Sweat:
			ShowImages(new string[] { "eff_sweat_00" }, 0.0f, 1.0f);
			f_lifeTime = LIFE_UNTIL_END;
			break;
		case EffectType.DetectiveGet:
			ShowImages(new string[] { DetectiveImages[0] }, 0.0f, 1.0f);
			f_cycleImages = DetectiveImages;
			f_lifeTime = LIFE_UNTIL_END;
			break;
		case EffectType.SerifDead:
			// option 1 (cat on the left half): the balloon goes to the right of the cat
			ShowImages(new string[] { "eff_serif_dead_00" }, (option == 1) ? 0.8f : -0.8f, 1.0f);
			f_lifeTime = 60;
			break;
		case EffectType.Message:
			ShowImages(new string[] { "eff_serif_" + Random.Range(0, 11).ToString("00") }, 0.0f, 1.0f);
			Rise(0.5f, randomLife);
			f_lifeTime = randomLife;
			break;
		case EffectType.SmallFish:
			ShowImages(new string[] { "eff_fish_0" + Random.Range(0, 3) }, 0.0f, 1.0f);
			Rise(0.8f, randomLife);
			f_lifeTime = randomLife;
			break;
		case EffectType.TunaFish:
			ShowImages(new string[] { "eff_fish_0" + Random.Range(3, 5) }, 0.0f, 1.0f);
			Rise(0.8f, randomLife);
			f_lifeTime = randomLife;
			break;
		case EffectType.MusicA:
		case EffectType.MusicB:
		case EffectType.Star:
			// No image is loaded for these; they only keep their slot for their time.
			f_lifeTime = randomLife;
			break;
		case EffectType.Score:
			ShowScore(Mathf.Abs(option));
			Rise(0.5f, randomLife);
			f_lifeTime = randomLife;
			break;
		case EffectType.OutCat:
			// option: the create type, one of the cat ball's three cat images
			ShowImages(new string[] { "eff_2030_0" + Mathf.Clamp(option, 0, 2) }, 0.0f, 1.0f);
			Rise(1.5f, 20);
			f_lifeTime = 20;
			break;
		case EffectType.TitleSmokeA:
		case EffectType.TitleSmokeB:
			f_2d = true;
			ShowImages(new string[] { (effectType == EffectType.TitleSmokeA) ? "effect_smoke00" : "effect_smoke01" }, 0.0f, 1.0f);
			Rise(20.0f, 15);
			f_lifeTime = 15;
			break;
		}
	}

	/// <summary>
	/// Ends the effect at once (the looping ones end only this way).
	/// </summary>
	public void EndEffect()
	{
		Exit();
	}

	/// <summary>
	/// The type given to PlayEffect.
	/// </summary>
	public EffectType GetEffectType()
	{
		return f_effectType;
	}

	// Plays a SpriteStudio animation; playCount 1 ends the effect with it, 0 loops.
	private void PlayAnimation(string animationName, int playCount)
	{
		f_animation = AddSprite("AnimationSprite", "effectAnimation", true) as AnimationSprite;
		f_animation.SetPosition(0.0f, 0.0f, 0.0f);
		f_animation.SetRotation(ConstParams.CHARACTER_ROTATION, 0.0f, 0.0f);
		f_animation.PlayAnimation(animationName);
		f_animation.SetAnimationPlayCount(playCount);
		// A missing animation never ends, so the time limit ends it instead.
		f_lifeTime = LIFE_ANIMATION_MAX;
	}

	// One sprite per image, side by side around offsetX.
	private void ShowImages(string[] imageNames, float offsetX, float scale)
	{
		f_sprites = new Sprite3D[imageNames.Length];
		float space = f_2d ? DIGIT_SPACE * 100.0f : DIGIT_SPACE;
		for (int i = 0; i < imageNames.Length; i++) {
			Sprite3D sprite = AddSprite("Sprite3D", "effectSprite", true) as Sprite3D;
			sprite.SetImage(imageNames[i], Sprite.CenterPoint.Center, true);
			sprite.SetPosition(offsetX + (i - (imageNames.Length - 1) * 0.5f) * space, 0.0f, 0.0f);
			sprite.SetScale(scale, scale, 1.0f);
			if (f_2d) {
				sprite.SetRenderTarget(SystemWork.RENDER_TARGET_2D, true);
			} else {
				// Faces the camera as the cats do.
				sprite.SetRotation(ConstParams.CHARACTER_ROTATION, 0.0f, 0.0f);
			}
			f_sprites[i] = sprite;
		}
	}

	// The score in digit images.
	private void ShowScore(int score)
	{
		string digits = score.ToString();
		string[] imageNames = new string[digits.Length];
		for (int i = 0; i < digits.Length; i++) {
			imageNames[i] = "eff_fish_number0_" + digits[i];
		}
		ShowImages(imageNames, 0.0f, 1.0f);
	}

	// Moves the images up over time frames.
	private void Rise(float height, int time)
	{
		if (f_sprites == null) {
			return;
		}
		foreach (Sprite3D sprite in f_sprites) {
			Vector3 position = sprite.GetPosition();
			sprite.MovePosition(position.x, position.y + height, position.z, time, Sprite.InterpolationMode.Sub);
		}
	}
}
