/*
 * A settings screen that runs as a per-frame phase machine: it slides the menu panels in, lets the
 * player change BGM and SE volume with sliders, opens a help dialog, a support page or a purchase
 * task, then slides the panels out and exits. OnUpdate dispatches on GetPhase, and each phase
 * handler does its setup when GetPhaseTime() is 0 and polls on later frames. The two MenuSprite
 * slots are created in OnAwake but only laid out on the first OpenMainMenu call, and
 * f_mainMenuCreated guards every later layout and enable call. Volume edits go straight into
 * Work.systemData, which is written to file only when the back button is decided.
 */
using UnityEngine;

public class Setting : Task
{
    // フェーズ
    private const int PHASE_FADE_IN = 0;
    private const int PHASE_SELECT = 1;
    private const int PHASE_TUTORIAL = 2;
    private const int PHASE_FADE_OUT = 3;
    private const int PHASE_PURCHASE = 4;

    // メニュー
    private const int MENU_SETTING_BOTTOM = 0;
    private const int MENU_SETTING_MIDDLE = 1;
    /// <summary>
    /// The two MENU_SETTING indices select slots in f_menuSprites, MENU_MAX is its length, and
    /// MenuImages lists the images in the same order.
    /// </summary>
    private const int MENU_MAX = 2;

    // メニュー
    private MenuSprite[] f_menuSprites;

    // ダイアログ
    private Dialog f_dialog;

    // 作成フラグ
    private bool f_mainMenuCreated;

    // 終了コード
    private int f_exitCode;

    // BGM/SEアイコンフラグ
    private bool[] f_bgmIconActived = new bool[2];
    /// <summary>
    /// Index 0 caches whether the mute icon is shown and index 1 the sound icon, so each Show...
    /// method calls SetVisible only when the state really changes.
    /// </summary>
    private bool[] f_seIconActived = new bool[2];

    // 状態
    private int f_state;

    // 演出中フラグ
    private bool f_bgmChanged;
    /// <summary>
    /// These stay true while a touch is held after a slider change, so _Select keeps reapplying the
    /// volume every frame until the touch ends.
    /// </summary>
    private bool f_seChanged;

    // SEチャンネル
    private SoundPlayer.SeChannel f_seChannel = SoundPlayer.SeChannel.Unset;

    // サポートページURL
    private readonly string SUPPORT_URL = "http://support.example/game_support";

    // バンドルバージョン
    private string f_bundleVersion = string.Empty;

    public Setting()
    {
    }

    // メニュー
    private static string[] MenuImages = new string[]
    {
        "setting/menu_setting_bottom",
        "setting/menu_setting_middle"
    };

    // チュートリアルテキスト番号
    private static int[] TutorialTextNos = new int[]
    {
        11,  // 自己紹介
        0,   // ゲームに勝利する
        1,   // ゲームオーバーになる
        2,   // 操作説明
        3,   // 収益ボタンリザルト表示
        4,   // 収益ボタン書き換え
        5,   // 収益ボタンマジック
        6,   // 収益ボタンアイテム配置
        7,   // 収益ボタンGET！
        8,   // 収益ボタンランクアップ
        9,   // 計算失敗！
        10,  // やりなおし
        12,  // XPパネルの使い方（説明編）
        13,  // XPパネルの使い方（解説編）
    };

    public override void OnAwake()
    {
        base.OnAwake();

        // セットアップ

        // メニュー

        pdb.LoadMenu(MenuImages, "MenuPrefabs/@@@@@/");

        // The menu images are loaded before the sprites that use them, and OnDestroy unloads the
        // same MenuImages list.
        f_menuSprites = new MenuSprite[MENU_MAX];

        for (int i = 0; i < MENU_MAX; i++)
        {
            // Each slot gets an empty MenuSprite here; its menu content and position are assigned
            // later by OpenMainMenu.
            f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite", true);
        }

        // 背景

        Work.cameras[0].SetBackGroundColor(Utility.ToColor(255, 255, 255, 255));

        // BGMアイコンフラグ

        for (int i = 0; i < f_bgmIconActived.Length; i++)
        {
            // The icon flags start true so that the Show...(false) calls in OpenMainMenu really
            // hide the icons instead of being skipped as no change.
            f_bgmIconActived[i] = true;
        }

        // SEアイコンフラグ

        for (int i = 0; i < f_seIconActived.Length; i++)
        {
            f_seIconActived[i] = true;
        }

        // バージョン情報

        f_bundleVersion = "Ver." + CurrentBundleVersion.version;
    }

