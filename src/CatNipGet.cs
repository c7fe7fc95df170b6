/*
 * Runs a catnip fever sequence as a phased task: OnUpdate dispatches on the current phase, and
 * each handler sets up its visuals when phaseTime is 0 and later calls SetPhase or Exit. A telop
 * plays first with gimmicks disabled. Then a rolling ball travels toward negative z, snapping to
 * the ground through a downward raycast, hiding each character it reaches and spawning cat and
 * message effects. After the ball passes its end point the characters are shown again and the task
 * exits. OnAwake allocates all sprites, models and per-character records, and OnDestroy turns
 * gimmicks back on.
 */
using UnityEngine;


//-----------------------------------------------------------------------------
// 猫ジャンプフィーバー
//-----------------------------------------------------------------------------
public class CatNipGet : Task
{
	private void _Telop()
	{
		if (phaseTime == 0)
		{
			soundPlayer.PlaySeOneShot("voice_scream");
			// スプライトアニメを再生
			f_animationSprites[0].PlayAnimation("eff_matatabi_telop_ssa" );
			f_animationSprites[0].SetPosition( 0,0, ConstParams.LAYER_GAME_TELOP );
			f_animationSprites[0].SetAnimationPlayCount( 1 );
			f_animationSprites[0].SetRenderTarget( 8, true );
			f_animationSprites[0].SetVisible( true );
			// Gimmicks stay off for the whole sequence; OnDestroy re-enables them.
			Work.gimmicksEnabled = false;
		}

		// Leaves the telop when the one-shot animation finishes or after 30 frames, whichever
		// comes first.
		if(!f_animationSprites[0].IsAnimationPlaying() || phaseTime > 30){
			SetPhase( PHASE_ROLLON );
		}

	}

