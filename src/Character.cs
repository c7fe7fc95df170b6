/*
 * Drives one cat in a Unity running scene. It is a Task that owns a character sprite and a shadow
 * sprite, reads the contacts gathered by a HitObjectList on the character sprite, and turns them
 * into movement, jumps, pickups, deaths and score changes kept in the shared Work state. Create or
 * Create2D must run after OnAwake has made the two sprites, because they load the texture, physics
 * parts and type parameters that the update methods read. Each OnLateUpdate runs queued actions,
 * jump, hover, shadow, gimmick contacts, leader following and velocity checks while the cat is
 * alive, and always advances the animation and the off-screen check. Large characters record a
 * cause of death in Work when they fall; small ones are removed from Work.characterGroup instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class Character : Task {

	// スプライト
	private const int SPRITE_CHARACTER							= 0;	//アニメファイル定義 ここから
	/// <summary>
	/// Index of the shadow sprite; index 0 is the character sprite, whose rigidbody, colliders and
	/// contacts stand for the whole cat.
	/// </summary>
	private const int SPRITE_SHADOW								= 1;	

	/// <summary>
	/// Length of f_sprites; OnAwake creates one Sprite3D per slot.
	/// </summary>
	private const int SPRITE_MAX								= 2;

	// その他
	private const int JUMP_BLOCK_TIME							= 5;

	// 基準サイズ
	private const float LARGE_SIZE_W							= 144.0f;
	private const float LARGE_SIZE_H							= 168.0f;
	/// <summary>
	/// Half the large cell size, matching the large-cell coordinates scaled by f_animationClipRate
	/// 0.5: 144 × 0.5 = 72 and 168 × 0.5 = 84.
	/// </summary>
	private const float SMALL_SIZE_W							= 72.0f;
	private const float SMALL_SIZE_H							= 84.0f;

	// 構造体定義

	// アクション情報
	private class ActionInfo {
		/// <summary>
		/// A queued delayed action: waitTime counts update frames before it fires, and param1 is
		/// the x offset used by Move.
		/// </summary>
		public int				waitTime;								// 待ち時間
		public ActionType		actionType;						// アクションの種類

		public float				param1;								// 汎用パラメータ
		public float				param2;
	}

	// 列挙型定義

	// アクションの種類
	public enum ActionType {
		Move,							// 移動
		Jump,							// ジャンプ
	}

	/// <summary>
	/// Slots in f_commonEffects, one effect per kind, with Num as the array length; a slot is only
	/// filled while it is null.
	/// </summary>
	private enum CommonEffect {
		MudSplash = 0,
		Clash,
		Dust,
		Splash,
		Num,
	}

	/// <summary>
	/// Slots in f_mainEffects. PlayEffect callers pass the raw ints 2, 4, 5 and 6, which match
	/// CatGetJoy, Score, KobanGet and CardGet here, so reordering this enum changes which slot they
	/// use.
	/// </summary>
	private enum MainEffect {
		Sweat = 0,
		CoinGetJoy,
		CatGetJoy,
		Spykit,
		Score,
		KobanGet,
		CardGet,
		Num,
	}

	// ポーズの種類
	public enum PoseType {
		Run = 0,						// ランニング
		Jump,							// ジャンプ
		Happy,							// 喜び
		Struggle,						// もがき
		Fever,							// フィーバー
		Customize,						// カスタマイズ
		Other,							// その他
	}

	// テクスチャサイズ
	public enum TextureSize {
		Large = 0,						// 大
		Small,							// 小
	}
	// Character numbers for CharacterGroup.GetCharacter; 0 is the main cat.
	public static class Identify { public const int Main = 0; }

	// 変数宣言

	private Sprite3D[]					f_sprites					= new Sprite3D[SPRITE_MAX];

	/// <summary>
	/// Offset from the leader's global x and z that UpdateAutoMovePosition steers toward; set by
	/// SetPositionDestination.
	/// </summary>
	private Vector3						f_destinationPosition		= new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Pixel origin of this cat's block on its texture sheet, to which animation cell coordinates
	/// are added: 0,0 for large sheets, set by Change for small ones.
	/// </summary>
	private Vector2						f_uvOriginPosition			= new Vector2(0.0f, 0.0f);

	/// <summary>
	/// Collects contacts and triggers on the character sprite; null until Create adds it, and the
	/// GetHit wrappers return null in that case.
	/// </summary>
	private HitObjectList				f_hitObjectList				= null;

	private TextureSize					f_textureSize				= TextureSize.Large;
	private PoseType					f_poseType					= PoseType.Run;

	/// <summary>
	/// Leader to follow; while it is null UpdateAutoMovePosition does nothing.
	/// </summary>
	private Character					f_parentCharacter			= null;

	/// <summary>
	/// Pending actions run by UpdateAction; entries are nulled when they fire and swept out at the
	/// end of that pass.
	/// </summary>
	private List<ActionInfo>			f_actionInfos				= new List<ActionInfo>();

	/// <summary>
	/// Per-type tuning (move, jump, coin, fever rates and bonus times) chosen in Create; many
	/// methods dereference it, so Create must run first.
	/// </summary>
	private CharacterTypeParams							f_characterTypeParams	= null;

	private float						f_autoMoveSpeed				= 1.0f;

	/// <summary>
	/// Scale applied to the large-cell coordinates in AnimationClipPositions: 1.0 for large sheets,
	/// 0.5 for small.
	/// </summary>
	private float						f_animationClipRate			= 1.0f;

	/// <summary>
	/// Obstacle prefab last bumped into; CheckHitObject uses it so the clash effect and crash
	/// sounds start only when a different obstacle is touched.
	/// </summary>
	private GameObject					f_hitObject					= null;

	/// <summary>
	/// Fishmonger gimmick and target position captured when this cat sets Work.fishmongerAttacked;
	/// read through GetFishmongerGimmick and GetFishmongerPosition.
	/// </summary>
	private Gimmick						f_fishmongerGimmick			= null;
	private Vector3						f_fishmongerPosition		= new Vector3(0.0f, 0.0f, 0.0f);

	/// <summary>
	/// Local y of the character while it is grounded; UpdateShadow keeps the grounded shadow at
	/// this height.
	/// </summary>
	private float						f_tempPositionY				= 0.0f;
	/// <summary>
	/// Frame counter and cell index for UpdateAnimation; SetPose and Change zero the counter.
	/// </summary>
	private int							f_animationTime				= 0;
	private int							f_animationStep				= 0;
	/// <summary>
	/// Jumps made since last landing; Jump refuses once this reaches f_jumpCountMax, which Create
	/// sets from the type's jumpCount.
	/// </summary>
	private int							f_jumpCount					= 0;
	private int							f_jumpCountMax				= 1;
	/// <summary>
	/// Frames after a jump during which UpdateJump ignores ground and bridge contact.
	/// </summary>
	private int							f_jumpBlockTime				= JUMP_BLOCK_TIME;
	/// <summary>
	/// Frames of hovering left; UpdateStay spends one each frame it cancels a downward velocity.
	/// </summary>
	private int							f_stayTime					= 0;

	/// <summary>
	/// When false, OnLateUpdate returns at once; toggled by Enable and Disable.
	/// </summary>
	private bool						f_enabled					= true;
	/// <summary>
	/// Cleared when the cat is eaten, caught, drowned or pushed off screen; gameplay updates stop,
	/// but animation and the off-screen check go on.
	/// </summary>
	private bool						f_alive						= true;
	/// <summary>
	/// Recomputed each frame in UpdateGimmick, true unless an obstacle or mud blocks;
	/// UpdateAutoMovePosition only runs while it is true.
	/// </summary>
	private bool						f_autoMoved					= true;
	private bool						f_visible					= true;

	// 他変数 ここから

	private Effect[]					f_commonEffects				= null;
	/// <summary>
	/// Per-character effect slots, created only for large characters in Create and left null for
	/// small ones.
	/// </summary>
	private Effect[]					f_mainEffects				= null;

	/// <summary>
	/// Set by bridge contact or by the jump raycast hitting an object named bridge;
	/// SetPositionRelative uses it to decide whether to clamp x.
	/// </summary>
	private bool						f_onBridge					= false;
	/// <summary>
	/// Reset each frame before triggers are read, so the mud handling runs at most once per frame
	/// even with several mud triggers.
	/// </summary>
	private bool						f_onMud						= false;
	// 他変数 ここまで

	// アニメーション定義

	private static Vector2[][]				AnimationClipPositions		= new Vector2[][] {
		// ランニング
		new Vector2[] {
			new Vector2(0 * LARGE_SIZE_W, 0 * LARGE_SIZE_H),
			new Vector2(1 * LARGE_SIZE_W, 0 * LARGE_SIZE_H),
			new Vector2(2 * LARGE_SIZE_W, 0 * LARGE_SIZE_H),
			new Vector2(3 * LARGE_SIZE_W, 0 * LARGE_SIZE_H)
		},
		// ジャンプ
		new Vector2[] {
			new Vector2(1 * LARGE_SIZE_W, 1 * LARGE_SIZE_H)
		},
		// 喜び
		new Vector2[] {
			new Vector2(0 * LARGE_SIZE_W, 1 * LARGE_SIZE_H)
		},
		// もがき
		new Vector2[] {
			new Vector2(2 * LARGE_SIZE_W, 1 * LARGE_SIZE_H),
			new Vector2(3 * LARGE_SIZE_W, 1 * LARGE_SIZE_H),
		},
		// フィーバー
		new Vector2[] {
			new Vector2(0 * LARGE_SIZE_W, 2 * LARGE_SIZE_H),
			new Vector2(1 * LARGE_SIZE_W, 2 * LARGE_SIZE_H),
		},
		// カスタマイズ
		new Vector2[] {
			new Vector2(2 * LARGE_SIZE_W, 2 * LARGE_SIZE_H)
		},
		// その他
		new Vector2[] {
			new Vector2(2 * LARGE_SIZE_W, 2 * LARGE_SIZE_H),
			new Vector2(3 * LARGE_SIZE_W, 2 * LARGE_SIZE_H),
		},
	};

	// 関数定義

	public override void OnAwake() {
		// Creates the sprites in SPRITE_ index order, so f_sprites[0] is the character and
		// f_sprites[1] the shadow.
		base.OnAwake();
		for (int i = 0; i < f_sprites.Length; i ++) {
			f_sprites[i] = AddSprite("Sprite3D") as Sprite3D;
		}
	}

	public override void OnUpdate() {
		base.OnUpdate();
		// スリープ解除に関する処理
		if (aliveTime%15==0 && f_sprites[0].GetRigidbody()!=null) {
		    // Every 15th frame of aliveTime the character rigidbody is woken, so physics keeps
		    // simulating it even when it comes to rest.
		    f_sprites[0].GetRigidbody().WakeUp();
		}
	}

	/// <summary>
	/// Order matters: UpdateShadow runs before UpdateGimmick, so a shadow hidden by mud stays
	/// hidden for the rendered frame, and CheckPositionError moves a fallen large cat back up, when
	/// its drop point is found, before UpdateAlive tests y below -10.
	/// </summary>
	public override void OnLateUpdate() {
		base.OnLateUpdate();
		// Exited tasks and disabled characters skip everything, animation included.
		if (IsExited() == true) {
			return;
		}

		if (f_enabled == false) {
			return;
		}

		// フラグ "f_alive" によって 処理を振り分ける
		if (f_alive == true) {
			// 死んでいない
			UpdateAction();

			UpdateJump();
			UpdateStay();

			UpdateShadow();

			UpdateGimmick();

			if (f_autoMoved == true) {
				UpdateAutoMovePosition();
			}

			CheckPositionError();
		}

		UpdateAnimation();
		UpdateAlive();
	}
	
	public override void OnDestroy() {
		base.OnDestroy();
	}

	/// <summary>
	/// Handles this frame's contacts in two passes. Solid collisions decide blocking, landing on
	/// obstacles, board damage and bridge state; triggers handle pickups, hazards, the fishmonger
	/// and mud. Handled entries have their collider set to null so they are skipped in the rest of
	/// the pass.
	/// </summary>
	private void UpdateGimmick() {
		if (Work.characterGroup != null) {

			// ギミックの特殊処理

			f_autoMoved = true;
			// f_autoMoved starts true each frame and any blocking contact below clears it, so the
			// cat follows its leader only while nothing blocks it; CheckHitObject only plays bump
			// effects and leaves the flag alone.
			CheckHitObject();
			//歩く処理に関する障害物のstatusを判定

			// 当たり判定
			List<HitObjectList.ColliderInfo> collisions = GetHitCollisions();
			if (collisions != null) {
				for (int i = 0; i < collisions.Count; i ++) {
					HitObjectList.ColliderInfo colliderInfo = collisions[i];
					if (colliderInfo.collider != null) {
						switch (colliderInfo.name) {
							// ARRAY_1020:骨あり樹を表す
							case "gimmick_1020":
							// Obstacles that only block: the cat stops following its leader while
							// touching them.
							case "gimmick_1021":
							case "gimmick_1022":
							case "gimmick_1030":
							case "gimmick_1050":
							case "gimmick_1051":
							case "gimmick_1060":
							case "gimmick_1061":
							case "gimmick_1100":
							case "gimmick_1101":
								f_autoMoved = false;
								break;

							// ARRAY_1000:骨なし樹を表す
							case "gimmick_1000":
							// Obstacles the cat can also stand on. During a jump, once vertical
							// speed is at most 0.1 and the first contact point is no lower than
							// 0.12 below the character's local y, the jump ends on top of it; with
							// feet at 1.00, a contact at 0.90 lands and one at 0.85 does not.
							case "gimmick_1001":
							case "gimmick_1002":
							case "gimmick_1040":
							case "gimmick_1041":
							case "gimmick_1042":
							case "gimmick_1043":
							case "gimmick_1070":
							case "gimmick_1071":
							case "gimmick_1072":
							case "gimmick_1090":
							case "gimmick_1091":
							case "gimmick_1092":
							case "gimmick_1093":
							case "gimmick_1094":
							case "gimmick_1095":
								f_autoMoved = false;
								if (f_jumpCount > 0) {
									if (f_sprites[SPRITE_CHARACTER].GetVelocity ().y <= 0.1f) {
										if (colliderInfo.collision.contacts [0].point.y >= f_sprites [SPRITE_CHARACTER].transform.localPosition.y - 0.12f) {
											SetPose(PoseType.Run);
											f_jumpCount = 0;
										}
									}
								}
								break;
							// ARRAY_1010:看板を表す
							case "gimmick_1010":
							// Boards lose one durability per frame of contact; once it drops below
							// 0 the board plays its break, its collider is turned off and this
							// entry is nulled. Example: durability 2 breaks on the third frame of
							// contact.
							case "gimmick_1011":
							case "gimmick_1012":
							case "gimmick_1013":
							case "gimmick_1014":
								f_autoMoved = false;

								// 本数減算
								GimmickBoard gimmickBoard = colliderInfo.collider.gameObject.transform.parent.GetComponent<GimmickBoard>();
														
								gimmickBoard.AddDurability(-1);
								if (gimmickBoard.GetDurability() < 0) {
									gimmickBoard.Play();	// 折れる演出

									// 折れる → ギミック解消
									colliderInfo.collider = null;
									gimmickBoard.DisableCollider();
								}

								break;
							// Ground contact clears f_onBridge and bridge contact sets it; with
							// both in the list the later entry wins.
							case "ground":
								// 何も踏んでいない
								f_onBridge = false;
								break;
							case "bridge":
								// 橋
								f_onBridge = true;
								break;
						}
					}
				}
			}

			// 泥沼チェック
			f_onMud = false;

			// トリガーチェック
			Character character		= Work.characterGroup.GetCharacter(0);
			// Trigger effects go through the main cat (character 0): pickups credit Work only
			// while it is alive and play their effects at its position, while rates come from this
			// character's own type parameters.
			List<HitObjectList.ColliderInfo> triggers = GetHitTriggers();
			if (triggers != null) {
				for (int i = 0; i < triggers.Count; i ++) {
					HitObjectList.ColliderInfo colliderInfo = triggers[i];
					if (colliderInfo.collider != null) {
						switch (colliderInfo.name) {
							// ARRAY_3010:コインを表す
							case "gimmick_3010":
							// Coin pickup: coins and score are scaled by this type's bonus rates
							// plus the canned-tuna extra while Work.cannedTunaTime runs; the fever
							// gauge only grows outside fever.
							case "gimmick_3011":
							case "gimmick_3012":
							case "gimmick_3020":
							case "gimmick_3021":
							case "gimmick_3022":
							case "gimmick_3030":
							case "gimmick_3031":
							case "gimmick_3032":
							case "gimmick_3040":
							case "gimmick_3041":
							case "gimmick_3042":
								if (character.IsAlive()) {
									CoinParams coinParams = Work.GetCoinParams(colliderInfo.name);
									if (coinParams != null) {
										soundPlayer.PlaySe("se_getcoin", 0.0f, false, SoundPlayer.SeChannel.Play2);

										Vector3 position = character.GetGlobalPosition ();

										Effect effect	= AddTask("Effect", "effect", true) as Effect;
										// Coin values 1 to 4 pick effect variants 0 to 3; any
										// other value plays no coin animation.
										switch (coinParams.coin) {
											case 1:
												effect.PlayEffect(EffectType.CoinGet, position, 0, 0);
												break;
											case 2:
												effect.PlayEffect(EffectType.CoinGet, position, 1, 0);
												break;
											case 3:
												effect.PlayEffect(EffectType.CoinGet, position, 2, 0);
												break;
											case 4:
												effect.PlayEffect(EffectType.CoinGet, position, 3, 0);
												break;
										}
										effect.SetParent(character.GetCharacterSprite().GetGameObject());

										// Extra percent from gameSettingParamList[15], added only
										// while canned tuna is active; the sums are truncated to
										// int before Work.PersentToRate.
										float extend			= (Work.cannedTunaTime > 0) ? Work.gameSettingParamList[15] : 0.0f;
										float extendCoinRate	= f_characterTypeParams.coinBonusRate + extend;
										float extendScoreRate	= f_characterTypeParams.coinScoreRate + extend;
										// Results are truncated to int; with a rate of 1.5, coin 1
										// adds 1 coin while score 100 adds 150.
										Work.numCoins += (int)(coinParams.coin * Work.PersentToRate((int) extendCoinRate));
										Work.score += (int)(coinParams.score * Work.PersentToRate((int) extendScoreRate));

										if (Work.feverTime <= 0) {
											Work.feverGauge += (int)(coinParams.fever * Work.PersentToRate(f_characterTypeParams.feverBonusRate));

											// Filling the gauge clamps it to 100 and starts fever
											// for gameSettingParamList[5] plus the type's
											// feverTime seconds, turned into frames with
											// SystemWork.FPS; for example 5 + 2 seconds at 30 FPS
											// gives 210 frames.
											if (Work.feverGauge >= 100) {
												// フィーバー
												soundPlayer.PlaySeOneShot("se_fevermax");

												Work.feverGauge = 100;

												float extendFeverTime =f_characterTypeParams.feverTime;
												Work.feverTime = (int)((Work.gameSettingParamList[5]+extendFeverTime) * SystemWork.FPS);

												if (Work.gameCount != null) {
													Work.gameCount.feverCount++;
												}
											}
										}
									}

									// Runs whenever the main cat is alive, even if no CoinParams
									// matched, so the coin is removed either way; when its group
									// counter reaches zero the main cat plays the all-coins joy
									// and bonus.
									Gimmick gimmick = colliderInfo.collider.gameObject.transform.parent.GetComponent<Gimmick>();
									Work.map.SubGimmickGroupCounter(gimmick.GetEntryGroup(), gimmick.GetGroup());

									//コインカウンター

									if (Work.map.GetGimmickGroupCounter(gimmick.GetEntryGroup(), gimmick.GetGroup())==0) {
										Work.characterGroup.GetCharacter(0).PlayCoinJoy();
									}

									gimmick.ReleaseGimmickObject();
									gimmick.Exit(-1);
									colliderInfo.collider = null;
								}
								break;

							// ARRAY_3100:小判を表す
							case "gimmick_3100":
							// Koban: adds one to Work.money and shows the KobanGet effect on the
							// main cat.
							case "gimmick_3101":
							case "gimmick_3102":
							if (character.IsAlive()) {
								soundPlayer.PlaySeOneShot("se_getcoin");

								character.PlayEffect(5, EffectType.KobanGet, -1);
								Work.money++;

									Gimmick gimmick = colliderInfo.collider.gameObject.transform.parent.GetComponent<Gimmick>();
									gimmick.ReleaseGimmickObject();
									gimmick.Exit(-1);
									colliderInfo.collider = null;
								}
								break;

							// ARRAY_3200:猫缶を表す
							case "gimmick_3200":
								// The timed pickups here add seconds from gameSettingParamList
								// plus type bonuses to a Work timer, turned into frames; each adds
								// to the time left rather than replacing it.
								if (character.IsAlive()) {
									Gimmick gimmick = colliderInfo.collider.gameObject.transform.parent.GetComponent<Gimmick>();
									gimmick.ReleaseGimmickObject();
									gimmick.Exit(-1);
									colliderInfo.collider = null;

									// 時短
									float superSilvervineSeconds = Work.gameSettingParamList[11]+f_characterTypeParams.lostArticleTime;
									Work.superSilvervineTime += (int)(superSilvervineSeconds * SystemWork.FPS);
								}
								break;

							// ARRAY_3210:キャットフードを表す
							case "gimmick_3210":
								if (character.IsAlive()) {
									Gimmick gimmick = colliderInfo.collider.gameObject.transform.parent.GetComponent<Gimmick>();
									gimmick.ReleaseGimmickObject();
									gimmick.Exit(-1);
									colliderInfo.collider = null;

									// 時短
									float add = Work.gameSettingParamList[14] + f_characterTypeParams.lostArticleTime + f_characterTypeParams.cannedTunaTime;
									Work.cannedTunaTime += (int)(add * SystemWork.FPS);
								}
								break;

							// ARRAY_3220:猫かつおを表す
							case "gimmick_3220":
								if (character.IsAlive()) {
									Gimmick gimmick = colliderInfo.collider.gameObject.transform.parent.GetComponent<Gimmick>();
									gimmick.ReleaseGimmickObject();
									gimmick.Exit(-1);
									colliderInfo.collider = null;

									// 時短
									float add = Work.gameSettingParamList[16] + f_characterTypeParams.lostArticleTime + f_characterTypeParams.spykitBonusTime;
									Work.spykitTime += (int)(add * SystemWork.FPS);
								}
								break;

							// ARRAY_3230:カードを表す
							case "gimmick_3230":
								if (character.IsAlive()) {
									soundPlayer.PlaySeOneShot("se_card");

									character.PlayEffect(6,EffectType.CardGet,-1);
									Work.numCards ++;

									Gimmick gimmick = colliderInfo.collider.gameObject.transform.parent.GetComponent<Gimmick>();
									gimmick.ReleaseGimmickObject();
									gimmick.Exit(-1);
									colliderInfo.collider = null;
								}
								break;

							// ARRAY_3000:猫箱を表す
							case "gimmick_3000":
								// Cat box: rolls how many cats come out, then either spawns them
								// as small followers or, for type 7, turns them into score.
								if (character.IsAlive()) {
									soundPlayer.PlaySeOneShot("se_getcat");

									Gimmick gimmick = colliderInfo.collider.gameObject.transform.parent.GetComponent<Gimmick>();
									GameObject gimmickParent = gimmick.GetParent();
									Vector3 position = gimmick.GetGlobalPosition();
									gimmick.ReleaseGimmickObject();
									gimmick.Exit(-1);
									colliderInfo.collider = null;

									// Bonus percent from the type plus Work.addBoxCatBonusRate,
									// which moves the roll toward the larger outcomes.
									int boxCatBonusRate = f_characterTypeParams.catBoxBonusRate + Work.addBoxCatBonusRate;

									//限界突破した時に確立出すための調整
									int limitLevel = Utility.Clamp(Work.level, 1, 7);
									// Level is clamped to 1..7 before the table lookup, so levels
									// past 7 reuse the level 7 odds.
									BoxCatInfo boxCatInfo = Work.GetBoxCatInfo(limitLevel);

									// Roll 0..99: below S' gives 1 or 2 cats, from S' up to S'+M'
									// gives 4 or 5, and from S'+M' up gives 7 or 8, since int
									// Random.Range excludes its max. Example: probabilityS 50,
									// probabilityM 30, bonus 10 give S' 40 and M' 36, so 0..39 is
									// small, 40..75 medium and 76..99 large.
									int differenceProbabilityS=boxCatInfo.probabilityS - (boxCatBonusRate);
									int boundaryCountM =boxCatInfo.probabilityM + (int)(boxCatBonusRate*0.66f);
									int boundaryCountL =boxCatInfo.probabilityL +(int)(boxCatBonusRate*0.33f);

									int catBoxValue = 0;
									int boxCatBonus = Random.Range(0, 100);

									if (differenceProbabilityS<=boxCatBonus && boxCatBonus<differenceProbabilityS+boundaryCountM) {
										//数が多い時
										catBoxValue = Random.Range(4, 6);
									}else if(differenceProbabilityS+boundaryCountM<=boxCatBonus){
										//数がちょうどよいとき
										catBoxValue = Random.Range(7, 9);
									}else{
										//数が少ないとき
										catBoxValue = Random.Range(1, 3);
									}

									Effect effect = AddTask("Effect", "effect", true) as Effect;
									effect.PlayEffect(EffectType.CatBoxGet, position, 0, 0);
									effect.SetParent(gimmickParent);

									Work.characterGroup.GetCharacter(0).PlayEffect(2, EffectType.CatGetJoy, -1);

									if (f_characterTypeParams.type == 7) {
										// 捕食
										int catScoreTotal = 0;
										// Type 7 sums GetCatScore for positions 1 up to the count,
										// each scaled by eatCatBonusRate, and adds the total to
										// score in one step.
										for (int j = 0; j < catBoxValue; j++) {
											catScoreTotal += (int)(Work.GetCatScore(j + 1) * Work.PersentToRate(f_characterTypeParams.eatCatBonusRate));
										}
										character.PlayEffect(4, EffectType.Score, catScoreTotal);
										Work.score += catScoreTotal;
									} else {
										// 通常
										for (int j = 0; j < catBoxValue; j++) {
											// Spawns up to catBoxValue followers from
											// Work.GetCharacterParams of a random index 0..49,
											// stopping early when the group reaches
											// ConstParams.CHARACTER_MAX or AddCharacter returns
											// null; SetPosition takes x, z, y in that order.
											if (Work.characterGroup.GetNumCharacters () < ConstParams.CHARACTER_MAX) {
												Character boxCharacter = Work.characterGroup.AddCharacter (Work.GetCharacterParams (UnityEngine.Random.Range (0, 50)).id);

												if (boxCharacter != null) {
													boxCharacter.Enable ();
													boxCharacter.SetPosition (position.x, position.z, position.y + 0.1f);
													boxCharacter.Jump ();
												} else {
													break;
												}
											} else {
												break;
											}
										}

										//猫箱のギャラリーチェックに使用する
										if (Work.gameCount != null) {
											// Records the largest group size reached after a box
											// opens.
											if (Work.characterGroup.GetNumCharacters () > Work.gameCount.boxCatMax) {
												Work.gameCount.boxCatMax = Work.characterGroup.GetNumCharacters ();
											}
										}
									}
								}
								break;
							// Lion: unless the cat is already dead, invincible or in fever, it is
							// pinned to the lion in the struggle pose and stops being simulated;
							// small cats leave the group, large ones record Eaten.
							case "gimmick_2020":
								if (f_alive == true && Work.invincibleTime <= 0 && Work.fevered==false) {
									soundPlayer.PlaySeOneShot("se_eat");
									StopEffectAll();

									GimmickLion gimmickLion = colliderInfo.collider.gameObject.transform.parent.GetComponent<GimmickLion>();
									Vector3 position = gimmickLion.GetGlobalPosition();
									Vector3 rotation = gimmickLion.GetGlobalRotation();
									gimmickLion.DisableCollider();
									gimmickLion.Kill();
									colliderInfo.collider = null;

									f_sprites[SPRITE_CHARACTER].EnableKinematic();
									SetPose(PoseType.Struggle);
									// Offsets depend on sprite size and are mirrored in x and in z
									// rotation by the lion's direction.
									if (f_textureSize == TextureSize.Large) {
										if (gimmickLion.GetDirection() == GimmickLion.Direction.Left) {
											SetPosition(position.x + 0.329f, position.z + 0.1f, position.y + 0.288f);
											f_sprites[SPRITE_CHARACTER].SetRotation(rotation.x + 30.0f, 0.0f, 50.0f);
										} else {
											SetPosition(position.x - 0.329f, position.z + 0.1f, position.y + 0.288f);
											f_sprites[SPRITE_CHARACTER].SetRotation(rotation.x + 30.0f, 0.0f, -50.0f);
										}
									} else {
										if (gimmickLion.GetDirection() == GimmickLion.Direction.Left) {
											SetPosition(position.x + 0.28f, position.z + 0.14f, position.y + 0.488f);
											f_sprites[SPRITE_CHARACTER].SetRotation(rotation.x + 30.0f, 0.0f, 50.0f);
										} else {
											SetPosition(position.x - 0.28f, position.z + 0.14f, position.y + 0.488f);
											f_sprites[SPRITE_CHARACTER].SetRotation(rotation.x + 30.0f, 0.0f, -50.0f);
										}
									}
									// Parenting to the lion makes the pinned sprite move with it;
									// Init later parents it back to this object.
									f_sprites[SPRITE_CHARACTER].SetParent(gimmickLion.gameObject);
									f_sprites[SPRITE_SHADOW].SetVisible(false);
									f_alive = false;
									f_autoMoved = false;
									if (f_textureSize == TextureSize.Small) {
										Work.characterGroup.RemoveCharacter(this, false);
									} else {
										Work.causeOfDeathType = Work.CauseOfDeathType.Eaten;

										//猫が食われるのを体験した時に使われる
										if (Work.gameCount != null) {
											Work.gameCount.lionAte = true;
										}
									}
								}
								break;
							case  "gimmick_2030":
							case  "gimmick_2031":
							// Cat ball: the cat is stuck onto the ball at a random spot, in x from
							// -0.7 to 0 for even roll counts and 0 to 0.7 for odd, and 0.6 plus
							// 0.05 per roll toward -z; rollCount 4 gives 0.8.
							case  "gimmick_2032":
								if (f_alive == true && Work.invincibleTime <= 0 && Work.fevered==false) {
									soundPlayer.PlaySeOneShot("se_crash");
									StopEffectAll();

									GimmickCatBall gimmickCatBall = colliderInfo.collider.gameObject.transform.parent.GetComponent<GimmickCatBall>();
									Vector3 position = gimmickCatBall.GetGlobalPosition();
									Vector3 rotation = gimmickCatBall.GetGlobalRotation();
									int rollCount = gimmickCatBall.GetRollCount();

									f_sprites[SPRITE_CHARACTER].EnableKinematic();
									SetPose(PoseType.Struggle);
									float posX = 0.0f;
									if (rollCount % 2 == 0) {
										posX = position.x + UnityEngine.Random.Range(-0.7f, 0.0f);
									} else {
										posX = position.x + UnityEngine.Random.Range(0.0f, 0.7f);
									}
									float posY = position.y + UnityEngine.Random.Range(1.8f, 2.6f);
									float posZ = position.z - (0.6f + (rollCount * 0.05f));
									f_sprites[SPRITE_CHARACTER].SetPosition(posX, posY, posZ);
									// Random.Range(0, 18) yields 0..17, so the z tilt is a
									// multiple of 20 from 0 to 340 degrees.
									f_sprites[SPRITE_CHARACTER].SetRotation(rotation.x + 10.0f, 0.0f, UnityEngine.Random.Range(0, 18) * 20.0f);
									f_sprites[SPRITE_CHARACTER].SetParent(gimmickCatBall.GetCatBallObject());
									f_sprites[SPRITE_SHADOW].SetVisible(false);
									f_alive = false;
									f_autoMoved = false;
									if (f_textureSize == TextureSize.Small) {
										Work.characterGroup.RemoveCharacter(this, false);
									} else {
										Work.causeOfDeathType = Work.CauseOfDeathType.Involved;

										//猫が巻き込まれるのを体験した時に使われる
										if (Work.gameCount != null) {
											Work.gameCount.catBallCaught = true;
										}
									}
								}
								break;
							// ARRAY_2000:魚屋を表す
							case "gimmick_2000":
							// Fishmonger: fires once per Work.fishmongerAttacked, only for a large
							// cat outside super silvervine time and with at least one other
							// character; it stores the gimmick and a target at x -4 for
							// gimmick_2000 or 4 for gimmick_2010, at the gimmick's y and z.
							case "gimmick_2010":
								// キャットタワーを持っていない＆まだ魚屋が動いていないときのみ
								if (f_textureSize == TextureSize.Large && Work.fishmongerAttacked == false && Work.superSilvervineTime <= 0) {
									// キャラが2匹以上いる
									if (Work.characterGroup.GetNumCharacters() > 1) {
										// 魚屋を動かす
										Work.fishmongerAttacked = true;

										if (Work.gameCount != null) {
											//魚屋攻撃回数のカウンター
											Work.gameCount.fishmongerAttackCount++;
										}

										Gimmick gimmick = colliderInfo.collider.gameObject.transform.parent.GetComponent<Gimmick>();
										Vector3 position = gimmick.GetGlobalPosition();
										f_fishmongerGimmick = gimmick;
										f_fishmongerPosition.x = colliderInfo.name == "gimmick_2000" ? -4 : 4;
										f_fishmongerPosition.y = position.y;
										f_fishmongerPosition.z = position.z;
									}
								}
								break;
							// Mud: hides the shadow, sets Work.isOnMud and, outside invincibility
							// and fever, pushes the cat along z by gameSettingParamList[10] × (1 +
							// loop speed / 10) and stops following; loop speed 10 doubles the
							// push, which SetPositionRelative then scales by moveRate.
							case "gimmick_1080":
							case "gimmick_1081":
							case "gimmick_1082":
							case "gimmick_1083":
							case "gimmick_1084":
							case "gimmick_1085":
							case "gimmick_1086":
							case "gimmick_1087":
								if(f_onMud==false){
									f_onMud=true;
									HideShadow();
									Work.isOnMud=true;


								if (Work.invincibleTime <= 0 && Work.fevered==false) {
										SetPositionRelative(0, Work.gameSettingParamList[10]*(1+Work.map.GetLoopSpeed()/10));
									f_autoMoved = false;
								}

									// 泥
									if (f_commonEffects[(int)CommonEffect.MudSplash] == null) {
										Vector3 position = GetGlobalPosition();
										position.z -= 0.1f;

										// The mud splash starts only if its slot is empty,
										// parented to the character sprite so it follows the cat.
										f_commonEffects[(int)CommonEffect.MudSplash] = AddTask("Effect", "effect", true) as Effect;
										f_commonEffects[(int)CommonEffect.MudSplash].PlayEffect(EffectType.MudSplash, GetGlobalPosition(), (f_textureSize==TextureSize.Large)? 0:1, 0);
										f_commonEffects[(int)CommonEffect.MudSplash].SetParent(f_sprites[SPRITE_CHARACTER].GetGameObject());
									}
								}
								break;
							// River: unless invincible or in fever, the cat is lowered, frozen in
							// the struggle pose and parented to the river object, with a splash
							// 0.3 above and 0.5 (large) or 0.3 (small) along z; small cats leave
							// the group, large ones record Drowned.
							case "river":
								// 川
								if (f_alive == true && Work.invincibleTime <= 0 && Work.fevered==false) {
									soundPlayer.PlaySeOneShot("se_river");
									StopEffectAll();

									Vector3 position = f_sprites[SPRITE_CHARACTER].GetGlobalPosition();
									f_sprites[SPRITE_CHARACTER].GetGameObject().transform.position = new Vector3(position.x, (f_textureSize == TextureSize.Large) ? position.y - 0.2f : position.y - 0.1f, position.z);
									f_sprites[SPRITE_CHARACTER].EnableKinematic();
									SetPose(PoseType.Struggle);
									f_sprites[SPRITE_CHARACTER].SetParent(colliderInfo.collider.gameObject);
									f_sprites[SPRITE_SHADOW].SetVisible(false);
									f_alive = false;
									f_autoMoved = false;

									position.y += 0.3f;
									position.z += (f_textureSize == TextureSize.Large) ? 0.5f : 0.3f;
									if (f_commonEffects[(int)CommonEffect.Splash] == null) {
										f_commonEffects[(int)CommonEffect.Splash] = AddTask("Effect", "effect", true) as Effect;
										f_commonEffects[(int)CommonEffect.Splash].PlayEffect(EffectType.Splash, position, 0, 0);
										f_commonEffects[(int)CommonEffect.Splash].SetParent(colliderInfo.collider.gameObject);
									}

									if (f_textureSize == TextureSize.Small) {
										Work.characterGroup.RemoveCharacter(this, false);
									} else {
										Work.causeOfDeathType = Work.CauseOfDeathType.Drowned;

										//猫が川に落ちるのを体験した時に使われる
										if (Work.gameCount != null) {
											Work.gameCount.riverFell = true;
										}
									}
								}
								break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs queued actions. Each entry's waitTime is compared and then decremented, so 0 fires on
	/// the first update and 2 on the third. Move shifts x by param1 through SetPositionRelative;
	/// Jump stays queued, still counting down, until Jump succeeds.
	/// </summary>
	private void UpdateAction() {
		for (int i = 0; i < f_actionInfos.Count; i ++) {
			ActionInfo actionInfo = f_actionInfos[i];

			if (actionInfo.waitTime --<= 0) {
				// 発動
				switch (actionInfo.actionType) {
					case ActionType.Move:
						// 相対位置
						SetPositionRelative(actionInfo.param1, 0.0f);
						f_actionInfos[i]		= null;
						break;
					case ActionType.Jump:
						// ジャンプ
						if (Jump() == true) {
							f_actionInfos[i]	= null;
						}
						break;
				}
			}
		}

		// Fired entries are nulled during the loop and removed here, so the list is not changed
		// while indexed.
		f_actionInfos.RemoveAll(delegate(ActionInfo e) {
			return e == null;
		});
	}

	/// <summary>
	/// Moves a follower toward its leader's global x, z plus f_destinationPosition. Each axis steps
	/// by a sixteenth of its remaining distance times the type's move rate, capped at 0.1 per
	/// frame; 0.8 away at rate 1 steps 0.05.
	/// </summary>
	private void UpdateAutoMovePosition() {
		if (f_parentCharacter != null) {
			// リーダー（親キャラ）が居る
			// リーダーの位置情報から 自分の位置情報に反映させる
			Vector3 position = f_sprites[SPRITE_CHARACTER].transform.localPosition;
			float destPositionX = 0.0f;
			float destPositionZ = 0.0f;

			Vector3 parentPosition = f_parentCharacter.GetGlobalPosition();
			destPositionX = parentPosition.x;
			destPositionZ = parentPosition.z;
			// リーダー（親キャラ）の位置を基準として 相対的な位置設定
			destPositionX += f_destinationPosition.x;
			destPositionZ += f_destinationPosition.z;

			// 現在位置と最終位置に差がある場合の処理 Interpolate
			if (destPositionX != position.x || destPositionZ != position.z) {
				float rate			= Work.PersentToRate(f_characterTypeParams.moveRate);
				float spdX			= (Utility.Abs(destPositionX - position.x) / 16.0f) * rate;
				float spdZ			= (Utility.Abs(destPositionZ - position.z) / 16.0f) * rate;

				if (spdX > 0.1f) {
					spdX = 0.1f;
				}

				if (spdZ > 0.1f) {
					spdZ = 0.1f;
				}

				// Direction from Utility.CalcAngle; the steps are subtracted along its cosine and
				// sine.
				float angle			= Utility.CalcAngle(destPositionX, destPositionZ, position.x, position.z);
				float nextPositionX	= position.x + (-spdX * Utility.Cos(angle));
				float nextPositionZ	= position.z + (-spdZ * Utility.Sin(angle));

				// Once the next point is within one step of the target on both axes it snaps onto
				// the target.
				if (nextPositionX + spdX > destPositionX && nextPositionX - spdX < destPositionX && nextPositionZ + spdZ > destPositionZ && nextPositionZ - spdZ < destPositionZ) {
					nextPositionX	= destPositionX;
					nextPositionZ	= destPositionZ;
				}

				// Followers stay at least 1.0 above the leader's z; a closer step is moved back to
				// that line while x still changes.
				if (parentPosition.z + 1.0f > nextPositionZ) {
					SetPosition(nextPositionX, parentPosition.z + 1.0f);
				
				} else {
					SetPosition(nextPositionX, nextPositionZ);
				}
			}
		}
	}

	/// <summary>
	/// Plays the bump effect and sound once per obstacle. It first checks whether the remembered
	/// f_hitObject is still among this frame's obstacle collisions, and only if not, looks for an
	/// obstacle whose first contact z is not beyond the character's local z, remembers its prefab
	/// and plays the clash.
	/// </summary>
	private void CheckHitObject() {

		//歩く処理の第一歩Horizontal移動
		// 現在の f_hitObject を持っているか確認
		bool rayReset = true;
		bool raySet = false;
		List<HitObjectList.ColliderInfo> collisions = GetHitCollisions();
		if (collisions != null) {
			//f_hitObjectがnullじゃない場合
			if (f_hitObject != null) {
				// The loop stops at the first match through raySet.
				for (int i = 0; i < collisions.Count && !raySet; i++) {
					HitObjectList.ColliderInfo colliderInfo = collisions [i];
					if (colliderInfo.collider != null) {
						switch (colliderInfo.name) {
						case "gimmick_1020":
						case "gimmick_1021":
						case "gimmick_1022":
						case "gimmick_1030":
						case "gimmick_1050":
						case "gimmick_1051":
						case "gimmick_1060":
						case "gimmick_1061":
						case "gimmick_1070":
						case "gimmick_1071":
						case "gimmick_1072":
						case "gimmick_1090":
						case "gimmick_1091":
						case "gimmick_1092":
						case "gimmick_1093":
						case "gimmick_1094":
						case "gimmick_1095":
						case "gimmick_1100":
						case "gimmick_1101":
						case "gimmick_1000":
						case "gimmick_1001":
						case "gimmick_1002":
						case "gimmick_1040":
						case "gimmick_1041":
						case "gimmick_1042":
						case "gimmick_1043":
						case "gimmick_1010":
						case "gimmick_1011":
						case "gimmick_1012":
						case "gimmick_1013":
						case "gimmick_1014":
							if (f_hitObject == colliderInfo.prefab) {
								rayReset = false;
								raySet = true;
							}
								break;
						}
					}
				}
			}
			//rayがtrueの時と、脚が対象オブジェクトにくっついている時
			raySet = false;
			// raySet is reused as the found flag for the second search.
			if (rayReset) {
				for (int i = 0; i < collisions.Count && !raySet; i ++) {
					HitObjectList.ColliderInfo colliderInfo = collisions[i];
					if (colliderInfo.collider != null) {
						switch (colliderInfo.name) {
							case "gimmick_1070":
							case "gimmick_1071":
							case "gimmick_1072":
							case "gimmick_1090":
							case "gimmick_1091":
							case "gimmick_1092":
							case "gimmick_1093":
							case "gimmick_1094":
							case "gimmick_1095":
							case "gimmick_1020":
							case "gimmick_1021":
							case "gimmick_1022":
							case "gimmick_1030":
							case "gimmick_1050":
							case "gimmick_1051":
							case "gimmick_1060":
							case "gimmick_1061":
							case "gimmick_1100":
							case "gimmick_1101":
							case "gimmick_1000":
							case "gimmick_1001":
							case "gimmick_1002":
							case "gimmick_1040":
							case "gimmick_1041":
							case "gimmick_1042":
							case "gimmick_1043":
							case "gimmick_1010":
							case "gimmick_1011":
							case "gimmick_1012":
							case "gimmick_1013":
							case "gimmick_1014":
								if (colliderInfo.collision.contacts[0].point.z <= f_sprites[SPRITE_CHARACTER].transform.localPosition.z) {
									raySet = true;
									f_hitObject = colliderInfo.prefab;
									// The clash effect starts only when its slot is empty; the
									// crash sound and voice play for large cats, once per newly
									// remembered obstacle.
									if (f_commonEffects[(int)CommonEffect.Clash] == null) {
										f_commonEffects[(int)CommonEffect.Clash] = AddTask("Effect", "effect", true) as Effect;
										f_commonEffects[(int)CommonEffect.Clash].PlayEffect(EffectType.Clash, GetGlobalPosition(), (f_textureSize == TextureSize.Large) ? 0 : 1, 0);
										f_commonEffects[(int)CommonEffect.Clash].SetParent(f_sprites[SPRITE_CHARACTER].GetGameObject());
									}

									if (f_textureSize == TextureSize.Large) {
										soundPlayer.PlaySeOneShot("se_crash");
										soundPlayer.PlayVoiceOneShot("voice_crash");
									}
								}
								break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Advances the sprite-sheet animation: every animationTime frames the next cell of the pose's
	/// row in AnimationClipPositions is mapped onto the sprite. Running speeds up with the map loop
	/// speed, and while Work.fevered the run pose shows the fever cells.
	/// </summary>
	private void UpdateAnimation() {

		int animationTime=ConstParams.CHARACTER_ANIMATION_TIME;
		// Loop speed below 10 keeps the base interval; below 15, below 20 and above take 1, 2 and
		// 3 frames off it.
		if (f_poseType == PoseType.Run && Work.map != null) {
			float loopSpeed = Work.map.GetLoopSpeed();
			if (loopSpeed < 10.0f) {//ちょっと遅い
			} else if (loopSpeed < 15.0f) {//普通
				animationTime -= 1;
			} else if (loopSpeed < 20.0f) {//速い
				animationTime -= 2;
			} else {//めっちゃ速い
				animationTime -= 3;
			}

			// Dust chance per frame: a roll of 0..99 passes if it is at most 100 / (animationTime
			// × 16); animationTime 4 gives 1.56, so rolls 0 and 1 pass, about 2%.
			if (f_commonEffects[(int)CommonEffect.Dust] == null && UnityEngine.Random.Range(0, 100) <= 100.0f / (animationTime * 16)) {//誤差あり
				f_commonEffects[(int)CommonEffect.Dust] = AddTask("Effect", "effect", true) as Effect;
				f_commonEffects[(int)CommonEffect.Dust].PlayEffect((UnityEngine.Random.Range(0, 100) < 50) ? EffectType.Dust16 : EffectType.Dust17, GetGlobalPosition(), 0, 0);
				f_commonEffects[(int)CommonEffect.Dust].SetParent(f_sprites[SPRITE_CHARACTER].GetGameObject());
			}
		}

		// 簡易アニメーション
		PoseType poseType = f_poseType;
		if (Work.fevered == true && f_poseType==PoseType.Run) {//川落ちしている時はフィーバーアニメをしない
			poseType = PoseType.Fever;
			animationTime = ConstParams.CHARACTER_ANIMATION_TIME - 1;
		}

		// Post-increment, so the first call after SetPose or Change, with the counter at 0, sets a
		// cell at once; the step wraps to 0 at the end of the row.
		if (f_animationTime++ % animationTime == 0) {

			// key check
			if (f_animationStep >= AnimationClipPositions[(int)poseType].Length) {
				f_animationStep = 0;
			}

			// Cell pixel = sheet origin + table cell × clip rate; a small cat with origin 576, 252
			// on run cell (288, 0) uses 576 + 144 = 720 and 252.
			Vector2 clipPosition	= AnimationClipPositions[(int)poseType][f_animationStep];
			float uvPositionX		= f_uvOriginPosition.x + (clipPosition.x * f_animationClipRate);
			float uvPositionY		= f_uvOriginPosition.y + (clipPosition.y * f_animationClipRate);
			f_sprites[SPRITE_CHARACTER].SetUVsFromPixelCoords(uvPositionX, uvPositionY);

			f_animationStep ++;
		}
	}

	//影の表示
	private void UpdateShadow() {
		// Turns the shadow on each frame while the character is shown, so code that hides only the
		// shadow has to repeat that every frame, as the mud handling does.
		if (IsVisible() == true) {
			ShowShadow();
		}

		// Grounded, the shadow sits just above f_tempPositionY. Airborne, a downward raycast on
		// layer mask 1 finds the surface and also sets f_onBridge when it is named bridge. In both
		// cases the height used for scaling is clamped to 0..8.
		if (f_jumpCount <= 0) {
			Vector3 position = f_sprites [SPRITE_CHARACTER].transform.localPosition;

			if (f_jumpCount == 0) {
				f_tempPositionY = position.y;
			}

			float positionY = position.y;
			if (positionY < 0.0f) {
				positionY = 0.0f;
			}

			if (positionY > 8.0f) {
				positionY = 8.0f;
			}

			f_sprites [SPRITE_SHADOW].SetPosition (position.x, f_tempPositionY + 0.02f, position.z + ((f_textureSize == TextureSize.Large) ? 0.3f : 0.2f));
			// The shadow shrinks with height; at y 2 it is 0.006 by 0.003.
			f_sprites [SPRITE_SHADOW].SetScale ((0.8f - (positionY / 10.0f)) / 100, (0.5f - (positionY / 10.0f)) / 100, 0.01f);
		} else {
			// キャラの下に見えない光筋を表す
			Vector3 position = f_sprites [SPRITE_CHARACTER].transform.localPosition;
			RaycastHit hit;

			if (Physics.Raycast (position, Vector3.down, out hit, 100.0f, 1)) {
				if (hit.collider.gameObject.name == "bridge") {
					f_onBridge = true;
				}

				////光筋から地面までの位置を表す
				float positionY = position.y;
				if (positionY < 0.0f) {
					positionY = 0.0f;
				}

				if (positionY > 8.0f) {	//一番よく見る高さ"8.0f"
					positionY = 8.0f;
				}

				f_sprites [SPRITE_SHADOW].SetPosition (position.x, hit.point.y + 0.1f, position.z + ((f_textureSize == TextureSize.Large) ? 0.3f : 0.2f));
				f_sprites [SPRITE_SHADOW].SetScale ((0.8f - (positionY / 10.0f)) / 100, (0.5f - (positionY / 10.0f)) / 100, 0.01f);
				// Draws the ray in the editor's Scene view only.
				Debug.DrawLine (position, hit.point, Color.red);
			}
		}
	}

	//ジャンプ
	private void UpdateJump() {
		// While jumping, any recorded collision trims upward speed by 5% per frame; the test holds
		// only while velocity.y is positive.
		if (f_jumpCount > 0) {
			//ジャンプした時の処理
			//歩く速度まで処理に関わる
			List<HitObjectList.ColliderInfo> collisions = GetHitCollisions();
			if (collisions.Count > 0) {
				// なにかギミックに上に乗っている
				// 上昇力を減らす
				Vector3 velocity = f_sprites [SPRITE_CHARACTER].GetVelocity ();
				if (velocity.y > velocity.y * 0.05f) {
					f_sprites[SPRITE_CHARACTER].SetVelocity(velocity.x, velocity.y - (velocity.y * 0.05f), velocity.z);
				}
			}
			//ジャンプの滞空時間
			if (f_jumpBlockTime > 0) {
				// The first JUMP_BLOCK_TIME frames after Jump skip the landing check, so contact
				// still present at take-off does not end the jump; after that, ground or bridge
				// contact resets the pose and jump count.
				f_jumpBlockTime--;
			} else {
				//ジャンプから地面衝突してるかどうか
				if (GetHitCollision ("ground", HitObjectList.HitStatus.All) != null || GetHitCollision ("bridge", HitObjectList.HitStatus.All) != null) {
					SetPose (PoseType.Run);
					f_jumpCount = 0;
				}
			}
		}
	}

	/// <summary>
	/// Hover after a jump: each frame the body starts falling, its vertical speed is zeroed and one
	/// hover frame is spent, so f_stayTime counts held falling frames, not elapsed time.
	/// </summary>
	private void UpdateStay() {
		//滞空処理
		if (f_stayTime > 0) {

			Rigidbody rigidpody = f_sprites[SPRITE_CHARACTER].GetRigidbody();
			if (rigidpody.velocity.y < 0.0f) {
				rigidpody.velocity = new Vector3(rigidpody.velocity.x, 0.0f, rigidpody.velocity.z);
				f_stayTime --;
			}
		}
	}

	/// <summary>
	/// Off screen means past the camera z from gameSettingParamList[3] or below y -10. Small cats
	/// leave the group if still alive, then reset and disable; large cats are marked dead with
	/// cause Pushed. A live large cat within 15 of that z shows a sweat effect, ended once it moves
	/// back.
	/// </summary>
	private void UpdateAlive() {
		// 画面外に出た場合 生存フラグを折る
		float cameraPosition				= Work.gameSettingParamList[3];
		if (f_sprites[SPRITE_CHARACTER].GetGlobalPosition().z > cameraPosition || f_sprites[SPRITE_CHARACTER].GetGlobalPosition().y < -10.0f) {
			if (f_textureSize == TextureSize.Small) {
				// ミニキャラ 消えるよ
				if (f_alive) {
					Work.characterGroup.RemoveCharacter(this, true);
				}

				Init();
				Disable();
			} else {
				f_alive									= false;
				Work.causeOfDeathType					= Work.CauseOfDeathType.Pushed;

				//画面から出て死んでしまう時に使われる
				if (Work.gameCount != null) {
					Work.gameCount.screenOut = true;
				}
			}
		}

		// 活躍時間
		if (f_alive == true) {
			if (f_textureSize == TextureSize.Large) {
				if (f_mainEffects != null) {
					if (f_sprites[SPRITE_CHARACTER].GetGlobalPosition().z > cameraPosition - 15.0f) {
						// 汗

						if (f_mainEffects[(int)MainEffect.Sweat] == null) {
							Vector3 position = GetGlobalPosition();
							position.y += 1.2f;
							position.z += 0.6f;
							f_mainEffects[(int)MainEffect.Sweat] = AddTask("Effect", "effect", true) as Effect;
							f_mainEffects[(int)MainEffect.Sweat].PlayEffect(EffectType.Sweat, position, 0, 0);
							f_mainEffects[(int)MainEffect.Sweat].SetParent(f_sprites[SPRITE_CHARACTER].GetGameObject());
						}
					} else {
						if (f_mainEffects[(int)MainEffect.Sweat] != null) {
							f_mainEffects[(int)MainEffect.Sweat].EndEffect();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Clamps velocity to ±5 on x and z and ±10 on y each frame. A large cat at y -10 or lower is
	/// stopped, and a ray cast down from y 5 at its x, z puts it 0.01 above the surface hit and
	/// makes it jump; with no hit it stays where it is.
	/// </summary>
	private void CheckPositionError() {
		Vector3 velocity = f_sprites[SPRITE_CHARACTER].GetVelocity();
		float x = Utility.Clamp(velocity.x, -5.0f, 5.0f);
		float y = Utility.Clamp(velocity.y, -10.0f, 10.0f);
		float z = Utility.Clamp(velocity.z, -5.0f, 5.0f);
		f_sprites[SPRITE_CHARACTER].SetVelocity(x, y, z);

		// 位置調整 キャラが画面下に落ちたときの復帰
		if (f_textureSize == TextureSize.Large && Work.characterGroup != null) {
			Vector3 position = GetGlobalPosition();
			if (position.y <= -10.0f) {
				// 真下に移動したのでリセットする
				f_sprites[SPRITE_CHARACTER].SetVelocity(0.0f, 0.0f, 0.0f);

				// 上から振ってきているように見せる
				position.y = 5.0f;
				RaycastHit hit;
				if (Physics.Raycast(position, Vector3.down, out hit, 100.0f, 1)) {
					// 地面とぶつかった位置が計算できた
					f_sprites[SPRITE_CHARACTER].transform.localPosition = new Vector3(hit.point.x, hit.point.y + 0.01f, hit.point.z);
					Jump();
				}
			}
		}
	}

	// 生成(大を基準とした小)
	public void Create(TextureSize textureSize, string characterId, int level) {
		// Builds the character for a size. Large loads its own texture by screen resolution, type
		// parameters for the given level and effect slots; small takes the type parameters of id
		// "999" at level 1 and its sheet position from Change. Both then get a sphere collider, a
		// rigidbody with frozen rotation, a HitObjectList and the run pose.
		f_textureSize = textureSize;

		switch (f_textureSize) {
			case TextureSize.Large:
				string textureName = string.Empty;
				// Only the two listed resolutions yield a texture name; any other leaves it empty.
				switch (SystemWork.gameScreen.GetResolution()) {
					case GameScreen.ResolutionMode.Mode640x960:
						textureName = "texture_cat_large_" + characterId + "_m";
						break;
					case GameScreen.ResolutionMode.Mode320x480:
						textureName = "texture_cat_large_" + characterId + "_s";
						break;
				}
				Texture texture = ResourceLoader.LoadTexture2D(textureName, "Textures/@@@@@/chara/");

				CharacterParams charaParams = Work.GetCharacterParams (characterId);
				f_characterTypeParams = Work.GetCharacterTypeParams (charaParams.type, level);

				f_uvOriginPosition.x    = 0.0f;
				f_uvOriginPosition.y    = 0.0f;
				f_animationClipRate     = 1.0f;
				f_sprites [SPRITE_CHARACTER].SetImage ("cat_large", Sprite.CenterPoint.Center);
				f_sprites [SPRITE_CHARACTER].SetTexture (texture);
				f_sprites [SPRITE_CHARACTER].SetUVsFromPixelCoords (0, 0);
				f_sprites [SPRITE_CHARACTER].SetPosition (0.0f, 1.0f, 0.0f);
				f_sprites [SPRITE_CHARACTER].SetRotation (ConstParams.CHARACTER_ROTATION, 0.0f, 0.0f);
				f_sprites [SPRITE_CHARACTER].AddSphereCollider ();
				// Collider radius is half the character size minus 0.06, centred that far above
				// the pivot; size 1.2 gives 0.54.
				f_sprites [SPRITE_CHARACTER].SetSphereColliderCenter (0.0f, (charaParams.size / 2.0f) - 0.06f, 0.0f);
				f_sprites [SPRITE_CHARACTER].SetSphereColliderRadius ((charaParams.size / 2.0f) - 0.06f);//今の大きさ表示は1辺につき0.6

				f_sprites [SPRITE_SHADOW].SetImage ("cat_large_shade");
				f_sprites [SPRITE_SHADOW].SetUVsFromPixelCoords (1904, 1904);
				f_sprites [SPRITE_SHADOW].SetPosition (0.0f, 0.0f, 0.0f);
				f_sprites [SPRITE_SHADOW].SetRotation (90.0f, 0.0f, 0.0f);
				f_sprites [SPRITE_SHADOW].SetScale (0.001f, 0.001f, 1.0f);

				// Jump limit and Work.freeContinueMax come from the type; without type parameters
				// f_jumpCountMax keeps its previous value.
				if (f_characterTypeParams != null) {
					f_jumpCountMax = f_characterTypeParams.jumpCount;

					//フリーコンティニュー状態にいくかどうかの処理で使われる
					Work.freeContinueMax = f_characterTypeParams.aliveCount;
				}

				if (f_mainEffects == null) {
					f_mainEffects = new Effect[(int)MainEffect.Num];
					for (int i = 0; i < f_mainEffects.Length; i++) {
						f_mainEffects[i] = null;
					}
				}
				break;
			case TextureSize.Small:
				CharacterParams charaParamsthree = Work.GetCharacterParams("999");
				f_characterTypeParams = Work.GetCharacterTypeParams (charaParamsthree.type, 1);
				//テクスチャチェンジ
				Change (characterId);	

				// Small sheets reuse the large-cell table at half scale.
				f_animationClipRate = 0.5f;
				f_sprites [SPRITE_CHARACTER].SetImage ("cat_small");
				// Starts at y -100, out of play, until placed.
				f_sprites [SPRITE_CHARACTER].SetPosition (0.0f, -100.0f, 0.0f);
				f_sprites [SPRITE_CHARACTER].SetRotation (ConstParams.CHARACTER_ROTATION, 0.0f, 0.0f);
				f_sprites [SPRITE_CHARACTER].AddSphereCollider ();
				f_sprites [SPRITE_CHARACTER].SetSphereColliderCenter (0.0f, (charaParamsthree.size / 2.0f) - 0.06f, 0.0f);
				f_sprites [SPRITE_CHARACTER].SetSphereColliderRadius ((charaParamsthree.size / 2.0f) - 0.06f);

				f_sprites [SPRITE_SHADOW].SetImage ("cat_small_shade");
				f_sprites [SPRITE_SHADOW].SetUVsFromPixelCoords (1832, 1976);
				f_sprites [SPRITE_SHADOW].SetPosition (0.0f, 0.0f, 0.0f);
				f_sprites [SPRITE_SHADOW].SetRotation (90.0f, 0.0f, 0.0f);
				f_sprites [SPRITE_SHADOW].SetScale (0.001f, 0.001f, 1.0f);
				break;
		}

		if (f_commonEffects == null) {
			f_commonEffects					= new Effect[(int)CommonEffect.Num];
			for (int i = 0; i < f_commonEffects.Length; i ++) {
				f_commonEffects[i]			= null;
			}
		}

		f_sprites[SPRITE_CHARACTER].SetBoxColliderTrigger(true);
		f_sprites[SPRITE_CHARACTER].DisableBoxCollider();
		f_sprites[SPRITE_CHARACTER].AddRigidbody();
		f_sprites[SPRITE_CHARACTER].EnableFreezeRotation();
		// Contacts reach UpdateGimmick and the jump code only from here on.
		f_hitObjectList = f_sprites[SPRITE_CHARACTER].GetGameObject().AddComponent("HitObjectList") as HitObjectList;
		SetPose(PoseType.Run);
	}

	/// <summary>
	/// Builds a large cat for display outside the run: kinematic, unrotated, shadow offset 8 in y
	/// and 1 in z, both drawn to render target 8. f_alive false limits OnLateUpdate to animation
	/// and the off-screen check.
	/// </summary>
	public void Create2D(string characterId, int level) {
		Create(TextureSize.Large, characterId, level);
		f_sprites[SPRITE_CHARACTER].EnableKinematic();
		f_sprites[SPRITE_CHARACTER].SetScale(1.0f, 1.0f, 1.0f);
		f_sprites[SPRITE_CHARACTER].SetPosition(0.0f, 0.0f, 0.0f);
		f_sprites[SPRITE_CHARACTER].SetRotation(0.0f, 0.0f, 0.0f);
		f_sprites[SPRITE_CHARACTER].SetRenderTarget(8, true);
		f_sprites[SPRITE_SHADOW].SetPosition(0.0f, 8.0f, 1.0f);
		f_sprites[SPRITE_SHADOW].SetScale(0.4f, 0.1f, 1.0f);
		f_sprites[SPRITE_SHADOW].SetRotation(0.0f, 0.0f, 0.0f);
		f_sprites[SPRITE_SHADOW].SetRenderTarget(8, true);
		f_alive = false;
	}

	/// <summary>
	/// Plays the all-coins joy while its slot is empty and adds the bonus level's allCoinGetBonus
	/// to score; expects a large character, since f_mainEffects is only created for those.
	/// </summary>
	public void PlayCoinJoy() {
		if (f_mainEffects[(int)MainEffect.CoinGetJoy] == null) {
			soundPlayer.PlayVoiceOneShot("voice_joy");

			f_mainEffects[(int)MainEffect.CoinGetJoy] = AddTask("Effect", "effect", true) as Effect;
			f_mainEffects[(int)MainEffect.CoinGetJoy].PlayEffect(EffectType.CoinGetJoy, GetGlobalPosition(), 0, 0);
			f_mainEffects[(int)MainEffect.CoinGetJoy].SetParent(f_sprites[SPRITE_CHARACTER].GetGameObject());

			GameLevelInfo gameLevelInfo = Work.GetGameLevelInfo(Work.bonusLevel);
			Work.score += gameLevelInfo.allCoinGetBonus;
		}
	}

	/// <summary>
	/// Starts the DetectiveGet effect one unit above the cat while the Spykit slot is empty, ended
	/// by StopSpykit; like PlayCoinJoy it expects a large character.
	/// </summary>
	public void PlaySpykit() {
		if (f_mainEffects[(int)MainEffect.Spykit] == null) {
			Vector3 position = GetGlobalPosition();
			position.y++;

			f_mainEffects[(int)MainEffect.Spykit] = AddTask("Effect", "effect", true) as Effect;
			f_mainEffects[(int)MainEffect.Spykit].PlayEffect(EffectType.DetectiveGet, position, 0, 0);
			f_mainEffects[(int)MainEffect.Spykit].SetParent(f_sprites[SPRITE_CHARACTER].GetGameObject());
		}
	}

	public void StopSpykit() {
		if (f_mainEffects[(int)MainEffect.Spykit] != null) {
			f_mainEffects[(int)MainEffect.Spykit].EndEffect();
		}
	}

	//リセット
	public void Init() {
		// Returns the character to a fresh living state: flags and jump count reset, sprite
		// parented back to this object after any lion, ball or river parenting, moved to y -100,
		// fully opaque, collider set to a fixed size and all effects stopped. Pose and animation
		// counters are left alone.
		f_alive						= true;
		f_autoMoved					= true;
		f_jumpCount					= 0;

		switch (f_textureSize) {
			case TextureSize.Large:
				f_uvOriginPosition.x			= 0.0f;
				f_uvOriginPosition.y			= 0.0f;
				f_animationClipRate				= 1.0f;
				f_sprites[SPRITE_CHARACTER].SetParent(base.gameObject);
				f_sprites[SPRITE_CHARACTER].SetPosition(0.0f, -100.0f, 0.0f);
				f_sprites[SPRITE_CHARACTER].SetRotation(ConstParams.CHARACTER_ROTATION, 0.0f, 0.0f);
				f_sprites[SPRITE_CHARACTER].SetAlpha(255.0f);
				f_sprites[SPRITE_CHARACTER].SetSphereColliderCenter(0.0f, 0.58f, 0.0f);
				f_sprites[SPRITE_CHARACTER].SetSphereColliderRadius(0.58f);
				f_sprites[SPRITE_SHADOW].SetPosition(0.0f, 0.0f, 0.0f);
				f_sprites[SPRITE_SHADOW].SetRotation(90.0f, 0.0f, 0.0f);
				f_sprites[SPRITE_SHADOW].SetScale(0.001f, 0.001f, 1.0f);
				break;
			case TextureSize.Small:
				f_animationClipRate				= 0.5f;
				f_sprites[SPRITE_CHARACTER].SetParent(base.gameObject);
				f_sprites[SPRITE_CHARACTER].SetPosition(0.0f, -100.0f, 0.0f);
				f_sprites[SPRITE_CHARACTER].SetRotation(ConstParams.CHARACTER_ROTATION, 0.0f, 0.0f);
				f_sprites[SPRITE_CHARACTER].SetAlpha(255.0f);
				f_sprites[SPRITE_CHARACTER].SetSphereColliderCenter(0.0f, 0.435f, 0.0f);
				f_sprites[SPRITE_CHARACTER].SetSphereColliderRadius(0.435f);
				f_sprites[SPRITE_SHADOW].SetPosition(0.0f, 0.0f, 0.0f);
				f_sprites[SPRITE_SHADOW].SetRotation(90.0f, 0.0f, 0.0f);
				f_sprites[SPRITE_SHADOW].SetScale(0.001f, 0.001f, 1.0f);
				break;
		}

		StopEffectAll();
	}

	/// <summary>
	/// Runs Init, then points the animation at this character's block on the shared sheet: 7 blocks
	/// per row, each 288 by 252 pixels; number 9 gives column 2, row 1, origin 576, 252.
	/// </summary>
	public void Change(string characterId) {
		Init();

		int characterNo = Work.CharacterIdToCharacterNo(characterId);
		f_uvOriginPosition.x		= characterNo % 7 * 288;
		f_uvOriginPosition.y		= characterNo / 7 * 252;

		f_animationTime				= 0;
	}

	/// <summary>
	/// Starts a jump if jumps remain: sets the jump pose, hover time and block timer, clears forces
	/// and adds gameSettingParamList[2] times the type's jump power rate to vertical speed, 80% of
	/// that from the second jump on. Returns false with no change at the limit.
	/// </summary>
	public bool Jump() {
		if (f_jumpCount < f_jumpCountMax) {

			// ジャンプ！
			if (f_textureSize == TextureSize.Large) {
				soundPlayer.PlaySeOneShot("se_jump");
			}

			// A blocked cat is also shifted 0.1 along z, scaled by moveRate.
			if (f_autoMoved == false) {
				SetPositionRelative(0, 0.1f);
			}

			SetPose(PoseType.Jump);
			f_jumpBlockTime = JUMP_BLOCK_TIME;
			f_stayTime = (int)(f_characterTypeParams.stayTime * SystemWork.FPS);

			f_jumpCount ++;
			f_sprites[SPRITE_CHARACTER].ResetForce();
			float powerRate = Work.PersentToRate(f_characterTypeParams.jumpPowerRate);

			if (f_jumpCount > 1) {
				//2回目移行の上がる強さ
				powerRate *= 0.8f;
			}

			Vector3 velocity = f_sprites[SPRITE_CHARACTER].GetVelocity();
			// With a base of 6 at rate 1.0, the first jump adds 6 and the second 4.8.
			f_sprites[SPRITE_CHARACTER].SetVelocity(velocity.x, (velocity.y + Work.gameSettingParamList[2] * powerRate), velocity.z);

			return true;
		}

		return false;
	}

	/// <summary>
	/// Sets local x and z, keeping y.
	/// </summary>
	public void SetPosition(float x, float z) {
		Vector3 position = f_sprites[SPRITE_CHARACTER].transform.localPosition;
		position.x = x;
		position.z = z;
		f_sprites[SPRITE_CHARACTER].transform.localPosition = position;
	}

	/// <summary>
	/// Arguments are x, z, y, not x, y, z.
	/// </summary>
	public void SetPosition(float x, float z, float y) {
		f_sprites[SPRITE_CHARACTER].transform.localPosition = new Vector3(x, y, z);
	}

	/// <summary>
	/// Same x, z, y order, in world space.
	/// </summary>
	public void SetPositionGlobal(float x, float z, float y) {
		f_sprites[SPRITE_CHARACTER].transform.position = new Vector3(x, y, z);
	}

	/// <summary>
	/// Offsets local x and z by the given amounts times the move rate; x is kept within
	/// ConstParams.MAP_LIMIT_LEFT to MAP_LIMIT_RIGHT except on a bridge while neither fever nor
	/// invincibility is active.
	/// </summary>
	public void SetPositionRelative(float x, float z) {
		Vector3 position = f_sprites[SPRITE_CHARACTER].transform.localPosition;

		float rate			= Work.PersentToRate (f_characterTypeParams.moveRate);
		position.x			+= x * rate;
		position.z			+= z * rate;


		if (f_onBridge == false || Work.fevered==true || Work.invincibleTime > 0 || Work.invincibleTime > 0) {
			if (position.x < ConstParams.MAP_LIMIT_LEFT) {
				position.x = ConstParams.MAP_LIMIT_LEFT;
			} else if (position.x > ConstParams.MAP_LIMIT_RIGHT) {
				position.x = ConstParams.MAP_LIMIT_RIGHT;
			}	
		}	

		f_sprites[SPRITE_CHARACTER].transform.localPosition = position;
	}

	/// <summary>
	/// VelocityChange adds the scaled amount straight to velocity, ignoring mass.
	/// </summary>
	public void AddForceToX(float power) {
		Vector3 velocity	= f_sprites[SPRITE_CHARACTER].GetVelocity();
		f_sprites[SPRITE_CHARACTER].AddForce(power * Work.PersentToRate(f_characterTypeParams.moveRate), 0.0f, 0.0f, ForceMode.VelocityChange);
	}

	/// <summary>
	/// Replaces x velocity, keeping y and z; unlike AddForceToX it is not scaled by move rate.
	/// </summary>
	public void SetVelocityToX(float speed) {
		Vector3 velocity	= f_sprites[SPRITE_CHARACTER].GetVelocity();
		f_sprites[SPRITE_CHARACTER].SetVelocity(speed, velocity.y, velocity.z);
	}

	public void AddForceToZ(float power) {
		Vector3 velocity	= f_sprites[SPRITE_CHARACTER].GetVelocity();
		f_sprites[SPRITE_CHARACTER].AddForce(0.0f, 0.0f, power * Work.PersentToRate(f_characterTypeParams.moveRate), ForceMode.VelocityChange);
	}

	public void SetVelocityToZ(float speed) {
		Vector3 velocity	= f_sprites[SPRITE_CHARACTER].GetVelocity();
		f_sprites[SPRITE_CHARACTER].SetVelocity(velocity.x, velocity.y, speed);
	}

	/// <summary>
	/// Stores the follow offset used by UpdateAutoMovePosition and sets f_autoMoveSpeed to a fifth
	/// of its distance from the current local position; 2.0 away gives 0.4.
	/// </summary>
	public void SetPositionDestination(float x, float z) {//相対値移動
		f_destinationPosition.x = x;
		f_destinationPosition.z = z;

		Vector3 position = f_sprites[SPRITE_CHARACTER].transform.localPosition;
		float distance = Utility.CalcDistance(
			f_destinationPosition.x,
			f_destinationPosition.z,
			position.x,
			position.z
		);

		f_autoMoveSpeed = distance / 5.0f;
	}

	/// <summary>
	/// Places the character and puts the shadow 8 up and 1 along z, the same layout as Create2D.
	/// </summary>
	public void SetPosition2D(float x, float y, float z) {
		f_sprites[SPRITE_CHARACTER].transform.localPosition = new Vector3(x, y, z);
		f_sprites[SPRITE_SHADOW].transform.localPosition = new Vector3(x, y + 8.0f, z + 1.0f);
	}

	/// <summary>
	/// The shadow gets half the x and a quarter of the y scale.
	/// </summary>
	public void SetScale(float x, float y, float z, int time = 0) {
		f_sprites[SPRITE_CHARACTER].SetScale(x, y, z, time);
		f_sprites[SPRITE_SHADOW].SetScale(x / 2, y / 4, z, time);
	}

	public void SetRotation(float x, float y, float z, int time = 0) {
		f_sprites[SPRITE_CHARACTER].SetRotation(x, y, z, time);
		f_sprites[SPRITE_SHADOW].SetRotation(x, y, z, time);
	}

	/// <summary>
	/// Starts a main effect in slot effectNo at the cat's position, parented to it, only for a
	/// large cat and only while that slot is empty; option -1 plays variant 0, and the Score effect
	/// receives its total through option.
	/// </summary>
	public void PlayEffect(int effectNo, EffectType effectType, int option = -1) {
		//effectがnullの時
		if (f_textureSize == TextureSize.Large && f_mainEffects[effectNo] == null) {
			f_mainEffects[effectNo] = AddTask("Effect", "effect", true) as Effect;
			if (option == -1) {
				f_mainEffects[effectNo].PlayEffect(effectType, GetGlobalPosition(), 0, 0);
			} else {
				f_mainEffects[effectNo].PlayEffect(effectType, GetGlobalPosition(), option, 0);
			}
			f_mainEffects[effectNo].SetParent(f_sprites[SPRITE_CHARACTER].GetGameObject());
		}
	}

	/// <summary>
	/// Vector3 is a value type, so changing the result does not move the sprite.
	/// </summary>
	public Vector3 GetPosition() {
		Vector3 position = f_sprites[SPRITE_CHARACTER].transform.localPosition;
		return new Vector3(position.x, position.y, position.z);
	}

	public Vector3 GetGlobalPosition() {
		Vector3 position = f_sprites[SPRITE_CHARACTER].GetGlobalPosition();
		return new Vector3(position.x, position.y, position.z);
	}

	public Vector3 GetGlobalRotation() {
		Vector3 rotation = f_sprites[SPRITE_CHARACTER].GetGlobalRotation();
		return new Vector3(rotation.x, rotation.y, rotation.z);
	}

	public Vector3 GetVelocity() {
		Vector3 velocity	= f_sprites[SPRITE_CHARACTER].GetVelocity();
		return new Vector3(velocity.x, velocity.y, velocity.z);
	}

	public SphereCollider GetCollider() {
		return f_sprites[SPRITE_CHARACTER].GetSphereCollider();
	}

	public Sprite GetCharacterSprite() {
		return f_sprites[SPRITE_CHARACTER];
	}

	/// <summary>
	/// Makes physics ignore collisions between this cat's collider and each other collider in the
	/// list, skipping its own.
	/// </summary>
	public void SetIgnoreCollisions(List<SphereCollider> colliders) {
		SphereCollider collider	= GetCollider();
		for (int i = 0; i < colliders.Count; i ++) {
			if (colliders[i] != collider) {
				Physics.IgnoreCollision(collider, colliders[i]);
			}
		}
	}

	/// <summary>
	/// Counters reset only on a real change, so calling it every frame keeps the animation running.
	/// </summary>
	public void SetPose(PoseType poseType) {
		if (f_poseType != poseType) {
			f_poseType			= poseType;
			f_animationTime		= 0;
			f_animationStep		= 0;
		}
	}

	public CharacterTypeParams GetCharacterTypeParams() {
		return f_characterTypeParams;
	}

	//見える状態にする。
	public void Show() {
		// Shows both sprites; while f_visible is true UpdateShadow also keeps the shadow shown
		// each frame.
		f_visible = true;
		for (int i = 0; i < f_sprites.Length; i ++) {
			f_sprites[i].SetVisible(true);
		}
	}

	//見えなくする。
	public void Hide() {
		f_visible = false;
		for (int i = 0; i < f_sprites.Length; i ++) {
			f_sprites[i].SetVisible(false);
		}
	}

	public bool IsVisible() {
		return f_visible;
	}

	// 影も見えるようにする
	public void ShowShadow() {
		f_sprites[SPRITE_SHADOW].SetVisible(true);
	}

	// 影も見えなくする
	public void HideShadow() {
		f_sprites[SPRITE_SHADOW].SetVisible(false);
	}

	//座標
	public void SetShadowPosition(float x, float y, float z) {
		f_sprites[SPRITE_SHADOW].SetPosition(x, y, z);
	}

	/// <summary>
	/// Turns physics and updates back on and shows the sprites.
	/// </summary>
	public void Enable() {
		f_sprites[SPRITE_CHARACTER].DisableKinematic();
		f_enabled = true;
		Show();
	}

	/// <summary>
	/// Freezes physics, stops updates and effects, and hides both sprites.
	/// </summary>
	public void Disable() {
		f_sprites[SPRITE_CHARACTER].EnableKinematic();
		f_enabled = false;
		StopEffectAll();
		Hide();
	}

	public void SetAlpha(float alpha, int time = 0) {
		f_sprites[SPRITE_CHARACTER].SetAlpha(alpha, time);
		f_sprites[SPRITE_SHADOW].SetAlpha(alpha, time);
	}

	/// <summary>
	/// True from the first jump until landing resets the count.
	/// </summary>
	public bool IsJumped() {
		return (f_jumpCount != 0) ? true : false;
	}

	public bool IsEnabled() {
		return f_enabled;
	}

	public bool IsAlive() {
		return f_alive;
	}

	public bool IsAutoMoved() {
		return f_autoMoved;
	}

	public void SetParentCharacter(Character character) {
		f_parentCharacter = character;
	}

	/// <summary>
	/// Queues an action for UpdateAction, with waitTime in update frames; param2 is stored with it.
	/// </summary>
	public void AddAction(ActionType actionType, int waitTime, float param1 = 0.0f, float param2 = 0.0f) {
		ActionInfo info		= new ActionInfo();
		info.actionType		= actionType;
		info.waitTime		= waitTime;
		info.param1			= param1;
		info.param2			= param2;

		f_actionInfos.Add(info);
	}

	/// <summary>
	/// These wrappers return null before Create has added the HitObjectList.
	/// </summary>
	public Collision GetHitCollision(string prefabName, HitObjectList.HitStatus status = HitObjectList.HitStatus.All) {
		if (f_hitObjectList != null) {
			return f_hitObjectList.GetHitCollision(prefabName, status);
		}

		return null;
	}

	public GameObject GetHitPrefab(string prefabName, HitObjectList.HitStatus status = HitObjectList.HitStatus.All) {
		if (f_hitObjectList != null) {
			return f_hitObjectList.GetHitPrefab(prefabName, status);
		}

		return null;
	}

	public Collider GetHitTrigger(string prefabName, HitObjectList.HitStatus status = HitObjectList.HitStatus.All) {
		if (f_hitObjectList != null) {
			return f_hitObjectList.GetHitTrigger(prefabName, status);
		}

		return null;
	}

	public List<HitObjectList.ColliderInfo> GetHitCollisions() {
		if (f_hitObjectList != null) {
			return f_hitObjectList.GetHitCollisions();
		}

		return null;
	}

	public List<HitObjectList.ColliderInfo> GetHitTriggers() {
		if (f_hitObjectList != null) {
			return f_hitObjectList.GetHitTriggers();
		}

		return null;
	}

	public Gimmick GetFishmongerGimmick() {
		return f_fishmongerGimmick;
	}

	public Vector3 GetFishmongerPosition() {
		return f_fishmongerPosition;
	}

	/// <summary>
	/// Ends every live effect in both slot arrays; either array may still be null before Create.
	/// </summary>
	public void StopEffectAll() {
		if (f_commonEffects != null) {
			for (int i = 0; i < (int)CommonEffect.Num; i ++) {
				if (f_commonEffects[i] != null) {
					f_commonEffects[i].EndEffect();
				}
			}
		}

		if (f_mainEffects != null) {
			for (int i = 0; i < (int)MainEffect.Num; i ++) {
				if (f_mainEffects[i] != null) {
					f_mainEffects[i].EndEffect();
				}
			}
		}
	}
}