    public override void OnStart()
    {
        base.OnStart();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Releases the menus loaded in OnAwake with the same MenuImages list.
        pdb.UnloadMenu(MenuImages);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // Handlers treat a phase time of 0 as their first frame, so any setup they do runs once
        // per entry into the phase.
        switch (GetPhase())
        {
            case PHASE_FADE_IN:
                _FadeIn();
                break;
            case PHASE_SELECT:
                _Select();
                break;
            case PHASE_TUTORIAL:
                _Tutorial();
                break;
            case PHASE_FADE_OUT:
                _FadeOut();
                break;
            case PHASE_PURCHASE:
                _Purchase();
                break;
        }
    }

    // フェードイン
    private void _FadeIn()
    {
        // On the first frame the panels are built and start sliding; on later frames the phase
        // only waits for the middle panel to stop.
        if (GetPhaseTime() == 0)
        {
            // メニューを開く
            OpenMainMenu(15);

            //--------------------------------------------------
            // BGM/SE音量の読み込み
            //--------------------------------------------------

            f_menuSprites[MENU_SETTING_MIDDLE].SetSliderValue(
                "slider_bgm", Work.systemData.bgmVolume
            );

            // Sliders start at the stored volumes, so the first comparison in _Select is made
            // against the saved value.
            f_menuSprites[MENU_SETTING_MIDDLE].SetSliderValue(
                "slider_se", Work.systemData.seVolume
            );

            // Called after OpenMainMenu because it does nothing until f_mainMenuCreated is set.
            OpenBottomButton();
        }
        else
        {
            // メニュー移動が終了したら選択へ
            if (!IsMovingMenu())
            {
                // The ad banner is opened only if it is idle, then input is handed to the
                // selection phase.
                if (Work.adBanner.IsIdled()) Work.adBanner.Open();
                SetPhase(PHASE_SELECT);
            }
        }
    }

