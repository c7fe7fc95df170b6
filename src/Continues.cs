/*
 * Runs a continue prompt as a phase machine that OnUpdate advances one step per update. While free
 * continues remain, the prompt skips straight to the closing curtain. Otherwise a ten-step
 * countdown with background animations lets the player accept or decline. Accepting either spends
 * in-game money or passes through store dialogs that buy more and then return to the spend prompt.
 * Both outcomes end in PHASE_CLOSE_WAIT, which IsCloseWait reports; Close and SetOver are the
 * public ways forward. Progress is shared through f_counter, f_state, f_dialog and the money saved
 * in Work.systemData.
 */
using System;
using System.Linq;
using UnityEngine;

public class Continues : Task
{
    /// <summary>
    /// Result read through GetContinueType: Retry when a free or paid continue is granted, GameOver
    /// when the player declines or time runs out.
    /// </summary>
    public enum ContinueType
    {
        Retry,
        GameOver,
    };

    #region PRIVATE FIELD
    /// <summary>
    /// Phase IDs dispatched by OnUpdate; they are only compared for equality.
    /// </summary>
    private const int PHASE_OPEN                   =  0;
    private const int PHASE_SELECT                 =  1;
    private const int PHASE_CONSUMPTION_CHECK      =  2;
    private const int PHASE_CONNECT                = 
        3;
    private const int PHASE_CONNECT_ERROR = 4;
    private const int PHASE_PURCHASE_CHECK         =  5;
    private const int PHASE_PURCHASE               =  6;
    private const int PHASE_COVERS                 =  7;
    private const int PHASE_CLOSE_WAIT             =  8;
    private const int PHASE_CLOSE                  =  9;
    private const int PHASE_PURCHASE_ERROR         = 10;
    private const int PHASE_PURCHASE_SUCCESS       = 11;
    private const int PHASE_GAMEOVER               = 12;

    /// <summary>
    /// Indexes into f_menuSprites and MenuImages: the top bar showing money held, and the middle
    /// panel with the countdown and the yes and no buttons.
    /// </summary>
    private const int MENU_CONTINUE_TOP            =  0;
    private const int MENU_CONTINUE_MIDDLE         =  1;
    private const int MENU_MAX                     =  2;

    private static string[] MenuImages = {"continue/menu_continue_top", "continue/menu_continue_middle",};
    private MenuSprite[] f_menuSprites;

    /// <summary>
    /// Index 0 plays the asset numbered 10 and index 9 plays the asset numbered 1, matching the
    /// order of AnimationImages. The countdown plays them in index order.
    /// </summary>
    private const int ANIMATION_BG_10              =  0;
    private const int ANIMATION_BG_09              =  1;
    private const int ANIMATION_BG_08              =  2;
    private const int ANIMATION_BG_07              =  3;
    private const int ANIMATION_BG_06              =  4;
    private const int ANIMATION_BG_05              =  5;
    private const int ANIMATION_BG_04              =  6;
    private const int ANIMATION_BG_03              =  7;
    private const int ANIMATION_BG_02              =  8;
    private const int ANIMATION_BG_01              =  9;
    private const int ANIMATION_MAX                = 10;

    private const int ANIMATION_TELOP              =  0;
    private const int ANIMATION_TELOP_MAX          =  1;

    private static string[] AnimationImages        =
        {"bg_l_continue_10_ssa",
        "bg_l_continue_9_ssa",
        "bg_l_continue_8_ssa",
        "bg_l_continue_7_ssa",
        "bg_l_continue_6_ssa",
        "bg_l_continue_5_ssa",
        "bg_l_continue_4_ssa",
        "bg_l_continue_3_ssa",
        "bg_l_continue_2_ssa",
        "bg_l_continue_1_ssa",
    };

    /// <summary> 購入に必要な金額。 </summary>
    private static int[] RequiredMoney = {1, 3, 6, 16, 24,};

    /// <summary>
    /// Sub-steps of _Connect, held in f_state. _Purchase reuses the same field with its own
    /// STATE_PURCHASE values, so f_state only means something within the phase that set it.
    /// </summary>
    private const int STATE_CONNECT_INIT           =  0;
    private const int STATE_CONNECT_REQUEST_PRICE  =  1;
    private const int STATE_CONNECT_REPLACE_PRICE  =  2;
    private const int STATE_CONNECT_CONSUME        =  3;
    private const int STATE_CONNECT_CONSUME_RESULT =  4;
    private const int STATE_CONNECT_NEXT           =  5;
    private const int STATE_CONNECT_ERROR          =  6;
   
    private const int STATE_PURCHASE_INIT          =  0;
    private const int STATE_PURCHASE_BUY           =  1;
    private const int STATE_PURCHASE_CHECK         =  2;

