/*
 * Runs a timed event in which every character except the first jumps, one at a time, onto the
 * first character's fishmonger position, adding score and spawning effects. OnUpdate dispatches by
 * phase: Idle freezes map scrolling and turns the camera, Telop plays a start telop, Event moves
 * the cats and emits effect bursts until a time limit that grows with the cat count, and End
 * shrinks the smoke and exits. f_catCount is the shared counter: it sets each score, the smoke
 * animation size and the effect tier. The last landing sets f_exitable, which IsExitAble reports
 * to callers.
 */
using UnityEngine;

//! 魚屋さんキャット.
public class FishAttackCat
{
    //! キャラクター
    public Character character;
    //! スタート位置
    public Vector3 start;
    //! ステータス
    public int status;
    //! カウンタ
    public int count;
}

//! 魚屋さんアタック(タスク).
public class FishMongerAttack : Task
{
    //! ステータス: キャラクター
    private const int CAT_STATUS_WAIT = 0;
    /// <summary>
    /// FishAttackCat.status starts at 0, so every cat begins in CAT_STATUS_WAIT until UpdateCatMove
    /// launches it.
    /// </summary>
    private const int CAT_STATUS_JUMP = 1;
    private const int CAT_STATUS_STOP = 2;

    //! フェーズ
    private const int PHASE_IDLE = 0;
    /// <summary>
    /// Each phase method treats phaseTime == 0 as its one-time setup step.
    /// </summary>
    private const int PHASE_TELOP = 1;
    private const int PHASE_EVENT = 2;
    private const int PHASE_END = 3;

    //! アニメスプライト: 煙1
    private const int ANIM_SPRITE_SMOKE1 = 0;
    //! アニメスプライト: 煙2
    private const int ANIM_SPRITE_SMOKE2 = 1;
    //! アニメスプライト: 煙3
    private const int ANIM_SPRITE_SMOKE3 = 2;
    //! アニメスプライト: テロップ
    private const int ANIM_SPRITE_TELOP = 3;
    //! アニメスプライト: 最大数
    private const int ANIM_SPRITE_MAX = 4;

    //! エフェクト
    private const int EFFECT_MAX = 16;
    //! ジャンプ時間
    private const int JUMP_TIME = 10;
    //! 煙出現時間
    private const int SMOKE_TIME = 8;
    //! 時間
    private const int MAX_TIME = 120;
    //! 追加時間
    private const int ADD_TIME = 10;
    //! トータル
    private const int TOTAL_MAX_TIME = 90;

    //! アニメ用スプライト
    private AnimationSprite[] f_animationSprites;
    //! 魚数
    private int f_catCount;
    //! 最大魚数
    private int f_maxCatCount;
    //! エフェクト
    private Effect[] f_effects;
    //! 魚キャラクタ
    private FishAttackCat[] f_cats;
    //! マップスピード
    private float f_mapspeed;
    //! エフェクト待ち
    private int f_effectWaitCount;
    //! 最終ゴール
    private Vector3 f_goal = new Vector3();
    //! 最後
    private bool f_exitable;
    //! カウンター
    private int f_count;
    //! 加点い％
    private float f_scorescale = 1.0f;
    //! 魚頭登場間隔
    private int f_attackCount = JUMP_TIME;

    //! アニメーションスプライト
    static string[] AnimationImages = {
        "play/assets/telop_fish_start_00_ssa",
        "play/assets/telop_fish_start_01_ssa",
        "play/assets/eff_fish_smoke00_00_ssa",
        "play/assets/eff_fish_smoke00_01_ssa",
        "play/assets/eff_fish_smoke00_02_ssa"
    };

    //! 初期化.
    public FishMongerAttack()
    {
    }