    // 選択
    private void _Select()
    {
        // Selection controls are re-enabled on every entry, since OpenMainMenu, _Tutorial and
        // _FadeOut disable them.
        if (GetPhaseTime() == 0)
        {
            // 選択ボタンを有効化
            EnableSelectButton();
        }

        // 音量変更時の後処理
        if (SystemWork.touchPointer.GetTouchStatus(0) != Sprite.TouchStatus.Began &&
            SystemWork.touchPointer.GetTouchStatus(0) != Sprite.TouchStatus.Moved &&
            SystemWork.touchPointer.GetTouchStatus(0) != Sprite.TouchStatus.Stationary)
        {
            // Touch 0 is no longer down, so a change left over from the last drag stops forcing
            // the volume to be reapplied.
            if (f_seChanged)  f_seChanged = false;
            if (f_bgmChanged) f_bgmChanged = false;
        }

        // BGM変更時
        if (f_menuSprites[MENU_SETTING_MIDDLE].IsSliderVolumeChanged("slider_bgm")
            || f_bgmChanged)
        {
            // スライダー値の取得
            if (f_menuSprites[MENU_SETTING_MIDDLE].IsSliderVolumeChanged("slider_bgm"))
            {
                // アイコンの表示
                if (Work.systemData.bgmVolume <
                    f_menuSprites[MENU_SETTING_MIDDLE].GetSliderValue("slider_bgm"))
                {
                    // The stored volume is compared with the slider before being overwritten
                    // below: for example, stored 0.5 and slider 0.7 show the sound icon, while
                    // slider 0.3 or an equal value shows the mute icon.
                    ShowBgmMuteIcon(false);
                    ShowBgmSoundIcon(true);
                }
                else
                {
                    ShowBgmMuteIcon(true);
                    ShowBgmSoundIcon(false);
                }
            }

            // 変更を「実際に」BGMを鳴らす
            f_bgmChanged = true;
            // The slider value is written to the system data and applied to the BGM player on
            // every frame this branch runs, not only when the drag ends.
            Work.systemData.bgmVolume
                = f_menuSprites[MENU_SETTING_MIDDLE].GetSliderValue("slider_bgm");
            soundPlayer.SetBgmVolume(Work.systemData.bgmVolume);
        }
        else
        {
            // With no change and no held touch, both BGM icons are hidden.
            ShowBgmMuteIcon(false);
            ShowBgmSoundIcon(false);
        }

        // SE変更時
        if (f_menuSprites[MENU_SETTING_MIDDLE].IsSliderVolumeChanged("slider_se")
            || f_seChanged)
        {
            // スライダー値の取得
            if (f_menuSprites[MENU_SETTING_MIDDLE].IsSliderVolumeChanged("slider_se"))
            {
                // アイコンの表示
                if (Work.systemData.seVolume <
                    f_menuSprites[MENU_SETTING_MIDDLE].GetSliderValue("slider_se"))
                {
                    // Same comparison as for BGM: a rise over the stored SE volume shows the sound
                    // icon, and anything else shows the mute icon.
                    ShowSeMuteIcon(false);
                    ShowSeSoundIcon(true);
                }
                else
                {
                    ShowSeSoundIcon(false);
                    ShowSeMuteIcon(true);
                }
            }

            // 変更を「実際に」SEを鳴らす
            f_seChanged = true;
            // The SE slider also sets the voice volume, so both follow the same value.
            Work.systemData.seVolume = f_menuSprites[MENU_SETTING_MIDDLE].GetSliderValue("slider_se");
            soundPlayer.SetSeVolume(Work.systemData.seVolume);
            soundPlayer.SetVoiceVolume(Work.systemData.seVolume);

            // SEチューニング
            if (!soundPlayer.IsSePlaying(f_seChannel))
            {
                // A preview sound is started only when the previous one has stopped, so a long
                // drag plays repeated single previews instead of stacking them.
                f_seChannel = soundPlayer.PlaySe(
                    "se_decision", 0.0f, false, SoundPlayer.SeChannel.Unset
                );
            }
        }
        else
        {
            // With no SE change and no held touch, both SE icons are hidden.
            ShowSeMuteIcon(false);
            ShowSeSoundIcon(false);
        }

        // チュートリアルフェーズへ
        if (f_menuSprites[MENU_SETTING_MIDDLE].IsButtonDecided("button_l_help"))
        {
            // Controls are disabled on the tutorial phase's first frame, so the slider and buttons
            // stay inert while the dialog is open.
            SetPhase(PHASE_TUTORIAL);
        }

        // サポートページオープン
        if (f_menuSprites[MENU_SETTING_MIDDLE].IsButtonDecided("button_l_support"))
        {
            // The support page opens without leaving the selection phase, so the menu stays usable
            // on return.
            soundPlayer.PlaySeOneShot("se_decision");
            Utility.BrowseURL(SUPPORT_URL);
        }

        // 戻るボタン
        if (f_menuSprites[MENU_SETTING_BOTTOM].IsButtonDecided("button_m_back"))
        {
            // The updated flag is set before saving, and the exit code is stored for _FadeOut to
            // pass to Exit once the panels have left.
            Work.systemData.updated = true;

            // 保存
            FileManager.SaveSystemData(Work.systemData);

            f_exitCode = ConstParams.EXIT_CODE_TO_MENU;
            SetPhase(PHASE_FADE_OUT);
        }

        // 課金メニューからの返り値
        if (Work.purchaseMenu.GetPurchaseSelect()
            != PurchaseMenu.PurchaseSelect.Unset)
        {
            // Any purchase menu result other than Unset starts the purchase phase, which waits for
            // a wipe before creating the Purchase task.
            SetPhase(PHASE_PURCHASE);
        }
    }