    private AnimationSprite[] f_animationSprites;
    private AnimationSprite[] f_telopSprites;
    private Wipe f_wipe;
    /// <summary>
    /// Dialog for the current prompt. Each dialog phase creates one when this is null, and acts on
    /// its button once it reports exited.
    /// </summary>
    private Dialog f_dialog;
    /// <summary>
    /// Countdown steps already taken in _Select. _Covers starts its forward backgrounds from this
    /// index, so the value carries across phases.
    /// </summary>
    private int f_counter;
    /// <summary>
    /// Step number in _Open, then a counter in _Select that triggers one countdown step every 30
    /// updates.
    /// </summary>
    private int f_frameCount;
    private int f_requiredMoney;
    private int f_state;
    private int f_waitFrame;
    /// <summary>
    /// Index into Work.moneyInAppDataInfoList of the product offered in _PurchaseCheck and bought
    /// in _Purchase.
    /// </summary>
    private int f_selectPurchase;
    private bool f_animationCreated;
    private bool f_menuCreated;

    // コンティニューの種類
    private ContinueType f_selectContinueType = ContinueType.GameOver;

    // 終了時
    private string f_dialogMessage;
    /// <summary>
    /// Becomes EXIT_CODE_TO_RESULT when the player declines or the countdown runs out; otherwise it
    /// keeps the resume code.
    /// </summary>
    private int f_exitCode = ConstParams.EXIT_CODE_TO_RESUME_GAME;

    // 消費する商品ID（ローカル）
    private string[] f_consumeProductIds;

    #endregion
    #region PUBLIC METHOD
    /// <summary>
    /// オーバーライド関数。初期化処理。
    /// </summary>
    public override void OnAwake()
    {
        base.OnAwake();
        // This task and each menu, background and telop sprite it creates join the system pause
        // group.
        SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);
        pdb.LoadMenu(MenuImages, "MenuPrefabs/@@@@@/");
        pdb.LoadAnimation(AnimationImages, "SpritePrefabs/@@@@@/anime/continue/assets/");