    //! タスク生成直後に呼ばれる.
    public override void OnAwake()
    {
        base.OnAwake();

        // The cats are every character after index 0. With one character this is 0, so f_cats
        // stays null and _Idle exits on its first update.
        f_maxCatCount = Work.characterGroup.GetNumCharacters() - 1;

        // idx starts at 1, so f_cats[i] holds character i + 1.
        int idx = 1;
        // The goal comes from character 0, and the sign of its x picks the camera side and the
        // telop variant.
        f_goal = Work.characterGroup.GetCharacter(0).GetFishmongerPosition();
        if (f_maxCatCount > 0)
        {
            f_cats = new FishAttackCat[f_maxCatCount];
            for (int i = 0; i < f_maxCatCount; i++)
            {
                f_cats[i] = new FishAttackCat();
                f_cats[i].character = Work.characterGroup.GetCharacter(idx);

                idx++;
            }
        }

        // スプライト生成.
        f_animationSprites = new AnimationSprite[ANIM_SPRITE_MAX];

        for (int i = 0; i < ANIM_SPRITE_MAX; i++)
        {
            // Four animation sprites are created: three smoke sprites and one telop sprite,
            // indexed by the ANIM_SPRITE constants.
            f_animationSprites[i] = AddSprite("AnimationSprite", "animFishSprite", true) as AnimationSprite;
        }
    }

    //! 再開時に呼ばれる.
    public override void OnStart()
    {
        base.OnStart();

        // Hides any fishmonger alert still on screen when the attack begins.
        Work.fishalert.SetInvisible();

        // The effect pool is allocated here, so ManageEffect and EntryEffect depend on OnStart
        // having run. A null slot is a free slot.
        f_effects = new Effect[EFFECT_MAX];

        for (int i = 0; i < EFFECT_MAX; i++)
        {
            f_effects[i] = null;
        }
    }

    //! 解放時に呼ばれる.
    public override void OnDestroy()
    {
        base.OnDestroy();

        // Stops the looping release sound that the first cat's landing starts on channel Play2.
        soundPlayer.StopSe(SoundPlayer.SeChannel.Play2, 0.5f);
        // Unloads the animations that _Telop loads.
        pdb.UnloadAnimation(AnimationImages);
    }

    //! 更新.
    public override void OnUpdate()
    {
        base.OnUpdate();

        switch (GetPhase())
        {
            case PHASE_IDLE: _Idle(); break;
            case PHASE_TELOP: _Telop(); break;
            case PHASE_EVENT: _Event(); break;
            case PHASE_END: _End(); break;
        }
    }

    //! アイドル.
    private void _Idle()
    {
        // Setup happens only on the first idle update; with no cats the task exits with -1 and
        // skips the camera work.
        if (phaseTime == 0)
        {
            if (f_maxCatCount == 0)
            {
                Exit(-1);
            }
            else
            {
                // 時停止.
                f_mapspeed = Work.map.GetLoopSpeed();
                // The current loop speed is kept in f_mapspeed before scrolling is stopped.
                Work.map.SetLoopSpeed(0.0f);

                // カメラ.
                if (f_goal.x > 0.0f)
                {
                    // The camera turns and shifts toward the goal's side: for x above 0 it yaws
                    // +10 and moves to x +1, otherwise it is mirrored. In both cases it sits 6
                    // units before the goal in z, with a 5-step move.
                    Work.cameras[0].SetRotation(40.0f, 10.0f, 0.0f, 5, Sprite.InterpolationMode.Sub);
                    Work.cameras[0].MovePosition(1.0f, 6.0f, f_goal.z - 6.0f, 5, Sprite.InterpolationMode.Sub);
                }
                else
                {
                    Work.cameras[0].SetRotation(40.0f, -10.0f, 0.0f, 5, Sprite.InterpolationMode.Sub);
                    Work.cameras[0].MovePosition(-1.0f, 6.0f, f_goal.z - 6.0f, 5, Sprite.InterpolationMode.Sub);
                }
            }
        }

        // Waiting until phaseTime 6 gives the 5-step camera move time to finish before the telop.
        if (phaseTime == 6)
        {
            SetPhase(PHASE_TELOP);
        }
    }