    // チュートリアル
    private void _Tutorial()
    {
        if (GetPhaseTime() == 0)
        {
            // 選択ボタン無効化
            DisableSelectButton();
        }

        // チュートリアル構築指示
        if (f_dialog == null)
        {
            // The dialog is created on the first frame that f_dialog is null and built from the
            // TutorialTextNos list.
            f_dialog = AddTask("Dialog", "dialog", true) as Dialog;
            f_dialog.InitializeHowToPlay(
                TutorialTextNos,
                -256.0f
            );
        }
        else
        {
            // 終了していたら、フェーズを切り替える
            if (f_dialog.IsExited())
            {
                // Returning to selection re-enables the controls on that phase's first frame.
                SetPhase(PHASE_SELECT);
            }
        }
    }

    // フェードアウト
    private void _FadeOut()
    {
        if (GetPhaseTime() == 0)
        {
            // Controls are disabled before the slide-out so no input is taken during the exit, and
            // Exit is called only once the middle panel has stopped.
            DisableSelectButton();

            // メニューを閉じる
            CloseMainMenu(15);
            CloseBottomButton();
        }
        else
        {
            // メニュー移動が終了したら終了へ
            if (!IsMovingMenu()) Exit(f_exitCode);
        }
    }

    // 課金
    private void _Purchase()
    {
        if (GetPhaseTime() == 0)
        {
            // f_state steps through the purchase flow: 0 waits for the white fade-out, 1 creates
            // the Purchase task and waits for it to exit, and 2 waits for the white fade-in.
            f_state = 0;

            Work.wipe.Play(Wipe.WipeType.WhiteFadeOut, ConstParams.LAYER_WIPE);
        }
        else if (f_state == 0)
        {
            // ホワイトワイプを待つ
            if (!Work.wipe.IsPlaying()) f_state++;
        }
        else if (f_state == 1)
        {
            // タスク生成
            if (Work.purchase == null)
            {
                // The background color and the shared Work.purchase and Work.scene are set once,
                // when no purchase task exists yet.
                Work.cameras[0].SetBackGroundColor(
                    Utility.ToColor(222, 250, 255, 255)
                );

                Work.purchase = AddTask("Purchase", "purchase", true) as Purchase;
                Work.scene    = ConstParams.SCENE_PUECHASE;
            }
            else
            {
                // 終了待ち
                if (Work.purchase.IsExited())
                {
                    // When the purchase task exits, the white fade-in starts and the flow moves to
                    // its last step.
                    Work.wipe.Play(Wipe.WipeType.WhiteFadeIn, ConstParams.LAYER_WIPE);
                    f_state++;
                }
            }
        }
        else if (f_state == 2)
        {
            // ホワイトワイプを待つ
            if (!Work.wipe.IsPlaying())
            {
                // f_state is reset so the next purchase starts from the fade-out step.
                f_state = 0;
                SetPhase(PHASE_SELECT);
            }
        }
    }

    //--------------------------------------------------
    // メニュー制御
    //--------------------------------------------------