        f_menuSprites = new MenuSprite[MENU_MAX];
        for (int cntAI = 0; cntAI < f_menuSprites.Length; cntAI++)
        {
            f_menuSprites[cntAI] = AddMenuSprite("MenuSprite", "menuSprite", true);
            f_menuSprites[cntAI].SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);
        }

        f_animationSprites = new AnimationSprite[ANIMATION_MAX];
        for (int cntAI = 0; cntAI < f_animationSprites.Length; cntAI++)
        {
            f_animationSprites[cntAI] = AddSprite("AnimationSprite", "animationSprites", true) as AnimationSprite;
            f_animationSprites[cntAI].SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);
        }

        f_telopSprites = new AnimationSprite[ANIMATION_TELOP_MAX];
        for (int cntAI = 0; cntAI < ANIMATION_TELOP_MAX; cntAI++)
        {
            f_telopSprites[cntAI] = AddSprite("AnimationSprite", "telopSprites", true) as AnimationSprite;
            f_telopSprites[cntAI].SetPauseGroup(ConstParams.PAUSE_GROUP_SYSTEM);
        }

        // Cost grows with paid continues. The index is continues used minus the free allowance,
        // clamped to 0 to 4, so RequiredMoney's last entry repeats. Example: an allowance of 1 and
        // 3 continues used give index 2, a cost of 6.
        f_requiredMoney = RequiredMoney[Utility.Clamp(Work.continueCount - Work.freeContinueMax, 0, 4)];
        f_wipe = AddTask("Wipe", "wipe(Continues)", true) as Wipe;
    }
    public override void OnStart()
    {
        base.OnStart();

    }

    /// <summary>
    /// オーバーライド関数。
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        // リソースのアンロード
        pdb.UnloadMenu(MenuImages);
    }


    /// <summary>
    /// オーバーライド関数。
    /// </summary>
    public override void OnUpdate()
    {
        base.OnUpdate();

        switch (GetPhase())
        {
        case PHASE_OPEN:                _Open();                break;
        case PHASE_SELECT:              _Select();              break;
        case PHASE_CONSUMPTION_CHECK:   _ConsumptionCheck();    break;
        case PHASE_PURCHASE_CHECK:      _PurchaseCheck();       break;
        case PHASE_PURCHASE:            _Purchase();            break;
        case PHASE_COVERS:              _Covers();              break;
        case PHASE_CLOSE_WAIT:          _CloseWait();           break;
        case PHASE_CLOSE:               _Close();               break;
        case PHASE_CONNECT:             _Connect();             break;
        case PHASE_CONNECT_ERROR:       _ConnectError();        break;
        case PHASE_PURCHASE_SUCCESS:    _PurchaseSuccess();     break;
        case PHASE_PURCHASE_ERROR:      _PurchaseError();       break;
        case PHASE_GAMEOVER:            _GameOver();            break;
        default:
            break;
        }
    }

    #region OnUpdate Phase Methods

    /// <summary>
    /// 開く。
    /// </summary>
    private void _Open()
    {
        if (GetPhaseTime() == 0)
        {
            f_frameCount = 0;
        }


        // 初回だけ即背景
        if (f_frameCount == 0)
        {
            // Starting at 0, the step jumps straight to 2, so the free-continue check runs on the
            // first update.
            f_frameCount = 2;
        }
        else if (f_frameCount == 1)
        {
            if (!f_wipe.IsPlaying())
            {
                f_frameCount++;
            }
        }
        else if (f_frameCount == 2)
        {
            // While continues used are below the free allowance, no menu is shown. Retry is chosen
            // and the curtain phase starts with f_counter still 0, so all ten backgrounds play.
            if (Work.continueCount < Work.freeContinueMax)
            {
                f_selectContinueType = ContinueType.Retry;
                SetPhase(PHASE_COVERS);
            }
            else
            {
                // Paid path: background 0 plays with a voice. Once it finishes, the menu opens,
                // and the phase waits for the middle panel's scale-in before handing over to
                // _Select.
                PlayBackGround(0);
                soundPlayer.PlaySeOneShot("se_voice");
                f_frameCount++;
            }
        }
        else if (f_frameCount == 3)
        {
            if (!IsBackGroundPlaying(0))
            {
                OpenContinueMenu(10);
                f_frameCount++;
            }
        }
        else if (f_frameCount == 4)
        {
            if (!f_menuSprites[MENU_CONTINUE_MIDDLE].IsScaling())
            {
                // Zeroed so that _Select's 30-update timer counts from this point.
                f_frameCount = 0;
                SetPhase( PHASE_SELECT );
            }
        }
    }

    /// <summary>
    /// 選択。
    /// </summary>
    private void _Select()
    {
        f_frameCount++;

        if (f_counter <= 10)
        {
            // Each step plays background f_counter+1 (PlayBackGround ignores 10 and above) and a
            // voice while f_counter is at most 9. The shown number becomes 10 minus the steps
            // taken, so it reads 9 after the first 30 updates.
            if (f_frameCount % 30 == 0)
            {
                PlayBackGround(f_counter + 1);
                if (f_counter == 9) {
                    soundPlayer.PlaySeOneShot("se_voice");
                } else if (f_counter < 9) {
                    soundPlayer.PlaySeOneShot("se_voice");
                }

                f_counter++;
                f_menuSprites[MENU_CONTINUE_MIDDLE].SetNumberValue("number_00_l_continue", 10 - f_counter, MenuSprite.AlignmentType.Center, false);
            }

            // Buttons are checked on every update of the countdown. Because f_counter and
            // f_frameCount are kept, coming back here from a dialog resumes the countdown where it
            // stopped.
            if (f_menuSprites[MENU_CONTINUE_MIDDLE].IsButtonDecided("button_no"))
            {
                f_exitCode = ConstParams.EXIT_CODE_TO_RESULT;
                f_selectContinueType = ContinueType.GameOver;
                SetPhase( PHASE_COVERS );
            }
            else if (f_menuSprites[MENU_CONTINUE_MIDDLE].IsButtonDecided("button_yes"))
            {
                SetPhase( PHASE_CONSUMPTION_CHECK );
            }
        }
        else
        {
            // f_counter passes 10 after eleven steps, 330 updates in this phase, and the prompt
            // then counts as declined.
            f_exitCode = ConstParams.EXIT_CODE_TO_RESULT;
            f_selectContinueType = ContinueType.GameOver;
            SetPhase( PHASE_COVERS );
        }
    }

    /// <summary>
    /// 消費確認
    /// </summary>
    private void _ConsumptionCheck()
    {
        if (f_dialog == null)
        {
            // The back key is unlocked while the dialog is up, and 'Ｘ' in the text is replaced by
            // the cost.
            Work.backKeyLocked = false;
            f_dialog = AddTask("Dialog", "dialog", true) as Dialog;
            f_dialogMessage = Utility.GetText("dialog", 5);
            f_dialogMessage = Utility.ReplaceString(f_dialogMessage, 'Ｘ', "" + + f_requiredMoney);
            f_dialog.Initialized(Dialog.DialogType.YesNo, f_dialogMessage, -10000.0f, Dialog.AnimationType.Scaling);
        }
        else if (f_dialog.IsExited())
        {
            if (f_dialog.GetSelectButton() == Dialog.ButtonType.Yes)
            {
                // Not enough money leads to the purchase offer. Otherwise two tracking events are
                // sent, the cost is deducted and saved to file at once, the top bar is refreshed,
                // and Retry is chosen before the curtain phase.
                if (Work.systemData.numMoney < f_requiredMoney)
                {
                    SetPhase(PHASE_PURCHASE_CHECK);
                }
                else
                {
                    Work.SendEventIDToPartyTrack(ConstParams.PT_CONTINUE_FROM_KOBAN_UU);
                    Work.SendEventIDToPartyTrack(ConstParams.PT_CONTINUE_FROM_KOBAN_COUNT);
                    soundPlayer.PlaySeOneShot("voice_fever");
                    Work.backKeyLocked = true;
                    f_selectContinueType = ContinueType.Retry;
                    Work.systemData.numMoney -= f_requiredMoney;
                    Work.systemData.updated = true;
                    FileManager.SaveSystemData(Work.systemData);
                    f_menuSprites[MENU_CONTINUE_TOP].SetNumberValue("number_01_s_yellow0", Work.systemData.numMoney, MenuSprite.AlignmentType.Right, false);
                    SetPhase(PHASE_COVERS);
                }
            }
            else
            {
                // Choosing No returns to the countdown.
                SetPhase(PHASE_SELECT);
            }
        }
    }

    /// <summary>
    /// 購入確認。
    /// </summary>
    private void _PurchaseCheck()
    {
        if (f_dialog == null)
        {
            Work.backKeyLocked = false;
            f_dialog = AddTask("Dialog", "dialog", true) as Dialog;
            string message = Utility.GetText("dialog", 1);
            // diff is the shortfall shown as 'Ｘ'. The offer is the first money product that, added
            // to money held, covers the cost, or entry 0 if none does. Example: cost 6, held 2,
            // products of 3 and 10: 3+2 falls short and 10+2 covers it, so entry 1 is offered with
            // a shortfall of 4.
            int diff = f_requiredMoney - Work.systemData.numMoney;
            f_selectPurchase = 0;
            for (int i = 0; i < Work.moneyInAppDataInfoList.Count; i++)
            {
                if (f_requiredMoney <= Work.moneyInAppDataInfoList[i].numMoney + Work.systemData.numMoney)
                {
                    f_selectPurchase = i;
                    break;
                }
            }
            message = Utility.ReplaceString(message, 'Ｘ', "" + diff);
            // Reading the offered entry needs at least one money product in the list.
            message = Utility.ReplaceString(message, 'Ａ', "" + Work.moneyInAppDataInfoList[f_selectPurchase].numMoney);
            f_dialog.Initialized(Dialog.DialogType.BuyCancel, message, -10000.0f, Dialog.AnimationType.Scaling);
        }
        else if (f_dialog.IsExited())
        {
            if (f_dialog.GetSelectButton() == Dialog.ButtonType.Buy)
            {
                // Buy goes straight to the store purchase; Cancel returns to the countdown.
                SetPhase(PHASE_PURCHASE);
            }
            else
            {
                SetPhase(PHASE_SELECT);
            }
        }
    }
    
    /// <summary>
    /// 接続。
    /// </summary>
    private void _Connect()
    {
        // Sub-steps advance one per update: fetch store prices, copy them into the product lists,
        // consume any pending purchases and credit them, then start the purchase phase. Any store
        // failure leads to the connection error dialog.
        if (GetPhaseTime() == 0)
        {
            f_state = STATE_CONNECT_INIT;
        }

        if (f_state == STATE_CONNECT_INIT)
        {
            InitWaitFrame();
            f_state = STATE_CONNECT_REQUEST_PRICE;
        }
        else if (f_state == STATE_CONNECT_REQUEST_PRICE)
        {
            // Coin products fill the request array first, then money products; the array is sized
            // for both lists.
            int numProducts = Work.coinInAppDataInfoList.Count + Work.moneyInAppDataInfoList.Count;
            int cntProduct = 0;
            string[] productIds = new string[numProducts];
            foreach (InAppDataInfo inAppDataInfo in Work.coinInAppDataInfoList)
            {
                productIds[cntProduct] = inAppDataInfo.entryId;
                cntProduct++;
            }
            foreach (InAppDataInfo inAppDataInfo in Work.moneyInAppDataInfoList)
            {
                productIds[cntProduct] = inAppDataInfo.entryId;
                cntProduct++;
            }
            Work.storeManager.ProductPriceGet(productIds);
            f_state = STATE_CONNECT_REPLACE_PRICE;
        }
        else if (f_state == STATE_CONNECT_REPLACE_PRICE)
        {
            // IsConnect turning false means the request has finished. Prices are matched by
            // product ID against the coin list first, and only unmatched IDs are looked up in the
            // money list. Store items with no match are skipped.
            if (!Work.storeManager.IsConnect())
            {
                if (Work.storeManager.IsSuccess())
                {
                    bool replaced = false;
                    foreach (StoreManager.ItemInfo itemInfo in Work.storeManager.GetItemInfos())
                    {
                        replaced = false;
                        foreach (InAppDataInfo inAppDataInfo in Work.coinInAppDataInfoList)
                        {
                            if (itemInfo.productId == inAppDataInfo.entryId)
                            {
                                inAppDataInfo.price = itemInfo.price;
                                replaced = true;
                                break;
                            }
                        }
                        if (!replaced)
                        {
                            foreach (InAppDataInfo inAppDataInfo in Work.moneyInAppDataInfoList)
                            {
                                if (itemInfo.productId == inAppDataInfo.entryId)
                                {
                                    inAppDataInfo.price = itemInfo.price;
                                    replaced = true;
                                    break;
                                }
                            }
                        }
                    }
                    f_state = STATE_CONNECT_CONSUME;
                }
                else
                {
                    f_state = STATE_CONNECT_ERROR;
                }
            }
        }
        // 消費
        else if (f_state == STATE_CONNECT_CONSUME)
        {
            // Product IDs the store still reports are consumed in one call. With none, loading is
            // marked done and the purchase step follows directly.
            if (Work.storeManager.GetProductIds().Count > 0)
            {
                int cntProduct = 0;
                f_consumeProductIds = null;
                // 必要な数を配列に宣言する
                f_consumeProductIds = new string[Work.storeManager.GetProductIds().Count];

                foreach (string productId in Work.storeManager.GetProductIds())
                {
                    // 配列にまとめて代入する
                    f_consumeProductIds[cntProduct++] = productId;
                }

                Work.storeManager.Consume(f_consumeProductIds);
                f_state = STATE_CONNECT_CONSUME_RESULT;
            }
            else
            {
                Work.inAppLoaded = true;
                f_state = STATE_CONNECT_NEXT;
            }
        }
        else if (f_state == STATE_CONNECT_CONSUME_RESULT)
        {
            if (!Work.storeManager.IsConnect())
            {
                if (Work.storeManager.IsSuccess())
                {
                    // Each consumed ID credits its coin amount, clamped to MAXIMUM_NUM_COINS, or
                    // else its money amount, clamped to 0 to 999. The totals are saved once after
                    // the loop.
                    if(f_consumeProductIds != null)
                    {
                        bool replaced = false;
                        for (int i = 0; i < f_consumeProductIds.Length; i++)
                        {
                            replaced = false;
                            foreach (InAppDataInfo inAppDataInfo in Work.coinInAppDataInfoList)
                            {
                                if (f_consumeProductIds[i] == inAppDataInfo.entryId)
                                {
                                    Work.systemData.numCoins += inAppDataInfo.numCoins;
                                    Work.systemData.numCoins = Utility.Clamp(Work.systemData.numCoins, 0, ConstParams.MAXIMUM_NUM_COINS);
                                    replaced = true;
                                    break;
                                }
                            }
                            if (!replaced)
                            {
                                foreach (InAppDataInfo inAppDataInfo in Work.moneyInAppDataInfoList)
                                {
                                    if (f_consumeProductIds[i] == inAppDataInfo.entryId)
                                    {
                                        Work.systemData.numMoney += inAppDataInfo.numMoney;
                                        Work.systemData.numMoney = Utility.Clamp(Work.systemData.numMoney, 0, 999);
                                        break;
                                    }
                                }
                            }
                        }
                        Work.systemData.updated = true;
                        FileManager.SaveSystemData(Work.systemData);
                        f_menuSprites[MENU_CONTINUE_TOP].SetNumberValue("number_01_s_yellow0", Work.systemData.numMoney, MenuSprite.AlignmentType.Right, false);
                    }
                    Work.inAppLoaded = true;
                    f_state = STATE_CONNECT_NEXT;
                }
                else
                {
                    f_state = STATE_CONNECT_ERROR;
                }
            }
        }
        else if (f_state == STATE_CONNECT_NEXT)
        {
            // Whether or not anything was consumed, this sub-machine ends by starting the purchase
            // of the offered product.
            SetPhase(PHASE_PURCHASE);
        }
        else if (f_state == STATE_CONNECT_ERROR)
        {
            SetPhase(PHASE_CONNECT_ERROR);
        }
    }

    /// <summary>
    /// 購入。
    /// </summary>
    private void _Purchase()
    {
        // STATE_CONNECT_INIT and STATE_PURCHASE_INIT are both 0, so this starts the purchase at
        // its first step. The back key stays locked while the store call runs.
        if (GetPhaseTime() == 0)
        {
            Work.backKeyLocked = true;
            f_state = STATE_CONNECT_INIT;
        }

        if (f_state == STATE_PURCHASE_INIT)
        {
            InitWaitFrame();
            f_state = STATE_PURCHASE_BUY;
        }
        else if (f_state == STATE_PURCHASE_BUY)
        {
            // Buys the product chosen in _PurchaseCheck; the next step polls until the store is no
            // longer connecting.
            Work.storeManager.Buy(Work.moneyInAppDataInfoList[f_selectPurchase].entryId, true);
            f_state = STATE_PURCHASE_CHECK;
        }
        else if (f_state == STATE_PURCHASE_CHECK)
        {
            if (!Work.storeManager.IsConnect())
            {
                if (Work.storeManager.IsSuccess())
                {
                    // On success the bought amount is added, clamped to 999, saved and shown. The
                    // success dialog then returns to the spend prompt, where the new money counts
                    // toward the cost.
                    Work.systemData.numMoney += Work.moneyInAppDataInfoList[f_selectPurchase].numMoney;
                    Work.systemData.numMoney = Utility.Clamp(Work.systemData.numMoney, 0, 999);
                    Work.systemData.updated = true;
                    FileManager.SaveSystemData(Work.systemData);
                    f_menuSprites[MENU_CONTINUE_TOP].SetNumberValue("number_01_s_yellow0", Work.systemData.numMoney, MenuSprite.AlignmentType.Right, false);
                    SetPhase(PHASE_PURCHASE_SUCCESS);
                }
                else
                {
                    SetPhase(PHASE_PURCHASE_ERROR);
                }
            }
        }
    }

    /// <summary>
    /// 接続エラー。
    /// </summary>
    private void _ConnectError()
    {
        if (f_dialog == null)
        {
            string message = Utility.GetText("error", 19);
            f_dialog = AddTask("Dialog", "dialog", true) as Dialog;
            f_dialog.Initialized(Dialog.DialogType.YesNo, message, -10000.0f, Dialog.AnimationType.Scaling);
        }
        else if (f_dialog.IsExited())
        {
            // Yes retries the whole connection. No returns to the spend prompt, which leads to the
            // purchase offer again if money is still short.
            if (f_dialog.GetSelectButton() == Dialog.ButtonType.Yes)
            {
                SetPhase(PHASE_CONNECT);
            }
            else if (f_dialog.GetSelectButton() == Dialog.ButtonType.No)
            {
                SetPhase(PHASE_CONSUMPTION_CHECK);
            }
        }
    }


    /// <summary>
    /// 購入成功。
    /// </summary>
    private void _PurchaseSuccess()
    {
        if (f_dialog == null)
        {
            string message = Utility.GetText("dialog", 29);
            message = Utility.ReplaceString(message, 'Ｘ', "" + Work.moneyInAppDataInfoList[f_selectPurchase].numMoney);
            f_dialog = AddTask("Dialog", "dialog", true) as Dialog;
            f_dialog.Initialized(Dialog.DialogType.Ok, message, -10000.0f, Dialog.AnimationType.Scaling);
        }
        else if (f_dialog.IsExited())
        {
            // Only Ok moves on, back to the spend prompt so that the new money can be used.
            if (f_dialog.GetSelectButton() == Dialog.ButtonType.Ok)
            {
                SetPhase(PHASE_CONSUMPTION_CHECK);
            }
        }
    }

    /// <summary>
    /// 購入エラー。
    /// </summary>
    private void _PurchaseError()
    {
        if (f_dialog == null)
        {
            string message = Utility.GetText("error", 19);
            f_dialog = AddTask("Dialog", "dialog", true) as Dialog;
            f_dialog.Initialized(Dialog.DialogType.YesNo, message, -10000.0f, Dialog.AnimationType.Scaling);
        }
        else if (f_dialog.IsExited())
        {
            // Yes repeats the purchase with the same product; No returns to the spend prompt.
            if (f_dialog.GetSelectButton() == Dialog.ButtonType.Yes)
            {
                SetPhase(PHASE_PURCHASE);
            }
            else if (f_dialog.GetSelectButton() == Dialog.ButtonType.No)
            {
                SetPhase(PHASE_CONSUMPTION_CHECK);
            }
        }
    }

    /// <summary>
    /// 幕下げのみ。
    /// </summary>
    private void _Covers()
    {
        if (GetPhaseTime() == 0)
        {
            // 戻るキー禁止
            Work.backKeyLocked = true;

            // On entry the back key is locked and the menu animates away. The backgrounds not yet
            // played in the countdown, from f_counter to 9, then play forward; leaving after 3
            // steps plays backgrounds 3 to 9.
            CloseContinueMenu(10);

            for (int cntAI = f_counter; cntAI < ANIMATION_MAX; cntAI++)
            {
                PlayBackGround(cntAI, AnimationSprite.PlayDirection.Forward);
            }
        }

        // Polled every update. Once no background is playing, the phase moves to PHASE_CLOSE_WAIT,
        // which IsCloseWait reports.
        if (!IsBackGroundPlaying())
        {
            SetPhase(PHASE_CLOSE_WAIT);
        }
    }

    /// <summary>
    /// 閉幕待ち。
    /// </summary>
    private void _CloseWait()
    {
    }

    /// <summary>
    /// ゲームオーバー。
    /// </summary>
    private void _GameOver() {
        // Starts the scream and the game-over telop once, on entering the phase. The phase then
        // stays here until Close is called.
        if (phaseTime == 0) {
            soundPlayer.PlaySe("voice_scream");
            PlayTelop();
        }
    }

    /// <summary>
    /// 閉じる。
    /// </summary>
    private void _Close()
    {
        // While a sound on channel Play1 or the telop is still playing, the phase time is held at
        // 0, so the closing animation starts only after both end.
        if (soundPlayer.IsSePlaying(SoundPlayer.SeChannel.Play1) || f_telopSprites[0].IsAnimationPlaying())
        {
            SetPhaseTime(0);
            return;
        }
        if (GetPhaseTime() == 0)
        {
            // All ten backgrounds play in reverse, and the shared wipe plays BlackHalfFadeIn on
            // the continue UI layer.
            for (int cntAI = 0; cntAI < ANIMATION_MAX; cntAI++)
            {
                PlayBackGround(cntAI, AnimationSprite.PlayDirection.Reverse);
                Work.wipe.Play(Wipe.WipeType.BlackHalfFadeIn, ConstParams.LAYER_CONTINUE_UI);
            }
        }
        else if (!IsBackGroundPlaying())
        {
            // When the reverse animations finish, the backgrounds are hidden and the task exits
            // with code -1.
            HideBackGround();
            Exit(-1);
        }
    }

    /// <summary>
    /// 終了
    /// </summary>
    public void Close()
    {
        // Can be called in any phase and switches straight to PHASE_CLOSE.
        SetPhase(PHASE_CLOSE);
    }

    /// <summary>
    /// ゲームオーバーにする
    /// </summary>
    public void SetOver()
    {
        SetPhase(PHASE_GAMEOVER);
    }

    /// <summary>
    /// 幕下げの終了を待っているか否かを取得する関数
    /// </summary>
    /// <returns>待っているか</returns>
    public bool IsCloseWait()
    {
        return (GetPhase() == PHASE_CLOSE_WAIT) ? true : false;
    }

    /// <summary>
    /// 選択されたコンティニューの種類を取得する関数
    /// </summary>
    /// <returns>コンティニューの種類</returns>
    public ContinueType GetContinueType()
    {
        return f_selectContinueType;
    }

    #endregion

    #region PRIVATE METHOD


    /// <summary>
    /// 背景アニメーション。
    /// <para>caller = _Open, _Select, _Covers, _Close</para>
    /// </summary>
    /// <param name="no">-1:全てを再生。0〜9:アセットを指定し再生。</param>
    /// <param name="playDirection">再生方向。</param>
    private void PlayBackGround(int no = -1, AnimationSprite.PlayDirection playDirection = AnimationSprite.PlayDirection.Forward)
    {
        // -1 plays every sprite. Otherwise the index equals no because ANIMATION_BG_10 is 0, and
        // values of 10 or more are ignored. Each sprite plays once at z = LAYER_CONTINUE_UI - 10 +
        // index, so the ten use z values from LAYER_CONTINUE_UI - 10 to LAYER_CONTINUE_UI - 1.
        if (no == -1)
        {
            for (int cntAI = 0; cntAI < ANIMATION_MAX; cntAI++)
            {
                if (f_animationSprites[cntAI] != null)
                {
                    f_animationSprites[cntAI].PlayAnimation(AnimationImages[cntAI], false);
                    f_animationSprites[cntAI].SetPosition(0.0f, 0.0f, ConstParams.LAYER_CONTINUE_UI - (ANIMATION_MAX) + cntAI);
                    f_animationSprites[cntAI].SetAnimationPlayCount(1);
                    f_animationSprites[cntAI].SetRenderTarget(8, true);
                    f_animationSprites[cntAI].SetPlayType(AnimationSprite.PlayType.Frame);
                    f_animationSprites[cntAI].SetAnimationPlayDirection(playDirection);
                    f_animationSprites[cntAI].SetVisible(true);
                }
            }
        }
        else
        {
            int cntAI = ANIMATION_BG_10 + no;
            if (cntAI < ANIMATION_MAX)
            {
                f_animationSprites[cntAI].PlayAnimation(AnimationImages[cntAI], false);
                f_animationSprites[cntAI].SetPosition(0.0f, 0.0f, ConstParams.LAYER_CONTINUE_UI - (ANIMATION_MAX) + no);
                f_animationSprites[cntAI].SetAnimationPlayCount(1);
                f_animationSprites[cntAI].SetRenderTarget(8, true);
                f_animationSprites[cntAI].SetPlayType(AnimationSprite.PlayType.Frame);
                f_animationSprites[cntAI].SetAnimationPlayDirection(playDirection);
                f_animationSprites[cntAI].SetVisible(true);
            }
        }
    }

    /// <summary>
    /// 背景アニメーションの再生状態。
    /// <para>caller = _Open, _Covers, _Close</para>
    /// </summary>
    /// <param name="no">
    /// -1:いずれかが再生中ならtrueを返す。
    /// 0〜9:指定したアセットを見る。
    /// </param>
    /// <returns>状態。</returns>
    private bool IsBackGroundPlaying(int no = -1)
    {
        // -1 reports whether any background is playing; an index of 10 or more returns false.
        if (no == -1)
        {
            for (int cntAI = 0; cntAI < ANIMATION_MAX; cntAI++)
            {
                if (f_animationSprites[cntAI].IsAnimationPlaying())
                {
                    return true;
                }
            }
        }
        else
        {
            int cntAI = ANIMATION_BG_10 + no;
            if (cntAI < ANIMATION_MAX)
            {
                return f_animationSprites[cntAI].IsAnimationPlaying();
            }
        }
        return false;
    }

    /// <summary>
    /// ゲームオーバー背景アニメーションの表示状態。
    /// <para>caller = _Close</para>
    /// </summary>
    /// <param name="no">-1:全てを非表示。0〜9:アセットを指定して非表示。</param>
    private void HideBackGround(int no = -1)
    {
        // Same index rule as PlayBackGround, with null sprites skipped.
        if (no == -1)
        {
            for (int cntAI = 0; cntAI < ANIMATION_MAX; cntAI++)
            {
                if (f_animationSprites[cntAI] != null)
                {
                    f_animationSprites[cntAI].SetVisible(false);
                }
            }
        }
        else
        {
            int cntAI = ANIMATION_BG_10 + no;
            if (cntAI < ANIMATION_MAX && f_animationSprites[cntAI] != null)
            {
                f_animationSprites[cntAI].SetVisible(false);
            }
        }
    }

    /// <summary>
    /// コンテニュー。
    /// <para>ダイアログ、テキスト、ボタンを表示。</para>
    /// </summary>
    private void OpenContinueMenu(int time = 10)
    {
        // The menus are filled only on the first call; later calls just replay the entrance
        // animation.
        if (!f_menuCreated)
        {
            f_menuSprites[MENU_CONTINUE_TOP].SetMenu("menu_continue_top", true);
            f_menuSprites[MENU_CONTINUE_TOP].SetPosition(0.0f, 200.0f, ConstParams.LAYER_CONTINUE_UI - (ANIMATION_MAX));
            f_menuSprites[MENU_CONTINUE_TOP].SetNumberValue("number_01_s_yellow0", Work.systemData.numMoney, MenuSprite.AlignmentType.Right, false);
            f_menuSprites[MENU_CONTINUE_TOP].SetScreenAlignment(Sprite.ScreenAlignment.Top);

            f_menuSprites[MENU_CONTINUE_MIDDLE].SetMenu("menu_continue_middle", true);
            f_menuSprites[MENU_CONTINUE_MIDDLE].SetPosition(0.0f, 0.0f, ConstParams.LAYER_CONTINUE_UI - (ANIMATION_MAX));
            f_menuSprites[MENU_CONTINUE_MIDDLE].SetScale("menu_continue_middle", 1.0f, 1.0f, 1.0f, 0);
            f_menuSprites[MENU_CONTINUE_MIDDLE].SetNumberValue("number_00_l_continue", 10, MenuSprite.AlignmentType.Center, false);
            // The shown value grows by 5 per paid continue and is capped at 20. It is 5 when
            // continues used equal the free allowance, and 20 three continues later.
            int score = (Work.continueCount - Work.freeContinueMax + 1) * 5;
            if (score > 20) {
                score = 20;
            }
            f_menuSprites[MENU_CONTINUE_MIDDLE].SetNumberValue("number_00_s_continue", score, MenuSprite.AlignmentType.Right, false);
            f_menuSprites[MENU_CONTINUE_MIDDLE].SetNumberValue("number_00_l_yellow2", f_requiredMoney, MenuSprite.AlignmentType.Right, false);

            f_menuCreated = true;
        }


        // Every call snaps the middle panel to half size and scales it to full size over time
        // updates; _Open waits on this through IsScaling. The top bar slides from y 200 to 0.
        f_menuSprites[MENU_CONTINUE_MIDDLE].SetScale("menu_continue_middle", 0.5f, 0.5f, 0.5f, 0);
        f_menuSprites[MENU_CONTINUE_MIDDLE].SetScale("menu_continue_middle", 1.0f, 1.0f, 1.0f, time, Sprite.InterpolationMode.Sub);
        f_menuSprites[MENU_CONTINUE_TOP].SetPosition(0.0f, 200.0f, ConstParams.LAYER_CONTINUE_UI - (ANIMATION_MAX));
        f_menuSprites[MENU_CONTINUE_TOP].MovePosition(0.0f, 0.0f, ConstParams.LAYER_CONTINUE_UI - (ANIMATION_MAX), time, Sprite.InterpolationMode.Sub);
    }

    /// <summary>
    /// コンテニュー非表示。
    /// <para>ダイアログ、テキスト、ボタンを非表示。</para>
    /// </summary>
    private void CloseContinueMenu(int time = 10)
    {
        // Does nothing if the menu was never opened, as on the free-continue path. Otherwise the
        // middle panel shrinks to zero and the top bar moves from y 0 to 480.
        if (f_menuCreated)
        {
            f_menuSprites[MENU_CONTINUE_MIDDLE].SetScale("menu_continue_middle", 0.0f, 0.0f, 0.0f, time, Sprite.InterpolationMode.Sub);
            f_menuSprites[MENU_CONTINUE_TOP].SetPosition(0.0f, 0.0f, ConstParams.LAYER_CONTINUE_UI - (ANIMATION_MAX));
            f_menuSprites[MENU_CONTINUE_TOP].MovePosition(0, 480, ConstParams.LAYER_CONTINUE_UI - (ANIMATION_MAX), time, Sprite.InterpolationMode.Sub);
        }
    }

    /// <summary>
    /// 待ちフレームを初期化する。
    /// </summary>
    private void InitWaitFrame()
    {
        // Resets the counter that IsFrameWaited advances by one per call.
        f_waitFrame = 0;
    }

    /// <summary>
    /// 待ちフレームを消費する。
    /// </summary>
    /// <param name="waitFrame">待ちフレーム</param>
    /// <returns>待ち終えたか</returns>
    private bool IsFrameWaited(int waitFrame)
    {
        // Returns true once it has been called waitFrame times since the last reset; with
        // waitFrame 3 it turns true on the third call.
        f_waitFrame++;
        if(f_waitFrame >= waitFrame)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// ゲームオーバー演出再生
    /// </summary>
    private void PlayTelop()
    {
        // The wipe's z is 0.1 greater than the telop's, and both are 10 below the lowest
        // background z, LAYER_CONTINUE_UI - 10. The telop plays once, and _Close waits for it to
        // end.
        f_wipe.Play(Wipe.WipeType.BlackHalfFadeOut, ConstParams.LAYER_CONTINUE_UI - (ANIMATION_MAX + 10) + 0.1f);
        f_telopSprites[0].PlayAnimation("telop_gameover_m_ssa", false);
        
        f_telopSprites[0].SetRenderTarget(8, true);
        f_telopSprites[0].SetPlayType(AnimationSprite.PlayType.Frame);
        f_telopSprites[0].SetScale(1.0f, 1.0f, 1.0f);
        f_telopSprites[0].SetPosition(0.0f, 0.0f, ConstParams.LAYER_CONTINUE_UI - (ANIMATION_MAX + 10));
        f_telopSprites[0].SetAnimationPlayCount(1);
        f_telopSprites[0].SetVisible(true);
    }
    #endregion
    #endregion
}