    //! テロップ.
    private void _Telop()
    {
        if (phaseTime == 0)
        {
            // 開始テロップ.
            pdb.LoadAnimation(AnimationImages, "SpritePrefabs/@@@@@/anime/");
            // A goal x below 0 plays telop variant 00, and zero or above plays 01.
            if (f_goal.x < 0)
            {
                f_animationSprites[ANIM_SPRITE_TELOP].PlayAnimation("telop_fish_start_00_ssa", false);
            }
            else
            {
                f_animationSprites[ANIM_SPRITE_TELOP].PlayAnimation("telop_fish_start_01_ssa", false);
            }
            f_animationSprites[ANIM_SPRITE_TELOP].SetPosition(0.0f, 0.0f, ConstParams.LAYER_GAME_TELOP);
            f_animationSprites[ANIM_SPRITE_TELOP].SetAnimationPlayCount(1);
            f_animationSprites[ANIM_SPRITE_TELOP].SetRenderTarget(8 /*0:osd 1:ui 8:pauseui*/, true);
            f_animationSprites[ANIM_SPRITE_TELOP].SetVisible(true);

            soundPlayer.PlaySeOneShot("jingle_attack");
        }

        // 再生終了待機
        if (!f_animationSprites[ANIM_SPRITE_TELOP].IsAnimationPlaying()
            || phaseTime > 30)
        {
            SetPhase(PHASE_EVENT);
        }
    }

    //! イベント.
    private void _Event()
    {
        // Cats move first, so the effect code below sees this update's f_catCount and f_exitable.
        UpdateCatMove();
        ManageEffect();

        // No bursts start until at least one cat has scored, and none once the last cat has
        // landed.
        if (f_catCount > 0)
        {
            // エフェクト出.
            if (f_effectWaitCount <= 0 && !f_exitable)
            {
                // One burst every 10 updates; the countdown below decrements this each update.
                f_effectWaitCount = 10;

                Vector3 p = new Vector3(f_goal.x, f_goal.y + 1.0f, f_goal.z - 0.9f);
                int rand = Random.Range(0, 100);

                // Random.Range(0, 100) gives 0 to 99. Below 8 scored cats the odds are 30% MusicA,
                // 30% Star and 40% Message. From 8 to 14 they are 25% each for MusicB, SmallFish,
                // Star and Message. From 15 up they are 20% each for five types.
                if (f_catCount < 8)
                {
                    if (rand < 30)
                    {
                        EntryEffect(EffectType.MusicA, p, 0, Random.Range(10, 50));
                    }
                    else if (rand < 60)
                    {
                        EntryEffect(EffectType.Star, p, 0, Random.Range(10, 50));
                    }
                    else
                    {
                        soundPlayer.PlaySeOneShot("voice_fever");
                        // Message effects are moved 0.2 nearer in z than the other effect types.
                        p.z -= 0.2f;
                        EntryEffect(EffectType.Message, p, 0, Random.Range(10, 50));
                    }
                }
                else if (f_catCount < 15)
                {
                    if (rand < 25)
                    {
                        EntryEffect(EffectType.MusicB, p, 0, Random.Range(10, 50));
                    }
                    else if (rand < 50)
                    {
                        EntryEffect(EffectType.SmallFish, p, 0, Random.Range(10, 50));
                    }
                    else if (rand < 75)
                    {
                        EntryEffect(EffectType.Star, p, 0, Random.Range(10, 50));
                    }
                    else
                    {
                        soundPlayer.PlaySeOneShot("voice_fever");
                        p.z -= 0.2f;
                        EntryEffect(EffectType.Message, p, 0, Random.Range(10, 50));
                    }
                }
                else
                {
                    if (rand < 20)
                    {
                        EntryEffect(EffectType.MusicA, p, 0, Random.Range(10, 50));
                    }
                    else if (rand < 40)
                    {
                        EntryEffect(EffectType.MusicB, p, 0, Random.Range(10, 50));
                    }
                    else if (rand < 60)
                    {
                        EntryEffect(EffectType.TunaFish, p, 0, Random.Range(10, 50));
                    }
                    else if (rand < 80)
                    {
                        EntryEffect(EffectType.Star, p, 0, Random.Range(10, 50));
                    }
                    else
                    {
                        soundPlayer.PlaySeOneShot("voice_fever");
                        p.z -= 0.2f;
                        EntryEffect(EffectType.Message, p, 0, Random.Range(10, 50));
                    }
                }
            }
        }

        // 待機
        if (f_effectWaitCount > 0)
        {
            f_effectWaitCount--;
        }

        // f_count counts updates spent in the Event phase only; IsExitAble compares it with
        // TOTAL_MAX_TIME.
        f_count++;
        // The event ends at exactly 120 + 10 × cats updates; for example, 5 cats end it at
        // phaseTime 170. The loop sound is stopped and the cat characters are removed before End.
        if (phaseTime == MAX_TIME + ADD_TIME * f_maxCatCount)
        {
            soundPlayer.StopSe(SoundPlayer.SeChannel.Play2, 0.5f);

            for (int i = 0; i < f_maxCatCount; i++)
            {
                Work.characterGroup.RemoveCharacter(f_cats[i].character, true);
            }
            SetPhase(PHASE_END);
        }
    }

