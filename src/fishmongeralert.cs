/*
 * Shows a pause-UI warning made of one common alert sprite plus one directional sprite, holds it
 * for a fixed number of updates, then fades and hides it. StartAlert shows the sprites at full
 * alpha and loads f_alertTimeCount with ALERT_TIME_MAX. OnUpdate counts that value down, starts a
 * 5-step alpha fade when it reaches 5 and hides all three sprites at 0. Stop shortens a running
 * alert so the fade still plays, and SetInvisible hides the sprites at once. OnAwake must create
 * the sprites before OnStart configures them.
 */
using UnityEngine;

//! 魚屋さんアラート(タスク).
public class FishMongerAlert : Task
{
    //! 魚屋さん
    public enum FishAlertType
    {
        Left,
        Right,
    }


    //! アラート
    private const int ALERT_TIME_MAX = 60;

    //! 魚屋さん来るよ
    private const int SPRITE_ALERT = 0;
    //! (左から来る)
    private const int SPRITE_LEFT = 1;
    //! (右から来る)
    private const int SPRITE_RIGHT = 2;
    /// <summary>
    /// Sizes f_sprites; the three indices above must stay below this value.
    /// </summary>
    private const int SPRITE_MAX = 3;

    //! スプライト
    private Sprite[] f_sprites;

    //! アラートカウンタ
    private int f_alertTimeCount;

    //! 初期化.
    public FishMongerAlert()
    {
    }

    //! タスク生成直後に呼ばれる.
    public override void OnAwake()
    {
        base.OnAwake();

        f_sprites = new Sprite[SPRITE_MAX];
        // All three sprites are created the same way; OnStart gives each its own image and
        // position.
        for (int i = 0; i < SPRITE_MAX; i++)
        {
            f_sprites[i] = AddSprite("Sprite", "sprite", true);
        }
    }

    //! 再開時に呼ばれる.
    public override void OnStart()
    {
        base.OnStart();

        SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);

        f_sprites[SPRITE_ALERT].SetImage("icon_fish_alert00", Sprite.CenterPoint.Center, true);
        f_sprites[SPRITE_ALERT].SetPosition(0.0f, -100.0f, ConstParams.LAYER_PAUSE_UI + 10.0f);
        f_sprites[SPRITE_ALERT].SetRenderTarget(8 /*0:osd 1:ui 8:pauseui*/, true);
        f_sprites[SPRITE_ALERT].SetScale(1.0f, 1.0f, 1.0f, 0, Sprite.InterpolationMode.Linear);
        f_sprites[SPRITE_ALERT].SetVisible(false);

        // SPRITE_LEFT uses the "_r" image and SPRITE_RIGHT the "_l" image, and both are placed at
        // x 0, y -300, so only the image tells them apart.
        f_sprites[SPRITE_LEFT].SetImage("icon_fish_alert01_r", Sprite.CenterPoint.Center, true);
        f_sprites[SPRITE_LEFT].SetPosition(0.0f, -300.0f, ConstParams.LAYER_PAUSE_UI + 10.0f);
        f_sprites[SPRITE_LEFT].SetRenderTarget(8 /*0:osd 1:ui 8:pauseui*/, true);
        f_sprites[SPRITE_LEFT].SetScale(1.0f, 1.0f, 1.0f, 0, Sprite.InterpolationMode.Linear);
        f_sprites[SPRITE_LEFT].SetVisible(false);

        f_sprites[SPRITE_RIGHT].SetImage("icon_fish_alert01_l", Sprite.CenterPoint.Center, true);
        f_sprites[SPRITE_RIGHT].SetPosition(-0.0f, -300.0f, ConstParams.LAYER_PAUSE_UI + 10.0f);
        f_sprites[SPRITE_RIGHT].SetScale(1.0f, 1.0f, 1.0f, 0, Sprite.InterpolationMode.Linear);
        f_sprites[SPRITE_RIGHT].SetRenderTarget(8 /*0:osd 1:ui 8:pauseui*/, true);
        f_sprites[SPRITE_RIGHT].SetVisible(false);
    }

    //! 解放時に呼ばれる.
    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    //! 更新.
    public override void OnUpdate()
    {
        base.OnUpdate();

        // A count of zero means no alert is running, so the counter never goes below zero.
        if (f_alertTimeCount > 0)
        {
            f_alertTimeCount--;
            if (f_alertTimeCount == 0)
            {
                f_sprites[SPRITE_ALERT].SetVisible(false);
                f_sprites[SPRITE_LEFT].SetVisible(false);
                f_sprites[SPRITE_RIGHT].SetVisible(false);
            }

            // From 60, the count reaches 5 on the 55th update and starts a fade over 5 steps, then
            // reaches 0 on the 60th update, where the sprites are hidden.
            if (f_alertTimeCount == 5)
            {
                f_sprites[SPRITE_ALERT].SetAlpha(0.0f, 5, Sprite.InterpolationMode.Sub);
                f_sprites[SPRITE_LEFT].SetAlpha(0.0f, 5, Sprite.InterpolationMode.Sub);
                f_sprites[SPRITE_RIGHT].SetAlpha(0.0f, 5, Sprite.InterpolationMode.Sub);
            }
        }
    }

    //! 開始.
    public void StartAlert(FishAlertType type)
    {
        soundPlayer.PlaySeOneShot("se_fish");
        // Any value other than Left is shown as the right-hand alert.
        if (type == FishAlertType.Left)
        {
            f_sprites[SPRITE_LEFT].SetVisible(true);
            f_sprites[SPRITE_LEFT].SetAlpha(255.0f, 0, Sprite.InterpolationMode.Linear);
            f_sprites[SPRITE_RIGHT].SetVisible(false);
        }
        else
        {
            f_sprites[SPRITE_RIGHT].SetVisible(true);
            f_sprites[SPRITE_RIGHT].SetAlpha(255.0f, 0, Sprite.InterpolationMode.Linear);
            f_sprites[SPRITE_LEFT].SetVisible(false);
        }
        f_sprites[SPRITE_ALERT].SetVisible(true);
        f_sprites[SPRITE_ALERT].SetAlpha(255.0f, 0, Sprite.InterpolationMode.Linear);
        // Calling StartAlert again during an alert restarts the full 60-update duration.
        f_alertTimeCount = ALERT_TIME_MAX;
    }

    //! 終了.
    public void Stop()
    {
        // The count is set to 6, not 5, because the next update decrements it to 5 and so still
        // triggers the fade. Counts at or below 6 are left alone, so an alert that is already
        // fading or idle is not changed.
        if (f_alertTimeCount > 6)
        {
            f_alertTimeCount = 6;
        }
    }

    //! 消す.
    public void SetInvisible()
    {
        // The counter is left as it is, so a running countdown still reaches its fade and hide
        // steps.
        f_sprites[SPRITE_ALERT].SetVisible(false);
        f_sprites[SPRITE_LEFT].SetVisible(false);
        f_sprites[SPRITE_RIGHT].SetVisible(false);
    }
}
