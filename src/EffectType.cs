/// <summary>
/// The kinds of effect that Effect.PlayEffect plays. Top-level because the callers name it
/// unqualified. The option notes say what the callers pass.
/// </summary>
public enum EffectType
{
	CardGet,
	CatBoxGet,
	CatGetJoy,
	Clash,			// option: 0 large cat, 1 small cat.
	CoinGet,		// option: coin kind 0..3.
	CoinGetJoy,
	DetectiveGet,	// Runs until EndEffect.
	Dust16,
	Dust17,
	KobanGet,
	Message,		// option2: 10..50 (random).
	MudSplash,		// option: 0 large cat, 1 small cat.
	MusicA,			// option2: 10..50 (random).
	MusicB,			// option2: 10..50 (random).
	OutCat,			// option: the cat ball's create type.
	Score,			// option: the score to show.
	SerifDead,		// option: 1 when x < 0, else 0.
	SmallFish,		// option2: 10..50 (random).
	Splash,
	Star,			// option2: 10..50 (random).
	Sweat,			// Runs until EndEffect.
	TitleSmokeA,
	TitleSmokeB,
	TunaCanGet,		// Runs until EndEffect.
	TunaFish,		// option2: 10..50 (random).
}