    //! 終了.
    private void _End()
    {
        if (phaseTime == 0)
        {
            // The three smoke sprites shrink to zero over 3, 2 and 3 steps, and the task exits at
            // phaseTime 5.
            f_animationSprites[ANIM_SPRITE_SMOKE1].SetScale(0.0f, 0.0f, 1.0f, 3, Sprite.InterpolationMode.Linear);
            f_animationSprites[ANIM_SPRITE_SMOKE2].SetScale(0.0f, 0.0f, 1.0f, 2, Sprite.InterpolationMode.Linear);
            f_animationSprites[ANIM_SPRITE_SMOKE3].SetScale(0.0f, 0.0f, 1.0f, 3, Sprite.InterpolationMode.Linear);
        }

        if (phaseTime == 5)
        {
            Exit(-1);
        }
    }

    //! 魚の動.
    private void UpdateCatMove()
    {
        // 魚登.
        if (f_attackCount <= 0)
        {
            for (int i = 0; i < f_maxCatCount; i++)
            {
                if (f_cats[i].status == CAT_STATUS_WAIT)
                {
                    soundPlayer.PlaySeOneShot("se_jump");
                    f_cats[i].status = CAT_STATUS_JUMP;
                    // The launch position is captured here, and the jump interpolates from it.
                    f_cats[i].start = f_cats[i].character.GetGlobalPosition();
                    f_attackCount = 5;
                    break;
                }
            }
        }
        else
        {
            f_attackCount--;
        }

        // 動き.
        for (int i = 0; i < f_maxCatCount; i++)
        {
            FishAttackCat cat = f_cats[i];

            switch (cat.status)
            {
                case CAT_STATUS_JUMP:
                    {
                        // x and z move linearly from start to goal over JUMP_TIME steps while y
                        // stays fixed. For example, start.x 0, goal.x 2 and count 5 give x = 1.
                        // The cat reaches the goal on the step where count is 10.
                        float x = cat.start.x + (f_goal.x - cat.start.x) * cat.count / JUMP_TIME;
                        float y = cat.start.y;
                        float z = cat.start.z + (f_goal.z - cat.start.z) * cat.count / JUMP_TIME;
                        cat.character.SetPosition(x, z, y);
                        cat.count++;

                        // 煙出現
                        if (cat.count == SMOKE_TIME)
                        {
                            if (i > 0)
                            {
                                Character chara = Work.characterGroup.GetCharacter(0);

                                // スコア.
                                int score = (int)(50 * (f_catCount + 1) * GetLevelRate() * Work.PersentToRate(chara.GetCharacterTypeParams().fishmongerBonusRate));
                                Work.score += score;
                                Vector3 p = new Vector3(x, y, f_goal.z - 1.0f);
                                EntryEffect(EffectType.Score, p, score, Random.Range(10, 40));
                                Work.numCatBoxes++;

                                f_catCount++;

                                // The thresholds 8 and 15 match the effect tiers in _Event and
                                // switch smoke 1 to larger animations, restarting it at a tiny
                                // scale.
                                if (f_catCount == 8)
                                {
                                    // 小型魚.
                                    f_animationSprites[ANIM_SPRITE_SMOKE1].PlayAnimation("eff_fish_smoke00_01_ssa", false);
                                    f_animationSprites[ANIM_SPRITE_SMOKE1].SetScale(0.01f, 0.01f, 0.01f, 0, Sprite.InterpolationMode.Linear);
                                }

                                if (f_catCount == 15)
                                {
                                    // 大型魚.
                                    f_animationSprites[ANIM_SPRITE_SMOKE1].PlayAnimation("eff_fish_smoke00_02_ssa", false);
                                    f_animationSprites[ANIM_SPRITE_SMOKE1].SetScale(0.01f, 0.01f, 0.01f, 0, Sprite.InterpolationMode.Linear);
                                }
                            }
                        }

                        // A landing hides the cat and marks it stopped, so the movement switch no
                        // longer touches it.
                        if (cat.count >= JUMP_TIME)
                        {
                            // The first cat's landing starts the three smoke sprites. Their start
                            // frames (0, 5, 10) and z offsets (-1.0, -1.2, -1.4) stagger them, and
                            // each copies the camera rotation so it faces the view.
                            if (i == 0)
                            {
                                Vector3 rot = Work.cameras[0].GetRotation();

                                // 煙1.
                                f_animationSprites[ANIM_SPRITE_SMOKE1].PlayAnimation("eff_fish_smoke00_00_ssa", false);
                                f_animationSprites[ANIM_SPRITE_SMOKE1].SetScale(0.01f, 0.01f, 0.01f, 0, Sprite.InterpolationMode.Linear);
                                f_animationSprites[ANIM_SPRITE_SMOKE1].SetPosition(f_goal.x, 2.0f, f_goal.z - 1.0f);
                                f_animationSprites[ANIM_SPRITE_SMOKE1].SetRotation(rot.x, rot.y, rot.z, 0, Sprite.InterpolationMode.Linear);
                                f_animationSprites[ANIM_SPRITE_SMOKE1].SetVisible(true);
                                // 煙2.
                                f_animationSprites[ANIM_SPRITE_SMOKE2].PlayAnimation("eff_fish_smoke00_00_ssa", false);
                                f_animationSprites[ANIM_SPRITE_SMOKE2].SetCurrentFrame(5.0f);
                                f_animationSprites[ANIM_SPRITE_SMOKE2].SetScale(0.01f, 0.01f, 0.01f, 0, Sprite.InterpolationMode.Linear);
                                f_animationSprites[ANIM_SPRITE_SMOKE2].SetPosition(f_goal.x, 2.0f, f_goal.z - 1.2f);
                                f_animationSprites[ANIM_SPRITE_SMOKE2].SetRotation(rot.x, rot.y, rot.z, 0, Sprite.InterpolationMode.Linear);
                                f_animationSprites[ANIM_SPRITE_SMOKE2].SetVisible(true);
                                // 煙3.
                                f_animationSprites[ANIM_SPRITE_SMOKE3].PlayAnimation("eff_fish_smoke00_00_ssa", false);
                                f_animationSprites[ANIM_SPRITE_SMOKE3].SetCurrentFrame(10.0f);
                                f_animationSprites[ANIM_SPRITE_SMOKE3].SetScale(0.01f, 0.01f, 0.01f, 0, Sprite.InterpolationMode.Linear);
                                f_animationSprites[ANIM_SPRITE_SMOKE3].SetRotation(rot.x, rot.y, rot.z, 0, Sprite.InterpolationMode.Linear);
                                f_animationSprites[ANIM_SPRITE_SMOKE3].SetPosition(f_goal.x, 2.0f, f_goal.z - 1.4f);
                                f_animationSprites[ANIM_SPRITE_SMOKE3].SetVisible(true);

                                // The release sound loops on Play2 until _Event's time limit or
                                // OnDestroy stops it.
                                soundPlayer.PlaySe("se_release", 0.0f, true, SoundPlayer.SeChannel.Play2);

                                // スコア.
                                float x2 = f_goal.x;
                                float y2 = f_goal.y;
                                float z2 = f_goal.z - 1.0f;
                                int score = (int)(50 * (f_catCount + 1) * GetLevelRate());
                                Vector3 p = new Vector3(x2, y2, z2);
                                EntryEffect(EffectType.Score, p, score, Random.Range(10, 30));
                                Work.numCatBoxes++;

                                f_catCount++;
                            }

                            cat.character.Hide();

                            cat.status = CAT_STATUS_STOP;

                            // Cats launch in index order and share one jump length, so the last
                            // index lands last. Its landing removes all cat characters and sets
                            // f_exitable, which stops new bursts and lets IsExitAble return true.
                            if (i == f_maxCatCount - 1)
                            {
                                for (int c = 0; c < f_maxCatCount; c++)
                                {
                                    Work.characterGroup.RemoveCharacter(f_cats[c].character, true);
                                }

                                f_exitable = true;
                            }
                        }
                        break;
                    }
            }
        }
    }