    // メインメニューを開く
    private void OpenMainMenu(int time = 5)
    {
        // 生成されていなければ生成する
        if (!f_mainMenuCreated)
        {
            //----------------------------------------
            // メニュー
            //----------------------------------------

            f_menuSprites[MENU_SETTING_MIDDLE].SetMenu("menu_setting_middle", true);
            // Runs only on the first call, and sets each panel's menu, position and text once.
            f_menuSprites[MENU_SETTING_MIDDLE].SetPosition(
                0.0f, 1024.0f, ConstParams.LAYER_SETTING_UI
            );
            // Shows the "Ver." string built in OnAwake on the middle panel.
            f_menuSprites[MENU_SETTING_MIDDLE].SetText("text_00", f_bundleVersion);

            f_menuSprites[MENU_SETTING_BOTTOM].SetMenu("menu_setting_bottom", true);
            f_menuSprites[MENU_SETTING_BOTTOM].SetScreenAlignment(
                Sprite.ScreenAlignment.Bottom
            );
            // The back button plays the cancel SE when decided, while the support button's
            // decision SE is played by _Select.
            f_menuSprites[MENU_SETTING_BOTTOM].SetButtonSound(
                "button_m_back", "se_cancel", MenuSprite.ButtonEventType.Decided
            );
            // The bottom bar is placed at y -420, the same offset that OpenBottomButton and
            // CloseBottomButton use.
            f_menuSprites[MENU_SETTING_BOTTOM].SetPosition(
                0.0f, -420.0f, ConstParams.LAYER_SETTING_UI
            );

            //----------------------------------------
            // アイコン
            //----------------------------------------

            // アイコンは最初は全部オフで始める
            ShowBgmMuteIcon(false);
            // All four icons start hidden, and the cached flags are updated to match.
            ShowBgmSoundIcon(false);
            ShowSeMuteIcon(false);
            ShowSeSoundIcon(false);

            //----------------------------------------
            // その他
            //----------------------------------------

            // 作成済みに
            f_mainMenuCreated = true;

            // ボタンを“無効”に
            DisableSelectButton();
        }

        // Each call snaps the middle panel to y 1024 before moving it to 0, so it always slides in
        // the whole way; _FadeIn passes 15 against the default 5 for the bottom bar.
        f_menuSprites[MENU_SETTING_MIDDLE].SetPosition(
            0.0f, 1024.0f, ConstParams.LAYER_SETTING_UI
        );
        f_menuSprites[MENU_SETTING_MIDDLE].MovePosition(
            0.0f, 0.0f, ConstParams.LAYER_SETTING_UI,
            time, Sprite.InterpolationMode.Sub
        );
    }

    // メインメニューを閉じる
    private void CloseMainMenu(int time = 5)
    {
        if (f_mainMenuCreated)
        {
            // Mirror of OpenMainMenu: the panel is snapped to 0 and moved back to y 1024 over
            // time.
            f_menuSprites[MENU_SETTING_MIDDLE].SetPosition(
                0.0f, 0.0f, ConstParams.LAYER_SETTING_UI
            );
            f_menuSprites[MENU_SETTING_MIDDLE].MovePosition(
                0.0f, 1024.0f, ConstParams.LAYER_SETTING_UI,
                time, Sprite.InterpolationMode.Add
            );
        }
    }

    // メニューを移動中か
    private bool IsMovingMenu()
    {
        // Before the menu exists nothing is moving, so phases waiting on this continue at once.
        if (!f_mainMenuCreated) return false;
        // Only the middle panel is checked; in _FadeIn its move of 15 is longer than the bottom
        // bar's default of 5, so the bar has usually finished first.
        return f_menuSprites[MENU_SETTING_MIDDLE].IsPositionMoving();
    }

    // 下部ボタンを開く
    private void OpenBottomButton(int time = 5)
    {
        if (f_mainMenuCreated)
        {
            // The bottom bar is made visible, then slid from y -420 to 0.
            f_menuSprites[MENU_SETTING_BOTTOM].SetVisible("menu_setting_bottom", true);
            f_menuSprites[MENU_SETTING_BOTTOM].SetPosition(
                0.0f, -420.0f, ConstParams.LAYER_SETTING_UI
            );
            f_menuSprites[MENU_SETTING_BOTTOM].MovePosition(
                0.0f, 0.0f, ConstParams.LAYER_SETTING_UI,
                time, Sprite.InterpolationMode.Sub
            );
        }
    }

    // 下部ボタンを閉じる
    private void CloseBottomButton(int time = 5)
    {
        if (f_mainMenuCreated)
        {
            // The bottom bar is snapped to 0 and moved back to -420, the reverse of
            // OpenBottomButton.
            f_menuSprites[MENU_SETTING_BOTTOM].SetPosition(
                0.0f, 0.0f, ConstParams.LAYER_SETTING_UI
            );
            f_menuSprites[MENU_SETTING_BOTTOM].MovePosition(
                0.0f, -420.0f, ConstParams.LAYER_SETTING_UI,
                time, Sprite.InterpolationMode.Add
            );
        }
    }

