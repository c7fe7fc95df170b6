/*
 * Runs the cat customisation screen as a phase machine. OnUpdate calls one handler for the current
 * phase, and each handler moves on through SetPhase. Setup counts the character types and builds a
 * character and a lock sprite per type on a rotating back wheel, then slides in the cat-button,
 * info and bottom menus. From the select phase the player can page between types, pick an owned
 * cat, buy an unlock or a level-up, or confirm and exit. A purchase debits money or coins, raises
 * saved levels, may unlock more cats, saves, reports achievement progress through the connect
 * phase, and then shows queued success dialogs. The state they share is f_selectType with
 * f_characterInfos and f_characterLevelInfos; UpdateCharacterInfo must rebuild these before any
 * info or button refresh reads them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Customize : Task {
    /// <summary>
    /// Holds one shake started by ShakeMenu: the back menu's rest position, the bound of the random
    /// offset, and an update budget. UpdateShakeMenu counts the budget up and then restores the
    /// rest position. processing is the on/off flag that both methods read.
    /// </summary>
    protected class ShakeInfo
    {
        public Vector3		savePosition;
        public float		shakeParam;
        public bool			processing;
        public int			targetFrameCount;
        public int			elapsedFrameCount;
    }

    /// <summary>
    /// Phase ids passed to SetPhase and dispatched in OnUpdate. Their numeric order matters,
    /// because UpdateCharacterAnimation tests GetPhase() &gt;= PHASE_SELECT, so INIT and OPEN never
    /// sway. A new phase needs a case in OnUpdate and a value chosen with that comparison in mind.
    /// </summary>
    private const int PHASE_INIT            = (0);
    private const int PHASE_OPEN            = (1);
    private const int PHASE_SELECT          = (2);
    private const int PHASE_BUY_CHECK       = (3);
    private const int PHASE_BUY             = (4);
    private const int PHASE_SUCCESS         = (5);
    private const int PHASE_ERROR           = (6);
    private const int PHASE_PURCHASE        = (7);
    private const int PHASE_CHANGE_GROUP    = (8);
    private const int PHASE_CLOSE           = (9);
    private const int PHASE_FADE_OUT        = (10);
    private const int PHASE_CONNECT         = (11);
    private const int PHASE_CONNECT_ERROR   = (12);

    /// <summary>
    /// Indexes into f_menuSprites, which OnAwake sizes to MENU_MAX, that is 5. ShakeMenu and
    /// UpdateShakeMenu use the literal index 4 (MENU_CUSTOMIZE_BACK) and UpdateDecideButton uses
    /// the literal 0 (MENU_CUSTOMIZE_BOTTOM). Renumbering these constants therefore changes which
    /// menu those methods move.
    /// </summary>
    private const int MENU_CUSTOMIZE_BOTTOM     = (0);
    private const int MENU_CUSTOMIZE_MIDDLE_0   = (1);
    private const int MENU_CUSTOMIZE_MIDDLE_1   = (2);
    private const int MENU_CUSTOMIZE_TOP        = (3);
    private const int MENU_CUSTOMIZE_BACK       = (4);
    private const int MENU_MAX  = (MENU_CUSTOMIZE_BACK + 1);

    /// <summary>
    /// Read by _Error to choose its dialog. NO_ACQUISITION, set by _Select for a locked cat, gives
    /// an Ok dialog that returns to PHASE_SELECT. INSUFFICIENT_MONEY, set by _Buy, gives a Yes/No
    /// dialog whose Yes goes to PHASE_PURCHASE.
    /// </summary>
    private const int DIALOG_TYPE_NO_ACQUISITION       = (0);
    private const int DIALOG_TYPE_INSUFFICIENT_MONEY   = (1);

    /// <summary>
    /// Skill ids that are also indexes into SkillNames. UpdateCharacterInfo turns a skill name into
    /// its id by finding it in SkillNames, and GetSkillEffectValue and GetSkillAttachment switch on
    /// that id. Entry k of SkillNames must therefore be the name for id k, for all 16 ids.
    /// </summary>
    private const int SKILL_TYPE_SCORE_BONUS            = (0);
    private const int SKILL_TYPE_JUMP_POWER             = (1);
    private const int SKILL_TYPE_JUMP_COUNT             = (2);
    private const int SKILL_TYPE_CAT_BOX_BONUS          = (3);
    private const int SKILL_TYPE_LOST_ARTICLE_SUCTION   = (4);
    private const int SKILL_TYPE_FEVER_BONUS            = (5);
    private const int SKILL_TYPE_EAT_CAT                = (6);
    private const int SKILL_TYPE_COIN_BONUS             = (7);
    private const int SKILL_TYPE_ALIVE_COUNT            = (8);
    private const int SKILL_TYPE_LOST_ARTICLE_TIME      = (9);
    private const int SKILL_TYPE_CANNED_TUNA_TIME       = (10);
    private const int SKILL_TYPE_COIN_SCORE             = (11);
    private const int SKILL_TYPE_FISHMONGER_BONUS       = (12);
    private const int SKILL_TYPE_SPYKIT_BONUS           = (13);
    private const int SKILL_TYPE_FEVER_TIME             = (14);
    private const int SKILL_TYPE_EAT_CAT_BONUS          = (15);

    /// <summary>
    /// Chooses the dialog _Success builds for a queued entry. LevelUp opens the level-up dialog
    /// with the level-up jingle. Unlock opens the unlock dialog with the cat's name filled into the
    /// text, plus the unlock jingle.
    /// </summary>
    public enum SuccessType
    {
        LevelUp = 0,
        Unlock,
    }

    private enum State
    {
        OPEN_CREATE_BACKMENU = 0,
        OPEN_CHECK_BACKMENU,
        OPEN_SETUP_CHARACTER,
        OPEN_CREATE_INFOMENU,
    }

    /// <summary>
    /// One cat of the currently selected type. UpdateCharacterInfo rebuilds these and sorts them by
    /// numeric id, so index i lines up with cat button i in the middle menu. acquisition is copied
    /// from Work.IsAcquisitionCharacter at rebuild time, and _Buy also sets it in place when it
    /// unlocks a cat.
    /// </summary>
    private class CharacterInfo
    {
        public string   id;
        public string   name;
        public int      type;
        public bool     acquisition;
        public string   unlockConditions;
        public string   skillExplanation;
    }

    /// <summary>
    /// Per-type state indexed by f_selectType, one entry for each run of equal types in
    /// Work.characterParamList. numMoney and numCoins are the price of the next level, while
    /// unlockId and pairType come from the current level's parameters. skillNames holds display
    /// strings with value and direction; baseSkillNames holds only the direction.
    /// </summary>
    private class CharacterLevelInfo
    {
        public int      type;
        public int      level;
        public bool     acquisition;
        public string   explanatory;
        public int      numMoney;
        public int      numCoins;
        public string   unlockId;
        public int      pairType;
        public string   unlockConditions;
        public string[] skillNames;
        public string[] baseSkillNames;
    }

    /// <summary>
    /// Queued by AddSuccessInfo during _Buy and consumed from the front by _Success, one dialog per
    /// entry. _Success reads only id, name and successType.
    /// </summary>
    private class SuccessInfo
    {
        public string       id;
        public string       name;
        public SuccessType  successType;
        public int          type;
        public int          catNo;
    }

    /// <summary>
    /// Lookup keys as well as display text. UpdateCharacterInfo compares each character skill name
    /// to these strings exactly, and the matching index becomes the SKILL_TYPE id. A name missing
    /// from this list leaves that skill shown as its plain name, without a value.
    /// </summary>
    private static string[] SkillNames =
    {
        "スコアボーナス",
        "ジャンプ力",
        "連続ジャンプ",
        "みっちり箱ボーナス",
        "落とし物吸い寄せ",
        "フィーバーボーナス",
        "ねこ食",
        "こいんボーナス",
        "復活",
        "落とし物効果時間",
        "まぐろ缶効果時間",
        "こいん獲得スコア",
        "魚屋スコアボーナス",
        "迷探偵キットボーナス",
        "フィーバー時間",
        "ねこ食ボーナス",
    };

    /// <summary>
    /// Asset lists that OnAwake loads and OnDestroy unloads through the same arrays. SetMenu and
    /// SetImage refer to them by the last part of the path, such as "menu_customize_back" or
    /// "cat_lock".
    /// </summary>
    private static string[] MenuImages =
    {
        "next/menu_customize_bottom",
        "next/menu_customize_middle0",
        "next/menu_customize_middle1",
        "next/menu_customize_top",
        "next/menu_customize_back",
    };
    private static string[] Images =
    {
        "next/assets/cat_lock",
    };
    private static string[] AnimationImages =
    {
        "next/assets/obj_lvup00_ssa",
        "next/assets/obj_unlock00_ssa",
    };
    /// <summary>
    /// Cats of the selected type. UpdateCharacterInfo rebuilds this on every type change, cat
    /// selection and purchase.
    /// </summary>
    private List<CharacterInfo>         f_characterInfos        = new List<CharacterInfo>();
    private List<CharacterLevelInfo>    f_characterLevelInfos   = new List<CharacterLevelInfo>();
    /// <summary>
    /// Chosen cat index within each type, one slot per type. _Init fills every slot with 0, then
    /// sets the saved cat's slot from its id. Paging keeps each type's choice, so returning to a
    /// type shows the cat last picked there.
    /// </summary>
    private List<int>                   f_selectCats            = new List<int>();
    /// <summary>
    /// Number of selectable types, counted in _Init. It stays -1 until then, so loops bounded by it
    /// run zero times.
    /// </summary>
    private int                         f_typeMax               = -1;
    
    private MenuSprite[]                f_menuSprites;
    private Character[]                 f_character;
    private Sprite[]                    f_sprites;
    private Dialog                      f_dialog;
    private int                         f_exitCode;
    private int                         f_state;
    private int                         f_selectType;
    private string                      f_dialogMessage         = string.Empty;
    /// <summary>
    /// Counts the 11 updates of _Open's grow-in window (phase time 60 to 70) from 0 to 10. It
    /// drives both the character scale and the staggered reveal of the cat buttons.
    /// </summary>
    private int                         f_frameCounter;
    private int                         f_nextPhase;
    private int                         f_returnPhase;
    private int                         f_connectStep;
    /// <summary>
    /// Direction of the last page turn. _ChangeGroup reads it to add or subtract one type's angle
    /// from f_rotation.
    /// </summary>
    private bool                        f_pageNext              = true;
    private int                         f_dialogType;
    private LinkedList<SuccessInfo>     f_successInfos          = new LinkedList<SuccessInfo>();
    private ShakeInfo                   f_shakeInfo             = new ShakeInfo();
    /// <summary>
    /// Angle in degrees fed to the decide button's sine pulse. UpdateDecideButton adds 10 to it per
    /// update and resets it to 0 when the button is held or inactive.
    /// </summary>
    private int                         f_buttonUpdateFrame;
    /// <summary>
    /// Phases _Connect moves to once achievement reporting ends or fails. Both are set just before
    /// each SetPhase(PHASE_CONNECT).
    /// </summary>
    private int                         f_nextSuccessPhase;
    private int                         f_nextErrorPhase;
    /// <summary>
    /// Sway angle for the selected character. UpdateCharacterAnimation steps it by 5 per update and
    /// resets it to 0 while the type changes.
    /// </summary>
    private int                         f_characterAngleFrame   = 0;

    /// <summary>
    /// Accumulated Z rotation of the back wheel. OpenBackMenu sets it from the current type, and
    /// _ChangeGroup adds or subtracts 360 / f_typeMax per page without wrapping. For example, eight
    /// types and three presses of next from 0 give 135.
    /// </summary>
    private float                       f_rotation;
    /// <summary>
    /// Build-once guards for the menus. The close, refresh and pulse helpers do nothing until the
    /// matching menu has been built.
    /// </summary>
    private bool                        f_mainMenuCreated       = false;
    private bool                        f_backMenuCreated       = false;
    private bool                        f_infoMenuCreated       = false;
    private bool                        f_unlockedCat           = false;
    private bool                        f_decided               = false;


    /// <summary>
    /// Frees unused resources before loading this screen's menu, image and animation lists. It then
    /// creates MENU_MAX empty menu sprites, which OpenBackMenu, OpenMainMenu and OpenInfoMenu later
    /// fill with SetMenu, and clears camera 0 to opaque white.
    /// </summary>
    public override void OnAwake()
    {
        base.OnAwake();
        ResourceLoader.UnloadUnused();

        pdb.LoadMenu(MenuImages, "MenuPrefabs/@@@@@/");
        pdb.LoadImage(Images, "SpritePrefabs/@@@@@/image/");
        pdb.LoadAnimation(AnimationImages, "SpritePrefabs/@@@@@/anime/");

        f_menuSprites = new MenuSprite[MENU_MAX];
        for (int i = 0; i < f_menuSprites.Length; ++i)
        {
            f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite", true);
        }
        Work.cameras[0].SetBackGroundColor(Utility.ToColor(255, 255, 255, 255));
    }

    public override void OnStart()
    {
        base.OnStart();
        Work.wipe.Play(Wipe.WipeType.Unset);
    }

    /// <summary>
    /// Unloads the same three lists loaded in OnAwake, then asks the loader to release anything no
    /// longer used.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        
        pdb.UnloadMenu(MenuImages);
        pdb.UnloadImage(Images);
        pdb.UnloadAnimation(AnimationImages);

        ResourceLoader.UnloadUnused();
    }

    /// <summary>
    /// Each update runs the handler for the current phase, then the decide-button pulse and the
    /// character sway, which run in every phase. On the first update, _Init's phase-time-0 branch
    /// allocates f_character before UpdateCharacterAnimation indexes it. Before that, f_typeMax is
    /// -1 and the sway loop does not run.
    /// </summary>
    public override void OnUpdate()
    {
        base.OnUpdate();

        switch (GetPhase())
        {
        case PHASE_INIT:            _Init();            break;
        case PHASE_OPEN:            _Open();            break;
        case PHASE_SELECT:          _Select();          break;
        case PHASE_BUY_CHECK:       _BuyCheck();        break;
        case PHASE_BUY:             _Buy();             break;
        case PHASE_SUCCESS:         _Success();         break;
        case PHASE_ERROR:           _Error();           break;
        case PHASE_PURCHASE:        _Purchase();        break;
        case PHASE_CHANGE_GROUP:    _ChangeGroup();     break;
        case PHASE_CLOSE:           _Close();           break;
        case PHASE_FADE_OUT:        _FadeOut();         break;
        case PHASE_CONNECT:         _Connect();         break;
        case PHASE_CONNECT_ERROR:   _ConnectError();    break;
        }

        // While the decide button is being touched, its pulse stops at scale 1. It restarts from 0
        // degrees once the button is released.
        if (f_menuSprites[MENU_CUSTOMIZE_BOTTOM].IsButtonTouched("button_l_decide"))
        {
            UpdateDecideButton(false);
        }
        else
        {
            UpdateDecideButton(true);
        }
        
        UpdateCharacterAnimation();
    }

    /// <summary>
    /// _Init lasts two updates. At phase time 0 it counts the types, seeds f_selectCats, builds the
    /// per-type info and characters, and builds the hidden middle and bottom menus. On the next
    /// update it queues achievement progress and goes to PHASE_CONNECT, whose success and error
    /// phases are both PHASE_OPEN. The screen therefore opens whether reporting succeeds, fails or
    /// is skipped.
    /// </summary>
    private void _Init()
    {
        if (GetPhaseTime() == 0)
        {
            int type = -1;
            f_typeMax = 0;
            // Counts changes of type and skips entries with type 999 or more. For example, types
            // [0,0,1,1,2,999] give f_typeMax 3. The count assumes each type's entries are
            // contiguous, because a type that reappears after a different one is counted again.
            foreach (CharacterParams param in Work.characterParamList)
            {
                if (param.type >= 999)
                {
                    continue;
                }
                
                if (type != param.type)
                {
                    type = param.type;
                    ++f_typeMax;
                }
            }
            
            // f_selectType starts at the type of the saved cat id. Every slot of f_selectCats is 0
            // except the slot for that type.
            f_selectType = Work.GetCharacterType(Work.characterData.useChatacterId);

            for (int i = 0; i < f_typeMax; ++i)
            {
                f_selectCats.Add(0);
            }

            // The cat index within its type is the numeric id modulo NUM_CHARACTERS_IN_ONE_TYPE.
            // With 5 cats per type, id "023" gives 23 % 5 = 3. int.Parse throws if the id is not
            // numeric.
            f_selectCats[f_selectType] = int.Parse(Work.characterData.useChatacterId) % ConstParams.NUM_CHARACTERS_IN_ONE_TYPE;
            for (int i = 0; i < f_typeMax; ++i)
            {
                Debug.Log("f_selectCats[ " + i + " ] = " + f_selectCats[i]);
            }

            // CreateCharacter has to run here, before _Open, because OpenBackMenu and the grow-in
            // loop index the f_character and f_sprites arrays that it allocates.
            UpdateCharacterInfo();
            CreateCharacter();

            OpenMainMenu();
        }
        else
        {
            CheckAchievementClear();

            f_nextSuccessPhase = PHASE_OPEN;
            f_nextErrorPhase   = PHASE_OPEN;
            SetPhase(PHASE_CONNECT);
        }
    }

    /// <summary>
    /// A scripted intro keyed to phase time. At 0 the back wheel starts sliding in over 20 updates.
    /// From 20 to 50 the main menu and the back wheel shake. At 59 a sound plays. From 60 to 70 the
    /// characters grow and the cat buttons appear. At 71 the info and bottom menus open and the
    /// phase moves to PHASE_SELECT. Phase times 51 to 58 do nothing.
    /// </summary>
    private void _Open()
    {
        if (GetPhaseTime() == 0)
        {
            OpenBackMenu(20);
            f_frameCounter = 0;
        }
        else if (GetPhaseTime() >= 20 && GetPhaseTime() <= 50)
        {
            if (GetPhaseTime() == 20)
            {
                // At phase time 20 the main menu's character is moved to y 1000, on a layer 10
                // below LAYER_MENU_UI, as the crash shake starts.
                Work.character.SetPosition2D(0.0f, 1000.0f, ConstParams.LAYER_MENU_UI - 10.0f);
                Work.menu.ShakeMenu(15.0f);
                ShakeMenu(15.0f);

                soundPlayer.PlaySeOneShot("se_crash");
            }

            Work.menu.UpdateShakeMenu();
            // This class's shake is started with the default 15 updates, so it restores the rest
            // position on the call at phase time 35. The calls after that, up to 50, find
            // processing false and return at once.
            UpdateShakeMenu();
        }
        else if (GetPhaseTime() == 59)
        {
            soundPlayer.PlaySeOneShot("se_getout");
        }
        else if (GetPhaseTime() >= 60 && GetPhaseTime() <= 70)
        {
            for (int i = 0; i < f_character.Length; ++i)
            {
                // f_frameCounter runs from 0 to 10 here. Every character grows to 0.1 × 10 = 1.0,
                // and the selected one to 0.15 × 10 = 1.5, the same scale _ChangeGroup gives the
                // selected type.
                float scale = 0.1f * f_frameCounter;
                if (i == f_selectType)
                {
                    scale = 0.15f * f_frameCounter;
                }

                f_sprites[i].SetScale(scale, scale, scale, 0, Sprite.InterpolationMode.Linear);
                f_character[i].SetScale(scale, scale, scale, 0);
            }

            // Counter 0 sets which cat buttons of the selected type are full or locked. On
            // counters 2, 4, 6, 8 and 10, one more button group is made visible and grown to full
            // size over 5 updates.
            if (f_frameCounter == 0)
            {
                UpdataCatButton();
            }
            else if (f_frameCounter >= 0 && f_frameCounter <= 10 && f_frameCounter % 2 == 0)
            {
                // Picks the lowest-numbered button whose two sprites are not mid-scale. A button
                // still growing from two updates earlier is passed over, so the next one starts.
                for (int i = 0; i < ConstParams.NUM_CHARACTERS_IN_ONE_TYPE; ++i )
                {
                    if (!f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].IsScaling("button_s_cat" + i +"_000") &&
                        !f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].IsScaling("button_s_cat" + i + "_lock"))
                    {
                        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("buttons_s_cat" + i, true);
                        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetScale("button_s_cat" + i + "_000", 1.0f, 1.0f, 1.0f, 5, Sprite.InterpolationMode.Linear);
                        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetScale("button_s_cat" + i + "_lock", 1.0f, 1.0f, 1.0f, 5, Sprite.InterpolationMode.Linear);
                        break;
                    }
                }
            }

            f_frameCounter++;
        }
        else if (GetPhaseTime() == 71)
        {
            // At phase time 71 the info panel is filled for the selected type, the bottom buttons
            // slide in and the page arrows are shown. Input stays disabled here; _Select enables
            // it at its own phase time 0.
            OpenInfoMenu(5);
            UpdateInfoDialog();

            OpenBottomButton(5);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("button_s_next", true);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("button_s_prev", true);
            DisableSelectButton();
            SetPhase(PHASE_SELECT);
        }
    }

    /// <summary>
    /// Polls the inputs once per update in a fixed priority: cat buttons, next, prev, level up,
    /// buy, decide, back, then the shared purchase menu. The first decided input wins, and the
    /// others are not checked in that update.
    /// </summary>
    private void _Select()
    {
        bool acquisition = false;
        int selectNo     = -1;
        if (GetPhaseTime() == 0)
        {
            EnableSelectButton();
        }

        // A cat decided through its _000 sprite is owned and becomes the selection. One decided
        // through its _lock sprite is locked and only opens the unlock-conditions dialog.
        for (int i = 0; i < ConstParams.NUM_CHARACTERS_IN_ONE_TYPE; ++i)
        {
            if (f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].IsButtonDecided("button_s_cat" + i + "_000"))
            {
                selectNo = i;
                acquisition      = true;
                break;
            }
            else if (f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].IsButtonDecided("button_s_cat" + i + "_lock"))
            {
                selectNo = i;
                acquisition      = false;
                break;
            }
        }

        if (selectNo != -1)
        {
            f_unlockedCat = acquisition;
            if (acquisition)
            {
                f_selectCats[f_selectType] = selectNo;
                UpdateCharacterInfo();
                UpdateCatImage();
                UpdateInfoDialog();

                // Moves the selection marker by hiding every marker and showing only the one for
                // the newly chosen cat.
                for (int j = 0; j < ConstParams.NUM_CHARACTERS_IN_ONE_TYPE; ++j)
                {
                    f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible ("cat" + j + "_selected", false);
                    if (j == f_selectCats[f_selectType])
                    {
                        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("cat" + j + "_selected", true);
                    }
                }
            }
            else
            {
                f_dialogType = DIALOG_TYPE_NO_ACQUISITION;

                // Dialog text 9, with its 'Ａ' placeholder replaced by the cat's unlock conditions.
                // _Error shows it as an Ok dialog.
                f_dialogMessage = Utility.GetText("dialog", 9);
                f_dialogMessage = Utility.ReplaceString(f_dialogMessage, 'Ａ', f_characterInfos[selectNo].unlockConditions);
                
                SetPhase(PHASE_ERROR);
            }
        }
        else if (f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].IsButtonDecided("button_s_next"))
        {
            // Paging wraps around. With f_typeMax 3, next from 2 goes to 0 and prev from 0 goes to
            // 2.
            f_selectType++;
            if (f_selectType >= f_typeMax)
            {
                f_selectType = 0;
            }

            f_pageNext = true;
            SetPhase(PHASE_CHANGE_GROUP);
        }
        else if (f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].IsButtonDecided("button_s_prev"))
        {
            f_selectType--;
            if (f_selectType < 0)
            {
                f_selectType = f_typeMax - 1;
            }

            f_pageNext = false;
            SetPhase(PHASE_CHANGE_GROUP);
        }
        else if (f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].IsButtonDecided("button_l_lvup"))
        {
            // Level-up and buy both lead to PHASE_BUY_CHECK, which decides from the selected cat's
            // ownership which confirmation dialog to show.
            SetPhase(PHASE_BUY_CHECK);
        }
        else if (f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].IsButtonDecided("button_l_buy"))
        {
            SetPhase(PHASE_BUY_CHECK);
        }
        else if (f_menuSprites[MENU_CUSTOMIZE_BOTTOM].IsButtonDecided("button_l_decide"))
        {
            // Saves the cat in use as a three-digit id built from type × 10 + cat index, which
            // assumes each type's ids sit in a block of ten. Type 2 with cat 3 gives "023", and
            // type 0 with cat 4 gives "004". A number of 1000 or more leaves charid empty. The
            // main menu's character is rebuilt before the screen closes.
            soundPlayer.PlaySeOneShot("voice_fever");

            int charType    = (f_selectType * 10);
            string charid   = string.Empty;
            int number      = charType + f_selectCats[f_selectType];
            if (number < 10)    { charid = "00" + number; }
            else if (number < 100)  { charid = "0" + number; }
            else if (number < 1000) { charid = "" + number; }

            Work.characterData.useChatacterId = charid;
            Work.characterData.updated = true;
            FileManager.SaveCharacterData(Work.characterData);

            Work.menu.CreateCharacter();
            f_decided = true;

            f_exitCode = ConstParams.EXIT_CODE_TO_MENU;
            SetPhase(PHASE_CLOSE);
        }
        else if (f_menuSprites[MENU_CUSTOMIZE_BOTTOM].IsButtonDecided("button_m_back"))
        {
            // Back closes without saving. Both exits use EXIT_CODE_TO_MENU and differ only in
            // f_decided.
            f_decided = false;
            f_exitCode = ConstParams.EXIT_CODE_TO_MENU;
            SetPhase(PHASE_CLOSE);
        }
        else if (Work.purchaseMenu.GetPurchaseSelect() != PurchaseMenu.PurchaseSelect.Unset)
        {
            if (Work.purchaseMenu.GetPurchaseSelect() == PurchaseMenu.PurchaseSelect.Money)
            {
                Work.buyingType = Work.BuyingType.Money;
            }
            else if (Work.purchaseMenu.GetPurchaseSelect() == PurchaseMenu.PurchaseSelect.Coin)
            {
                Work.buyingType = Work.BuyingType.Coin;
            }

            Work.backKeyLocked = true;
            SetPhase(PHASE_PURCHASE);
        }
    }

    /// <summary>
    /// While updated is true and the button is active, scale = 1 + 0.05 × sin(frame°), with frame
    /// rising 10 per update. One cycle therefore takes 36 updates and swings between 0.95 and 1.05;
    /// frame 90 gives 1.05. Otherwise the scale returns to 1 and the cycle restarts. Nothing
    /// happens before OpenMainMenu has built the bottom menu.
    /// </summary>
    private void UpdateDecideButton(bool updated)
    {
        if (f_mainMenuCreated == true)
        {
            if (updated && f_menuSprites[0].IsButtonActived("button_l_decide"))
            {
                float scale = 1.0f + (0.05f * Mathf.Sin(f_buttonUpdateFrame * Mathf.Deg2Rad));
                f_buttonUpdateFrame += 10;
                f_menuSprites[0].SetScale("button_l_decide", scale, scale, scale, 0, Sprite.InterpolationMode.Linear);
            }
            else
            {
                float scale = 1.0f;
                f_buttonUpdateFrame = 0;
                f_menuSprites[0].SetScale("button_l_decide", scale, scale, scale, 0, Sprite.InterpolationMode.Linear);
            }
        }
    }

    /// <summary>
    /// Page animation after next or prev. At phase time 0 the wheel turns one type's angle over 10
    /// updates, only the new type is rescaled to 1.5, the info for the new f_selectType is rebuilt,
    /// and all cat buttons collapse to scale 0. Even phase times from 2 to 10 reveal the buttons
    /// one by one, and from phase time 13 the phase returns to PHASE_SELECT.
    /// </summary>
    private void _ChangeGroup()
    {
        if (GetPhaseTime() == 0)
        {
            DisableSelectButton();
        }

        if (GetPhaseTime() == 0)
        {
            float angle = 360 / (float)f_typeMax;
            if (f_pageNext)
            {
                f_rotation += angle;
            }
            else
            {
                f_rotation -= angle;
            }
            f_menuSprites[MENU_CUSTOMIZE_BACK].SetRotation(0.0f, 0.0f, f_rotation, 10, Sprite.InterpolationMode.Linear);
            for (int i = 0; i < f_character.Length; ++i)
            {
                float scale = 1.0f;
                if (i == f_selectType)
                {
                    scale = 1.5f;
                }
                f_character[i].SetScale(scale, scale, scale, 10);
                f_sprites[i].SetScale(scale, scale, scale, 10, Sprite.InterpolationMode.Linear);
            }

            UpdateCharacterInfo();
            UpdataCatButton();
            UpdateInfoDialog();

            for (int i = 0; i < ConstParams.NUM_CHARACTERS_IN_ONE_TYPE; ++i)
            {
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetScale("button_s_cat" + i + "_000", 0.0f, 0.0f, 0.0f, 0, Sprite.InterpolationMode.Linear);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetScale("button_s_cat" + i + "_lock", 0.0f, 0.0f, 0.0f, 0, Sprite.InterpolationMode.Linear);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("buttons_s_cat" + i, false);
            }
        }
        else if (GetPhaseTime() >= 1 && GetPhaseTime() <= 11 && GetPhaseTime() % 2 == 0)
        {
            // Buttons are revealed only when the type's lowest-id cat is owned. number = (t − 1) /
            // 2 in integer division, so phase times 2, 4, 6, 8 and 10 reveal buttons 0 to 4. Each
            // button is first flattened to zero width and height, then grown to 1 over 5 updates.
            // Phase time 12 is even but outside the 1 to 11 range, so it reveals nothing.
            if (f_characterInfos[0].acquisition)
            {
                int number = (GetPhaseTime() - 1) / 2;
                for (int i = 0; i < ConstParams.NUM_CHARACTERS_IN_ONE_TYPE; ++i)
                {
                    if (i == number)
                    {
                        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("buttons_s_cat" + i, true);

                        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetScale("button_s_cat" + i + "_000", 0.0f, 0.0f, 1.0f, 0, Sprite.InterpolationMode.Linear);
                        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetScale("button_s_cat" + i + "_lock", 0.0f, 0.0f, 1.0f, 0, Sprite.InterpolationMode.Linear);

                        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetScale("button_s_cat" + i + "_000", 1.0f, 1.0f, 1.0f, 5, Sprite.InterpolationMode.Linear);
                        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetScale("button_s_cat" + i + "_lock", 1.0f, 1.0f, 1.0f, 5, Sprite.InterpolationMode.Linear);
                        Debug.Log("i = " + i + ":" + GetPhaseTime());
                        break;
                    }
                }
            }
            else
            {
                // For an unowned type, every cat button stays hidden at scale 0 during the page
                // turn.
                for (int i = 0; i < ConstParams.NUM_CHARACTERS_IN_ONE_TYPE; ++i)
                {
                    f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("buttons_s_cat" + i, false);
                    f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetScale("button_s_cat" + i + "_000", 0.0f, 0.0f, 0.0f, 0, Sprite.InterpolationMode.Linear);
                    f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetScale("button_s_cat" + i + "_lock", 0.0f, 0.0f, 0.0f, 0, Sprite.InterpolationMode.Linear);
                }
            }
        }
        else if (GetPhaseTime() > 12)
        {
            SetPhase(PHASE_SELECT);
        }
    }

    /// <summary>
    /// Opens a confirmation dialog at phase time 0, then waits for it to exit. The price shown is
    /// numMoney when it is above 0, otherwise numCoins. If the selected cat is owned, a level-up
    /// check dialog opens; otherwise a Buy/Cancel dialog names the type's lowest-id cat. Yes or Buy
    /// goes to PHASE_BUY, No or Cancel goes to PHASE_SELECT, and any other result keeps waiting.
    /// </summary>
    private void _BuyCheck()
    {
        if (GetPhaseTime() == 0)
        {
            DisableSelectButton();

            int numMoney = f_characterLevelInfos[f_selectType].numMoney;
            int numCoins = f_characterLevelInfos[f_selectType].numCoins;

            if (f_characterInfos[f_selectCats[f_selectType]].acquisition)
            {
                if (numMoney > 0)
                {
                    f_dialogMessage = Utility.GetText("dialog", 11);
                    f_dialogMessage = Utility.ReplaceString(f_dialogMessage, 'Ｘ', "" + numMoney);
                }
                else
                {
                    f_dialogMessage = Utility.GetText("dialog", 13);
                    f_dialogMessage = Utility.ReplaceString(f_dialogMessage, 'Ｘ', "" + numCoins);
                }

                if (f_dialog == null)
                {
                    f_dialog = AddTask("Dialog", "dialog", true) as Dialog;
                    // The dialog receives the selected cat's id and the level the purchase would
                    // reach, which is the current level + 1.
                    f_dialog.InitializedLevelUpCheck(f_dialogMessage, f_characterInfos[f_selectCats[f_selectType]].id, f_characterLevelInfos[f_selectType].level + 1, -10000.0f);
                }
            }
            else
            {
                if (numMoney > 0)
                {
                    f_dialogMessage = Utility.GetText("dialog", 39);
                    f_dialogMessage = Utility.ReplaceString(f_dialogMessage, 'Ｘ', "" + numMoney);
                }
                else
                {
                    f_dialogMessage = Utility.GetText("dialog", 17);
                    f_dialogMessage = Utility.ReplaceString(f_dialogMessage, 'Ｘ', "" + numCoins);
                }
                // 'Ａ' becomes the name of cat 0 in sorted order, the same cat that _Buy marks as
                // owned on a first unlock.
                f_dialogMessage = Utility.ReplaceString(f_dialogMessage, 'Ａ', f_characterInfos[0].name);

                if (f_dialog == null)
                {
                    f_dialog = AddTask("Dialog", "dialog", true) as Dialog;
                    f_dialog.Initialized(Dialog.DialogType.BuyCancel, f_dialogMessage, -10000.0f);
                }
            }
        }
        else
        {
            if (f_dialog.IsExited())
            {
                switch (f_dialog.GetSelectButton())
                {
                case Dialog.ButtonType.Yes:     SetPhase(PHASE_BUY);    break;
                case Dialog.ButtonType.No:      SetPhase(PHASE_SELECT); break;
                case Dialog.ButtonType.Buy:     SetPhase(PHASE_BUY);    break;
                case Dialog.ButtonType.Cancel:  SetPhase(PHASE_SELECT); break;
                }
            }
        }
    }

    /// <summary>
    /// Runs in a single update. It checks the balance first, money before coins; a shortfall writes
    /// the missing amount into a message and goes to PHASE_ERROR with nothing changed. Otherwise it
    /// applies the level-up or unlock, debits the price, may unlock further cats, sends events,
    /// saves, refreshes the screen and starts achievement reporting that leads to PHASE_SUCCESS.
    /// </summary>
    private void _Buy()
    {
        bool error = false;
        int money = f_characterLevelInfos[f_selectType].numMoney;
        int coins = f_characterLevelInfos[f_selectType].numCoins;
        Work.backKeyLocked = true;

        // A money price of 300 with 120 held shows 180 in the message. A level priced 0 in both
        // currencies passes both checks.
        if (money > 0 && Work.systemData.numMoney < money)
        {
            error = true;
            f_returnPhase   = PHASE_SELECT;
            Work.buyingType = Work.BuyingType.Money;
            f_dialogMessage = Utility.GetText("dialog", 7);
            f_dialogMessage = Utility.ReplaceString(f_dialogMessage, 'Ｘ', "" + (money - Work.systemData.numMoney));
        }
        else if (coins > 0 && Work.systemData.numCoins < coins)
        {
            error = true;
            Work.buyingType = Work.BuyingType.Coin;
            f_returnPhase   = PHASE_SELECT;
            f_dialogMessage = Utility.GetText("dialog", 31);
            f_dialogMessage = Utility.ReplaceString(f_dialogMessage, 'Ｘ', "" + (coins - Work.systemData.numCoins));
        }

        if (error)
        {
            f_dialogType = DIALOG_TYPE_INSUFFICIENT_MONEY;
            SetPhase(PHASE_ERROR);
        }
        else
        {
            // The success queue is emptied so that only this purchase's results are shown. errorNo
            // records the index of any cat unlocked below, so the selection can move to it.
            f_successInfos.Clear();
            int errorNo = -1;

            // 特殊処理
            bool unlocked = false;
            // For an owned type, the level rises by one and a LevelUp entry is queued for the
            // selected cat. For an unowned type, the local level becomes 1 and the saved level
            // entity rises by one, clamped to 0..10. The type and its lowest-id cat are then
            // marked owned, a card is added and an Unlock entry is queued.
            if (f_characterLevelInfos[f_selectType].acquisition)
            {
                unlocked = true;
                UpdateCharacterLevelUp();
                AddSuccessInfo (f_characterInfos[f_selectCats[f_selectType]], f_selectType, f_selectCats[f_selectType], SuccessType.LevelUp);
            }
            else
            {
                unlocked = false;
                f_characterLevelInfos[f_selectType].level = 1;

                CharacterLevelEntity levelEntity = Work.GetCharacterLevelEntity(f_characterLevelInfos[f_selectType].type);
                levelEntity.level = Utility.Clamp(levelEntity.level + 1, 0, 10);

                f_characterLevelInfos[f_selectType].acquisition = true;

                CharacterDataEntity dataEntity = GetOrAddCharacterDataEntity(f_characterInfos[0].id);
                dataEntity.acquisition = true;
                Work.AddCardMax(f_characterInfos[0].id, 1);
                AddSuccessInfo(f_characterInfos[0], f_selectType, 0, SuccessType.Unlock);
            }

            // 通貨減算
            if (money > 0)
            {
                // Money is debited when its price is above 0, otherwise coins, and the result is
                // clamped to 0..maximum. With 500 held and a price of 300, 200 remain. A level
                // priced 0 in both currencies subtracts 0 coins.
                Work.systemData.numMoney -= money;
                Work.systemData.numMoney = Utility.Clamp(Work.systemData.numMoney, 0, ConstParams.MAXIMUM_NUM_MONEY);
            }
            else
            {
                Work.systemData.numCoins -= coins;
                Work.systemData.numCoins = Utility.Clamp(Work.systemData.numCoins, 0, ConstParams.MAXIMUM_NUM_COINS);
            }

            // Only a level-up, not a first unlock, can unlock further cats. Below level 9, as
            // counted after the increment, the new level's unlockId is granted if it matches a cat
            // of the selected type that is not yet owned. That cat is marked owned in memory and
            // in the save, gets a card and an Unlock entry, and becomes errorNo.
            if (unlocked)
            {
                if (f_characterLevelInfos[f_selectType].level < 9)
                {
                    if (f_characterLevelInfos[f_selectType].unlockId != string.Empty)
                    {
                        for (int i = 0; i < f_characterInfos.Count; ++i)
                        {
                            if (f_characterInfos[i].id == f_characterLevelInfos[f_selectType].unlockId)
                            {
                                if (!f_characterInfos[i].acquisition)
                                {
                                    f_characterInfos[i].acquisition = true;
                                    CharacterDataEntity dataEntity = GetOrAddCharacterDataEntity(f_characterInfos[i].id);
                                    dataEntity.acquisition = true;

                                    AddSuccessInfo(f_characterInfos[i], f_selectType, i, SuccessType.Unlock);

                                    Work.AddCardMax(f_characterInfos[i].id, 1);
                                    errorNo = i;
                                }
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // At level 9 or more, the paired type must also be at level 9 or more. When
                    // both hold, unlockId is granted as above, and then the paired type's last cat
                    // as well. The loop counts the pair's entries; at the
                    // NUM_CHARACTERS_IN_ONE_TYPE-th it marks that type's current-level unlockId
                    // owned in the save and queues an Unlock under that entry's id and name.
                    if (f_characterLevelInfos[f_selectType].unlockId != string.Empty)
                    {
                        int pairTyep = f_characterLevelInfos[f_selectType].pairType;
                        int pairLevel = Work.GetCharacterLevel(pairTyep);
                        if (pairLevel >= 9)
                        {
                            for (int i = 0; i < f_characterInfos.Count; ++i)
                            {
                                if (f_characterInfos[i].id == f_characterLevelInfos[f_selectType].unlockId)
                                {
                                    if (!f_characterInfos[i].acquisition)
                                    {
                                        f_characterInfos[i].acquisition = true;
                                        CharacterDataEntity dataEntity = GetOrAddCharacterDataEntity(f_characterInfos[i].id);
                                        dataEntity.acquisition = true;

                                        AddSuccessInfo(f_characterInfos[i], f_selectType, i, SuccessType.Unlock);

                                        Work.AddCardMax(f_characterInfos[i].id, 1);
                                        errorNo = i;
                                    }
                                    break;
                                }
                            }

                            //一緒に解禁できるやつ
                            int unlockedCount = 0; 
                            foreach (CharacterParams param in Work.characterParamList)
                            {
                                if (param.type == pairTyep)
                                {
                                    ++unlockedCount;
                                    if (unlockedCount == ConstParams.NUM_CHARACTERS_IN_ONE_TYPE)
                                    {
                                        CharacterTypeParams typeParam = Work.GetCharacterTypeParams(param.type, Work.GetCharacterLevel(param.type));
                                        CharacterDataEntity dataEntity = GetOrAddCharacterDataEntity(typeParam.unlockId);
                                        dataEntity.acquisition = true;

                                        CharacterInfo info = new CharacterInfo();
                                        info.id = param.id;
                                        info.name = param.name;
                                        AddSuccessInfo(info, param.type, ConstParams.NUM_CHARACTERS_IN_ONE_TYPE-1, SuccessType.Unlock);
                                        Work.AddCardMax(info.id, 1);
                                        
                                        if(param.type == 9) //ミルク解放条件
                                        {
                                            Work.SendEventIDToPartyTrack(ConstParams.PT_LV10MEKA_FROM_KOBAN_UU);
                                        }
                                        break;
                                    }
                                }
                            }

                            // UpdateCharacterLevelUp then runs for the selected type, and again
                            // for the paired type by temporarily setting f_selectType to pairTyep
                            // and restoring it afterwards. Until the refresh further down,
                            // f_characterInfos describes the paired type.
                            UpdateCharacterLevelUp();

                            int type = f_selectType;
                            f_selectType = pairTyep;
                            UpdateCharacterInfo();
                            UpdateCharacterLevelUp();
                            f_selectType = type;
                        }
                    }
                }

                // Level-up events are sent as a pair: the money pair when the price was in money,
                // otherwise the coin pair.
                if (money > 0)
                {
                    Work.SendEventIDToPartyTrack(ConstParams.PT_PARAMETER_UP_FROM_KOBAN_COUNT);
                    Work.SendEventIDToPartyTrack(ConstParams.PT_PARAMETER_UP_FROM_KOBAN_UU);
                }
                else
                {
                    Work.SendEventIDToPartyTrack(ConstParams.PT_PARAMETER_UP_FROM_COIN_COUNT);
                    Work.SendEventIDToPartyTrack(ConstParams.PT_PARAMETER_UP_FROM_COIN_UU);
                }
            }
            else
            {
                // A first unlock sends one event, picked from this table at index f_selectType −
                // 1, so type 1 uses the first entry and type 9 the last.
                int[] eventidList = new int[]
                {
                    ConstParams.PT_NEKO_01_FROM_COIN_UU,
                    ConstParams.PT_NEKO_02_FROM_COIN_UU,
                    ConstParams.PT_NEKO_03_FROM_COIN_UU,
                    ConstParams.PT_NEKO_01_FROM_KOBAN_UU,
                    ConstParams.PT_NEKO_02_FROM_KOBAN_UU,
                    ConstParams.PT_NEKO_03_FROM_KOBAN_UU,
                    ConstParams.PT_NEKO_04_FROM_KOBAN_UU,
                    ConstParams.PT_NEKO_05_FROM_KOBAN_UU,
                    ConstParams.PT_NEKO_06_FROM_KOBAN_UU,
                };

                Work.SendEventIDToPartyTrack(eventidList[f_selectType - 1]);
            }

            // System data and character data are both saved here, before achievement reporting and
            // the success dialogs run.
            Work.systemData.updated = true;
            FileManager.SaveSystemData(Work.systemData);
            
            Work.characterData.updated = true;
            FileManager.SaveCharacterData(Work.characterData);

            // 特殊処理２
            if (errorNo != -1)
            {
                // When a cat was unlocked above, it becomes this type's selected cat and its
                // character is rebuilt.
                f_selectCats[f_selectType] = errorNo;
                UpdateCatImage();
            }

            // The order matters: UpdateCharacterInfo must run first, because UpdataCatButton and
            // UpdateInfoDialog read the rebuilt lists for f_selectType.
            UpdateCharacterInfo();
            UpdataCatButton();
            UpdateInfoDialog();

            // Shows the live character when the type's lowest-id cat is now owned, otherwise the
            // lock sprite.
            if (Work.IsAcquisitionCharacter(f_characterInfos[0].id))
            {
                f_character[f_selectType].Show();
                f_character[f_selectType].HideShadow();
                f_sprites[f_selectType].SetVisible(false);
            }
            else
            {
                f_character[f_selectType].Hide();
                f_sprites[f_selectType].SetVisible(true);
            }

            // For an owned type, every cat button is shown and grown to full size at once. This
            // also covers a type that was just unlocked and still had its buttons hidden.
            if (f_characterInfos[0].acquisition)
            {
                for (int i = 0; i < ConstParams.NUM_CHARACTERS_IN_ONE_TYPE; ++i)
                {
                    f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("buttons_s_cat" + i, true);
                    f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetScale("button_s_cat" + i + "_000", 1.0f, 1.0f, 1.0f, 5, Sprite.InterpolationMode.Linear);
                    f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetScale("button_s_cat" + i + "_lock", 1.0f, 1.0f, 1.0f, 5, Sprite.InterpolationMode.Linear);
                }
            }

            // Achievement entries are rebuilt from the new levels and ownership. Successful
            // reporting leads to the success dialogs; failure leads to the retry dialog.
            CheckAchievementClear();
            f_nextSuccessPhase = PHASE_SUCCESS;
            f_nextErrorPhase   = PHASE_CONNECT_ERROR;
            SetPhase(PHASE_CONNECT);
        }
    }

    /// <summary>
    /// Reports the queued achievement entries one round trip at a time. Step 0 sends the head of
    /// Work.achievementEntryList, and step 1 waits for success or error. On success the head is
    /// dropped and reporting returns to step 0; on error the phase jumps to f_nextErrorPhase with
    /// the rest still queued. With no active player or an empty list, achievement data is saved and
    /// the phase goes to f_nextSuccessPhase.
    /// </summary>
    private void _Connect()
    {
        if (phaseTime == 0)
        {
            //未ログインだったら飛ばす
            if (Work.gameServicesManager.IsPlayerActive() == false)
            {
                FileManager.SaveAchievementData(Work.achievementData);
                SetPhase(f_nextSuccessPhase);
                return;
            }

            f_connectStep = 0;
        }

        if (f_connectStep == 0)
        {
            //達成したエントリーがなかったら飛ばす
            if (Work.achievementEntryList.Count == 0)
            {
                FileManager.SaveAchievementData(Work.achievementData);
                SetPhase(f_nextSuccessPhase);
                return;
            }

            AchievementEntryParams param = Work.achievementEntryList[0];
            Work.gameServicesManager.ReportAchievement(param.entryId, param.entryPoint, param.lastPoint);
            f_connectStep = 1;
        }
        else if (f_connectStep == 1)
        {
            if (Work.gameServicesManager.IsSuccess())
            {
                //1つずつ達成したとしてフラグをセット　＆　リストから抹消
                AchievementEntryParams param = Work.achievementEntryList[0];
                // The clear flag is set only once progress reaches the target. Progress such as 3
                // of 6 is reported but left uncleared, so the next CheckAchievementClear builds
                // the entry again.
                if (param.lastPoint >= param.entryPoint)
                {
                    Work.SetAchievementClearFlag(param.no);
                }
                Work.achievementEntryList.RemoveAt(0);
                f_connectStep = 0;
            }
            else if (Work.gameServicesManager.IsError())
            {
                SetPhase(f_nextErrorPhase);
            }
        }        
    }

    /// <summary>
    /// Yes rebuilds the entries and retries reporting with the same success and error phases. No
    /// goes on to the success dialogs without reporting.
    /// </summary>
    private void _ConnectError()
    {
        if (f_dialog == null)
        {
            string message = Utility.GetText("error", 19);
            f_dialog = AddTask("Dialog", "dialog", true) as Dialog;
            f_dialog.Initialized(Dialog.DialogType.YesNo, message, -10000.0f);
        }
        else
        {
            if (f_dialog.IsExited())
            {
                if (f_dialog.GetSelectButton() == Dialog.ButtonType.Yes)
                {
                    CheckAchievementClear();
                    f_nextSuccessPhase = PHASE_SUCCESS;
                    f_nextErrorPhase = PHASE_CONNECT_ERROR;
                    SetPhase(PHASE_CONNECT);
                }
                else if (f_dialog.GetSelectButton() == Dialog.ButtonType.No)
                {
                    SetPhase(PHASE_SUCCESS);
                }
            }
        }
    }

    /// <summary>
    /// When f_dialog is null, f_successInfos.First is read without a check, so at least one entry
    /// must be queued; both of _Buy's branches queue one. The dialog kind follows successType, and
    /// the entry is removed as soon as its dialog is built. Once a dialog has exited and the queue
    /// is empty, the phase returns to PHASE_SELECT.
    /// </summary>
    private void _Success()
    {
        if (f_dialog == null)
        {
            // _Buy locked the back key; it is released here, when the results start to show.
            Work.backKeyLocked = false;
            SuccessInfo info    = f_successInfos.First.Value;
            f_dialog            = AddTask("Dialog", "dialog", true) as Dialog;

            if (info.successType == SuccessType.LevelUp)
            {
                f_dialogMessage = string.Empty;
                f_dialog.InitializedLevelUp(f_dialogMessage, info.id, -1, -10000.0f);
                f_dialog.SetOpenSound("jingle_levelup");
            }
            else    // SuccessType.Unlock
            {
                f_dialogMessage = Utility.GetText("dialog", 15);
                f_dialogMessage = Utility.ReplaceString(f_dialogMessage, 'Ａ', info.name);
                f_dialog.InitializedUnlock(f_dialogMessage, info.id, -10000.0f);
                f_dialog.SetOpenSound("jingle_unlock");
            }

            f_successInfos.RemoveFirst();
        }
        else
        {
            if (f_dialog.IsExited())
            {
                if (f_successInfos.Count == 0)
                {
                    SetPhase(PHASE_SELECT);
                }
            }
        }
    }

    /// <summary>
    /// At phase time 0, input is disabled and the back key released. The dialog kind and its
    /// outcome both follow f_dialogType.
    /// </summary>
    private void _Error()
    {
        if (GetPhaseTime() == 0)
        {
            Work.backKeyLocked = false;
            DisableSelectButton();
        }

        if (f_dialog == null)
        {
            f_dialog = AddTask("Dialog", "dialog", true) as Dialog;
            if (f_dialogType == DIALOG_TYPE_NO_ACQUISITION)
            {
                f_dialog.Initialized(Dialog.DialogType.Ok, f_dialogMessage, -10000.0f);
            }
            else if (f_dialogType == DIALOG_TYPE_INSUFFICIENT_MONEY)
            {
                f_dialog.Initialized(Dialog.DialogType.YesNo, f_dialogMessage, -10000.0f);
            }
        }
        else
        {
            if (f_dialog.IsExited())
            {
                if (f_dialogType == DIALOG_TYPE_NO_ACQUISITION)
                {
                    if (f_dialog.GetSelectButton() == Dialog.ButtonType.Ok)
                    {
                        SetPhase(PHASE_SELECT);
                    }
                }
                else if (f_dialogType == DIALOG_TYPE_INSUFFICIENT_MONEY)
                {
                    if (f_dialog.GetSelectButton() == Dialog.ButtonType.Yes)
                    {
                        SetPhase(PHASE_PURCHASE);
                    }
                    else
                    {
                        SetPhase(PHASE_SELECT);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A three-step hand-off through f_state. Step 0 waits for a white fade-out. Step 1 opens the
    /// purchase task once, switches the scene and background colour, and waits for the task to exit
    /// before fading in. Step 2 waits for the fade-in and returns to PHASE_SELECT. f_state is reset
    /// to 0 both on entry and on leaving.
    /// </summary>
    private void _Purchase()
    {
        if (GetPhaseTime() == 0)
        {
            Work.wipe.Play(Wipe.WipeType.WhiteFadeOut);
            f_state = 0;
        }
        else if (f_state == 0)
        {
            if (!Work.wipe.IsPlaying())
            {
                f_state++;
            }
        }
        else if (f_state == 1)
        {
            if (Work.purchase == null)
            {
                Work.purchase = AddTask("Purchase", "purchase", true) as Purchase;
                Work.scene = ConstParams.SCENE_PUECHASE;

                Work.cameras[0].SetBackGroundColor(Utility.ToColor(222, 250, 255, 255));
            }
            else
            {
                if (Work.purchase.IsExited())
                {
                    Work.wipe.Play(Wipe.WipeType.WhiteFadeIn);
                    f_state++;
                }
            }
        }
        else if (f_state == 2)
        {
            if (!Work.wipe.IsPlaying())
            {
                f_state = 0;
                SetPhase(PHASE_SELECT);
            }
        }
    }

    /// <summary>
    /// Closing timeline. At phase time 0, every character except the selected one fades out over 10
    /// updates, and the cat-button, info and bottom menus close. At 10 the back wheel slides away
    /// over 30 updates. At 40 the task exits with f_exitCode, just as that 10 + 30 slide ends.
    /// </summary>
    private void _Close()
    {
        if (GetPhaseTime() == 0)
        {
            DisableSelectButton();

            for (int i = 0; i < f_character.Length; ++i)
            {
                float alpha = 0.0f;
                if (i != f_selectType)
                {
                    f_character[i].SetAlpha(alpha, 10);
                    f_sprites[i].SetAlpha(alpha, 10, Sprite.InterpolationMode.Linear);
                }
            }

            CloseMainMenu();
            CloseInfoMenu(5);
            CloseBottomButton(5);
        }
        else if (GetPhaseTime() == 10)
        {
            CloseBackMenu(30);
        }
        else if (GetPhaseTime() == 40)
        {
            Exit(f_exitCode);
        }
    }

    /// <summary>
    /// Fades to white, then exits straight to the purchase screen with buyingType set to Money and
    /// the purchase background colour.
    /// </summary>
    private void _FadeOut()
    {
        if (GetPhaseTime() == 0)
        {
            Work.wipe.Play(Wipe.WipeType.WhiteFadeOut);
        }
        else
        {
            if (!Work.wipe.IsPlaying())
            {
                Work.buyingType = Work.BuyingType.Money;
                
                Work.cameras[0].SetBackGroundColor(Utility.ToColor(222, 250, 255, 255));
                Exit(ConstParams.EXIT_CODE_TO_PURCHASE);
            }
        }
    }

    /// <summary>
    /// Creates one Character and one lock Sprite per type, indexed by type. Each type shows its
    /// first listed cat, except the selected type, which shows the saved cat in use. The character
    /// is built at its type's saved level and starts at scale 0, ready for _Open to grow it in.
    /// </summary>
    private void CreateCharacter()
    {
        f_character = new Character[f_typeMax];
        f_sprites = new Sprite[f_typeMax];
        string id = string.Empty;
        int type = 0;
        for (int i = 0; i < f_character.Length; ++i)
        {
            f_character[i] = AddTask("Character", "character", true) as Character;
            f_sprites[i] = AddSprite("Sprite", "sprite", true);
            foreach (CharacterParams param in Work.characterParamList)
            {
                if (param.type == i)
                {
                    // 選択中のキャラクタ情報を最優先で表示する. (TKとか未入手だったらダメだし...)
                    if (i == f_selectType)
                    {
                        id = Work.characterData.useChatacterId;
                    }
                    else
                    {
                        id = param.id;
                    }
                    break;
                }
            }
            type = Work.GetCharacterType(id);
            f_character[i].Create2D(id, Work.GetCharacterLevel(type));
            f_character[i].SetScale(0.0f, 0.0f, 0.0f, 0);
            f_character[i].HideShadow();
        }
    }

    /// <summary>
    /// Builds the wheel once, then animates it in: it moves from y 1000 to −290 over time updates
    /// and rotates to f_rotation. While building, the wheel is rotated to slot angle 360 /
    /// f_typeMax × i before type i's character and lock sprite are placed at (0, 350) and parented
    /// to it. Each slot shows the character or the lock according to ownership of the chosen id.
    /// </summary>
    private void OpenBackMenu(int time = 60)
    {
        int type = 0;
        if (f_backMenuCreated == false)
        {
            f_menuSprites[MENU_CUSTOMIZE_BACK].SetMenu("menu_customize_back", true);
            f_menuSprites[MENU_CUSTOMIZE_BACK].SetScreenAlignment(Sprite.ScreenAlignment.Bottom);

            string id = string.Empty;
            for (int i = 0; i < f_character.Length; ++i)
            {
                f_menuSprites[MENU_CUSTOMIZE_BACK].SetRotation(0.0f, 0.0f, 0.0f + (360.0f / f_typeMax) * i, 0, Sprite.InterpolationMode.Linear);
                foreach (CharacterParams param in Work.characterParamList)
                {
                    if (param.type == i)
                    {
                        // 選択中のキャラクタ情報を最優先で表示する. (TKとか未入手だったらダメだし...)
                        if (i == f_selectType)
                        {
                            id = Work.characterData.useChatacterId;
                        }
                        else
                        {
                            id = param.id;
                        }
                        break;
                    }
                }

                Debug.Log("id = " + id);
                type = Work.GetCharacterType(id);
                f_character[i].SetScale(1.5f, 1.5f, 1.5f, 0);
                f_character[i].SetPosition2D(0.0f, 350.0f, -10.0f);
                f_character[i].SetParent(f_menuSprites[MENU_CUSTOMIZE_BACK].GetGameObject());
                f_character[i].SetPose(Character.PoseType.Customize);
                f_character[i].SetScale(0.0f, 0.0f, 0.0f, 0);
                f_character[i].HideShadow();
                
                f_sprites[i].SetImage("cat_lock", Sprite.CenterPoint.Center, true); 
                f_sprites[i].SetPosition(-110.0f, 350.0f, -10.0f);
                f_sprites[i].SetScale(1.5f, 1.5f, 1.5f, 0, Sprite.InterpolationMode.Linear);
                f_sprites[i].SetVisible(false);
                f_sprites[i].SetRenderTarget(8, true);
                f_sprites[i].SetParent(f_menuSprites[MENU_CUSTOMIZE_BACK].GetGameObject());
                f_sprites[i].SetScale(0.0f, 0.0f, 0.0f, 0, Sprite.InterpolationMode.Linear);
                
                
                // An owned cat shows its character and hides the lock sprite; an unowned cat shows
                // the reverse.
                if (Work.IsAcquisitionCharacter(id))
                {
                    f_character[i].Show();
                    f_character[i].HideShadow();
                    f_sprites[i].SetVisible(false);
                }
                else
                {
                    f_character[i].Hide();
                    f_sprites[i].SetVisible(true);
                }
            }
            
            f_menuSprites[MENU_CUSTOMIZE_BACK].SetPosition(0.0f, 1000.0f, ConstParams.LAYER_CUSTOMIZE_UI);

            f_backMenuCreated = true;
        }
        f_menuSprites[MENU_CUSTOMIZE_BACK].MovePosition(0.0f, -290.0f, ConstParams.LAYER_CUSTOMIZE_UI, time, Sprite.InterpolationMode.Linear);
        f_menuSprites[MENU_CUSTOMIZE_BACK].SetRotation(0.0f, 0.0f, -360.0f, time, Sprite.InterpolationMode.Sub);

        type = Work.GetCharacterType(Work.characterData.useChatacterId);
        // The target angle is one slot per type. With 8 types and the saved cat in type 3, it is
        // 45 × 3 = 135.
        f_rotation = (360.0f / f_typeMax) * type;
        f_menuSprites[MENU_CUSTOMIZE_BACK].SetRotation(0.0f, 0.0f, f_rotation, time, Sprite.InterpolationMode.Sub);
    }

    /// <summary>
    /// Snaps the wheel to its open height of −290, then moves it to −1200 over time updates. Does
    /// nothing if the wheel was never built.
    /// </summary>
    private void CloseBackMenu(int time = 40)
    {
        if (f_backMenuCreated == false)
        {
            return;
        }

        f_menuSprites[MENU_CUSTOMIZE_BACK].SetPosition(0.0f, -290.0f, ConstParams.LAYER_CUSTOMIZE_UI);
        f_menuSprites[MENU_CUSTOMIZE_BACK].MovePosition(0.0f, -1200.0f, 0.0f, time, Sprite.InterpolationMode.Add);
    }

    /// <summary>
    /// Builds the middle menu (cat buttons and page arrows) and the bottom menu (back and decide)
    /// once, all hidden. The cat groups and arrows are invisible, and the bottom panel is invisible
    /// and lowered to −420 until _Open reveals them. Decision and cancel sounds are attached to
    /// their buttons.
    /// </summary>
    private void OpenMainMenu()
    {
        if (f_mainMenuCreated == false)
        {
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetMenu("menu_customize_middle0", true);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetPosition(0.0f, 0.0f, ConstParams.LAYER_CUSTOMIZE_UI);

            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("buttons_s_cat0", false);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("buttons_s_cat1", false);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("buttons_s_cat2", false);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("buttons_s_cat3", false);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("buttons_s_cat4", false);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("button_s_next", false);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("button_s_prev", false);

            // ボタンを設定する.
            for(int i = 0; i < ConstParams.NUM_CHARACTERS_IN_ONE_TYPE; ++i)
            {
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetButtonSound("button_s_cat" + i + "_000", "se_decision", MenuSprite.ButtonEventType.Decided);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetButtonSound("button_s_cat" + i + "_lock", "se_decision", MenuSprite.ButtonEventType.Decided);
            }
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetButtonSound("button_s_next", "se_decision", MenuSprite.ButtonEventType.Decided);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetButtonSound("button_s_prev", "se_decision", MenuSprite.ButtonEventType.Decided);

            f_menuSprites[MENU_CUSTOMIZE_BOTTOM].SetMenu("menu_customize_bottom", true);
            f_menuSprites[MENU_CUSTOMIZE_BOTTOM].SetScreenAlignment(Sprite.ScreenAlignment.Bottom);
            f_menuSprites[MENU_CUSTOMIZE_BOTTOM].SetButtonSound("button_m_back", "se_cancel", MenuSprite.ButtonEventType.Decided);
            f_menuSprites[MENU_CUSTOMIZE_BOTTOM].SetButtonSound("button_l_decide", "se_decision", MenuSprite.ButtonEventType.Decided);
            f_menuSprites[MENU_CUSTOMIZE_BOTTOM].SetPosition(0.0f, -420.0f, ConstParams.LAYER_CUSTOMIZE_UI);
            f_menuSprites[MENU_CUSTOMIZE_BOTTOM].SetVisible("menu_customize_bottom", false);

            f_mainMenuCreated = true;
        }
    }

    /// <summary>
    /// Shrinks every cat group and both page arrows to scale 0 over 5 updates.
    /// </summary>
    private void CloseMainMenu()
    {
        if (f_mainMenuCreated == true)
        {
            for (int i = 0; i < ConstParams.NUM_CHARACTERS_IN_ONE_TYPE; ++i)
            {
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetScale("buttons_s_cat" + i, 0.0f, 0.0f, 0.0f, 5, Sprite.InterpolationMode.Linear);
            }
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetScale("button_s_next", 0.0f, 0.0f, 0.0f, 5, Sprite.InterpolationMode.Linear);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetScale("button_s_prev", 0.0f, 0.0f, 0.0f, 5, Sprite.InterpolationMode.Linear);
        }
    }

    /// <summary>
    /// Shows the bottom panel and slides it from −420 up to 0 over time updates.
    /// </summary>
    private void OpenBottomButton(int time = 5)
    {
        if (f_mainMenuCreated == true)
        {
            f_menuSprites[MENU_CUSTOMIZE_BOTTOM].SetVisible("menu_customize_bottom", true);
            f_menuSprites[MENU_CUSTOMIZE_BOTTOM].SetPosition(0.0f, -420.0f, ConstParams.LAYER_CUSTOMIZE_UI);
            f_menuSprites[MENU_CUSTOMIZE_BOTTOM].MovePosition(0.0f, 0.0f, ConstParams.LAYER_CUSTOMIZE_UI, time, Sprite.InterpolationMode.Sub);
        }
    }

    private void CloseBottomButton(int time = 5)
    {
        if (f_mainMenuCreated == true)
        {
            f_menuSprites[MENU_CUSTOMIZE_BOTTOM].SetPosition(0.0f, 0.0f, ConstParams.LAYER_CUSTOMIZE_UI);
            f_menuSprites[MENU_CUSTOMIZE_BOTTOM].MovePosition(0.0f, -420.0f, ConstParams.LAYER_CUSTOMIZE_UI, time, Sprite.InterpolationMode.Add);
        }
    }

    /// <summary>
    /// The first call builds the info panel at scale 0 with its button sounds and the level-up
    /// button shown. Every call pops the panel from half size to full size over time updates.
    /// </summary>
    private void OpenInfoMenu(int time = 5)
    {
        if (f_infoMenuCreated == false)
        {
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetMenu("menu_customize_middle1", true);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetPosition(0.0f, 0.0f, ConstParams.LAYER_CUSTOMIZE_UI);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetScale("menu_customize_middle1", 0.0f, 0.0f, 0.0f, 0, Sprite.InterpolationMode.Linear);

            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetButtonSound("number_01_l_yellow0", "se_decision", MenuSprite.ButtonEventType.Decided);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetButtonSound("number_01_s_bronze1", "se_decision", MenuSprite.ButtonEventType.Decided);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetButtonSound("number_00_l_yellow0", "se_decision", MenuSprite.ButtonEventType.Decided);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetButtonSound("number_00_s_bronze1", "se_decision", MenuSprite.ButtonEventType.Decided);

            ShowLevelUpButton();
            HideBuyButton();
            f_infoMenuCreated = true;
        }
        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetScale("menu_customize_middle1", 0.5f, 0.5f, 0.5f, 0, Sprite.InterpolationMode.Linear);
        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetScale("menu_customize_middle1", 1.0f, 1.0f, 1.0f, time, Sprite.InterpolationMode.Sub);
    }

    private void CloseInfoMenu(int time = 5)
    {
        if (f_infoMenuCreated == true)
        {
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetScale("menu_customize_middle1", 1.0f, 1.0f, 1.0f, 0, Sprite.InterpolationMode.Linear);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetScale("menu_customize_middle1", 0.0f, 0.0f, 0.0f, time, Sprite.InterpolationMode.Add);
        }
    }

    /// <summary>
    /// Rebuilds the selected type's character for the cat in f_selectCats, using the same id scheme
    /// as decide: type × 10 + index, zero-padded to three digits. It is built at a fixed level of
    /// 9, and the character and lock sprite are placed back at (0, 350) with scale 1.5.
    /// </summary>
    private void UpdateCatImage()
    {
        int charType    = (f_selectType * 10);
        string charId   = string.Empty;
        int number      = charType + f_selectCats[f_selectType];
        if (number < 10)        { charId = "00" + number; }
        else if (number < 100)  { charId = "0" + number; }
        else if (number < 1000) { charId = "" + number; }

        f_character[f_selectType].Create2D(charId, 9);
        f_character[f_selectType].SetPose(Character.PoseType.Customize);
        f_character[f_selectType].SetPosition2D(0.0f, 350.0f, -10.0f);
        f_character[f_selectType].SetScale(1.5f, 1.5f, 1.5f, 0);

        f_sprites[f_selectType].SetPosition(0.0f, 350.0f, -10.0f);
        f_sprites[f_selectType].SetScale(1.5f, 1.5f, 1.5f, 0, Sprite.InterpolationMode.Linear);
    }

    /// <summary>
    /// Fills the info panel for f_selectType and requires UpdateCharacterInfo to have run first. An
    /// owned type shows the selected cat, its level text and the level-up price. An unowned type
    /// shows cat 0, the first level text and the buy price.
    /// </summary>
    private void UpdateInfoDialog()
    {
        int numMoney        = f_characterLevelInfos[f_selectType].numMoney;
        int numCoins        = f_characterLevelInfos[f_selectType].numCoins;
        int skill_len       = f_characterLevelInfos[f_selectType].skillNames.Length;
        int skill_lev       = f_characterLevelInfos[f_selectType].level;

        if (f_characterLevelInfos[f_selectType].acquisition)
        {
            // 1. レベルアップ可能.
            // 2. 次のレベルへのツリーが開放されている

            string level     = Utility.GetText("system", (skill_lev - 1));
            string skillName = string.Empty;
            string explanatory = f_characterInfos[f_selectCats[f_selectType]].skillExplanation;

            // The level text is looked up at index level − 1, so level 3 reads system text 2.
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetText("text_00", f_characterInfos[f_selectCats[f_selectType]].name); 
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetText("text_01", level);

            //効果はここで作る
            for (int i = 0; i < skill_len; i++)
            {
                skillName += f_characterLevelInfos[f_selectType].skillNames[i];
                if (i < (skill_len - 1)) { skillName += "▽"; }
            }
            // Skill strings are joined with '▽'; for example, ["A  10％ＵＰ", "B  2回"] becomes "A
            // 10％ＵＰ▽B  2回".
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetText("text_02", skillName);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetText("text_03", explanatory);

            // The level-up button is hidden at level 9 or above, the same level at which _Buy
            // switches to pair unlocks.
            if (f_characterLevelInfos[f_selectType].level >= 9)
            {
                HideLevelUpButton();
            }
            else
            {
                ShowLevelUpButton();
            }
            HideBuyButton();

            // The money price takes precedence over the coin price. When both are 0, neither
            // branch runs and the price elements keep their previous visibility and value.
            if (numMoney > 0)
            {
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("lvup_coin", false);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("lvup_money", true);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("number_01_l_yellow0", true);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("number_01_s_bronze1", false);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetNumberVolume("number_01_l_yellow0", numMoney);
            }
            else if (numCoins > 0)
            {
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("lvup_coin", true);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("lvup_money", false);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("number_01_l_yellow0", false);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("number_01_s_bronze1", true);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetNumberVolume("number_01_s_bronze1", numCoins);
            }
        }
        else
        {
            // 1. 未購入なので,キャラクタ固有のLv1
            string level    = Utility.GetText("system", 0);
            string skillName    = string.Empty;
            string explanatory  = f_characterInfos[0].skillExplanation;
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetText("text_00", f_characterInfos[0].name);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetText("text_01", "" + level);
            for (int i = 0; i < skill_len; i++)
            {
                skillName += f_characterLevelInfos[f_selectType].skillNames[i];
                if (i < (skill_len - 1)) { skillName += "▽"; }
            }
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetText("text_02", skillName);
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetText("text_03", explanatory);

            HideLevelUpButton();
            ShowBuyButton();

            if (numMoney > 0)
            {
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("buy_coin", false);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("buy_money", true);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetNumberVolume("number_00_l_yellow0", numMoney);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("number_00_l_yellow0", true);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("number_00_s_bronze1", false);
            }
            else if (numCoins > 0)
            {
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("buy_coin", true);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("buy_money", false);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetNumberVolume("number_00_s_bronze1", numCoins);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("number_00_l_yellow0", false);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("number_00_s_bronze1", true);
            }
        }
    }

    /// <summary>
    /// Rebuilds both lists. f_characterInfos gets every entry of the selected type, sorted by
    /// numeric id so that "010" comes after "003"; int.Parse throws on a non-numeric id.
    /// f_characterLevelInfos gets one entry per run of equal types, taken from the run's first
    /// entry, so indexing it by type needs the list grouped in type order starting from 0.
    /// </summary>
    private void UpdateCharacterInfo()
    {
        f_characterInfos.Clear();
        f_characterLevelInfos.Clear();

        CharacterInfo                   characterInfo       = null;
        CharacterLevelInfo              characterLevelInfo  = null;
        CharacterTypeParams             characterTypeParam  = null;
        CollectionParams                collectionParam     = null;

        //f_characterInofsに各情報格納
        foreach (CharacterParams characterParam in Work.characterParamList)
        {
            if (characterParam.type == f_selectType)
            {
                characterInfo                   = new CharacterInfo();
                characterInfo.id                = characterParam.id;
                characterInfo.name              = characterParam.name;
                characterInfo.type              = characterParam.type;
                characterInfo.acquisition       = Work.IsAcquisitionCharacter (characterInfo.id);
                characterInfo.unlockConditions  = characterParam.unlockConditions;
                characterInfo.skillExplanation  = characterParam.skillExplanation;
                f_characterInfos.Add (characterInfo);
            }
        }

        // コレクションの並び順を考慮し再ソート
        f_characterInfos.Sort((CharacterInfo a, CharacterInfo b) =>
            { return int.Parse(a.id) - int.Parse(b.id); }
        );

        int type = -1;
        int level = 0;

        //f_charcterLevelinfosに各キャラレベルのタイプ、情報格納
        foreach (CharacterParams characterParam in Work.characterParamList)
        {
            if (type != characterParam.type)
            {
                type = characterParam.type;

                characterLevelInfo = new CharacterLevelInfo();
                characterLevelInfo.type         = characterParam.type;
                characterLevelInfo.acquisition  = Work.IsAcquisitionCharacter (characterParam.id);

                characterLevelInfo.level        = Work.GetCharacterLevel(characterInfo.type);

                collectionParam = Work.GetCollectionParams(characterParam.id);

                characterLevelInfo.skillNames = new string[characterParam.skillNames.Length];
                characterLevelInfo.baseSkillNames = new string[characterParam.skillNames.Length];

                for (int i = 0; i < characterLevelInfo.skillNames.Length; ++i)
                {
                    characterLevelInfo.skillNames[i] = characterParam.skillNames[i];
                }

                if (collectionParam != null)
                {
                    characterLevelInfo.explanatory = collectionParam.explanatory;
                }

                // 次のレベル情報
                level                               = Utility.Clamp(characterLevelInfo.level + 1, 0, 10);
                // The price is the next level's, clamped to 0..10, so a type at level 4 shows the
                // cost of level 5. At level 10 the clamp asks for level 10 again. If no parameters
                // exist for that level, the price stays 0.
                characterTypeParam                  = Work.GetCharacterTypeParams(characterLevelInfo.type, level);
                if (characterTypeParam != null)
                {
                    characterLevelInfo.numMoney         = characterTypeParam.numMoney;
                    characterLevelInfo.numCoins         = characterTypeParam.numCoins;
                }

                // 現在のレベル情報
                characterTypeParam                  = Work.GetCharacterTypeParams(characterLevelInfo.type, characterLevelInfo.level);
                // The unlock target, pair type and skill values come from the current level's
                // parameters. A null or empty unlockId is stored as string.Empty, which is the
                // value _Buy tests against. When the current level has no parameters, such as a
                // type not yet bought, the next level's values are shown instead.
                if (characterTypeParam != null)
                {
                    characterLevelInfo.unlockId         = (!string.IsNullOrEmpty( characterTypeParam.unlockId)) ? characterTypeParam.unlockId : string.Empty;
                    characterLevelInfo.pairType         = characterTypeParam.pairType;

                    string baseValue = string.Empty;
                    string skillName = string.Empty;
                    int skillType    = 0;
                    // Only the first two skill names are converted, so every character entry needs
                    // at least two. A name found in SkillNames becomes "name  value" and its base
                    // form "name  direction"; a score bonus of 20, for example, gives "…  20％ＵＰ"
                    // and "…  ＵＰ". An unmatched name keeps the plain copy made earlier.
                    for (int i = 0; i < 2; ++i) //2個固定のつもり
                    {
                        skillName   = characterParam.skillNames[i];
                        skillType   = -1;

                        for (int j = 0; j < SkillNames.Length; ++j)
                        {
                            if (skillName == SkillNames[j])
                            {
                                skillType = j;
                                break;
                            }
                        }

                        if (skillType != -1)
                        {
                            baseValue = GetSkillEffectValue(characterTypeParam, skillType);
                            characterLevelInfo.skillNames[i] = characterParam.skillNames[i] + "  " + baseValue;
                            characterLevelInfo.baseSkillNames[i] = characterParam.skillNames[i] + "  " + GetSkillAttachment(characterTypeParam, skillType);
                        }
                    }
                }
                else
                {
                    characterTypeParam = Work.GetCharacterTypeParams(characterLevelInfo.type, characterLevelInfo.level + 1);
                    if (characterTypeParam != null)
                    {
                        string baseValue = string.Empty;
                        string skillName = string.Empty;
                        int skillType    = 0;
                        for (int i = 0; i < 2; ++i) //2個固定のつもり
                        {
                            skillType = -1;
                            skillName = characterParam.skillNames[i];
                            for (int j = 0; j < SkillNames.Length; ++j)
                            {
                                if (skillName == SkillNames[j])
                                {
                                    skillType = j;
                                    break;
                                }
                            }

                            if (skillType != -1)
                            {
                                baseValue = GetSkillEffectValue(characterTypeParam, skillType);
                                characterLevelInfo.skillNames[i] = characterParam.skillNames[i] + "  " + baseValue;
                                characterLevelInfo.baseSkillNames[i] = characterParam.skillNames[i] + "  " + GetSkillAttachment(characterTypeParam, skillType);
                            }
                        }
                    }
                }

                f_characterLevelInfos.Add (characterLevelInfo);
            }
        }
    }

    /// <summary>
    /// Raises the selected type's level by one in both the saved level entity and
    /// f_characterLevelInfos, clamped at 10: 9 becomes 10, and 10 stays 10. It then reloads price,
    /// unlockId and pairType from the new level's parameters. If that level has no parameters,
    /// those fields keep their old values.
    /// </summary>
    private void UpdateCharacterLevelUp()
    {
        CharacterLevelEntity levelEntity = Work.GetCharacterLevelEntity(f_characterLevelInfos[f_selectType].type);
        levelEntity.level = Utility.Clamp(levelEntity.level+1, 0, 10);

        f_characterLevelInfos[f_selectType].level = Utility.Clamp(f_characterLevelInfos[f_selectType].level+1, 0, 10);
        CharacterTypeParams typeParam = Work.GetCharacterTypeParams(f_characterLevelInfos[f_selectType].type, f_characterLevelInfos[f_selectType].level);

        if (typeParam != null)
        {
            f_characterLevelInfos[f_selectType].numMoney    = typeParam.numMoney;
            f_characterLevelInfos[f_selectType].numCoins    = typeParam.numCoins;
            f_characterLevelInfos[f_selectType].unlockId    = typeParam.unlockId;
            f_characterLevelInfos[f_selectType].pairType    = typeParam.pairType;
        }
    }

    /// <summary>
    /// Tilts only the selected type's character by 5 × sin(frame°), between −5 and 5 degrees, and
    /// sets every other character to 0 each update. Even types step the frame by +5 and odd types
    /// by −5, so neighbouring types swing in opposite directions, and one full swing takes 72
    /// updates. Nothing tilts during INIT and OPEN, and PHASE_CHANGE_GROUP restarts the swing at 0.
    /// </summary>
    private void UpdateCharacterAnimation()
    {
        float angle = 0.0f;
        for (int i = 0; i < f_typeMax; ++i)
        {
            angle = 0.0f;
            if (GetPhase() == PHASE_CHANGE_GROUP)
            {
                f_characterAngleFrame = 0;
            }
            else if (GetPhase() >= PHASE_SELECT)
            {
                if (f_selectType == i)
                {
                    float sin = Mathf.Sin(Mathf.Deg2Rad * f_characterAngleFrame);
                    angle = 5 * sin;
                    if (f_selectType % 2 == 0)
                    {
                        f_characterAngleFrame = Utility.ClampAndLoop(f_characterAngleFrame + 5, 0, 360);
                    }
                    else
                    {
                        f_characterAngleFrame = Utility.ClampAndLoop(f_characterAngleFrame - 5, 0, 360);
                    }
                }
            }

            f_character[i].SetRotation(0.0f, 0.0f, angle, 0);
        }
    }

    /// <summary>
    /// For an owned type, each slot shows either its full button, with a background named
    /// "button_s_cat_" + id + "_m", or its lock button, depending on that cat's ownership. Only the
    /// selected slot shows its marker. For an unowned type, everything is hidden. Every slot reads
    /// f_characterInfos[i], so the type needs at least NUM_CHARACTERS_IN_ONE_TYPE cats.
    /// </summary>
    private void UpdataCatButton()
    {
        if (f_characterLevelInfos[f_selectType].acquisition)
        {
            for (int i = 0; i < ConstParams.NUM_CHARACTERS_IN_ONE_TYPE; ++i)
            {
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("cat" + i + "_selected", false);
                if (i == f_selectCats[f_selectType])
                {
                    f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("cat" + i + "_selected", true);
                }
                if (f_characterInfos[i].acquisition)
                {
                    f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("button_s_cat" + i + "_000", true);
                    f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("button_s_cat" + i + "_lock", false);
                    f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].ChangeSprite("cat" + i + "_Background", "button_s_cat_" + f_characterInfos[i].id + "_m");
                }
                else
                {
                    f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("button_s_cat" + i + "_000", false);
                    f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("button_s_cat" + i + "_lock", true);
                }
            }
        }
        else
        {
            for (int i = 0; i < ConstParams.NUM_CHARACTERS_IN_ONE_TYPE; ++i)
            {
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("button_s_cat" + i + "_000", false);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("button_s_cat" + i + "_lock", false);
                f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].SetVisible("cat" + i + "_selected", false);
            }
        }
    }

    /// <summary>
    /// Enables every control on this screen and the shared purchase menu. The decide button is made
    /// active only when the selected type is owned. The f_selectType &gt;= 0 test skips that step
    /// before a type has been chosen.
    /// </summary>
    private void EnableSelectButton()
    {
        for (int i = 0; i < ConstParams.NUM_CHARACTERS_IN_ONE_TYPE; ++i)
        {
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].EnableButton("button_s_cat" + i + "_000");
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].EnableButton("button_s_cat" + i + "_lock");
        }
        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].EnableButton("button_s_next");
        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].EnableButton("button_s_prev");
        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].EnableButton("button_l_lvup");
        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].EnableButton("button_l_buy");
        f_menuSprites[MENU_CUSTOMIZE_BOTTOM].EnableButton("button_m_back");
        f_menuSprites[MENU_CUSTOMIZE_BOTTOM].EnableButton("button_l_decide");
        if (f_selectType >= 0)
        {
            if (f_characterLevelInfos[f_selectType].acquisition)
            {
                f_menuSprites[MENU_CUSTOMIZE_BOTTOM].ActiveButton("button_l_decide", true);
            }
            else
            {
                f_menuSprites[MENU_CUSTOMIZE_BOTTOM].ActiveButton("button_l_decide", false);
            }
        }
        Work.purchaseMenu.EnableButton();
    }

    /// <summary>
    /// Disables every control that EnableSelectButton enables. It is called on entering
    /// _ChangeGroup, _BuyCheck, _Error and _Close, and when _Open hands over to PHASE_SELECT.
    /// </summary>
    private void DisableSelectButton()
    {
        for (int i = 0; i < ConstParams.NUM_CHARACTERS_IN_ONE_TYPE; ++i)
        {
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].DisableButton("button_s_cat" + i + "_000");
            f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].DisableButton("button_s_cat" + i + "_lock");
        }
        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].DisableButton("button_s_next");
        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_0].DisableButton("button_s_prev");
        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].DisableButton("button_l_lvup");
        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].DisableButton("button_l_buy");
        f_menuSprites[MENU_CUSTOMIZE_BOTTOM].DisableButton("button_l_decide");
        f_menuSprites[MENU_CUSTOMIZE_BOTTOM].DisableButton("button_m_back");
        Work.purchaseMenu.DisableButton();
    }

    private void ShowLevelUpButton()
    {
        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("button_l_lvup", true);
    }

    private void HideLevelUpButton()
    {
        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("button_l_lvup", false);
    }

    private void ShowBuyButton()
    {
        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("button_l_buy", true);
    }

    private void HideBuyButton()
    {
        f_menuSprites[MENU_CUSTOMIZE_MIDDLE_1].SetVisible("button_l_buy", false);
    }

    /// <summary>
    /// メニューに震度を持たせる.
    /// </summary>
    /// <param name="param"> 1当たりの震度</param>
    /// <param name="time"> 持続フレーム</param>
    public void ShakeMenu(float param, int time = 15)
    {
        // Records the back wheel's current position (index 4) as the rest position. Calling this
        // again during a shake restarts the count from the current, possibly offset, position,
        // which then becomes the new rest position.
        f_shakeInfo.savePosition = f_menuSprites[4].GetPosition();
        f_shakeInfo.shakeParam = param;
        f_shakeInfo.elapsedFrameCount = 0;
        f_shakeInfo.targetFrameCount = time;
        f_shakeInfo.processing = true;
    }

    /// <summary>
    /// メニューが震度を持っているか.
    /// </summary>
    /// <returns></returns>
    public bool IsShakingMenu()
    {
        return f_shakeInfo.processing ? true : false;
    }

    /// <summary>
    /// 表示の更新.
    /// </summary>
    public void UpdateShakeMenu()
    {
        // Each update adds an independent random offset in [−param, param] to the rest position's
        // x and y, leaving z unchanged. After targetFrameCount updates it puts the menu back at
        // the rest position and stops; with 15, there are 15 updates of shaking and the restore
        // happens on the 16th call.
        if (f_shakeInfo.processing)
        {
            int targetFrame = f_shakeInfo.targetFrameCount;
            int elapsedFrame = f_shakeInfo.elapsedFrameCount;
            if (elapsedFrame >= targetFrame)
            {
                f_menuSprites[4].SetPosition(f_shakeInfo.savePosition);
                f_shakeInfo.processing = false;
            }
            else
            {
                float x = f_shakeInfo.savePosition.x + Random.Range(-f_shakeInfo.shakeParam, f_shakeInfo.shakeParam);
                float y = f_shakeInfo.savePosition.y + Random.Range(-f_shakeInfo.shakeParam, f_shakeInfo.shakeParam);
                float z = f_shakeInfo.savePosition.z;

                f_menuSprites[4].SetPosition(new Vector3(x, y, z));
            }

            f_shakeInfo.elapsedFrameCount++;
        }
    }

    /// <summary>
    /// 解禁・レベルアップの実績情報を作成.
    /// </summary>
    /// <param name="characterInfo"></param>
    /// <param name="type"></param>
    /// <param name="catNo"></param>
    /// <param name="successType"></param>
    private void AddSuccessInfo(CharacterInfo characterInfo, int type, int catNo, SuccessType successType)
    {
        // Appends to the end of the queue, so the dialogs appear in the order _Buy found the
        // results: the level-up or first unlock first, then any extra unlocks.
        SuccessInfo info = new SuccessInfo();
        info.id = characterInfo.id;
        info.name = characterInfo.name;
        info.successType = successType;
        info.type = type;
        info.catNo = catNo;

        f_successInfos.AddLast(info);
    }

    /// <summary>
    /// The saved record of the cat, added first if the save has none.
    /// </summary>
    private CharacterDataEntity GetOrAddCharacterDataEntity(string id)
    {
        // A new record is added to Work.characterData with only its id set. Callers set
        // acquisition themselves before the data is saved.
        CharacterDataEntity dataEntity = Work.GetCharacterDataEntity(id);
        if (dataEntity == null)
        {
            dataEntity = new CharacterDataEntity();
            dataEntity.id = id;
            Work.characterData.characterDataList.Add(dataEntity);
        }
        return dataEntity;
    }

    /// <summary>
    /// 実績解除チェック
    /// </summary>
    private void CheckAchievementClear()
    {
        // Rebuilds Work.achievementEntryList from scratch on every call, checking achievements 1
        // to ID_30_CHARACTER_LV10_6 that are not yet flagged as cleared. Only the cases in the
        // switch can add an entry; any other number leaves both points at −1 and is skipped. Each
        // entry carries the target (entryPoint) and the progress (lastPoint) that _Connect
        // reports.
        if (Work.achievementEntryList == null)
        {
            Work.achievementEntryList = new List<AchievementEntryParams>();
        }
        else
        {
            Work.achievementEntryList.Clear();
        }

        //未達成エントリーを全てチェック
        for (int no = 1; no <= AchievementParams.ID_30_CHARACTER_LV10_6; no++)
        {
            //初達成してないエントリーのみチェック
            if (Work.achievementData.CheckClearFlag(no) == false)
            {
                int entryPoint = -1;
                int lastPoint  = -1;
                AchievementParams achievementParams = Work.GetAchievementParams(no);

                switch (no)
                {
                    // Card achievements report the number of collected cards as progress toward
                    // the target, but only when the card list exists.
                    case AchievementParams.ID_11_COLLECTION_GET_10_CARD:
                    case AchievementParams.ID_12_COLLECTION_GET_20_CARD:
                    case AchievementParams.ID_13_COLLECTION_GET_30_CARD:
                        {
                            if (Work.systemData.cardDataList != null)
                            {
                                entryPoint = achievementParams.entryPoint;
                                lastPoint = Work.GetCollectionCardGetNum();
                            }
                        }
                        break;

                    // Any type at or above setPoint counts as done: lastPoint is set equal to
                    // entryPoint.
                    case AchievementParams.ID_26_CHARACTER_LV10_1:
                        {
                            foreach (CharacterLevelEntity entity in Work.characterData.characterLevelList)
                            {
                                if (entity.level >= achievementParams.setPoint)
                                {
                                    entryPoint = achievementParams.entryPoint;
                                    lastPoint = achievementParams.entryPoint;
                                    break;
                                }
                            }
                        }
                        break;

                    // This achievement counts as done when the save holds an owned record with
                    // this exact id. The next two cases work the same way with their own ids.
                    case AchievementParams.ID_27_CHARACTER_LV10_2:
                        {
                            foreach (CharacterDataEntity party in Work.characterData.characterDataList)
                            {
                                if (party.id == "070" && party.acquisition == true)
                                {
                                    entryPoint = achievementParams.entryPoint;
                                    lastPoint = achievementParams.entryPoint;
                                    break;
                                }
                            }
                        }
                        break;

                    case AchievementParams.ID_28_CHARACTER_LV10_3:
                        {
                            foreach (CharacterDataEntity party in Work.characterData.characterDataList)
                            {
                                if (party.id == "080" && party.acquisition == true)
                                {
                                    entryPoint = achievementParams.entryPoint;
                                    lastPoint = achievementParams.entryPoint;
                                    break;
                                }
                            }
                        }
                        break;

                    case AchievementParams.ID_29_CHARACTER_LV10_4:
                        {
                            foreach (CharacterDataEntity party in Work.characterData.characterDataList)
                            {
                                if (party.id == "090" && party.acquisition == true)
                                {
                                    entryPoint = achievementParams.entryPoint;
                                    lastPoint = achievementParams.entryPoint;
                                    break;
                                }
                            }
                        }
                        break;

                    // Progress is the number of types at or above setPoint. For example, 3 such
                    // types against a target of 6 report 3 of 6, and the achievement stays
                    // uncleared.
                    case AchievementParams.ID_30_CHARACTER_LV10_6:
                        {
                            int level10Num = 0;
                            foreach (CharacterLevelEntity entity in Work.characterData.characterLevelList)
                            {
                                if (entity.level >= achievementParams.setPoint)
                                {
                                    ++level10Num;
                                }
                            }

                            entryPoint = achievementParams.entryPoint;
                            lastPoint  = level10Num;
                        }
                        break;
                }

                // An entry is added only when both points were filled in; the −1 defaults mark
                // achievements with nothing to report.
                if (entryPoint >= 0 && lastPoint >= 0)
                {
                    AchievementEntryParams param = new AchievementEntryParams();
                    param.no = achievementParams.no;
                    param.entryId = achievementParams.entryId;
                    param.entryPoint = entryPoint;
                    param.lastPoint  = lastPoint;
					Debug.Log("__________________ " + no);
                    Work.achievementEntryList.Add(param);
                }
            }
        }
    }

    /// <summary>
    /// 値がマイナスの表記なのか
    /// </summary>
    /// <param name="value"></param>
    /// <param name="zero"></param>
    /// <returns></returns>
    private bool IsNegativeNumber(int value, bool zero = true)
    {
        // Returns true for a positive value, false for a negative one, and the zero argument for
        // 0. GetSkillAttachment turns true into the up label and false into the down label.
        if (value == 0)
        {
            return zero;
        }

        return value > 0 ? true : false;
    }

    /// <summary>
    /// 基本効果値取得
    /// </summary>
    /// <returns></returns>
    private string GetSkillEffectValue(CharacterTypeParams characterTypeParam, int skillType)
    {
        // Formats one skill's value for the level, adds its unit (％, 回 or 秒), then appends
        // GetSkillAttachment's label. A score bonus of 20 gives "20％ＵＰ". A jump power of −10 is
        // shown by its magnitude as "10％ＤＯＷＮ". A jump count of 2 gives "2回" with no label. Eat cat
        // shows only its label, and an unknown id gives "ＵＰ" alone.
        string baseValue = string.Empty;

        switch (skillType)
        {
        case SKILL_TYPE_SCORE_BONUS:
            baseValue = characterTypeParam.scoreBonusRate + "％";
            break;

        case SKILL_TYPE_JUMP_POWER:
            baseValue = Mathf.Abs(characterTypeParam.jumpPowerRate) + "％";
            break;

        case SKILL_TYPE_JUMP_COUNT:
            baseValue = characterTypeParam.jumpCount + "回";
            break;

        case SKILL_TYPE_CAT_BOX_BONUS:
            baseValue = characterTypeParam.catBoxBonusRate + "％";
            break;

        case SKILL_TYPE_LOST_ARTICLE_SUCTION:
            baseValue = characterTypeParam.lostArticleSuctionRate + "％";
            break;

        case SKILL_TYPE_FEVER_BONUS:
            baseValue = characterTypeParam.feverBonusRate + "％";
            break;

        case SKILL_TYPE_EAT_CAT:
            baseValue = string.Empty;
            break;

        case SKILL_TYPE_COIN_BONUS:
            baseValue = characterTypeParam.coinBonusRate + "％";
            break;

        case SKILL_TYPE_ALIVE_COUNT:
            baseValue = characterTypeParam.aliveCount + "回";
            break;

        case SKILL_TYPE_LOST_ARTICLE_TIME:
            baseValue = characterTypeParam.lostArticleTime + "秒";
            break;

        case SKILL_TYPE_CANNED_TUNA_TIME:
            baseValue = characterTypeParam.cannedTunaTime + "秒";
            break;

        case SKILL_TYPE_COIN_SCORE:
            baseValue = characterTypeParam.coinScoreRate + "％";
            break;

        case SKILL_TYPE_FISHMONGER_BONUS:
            baseValue = characterTypeParam.fishmongerBonusRate + "％";
            break;

        case SKILL_TYPE_SPYKIT_BONUS:
            baseValue = characterTypeParam.spykitBonusTime + "秒";
            break;

        case SKILL_TYPE_FEVER_TIME:
            baseValue = characterTypeParam.feverTime + "秒";
            break;

        case SKILL_TYPE_EAT_CAT_BONUS:
            baseValue = characterTypeParam.eatCatBonusRate + "％";
            break;
        }
        baseValue += GetSkillAttachment(characterTypeParam, skillType);
        return baseValue;
    }

    /// <summary>
    /// 属性値取得
    /// </summary>
    /// <returns></returns>
    private string GetSkillAttachment(CharacterTypeParams characterTypeParam, int skillType)
    {
        // Decides a sign for each skill through IsNegativeNumber. Zero counts as up, except for
        // jump power, which passes false. Time values are truncated to int first, so 0.5 seconds
        // counts as 0 and shows as up. Eat cat uses its own bool directly.
        bool isNegative = true;
        string attachment = string.Empty;

        switch (skillType)
        {
        case SKILL_TYPE_SCORE_BONUS:
            isNegative = IsNegativeNumber(characterTypeParam.scoreBonusRate);
            break;

        case SKILL_TYPE_JUMP_POWER:
            isNegative = IsNegativeNumber(characterTypeParam.jumpPowerRate, false);
            break;

        case SKILL_TYPE_JUMP_COUNT:
            isNegative = IsNegativeNumber(characterTypeParam.jumpCount);
            break;

        case SKILL_TYPE_CAT_BOX_BONUS:
            isNegative = IsNegativeNumber(characterTypeParam.catBoxBonusRate);
            break;

        case SKILL_TYPE_LOST_ARTICLE_SUCTION:
            isNegative = IsNegativeNumber(characterTypeParam.lostArticleSuctionRate);
            break;

        case SKILL_TYPE_FEVER_BONUS:
            isNegative = IsNegativeNumber(characterTypeParam.feverBonusRate);
            break;

        case SKILL_TYPE_EAT_CAT:
            isNegative = characterTypeParam.eatCat;
            break;

        case SKILL_TYPE_COIN_BONUS:
            isNegative = IsNegativeNumber(characterTypeParam.coinBonusRate);
            break;

        case SKILL_TYPE_ALIVE_COUNT:
            isNegative = IsNegativeNumber(characterTypeParam.aliveCount);
            break;

        case SKILL_TYPE_LOST_ARTICLE_TIME:
            isNegative = IsNegativeNumber((int)characterTypeParam.lostArticleTime);
            break;

        case SKILL_TYPE_CANNED_TUNA_TIME:
            isNegative = IsNegativeNumber((int)characterTypeParam.cannedTunaTime);
            break;

        case SKILL_TYPE_COIN_SCORE:
            isNegative = IsNegativeNumber(characterTypeParam.coinScoreRate);
            break;

        case SKILL_TYPE_FISHMONGER_BONUS:
            isNegative = IsNegativeNumber(characterTypeParam.fishmongerBonusRate);
            break;

        case SKILL_TYPE_SPYKIT_BONUS:
            isNegative = IsNegativeNumber((int)characterTypeParam.spykitBonusTime);
            break;

        case SKILL_TYPE_FEVER_TIME:
            isNegative = IsNegativeNumber((int)characterTypeParam.feverTime);
            break;

        case SKILL_TYPE_EAT_CAT_BONUS:
            isNegative = IsNegativeNumber(characterTypeParam.eatCatBonusRate);
            break;
        }

        // Counts get no label. Eat cat maps true to 'あり' and false to 'なし'. Every other skill,
        // including unknown ids, maps true to 'ＵＰ' and false to 'ＤＯＷＮ'.
        switch (skillType)
        {
        case SKILL_TYPE_JUMP_COUNT:
        case SKILL_TYPE_ALIVE_COUNT:
            break;

        case SKILL_TYPE_EAT_CAT:
            if (isNegative)
            {
                attachment = "あり";
            }
            else
            {
                attachment = "なし";
            }
            break;

        default:
            if (isNegative)
            {
                attachment = "ＵＰ";
            }
            else
            {
                attachment = "ＤＯＷＮ";
            }
            break;
        }

        return attachment;
    }
}