    //! エフェクト管理.
    private void ManageEffect()
    {
        // Frees the slots of finished effects so EntryEffect can reuse them.
        for (int i = 0; i < EFFECT_MAX; i++)
        {
            if (f_effects[i] != null && f_effects[i].IsExited())
            {
                f_effects[i] = null;
            }
        }
    }

    //! エフェクト追加.
    private void EntryEffect(EffectType effect, Vector3 pos, int option, int option2 = 0)
    {
        int i;
        // Takes the first free slot; if all 16 are busy, an error is logged and the effect is not
        // created.
        for (i = 0; i < EFFECT_MAX; i++)
        {
            if (f_effects[i] == null)
            {
                f_effects[i] = AddTask("Effect", "effect", true) as Effect;
                f_effects[i].PlayEffect(effect, pos, option, option2);
                break;
            }
        }

        if (i == EFFECT_MAX)
        {
            Debug.LogError("effect entry error");
        }
    }

    //! メッセージエフェクト数取得.
    private int GetMessageEffectNum()
    {
        // Counts the live effects of type Message in the pool.
        int cnt = 0;
        for (int i = 0; i < EFFECT_MAX; i++)
        {
            if (f_effects[i] != null && f_effects[i].GetEffectType() == EffectType.Message)
            {
                cnt++;
            }
        }
        return cnt;
    }

    //! レベルによる倍率.
    private float GetLevelRate()
    {
        // Levels 1 to 7 map to these multipliers; level 3, for example, gives 2.
        float[] rates = {
            1,
            1.5f,
            2,
            2.5f,
            3,
            5,
            8,
        };

        // Levels 1 to 7 read rates[level - 1]; any other level returns 1.
        if (Work.level <= 0 || Work.level > rates.Length)
        {
            return 1.0f;
        }
        return rates[Work.level - 1];
    }

    //! 終了してよいか.
    public bool IsExitAble()
    {
        // Exit is allowed only after at least 90 event updates and after the last cat has landed.
        if (f_count < TOTAL_MAX_TIME)
        {
            return false;
        }

        return f_exitable;
    }
}