    // 選択ボタンを有効化
    private void EnableSelectButton()
    {
        // Does nothing before OpenMainMenu has run, like the other guarded menu helpers.
        if (f_mainMenuCreated)
        {
            f_menuSprites[MENU_SETTING_MIDDLE].EnableSlider("slider_bgm");
            f_menuSprites[MENU_SETTING_MIDDLE].EnableSlider("slider_se");

            f_menuSprites[MENU_SETTING_MIDDLE].EnableButton("button_l_help");
            f_menuSprites[MENU_SETTING_MIDDLE].EnableButton("button_l_support");

            f_menuSprites[MENU_SETTING_BOTTOM].EnableButton("button_m_back");
        }
    }

    // 選択ボタンを無効化
    private void DisableSelectButton()
    {
        if (f_mainMenuCreated)
        {
            // Exact counterpart of EnableSelectButton, covering the same two sliders and three
            // buttons.
            f_menuSprites[MENU_SETTING_MIDDLE].DisableSlider("slider_bgm");
            f_menuSprites[MENU_SETTING_MIDDLE].DisableSlider("slider_se");

            f_menuSprites[MENU_SETTING_MIDDLE].DisableButton("button_l_help");
            f_menuSprites[MENU_SETTING_MIDDLE].DisableButton("button_l_support");

            f_menuSprites[MENU_SETTING_BOTTOM].DisableButton("button_m_back");
        }
    }

    // アイコンの表示ステータスオン/オフ

    private void ShowBgmMuteIcon(bool actived)
    {
        // SetVisible is called only when the requested state differs from the cached flag in
        // f_bgmIconActived[0].
        if (actived)
        {
            if (!f_bgmIconActived[0])
            {
                f_bgmIconActived[0] = true;
                f_menuSprites[MENU_SETTING_MIDDLE].SetVisible("obj_bgm_mute_sel", true);
            }
        }
        else
        {
            if (f_bgmIconActived[0])
            {
                f_bgmIconActived[0] = false;
                f_menuSprites[MENU_SETTING_MIDDLE].SetVisible("obj_bgm_mute_sel", false);
            }
        }
    }

    /// <summary>
    /// Same pattern as ShowBgmMuteIcon, using f_bgmIconActived[1] for the BGM sound icon.
    /// </summary>
    private void ShowBgmSoundIcon(bool actived)
    {
        if (actived)
        {
            if (!f_bgmIconActived[1])
            {
                f_bgmIconActived[1] = true;
                f_menuSprites[MENU_SETTING_MIDDLE].SetVisible("obj_bgm_sound_sel", true);
            }
        }
        else
        {
            if (f_bgmIconActived[1])
            {
                f_bgmIconActived[1] = false;
                f_menuSprites[MENU_SETTING_MIDDLE].SetVisible("obj_bgm_sound_sel", false);
            }
        }
    }

    /// <summary>
    /// Same pattern, using f_seIconActived[0] for the SE mute icon.
    /// </summary>
    private void ShowSeMuteIcon(bool actived)
    {
        if (actived)
        {
            if (!f_seIconActived[0])
            {
                f_seIconActived[0] = true;
                f_menuSprites[MENU_SETTING_MIDDLE].SetVisible("obj_se_mute_sel", true);
            }
        }
        else
        {
            if (f_seIconActived[0])
            {
                f_seIconActived[0] = false;
                f_menuSprites[MENU_SETTING_MIDDLE].SetVisible("obj_se_mute_sel", false);
            }
        }
    }

    /// <summary>
    /// Same pattern, using f_seIconActived[1] for the SE sound icon.
    /// </summary>
    private void ShowSeSoundIcon(bool actived)
    {
        if (actived)
        {
            if (!f_seIconActived[1])
            {
                f_seIconActived[1] = true;
                f_menuSprites[MENU_SETTING_MIDDLE].SetVisible("obj_se_sound_sel", true);
            }
        }
        else
        {
            if (f_seIconActived[1])
            {
                f_seIconActived[1] = false;
                f_menuSprites[MENU_SETTING_MIDDLE].SetVisible("obj_se_sound_sel", false);
            }
        }
    }
}