	private void _RollOn()
	{
		if( phaseTime == 0 )
		{
			// スプライトアニメを再生

			f_animationSprites[1].PlayAnimation("eff_linework_top_ssa" );
			f_animationSprites[1].SetPosition( 0, SystemWork.gameScreen.GetRangeTop(), 200 );
			f_animationSprites[1].SetRenderTarget( 8, true );
			f_animationSprites[1].SetVisible( true );
			f_animationSprites[2].PlayAnimation("eff_linework_bottom_ssa" );
			f_animationSprites[2].SetPosition( 0, SystemWork.gameScreen.GetRangeBottom(), 200 );
			f_animationSprites[2].SetRenderTarget( 8, true );
			f_animationSprites[2].SetVisible( true );

			f_models[0].SetModel("matatabi_rolling", null );
			f_models[1].SetModel("matatabi_rolling", null );
			// This second ball stays hidden and serves only as the raycast origin and as the
			// parent of message effects; the visible ball follows it at ground height.
			f_models[1].SetVisible( false );
			//feigndキックによって下にいるキャラに直撃するのを防ぐため+10しとく
			f_models[1].SetPosition(0, 10f, 30f);
			
			f_sprites[0].SetImage("cat_large_shade", Sprite.CenterPoint.Center, true );
			f_sprites[0].SetUVsFromPixelCoords( 1904, 1904 );
			f_sprites[0].SetPosition( 0, 0, 0 );
			f_sprites[0].SetRotation( 90, 0, 0 );
			f_sprites[0].SetScale( 20*0.001f, 20*0.001f, 1);
			
			f_models[2].SetModel("3d_eff_matatabi_rolling_00", null );
			f_models[3].SetModel("3d_eff_matatabi_rolling_01", null );
			soundPlayer.PlaySe("se_fever",1.0f,true,SoundPlayer.SeChannel.Play2);
		}
		//--------------------------------------------------------
		float st = 20f;
		// Position along z: 30 at f_count 0, falling 0.7 per counted frame; f_count 48 gives -3.6,
		// the first value that stops the plain advance below.
		float pos = 30- 0.7f * f_count;
		f_models[1].SetPosition(0, st, pos);

		RaycastHit raycast;
		Vector3 origin = f_models[1].transform.localPosition;
		// Casts 100 units straight down from height 20 against layer mask 1; on a hit the visible
		// ball sits 2.5 above the ground and the shadow 0.1 above it.
		if (Physics.Raycast(origin, Vector3.down, out raycast, 100.0f,1))
		{
			f_models[0].SetPosition( origin.x, raycast.point.y + 2.5f, origin.z );
			f_sprites[0].SetPosition( origin.x, raycast.point.y+0.1f, origin.z );
			
			// phaseTime/2 % 3 cycles through three states, each held for two frames (phaseTime
			// 0-1, 2-3, 4-5), raising one or both effect models to 32.5 instead of 2.5.
			if( phaseTime/2 % 3 == 0 )
			{
				f_models[2].SetPosition( origin.x, raycast.point.y + 32.5f , origin.z );
				f_models[3].SetPosition( origin.x, raycast.point.y + 2.5f , origin.z);
			}
			else if(  phaseTime/2 % 3 == 1 )
			{
				f_models[2].SetPosition( origin.x, raycast.point.y + 32.5f , origin.z );
				f_models[3].SetPosition( origin.x, raycast.point.y + 32.5f , origin.z );
			}
			else
			{
				f_models[2].SetPosition( origin.x, raycast.point.y + 2.5f , origin.z );
				f_models[3].SetPosition( origin.x, raycast.point.y + 32.5f , origin.z );
			}
			
			//Catの排出
			byte createType = 0;
			Vector3 cat_pos ;
			cat_pos.x = origin.x;
			cat_pos.y = raycast.point.y+ 3f ;
			cat_pos.z = origin.z;
			
			
			// Every fifth frame, until the ball passes z -8, an OutCat effect spawns 3 units above
			// the ground under the ball.
			if( phaseTime%5 == 0 && pos >=-8){
				Effect effect = AddTask("Effect", "effect", true) as Effect;
				effect.PlayEffect(EffectType.OutCat, cat_pos, createType );

				
			}
		}
		Vector3 pos1;
		pos1.x = origin.x;
		pos1.y = raycast.point.y+ 3f ;
		pos1.z = origin.z -3f;
		// Every JUMP_TIME frames, under the same -8 limit, a message effect is parented to the
		// hidden ball so it moves along with it.
		if (phaseTime % JUMP_TIME == 0&& pos >=-8)
		{
			Effect effect = AddTask("Effect", "effect", true) as Effect;
			effect.PlayEffect(EffectType.Message, pos1, -1);
			effect.SetParent(f_models[1].GetGameObject());
		}
		
		//----------------------------------------------------------
		for (int i = 0; i < Work.characterGroup.GetNumCharacters(); ++i)
		{
			if (Work.characterGroup.GetCharacter(i) == null)
			{
				continue;
			}
			Vector3 v = Work.characterGroup.GetCharacter(i).GetGlobalPosition();
			
			// Characters more than one unit behind the ball are left alone; the rest are hidden
			// and marked waiting.
			if (v.z < pos -1)
			{
				continue;
			}
			//猫を見えなくする
			Work.characterGroup.GetCharacter(i).Hide();
			// Only the first character plays the fever voice, and only while its status is still
			// normal, so the voice does not repeat on later frames.
			if (i == 0){
				if(f_cats[i].status == CAT_STATUS_NORMAL){
					soundPlayer.PlaySeOneShot("voice_fever");
				}
				Work.characterGroup.GetCharacter(i).SetPosition(0,0,2);
			}
			f_cats[i].status = CAT_STATUS_WAIT;
		}
		//--------------------------------------------------------
		if(pos > -3+0){
			f_count++;
			f_totalFrameCount--;
			f_rotate -= 8;
		}
		else
		{
			if(f_totalFrameCount > 0)
			{
				// 加速
				f_totalFrameCount--;
				f_rotate -= 12;
			}
			else
			{
				f_count++;
				f_rotate -= 8;
			}
		}
		f_models[0].SetRotation( f_rotate, 0, 0 );
		// 猫ジャンプ終了
		if(pos < -3-9)
		{
			soundPlayer.StopSe(SoundPlayer.SeChannel.Play2, 2f);
			SetPhase( PHASE_CATOUT );
		}
	}

	private void _CatOut()
	{
		int a = Work.characterGroup.GetNumCharacters();
		// On entry every character is shown again; the first plays the joy voice and is placed at
		// (0,0,2).
		if (phaseTime == 0)
		{
			for (int i = 0; i < a; ++i)
			{
				if (Work.characterGroup.GetCharacter(i) == null)
				{
					continue;
				}
				Work.characterGroup.GetCharacter(i).Show();
				if (i == 0){
					//特別に猫を前進させてみる
					soundPlayer.PlaySeOneShot("voice_joy");
					Vector3 v = f_cats[i].character.GetGlobalPosition();
					
					Work.characterGroup.GetCharacter(i).SetPosition(0,0,2);
				}
			}
		}
		
		//すぐ終了させる 2015/11/14
		if (phaseTime > 15)
		{
			Exit(-1);
		}
	}

	private void _End()
	{
		if (phaseTime == JUMP_TIME)
		{
			Exit(-1);
		}
	}


	
	private const int CAT_STATUS_NORMAL = 0;
	private const int CAT_STATUS_WAIT   = 1;
	private const int CAT_STATUS_JUMP   = 2;
	private const int CAT_STATUS_STOP   = 3;
	
	private const int JUMP_TIME = 10;
	
	//ただの連番
	private const int	PHASE_TELOP		= 0;		// テロップ演出
	private const int	PHASE_ROLLON	= 1;		// 上からごろごろ演出
	private const int	PHASE_INVOLVE	= 2;		// 上からごろごろ演出:巻き込み
	private const int	PHASE_CATOUT	= 3;		// 猫噴出演出
	private const int	PHASE_END		= 4;		// 終了待ち
	
	private const int	ANIM_SPRITE_TELOP		= 0;	// テロップアニメスプライト
	private const int	ANIM_SPRITE_LINETOP		= 1;
	private const int	ANIM_SPRITE_LINEBOTTOM	= 2;
	private const int	ANIM_SPRITE_MAX			= 3;
	
	private const int	SPRITE_SHADOW			= 0;	// またたびの影
	private const int	SPRITE_MAX				= 1;

	private const int	MODEL_CATBALL			= 0;
	private const int	MODEL_CATBALL2			= 1;
	private const int	MODEL_EFFECT1			= 2;
	private const int	MODEL_EFFECT2			= 3;

	private const int	MODEL_MAX				= 4;		

	public override void OnAwake()
	{
		base.OnAwake();

		// スプライト作成
		f_animationSprites = new AnimationSprite[ ANIM_SPRITE_MAX ];
		for( int i = 0; i < ANIM_SPRITE_MAX; ++i )
		{
			f_animationSprites[ i ] = AddSprite( "AnimationSprite", "animSprite", true ) as AnimationSprite;
		}
		

		f_sprites = new Sprite3D[ SPRITE_MAX ];
		for( int i = 0; i < SPRITE_MAX; ++i )
		{
			f_sprites[ i ] = AddSprite( "Sprite3D", "sprite3d", true ) as Sprite3D;
		}

		f_models = new Model[MODEL_MAX];
		for(int i = 0; i < f_models.Length; i++){
			f_models[i] = AddModel("Model", "model", true );
		}
		
		// One record per character present at awake time, holding the character and its starting
		// position.
		f_maxCatCount = Work.characterGroup.GetNumCharacters();
		f_cats = new FishAttackCat[f_maxCatCount];
		for(int i = 0; i < f_maxCatCount; ++i){
			f_cats[i] = new FishAttackCat();
			f_cats[i].character = Work.characterGroup.GetCharacter(i);
			f_cats[i].start = f_cats[i].character.GetGlobalPosition();
		}
	}

	// ============================================================================

	public override void OnStart()
	{
		base.OnStart();
	}

	/// <summary> 総再生時間設定</summary>
	public void InitializeTotalPlayFrameCount( int frameCount )
	{
		// Sets the frame budget that _RollOn spends first while the ball travels and then while it
		// spins in place.
		f_totalFrameCount = frameCount;
	}

	public override void OnDestroy()
	{
		Work.gimmicksEnabled = true;
		base.OnDestroy();
	}

	//--------------------------------------------
	public override void OnUpdate()
	{	// 毎フレーム呼ばれます
		base.OnUpdate();
		
		// フェーズ遷移
		switch( GetPhase() )
		{
		case PHASE_TELOP:
			_Telop();
			break;
		case PHASE_ROLLON:
			_RollOn();
			break;
		case PHASE_CATOUT:
			_CatOut();
			break;
		case PHASE_END:
			_End();
			break;
		}
	}


	AnimationSprite[]	f_animationSprites;
	Sprite3D[]			f_sprites;
	Model[]				f_models; //ボールのタスク
	
	int f_maxCatCount = 0;
	FishAttackCat[] f_cats;
	int	f_totalFrameCount = 0;
	int f_count = 0;
	/// <summary>
	/// Accumulated x rotation of the visible ball; it only decreases.
	/// </summary>
	float f_rotate = 0;
}
