/*
 * Runs the pre-game menu as a per-frame phase machine. OnUpdate dispatches on the current phase,
 * and each handler moves on with SetPhase: initialisation, fade-in, then a select loop that
 * branches to item toggling, purchase and error dialogs, the Setting and Customize sub-tasks, or a
 * fade-out that ends the task with an exit code. Menu layouts sit in the first four f_menuSprites
 * slots and are addressed by child-name strings built from item ids. The shared Work.character is
 * animated both by the customize sequence and by an idle sway, and both use f_characterAddRadian.
 * Decorative cats bob every frame whatever the phase.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu : Task
{
  /// <summary>
  /// Per-item selection state built in _Init from Work.itemDataInfoList. The used flag is flipped
  /// by the select and remove buttons, and it decides which items are charged and recorded on
  /// purchase.
  /// </summary>
  public class ItemInfo
  {
    public ItemDataInfo itemDataInfo;
    public bool used;
    public bool windowOpened;
  }

  /// <summary>
  /// State for the random jitter that UpdateShakeMenu applies: the position to restore, the maximum
  /// offset, and frame counters that end the shake.
  /// </summary>
  protected class ShakeInfo
  {
    public Vector3 savePosition = new Vector3();
    public float shakeParam;
    public bool processing;
    public int targetFrameCount;
    public int elapsedFrameCount;
  }

  /// <summary>
  /// State for the character tween run by UpdateCharacterPosition: start sv, end ev, duration and
  /// elapsed frames, and the easing mode.
  /// </summary>
  protected class MoveInfo
  {
    public bool processing;
    public int targetTime;
    public int elapsedTime;
    public Sprite.InterpolationMode interpolationMode;
    public Vector3 sv = new Vector3();
    public Vector3 ev = new Vector3();
  }

  /// <summary>
  /// Phase ids passed to SetPhase and dispatched in OnUpdate.
  /// </summary>
  private const int PHASE_INIT          = 0;
  private const int PHASE_FADE_IN       = 1;
  private const int PHASE_SELECT        = 2;
  private const int PHASE_ITEM_CHANGE   = 3;
  private const int PHASE_ITEM_PURCHASE         = 4;
  private const int PHASE_ITEM_PURCHASE_ERROR   = 5;
  private const int PHASE_CUSTOMIZE     = 6;
  private const int PHASE_SETTING       = 7;
  private const int PHASE_FADE_OUT      = 8;

  /// <summary>
  /// The code indexes f_menuSprites with literals matching these values: 0 background, 1 bottom
  /// bar, 2 middle0, 3 middle1.
  /// </summary>
  private const int MENU_NEXT_BG = 0;
  private const int MENU_NEXT_BOTTOM = 1;
  private const int MENU_NEXT_MIDDLE_0 = 2;
  private const int MENU_NEXT_MIDDLE_1 = 3;
  private const int MENU_MAX = 5;

  /// <summary>
  /// Layout names loaded in OnAwake and unloaded in OnDestroy. OpenMainMenu selects them by their
  /// last path segment.
  /// </summary>
  private static string[] MenuImages   = {
    "next/menu_next_bg",
    "next/menu_next_bottom",
    "next/menu_next_middle0",
    "next/menu_next_middle1"
  };

  private static string[] Images   = {
    "chara/assets/cat_large",
    "chara/assets/cat_large_shade",
  };

  private MenuSprite[] f_menuSprites;

  private ShakeInfo f_shakeInfo = new ShakeInfo();
  private MoveInfo f_pmi = new MoveInfo();

  private Dialog f_dialog;

  private int f_exitCode;
  private int f_beforeScene;
  /// <summary>
  /// Sub-step counter shared by _Setting and _Customize. Each sets it to 0 on its first frame and
  /// again when returning to select.
  /// </summary>
  private int f_state;
  /// <summary>
  /// Sum of the prices of toggled-on items, kept within 0..999 by Clamp in _Select. A nonzero value
  /// sends the play button to the purchase dialog.
  /// </summary>
  private int f_totalPrice;
  /// <summary>
  /// Holds degrees, converted with Deg2Rad. It drives both the customize bounce and the
  /// ControlPlayerCat sway, and state 8 of _Customize reuses it as a frame counter.
  /// </summary>
  private int f_characterAddRadian;

  private List<ItemInfo> f_itemInfoList = new List<ItemInfo>();
  /// <summary>
  /// Index into f_itemInfoList of the last toggled item; -1 until the first toggle. f_openWindowNo
  /// is the index of the item whose info window is open, or -1 when none is.
  /// </summary>
  private int f_nowSelect = -1;
  private int f_beforeSelect = -1;
  private int f_openWindowNo = -1;

  private bool f_mainMenuCreated;

  /// <summary>
  /// Phase, in degrees, of the play-button pulse in UpdatePlayButton.
  /// </summary>
  private int f_buttonUpdateFrame;
  private int f_count;
  /// <summary>
  /// One slot per decorative cat: slots 0..3 drive obj_cat_02..05 on sprite 3, and slots 4..5 drive
  /// obj_cat_00..01 on sprite 0.
  /// </summary>
  private int[] f_catwaitCount;
  private int[] f_catmoveCount;
  /// <summary>
  /// Frames left before the idle sway starts; the first sway waits 60 frames. f_playerCatState
  /// holds the sway stage, 0..4.
  /// </summary>
  private int f_playerCatCount = 60;
  private int f_playerCatState;


  public Menu()
  {
  }

  public override void OnAwake()
  {
    base.OnAwake();

    // Menu pdb

    pdb.LoadMenu(MenuImages, "MenuPrefabs/@@@@@/");
    pdb.LoadImage(Images, "SpritePrefabs/@@@@@/image/");

    // Creates the MenuSprite children that OpenMainMenu later fills with layouts.
    f_menuSprites = new MenuSprite[MENU_MAX];
    for (int i= 0; i < f_menuSprites.Length; i++)
    {
      f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite");
    }

    Work.cameras[0].SetBackGroundColor(Utility.ToColor(255,255,255,255));

    // Random initial waits of 0..119 frames (Random.Range with int arguments excludes the maximum)
    // stagger the cats' first moves.
    f_catwaitCount = new int[6];
    f_catmoveCount = new int[6]; 
    for(int i = 0; i < 6; i ++)
    {
      f_catwaitCount[i] = Random.Range(0, 120);
      f_catmoveCount[i] = 0;
    }

    Utility.DisableRenderFog();

    // Cleared so no earlier item selection carries into this menu; _ItemPurchase refills it after
    // a successful buy.
    Work.usedItemIdList.Clear();

    // Read before any scene change so that _FadeIn can pick the animated wipe when arriving from
    // the game.
    f_beforeScene = Work.scene;
  }

  public override void OnStart()
  {
    base.OnStart();
  }

  public override void OnDestroy()
  {
    base.OnDestroy();

    // Releases the same arrays that OnAwake loaded.
    pdb.UnloadMenu(MenuImages);
    pdb.UnloadImage(Images);
  }

  public override void OnUpdate()
  {
    base.OnUpdate();

    // One phase handler runs per call. A handler that calls SetPhase hands over to the new handler
    // on the next OnUpdate.
    switch (GetPhase())
    {
    case PHASE_INIT:
      _Init();
      break;

    case PHASE_FADE_IN:
      _FadeIn();
      break;

    case PHASE_SELECT:
      _Select();
      break;

    case PHASE_ITEM_CHANGE:
      _ItemChange();
      break;
      
    case PHASE_CUSTOMIZE:
      _Customize();
      break;
      
    case PHASE_SETTING:
      _Setting();
      break;
      
    case PHASE_ITEM_PURCHASE:
      _ItemPurchase();
      break;
      
    case PHASE_ITEM_PURCHASE_ERROR:
      _ItemPurchaseError();
      break;

    case PHASE_FADE_OUT:
      _FadeOut();
      break;

    }

    // Skipped while Work.character is null. The play button pulses while it is not touched and
    // snaps back to scale 1 while touched.
    if(Work.character)
    {
      UpdateCharacterPosition();

      if (f_menuSprites[1].IsButtonTouched("button_l_play"))
      {
        UpdatePlayButton(false);
      }
      else
      {
        UpdatePlayButton(true);
      }
    }

    // Cats animate in every phase, including fades and dialogs.
    ControlCats();
  }

  private void _Init()
  {
    // The order of this list defines the indices stored in f_nowSelect and f_openWindowNo.
    foreach(ItemDataInfo idi in Work.itemDataInfoList)
    {
      ItemInfo ii = new ItemInfo();
      ii.itemDataInfo = idi;
      ii.used = false;
      f_itemInfoList.Add(ii);
    }

    OpenMainMenu();
    CreateCharacter();

    // 初期状態に設定

    foreach (ItemInfo ii in f_itemInfoList)
    {
      // Time 0 hides each info window at once, because CloseItemWindow skips its snap-to-full step
      // when time is zero.
      CloseItemWindow(ii.itemDataInfo.id, 0);
      SetItemPrice(ii.itemDataInfo.id, ii.itemDataInfo.price);
      ChangeItemButtonStatus(ii.itemDataInfo.id, ii.used);
    }

    // The purchase menu task is shared through Work and reused if it already exists.
    if (Work.purchaseMenu == null)
    {
      Work.purchaseMenu = AddTask("PurchaseMenu", "purchaseMenu") as PurchaseMenu;
    }
    Work.purchaseMenu.Open();
    Work.purchaseMenu.SetLayer(ConstParams.LAYER_MENU_UI);

    // Buttons stay disabled through the fade-in; _Select enables them on its first frame.
    DisableSelectButton();

    // Started only if not already playing, so BGM that is already running is not restarted.
    if (!soundPlayer.IsBgmPlaying(SoundPlayer.BgmChannel.Play0))
    {
      soundPlayer.PlayBgm("bgm_menu", 0f, true, SoundPlayer.BgmChannel.Play0);
    }

    SetPhase(PHASE_FADE_IN);
  }

  private void _FadeIn()
  {
    // The first frame starts the wipe. Later frames wait for it to finish, then open the banner if
    // idle, unlock the back key and enter select.
    if (GetPhaseTime() == 0)
    {
      // Arriving from the game uses the animated wipe; any other previous scene uses the white
      // fade.
      if (f_beforeScene == ConstParams.SCENE_GAME)
      {
        Work.wipe.Play(Wipe.WipeType.AnimationFadeIn, ConstParams.LAYER_WIPE);
      }
      else
      {
        Work.wipe.Play(Wipe.WipeType.WhiteFadeIn, ConstParams.LAYER_WIPE);
      }
    }
    else
    {
      if (!Work.wipe.IsPlaying())
      {
        if (Work.adBanner.IsIdled())
        {
          Work.adBanner.Open();
        }

        Work.backKeyLocked = false;
        SetPhase(PHASE_SELECT);
      }
    }
  }
  
  private void _Select()
  {
    // Set when an item button is decided this frame. Only one is handled because each branch
    // breaks out of the loop.
    bool flag = false;

    if (GetPhaseTime() == 0)
    {
      EnableSelectButton();
    }

    for (int i = 0; i < f_itemInfoList.Count; i++)
    {

      // Remove and select buttons share the item-id suffix, and ChangeItemButtonStatus shows only
      // the one that matches used. Example: removing an item priced 100 from a total of 250 gives
      // 150, and Clamp keeps the total within 0..999.
      if (f_menuSprites[3].IsButtonDecided("button_s_remove_" + f_itemInfoList[i].itemDataInfo.id))
      {
        f_nowSelect = i;

        flag = true;

        f_totalPrice -= f_itemInfoList[f_nowSelect].itemDataInfo.price;
        f_totalPrice = Utility.Clamp(f_totalPrice, 0, 999);

        break;
      }

      if (f_menuSprites[3].IsButtonDecided("button_s_select_" + f_itemInfoList[i].itemDataInfo.id))
      {
        f_nowSelect = i;

        flag = true;

        f_totalPrice += f_itemInfoList[f_nowSelect].itemDataInfo.price;
        f_totalPrice = Utility.Clamp(f_totalPrice, 0, 999);

        break;
      }

      if (flag) break;
    }

    // used still holds the value from before the toggle. An item being removed has its window
    // closed only if that window is the open one. An item being selected first closes whatever
    // window is open, so _ItemChange can open its own.
    if (flag)
    {
      if (f_itemInfoList[f_nowSelect].used)
      {
        if (f_openWindowNo == f_nowSelect)
        {
          string itemId = f_itemInfoList[f_openWindowNo].itemDataInfo.id;

          CloseItemWindow(itemId, 5);

          f_openWindowNo = -1;
        }
      }
      else
      {
        if (f_openWindowNo != -1)
        {
          string itemId = f_itemInfoList[f_openWindowNo].itemDataInfo.id;

          CloseItemWindow(itemId, 5);

          f_openWindowNo = -1;
        }
      }

      f_beforeSelect = f_nowSelect;

      if (f_nowSelect != -1)
      {
        string itemId = f_itemInfoList[f_nowSelect].itemDataInfo.id;
        // The toggle happens here, and _ItemChange then redraws the buttons from the new value.
        f_itemInfoList[f_nowSelect].used = !f_itemInfoList[f_nowSelect].used;
      }

      SetPhase(PHASE_ITEM_CHANGE);
    }
    else
    {
      // Buttons are checked in a fixed order, so at most one of them acts in a frame.
      if (f_menuSprites[1].IsButtonDecided("button_l_play"))
      {
        // Playing with a nonzero total needs the purchase dialog; with nothing selected it goes
        // straight to the game.
        if (f_totalPrice > 0)
        {
          SetPhase(PHASE_ITEM_PURCHASE);
        }
        else
        {
          f_exitCode = ConstParams.EXIT_CODE_TO_GAME;
          SetPhase(PHASE_FADE_OUT);
        }
      }
      else if (f_menuSprites[1].IsButtonDecided("button_m_back"))
      {
        f_exitCode = ConstParams.EXIT_CODE_TO_TITLE;
        SetPhase(PHASE_FADE_OUT);
      }
      else if (f_menuSprites[2].IsButtonDecided("button_m_setting"))
      {
        SetPhase(PHASE_SETTING);
      }
      else if (f_menuSprites[2].IsButtonDecided("button_m_collection"))
      {
        f_exitCode = ConstParams.EXIT_CODE_TO_COLLECTION;
        SetPhase(PHASE_FADE_OUT);
      }
      else if (f_menuSprites[2].IsButtonDecided("button_m_customize"))
      {
        SetPhase(PHASE_CUSTOMIZE);
      }
      else if (Work.purchaseMenu.GetPurchaseSelect() == PurchaseMenu.PurchaseSelect.Money)
      {
        Work.purchaseMenu.DisableButton();
        f_exitCode = ConstParams.EXIT_CODE_TO_PURCHASE;
        Work.buyingType = Work.BuyingType.Money;
        Work.backKeyLocked = true;
        SetPhase(PHASE_FADE_OUT);
      }
      else if (Work.purchaseMenu.GetPurchaseSelect() == PurchaseMenu.PurchaseSelect.Coin)
      {
        Work.purchaseMenu.DisableButton();
        f_exitCode = ConstParams.EXIT_CODE_TO_PURCHASE;
        Work.buyingType = Work.BuyingType.Coin;
        SetPhase(PHASE_FADE_OUT);
      }
      
      // Redraws the total on every frame that has no item event.
      f_menuSprites[1].SetNumberValue("number_00_l_yellow1", f_totalPrice, MenuSprite.AlignmentType.Center, false);
    }

    // The idle sway runs only while in the select phase.
    ControlPlayerCat();
  }

  private void _ItemChange()
  {
    string itemId = "";

    itemId = f_itemInfoList[f_nowSelect].itemDataInfo.id;

    // Frame 0 only swaps the button and frame visibility; the info window is handled on the next
    // frame.
    if (GetPhaseTime() == 0)
    {
      ChangeItemButtonStatus(itemId, f_itemInfoList[f_nowSelect].used);
      return;
    }

    // open
    if (f_openWindowNo == -1)
    {
      // If the toggled item became used, its window opens. Otherwise the first used item among
      // indices 0..2 gets its window instead.
      if (f_itemInfoList[f_nowSelect].used)
      {
        SetItemWindowText(itemId);
        OpenItemWindow(itemId, 5);

        f_openWindowNo = f_nowSelect;
      }
      else
      {
        for (int i = 0; i < 3; i++)
        {
          if (f_itemInfoList[i].used)
          {
            itemId = f_itemInfoList[i].itemDataInfo.id;
            SetItemWindowText(itemId);
            OpenItemWindow(itemId, 5);

            f_openWindowNo = i;
            break;
          }
        }
      }
    }

    // Returns to select after one decision frame, whether or not a window opened.
    SetPhase(PHASE_SELECT);
  }

  private void _Setting()
  {
    // On entry the bottom bar and the purchase menu are hidden while the Setting task runs.
    if (GetPhaseTime() == 0)
    {
      f_state = 0;
      DisableSelectButton();
      f_menuSprites[1].SetVisible(false);
      Work.purchaseMenu.Close();
    }

    if (f_state == 0)
    {
      // The Setting task is created once and kept in Work; later frames poll it for exit.
      if (Work.setting == null)
      {
        Work.setting = AddTask("Setting", "setting") as Setting;
      }
      else
      {
        if (Work.setting.IsExited())
        {
          // A purchase request from the settings ends this task at once with Exit and bypasses the
          // fade-out phase.
          if (Work.setting.GetExitCode() == ConstParams.EXIT_CODE_TO_PURCHASE)
          {
            Exit(ConstParams.EXIT_CODE_TO_PURCHASE);
          }
          else
          {
            f_state++;
          }
        }
      }
    }
    else if (f_state == 1)
    {
      // State 1 restores the hidden UI and returns to select within one frame.
      Work.purchaseMenu.Open();
      f_menuSprites[1].SetVisible(true);
      f_state = 0;
      SetPhase(PHASE_SELECT);
    }
  }
  
  private void _Customize()
  {
    if (GetPhaseTime() == 0)
    {
      f_state = 0;
      DisableSelectButton();
    }

    // State 0 waits until phase time passes 2 frames. It then parents the character to this
    // object, shrinks the middle and item buttons over 10 frames, closes the selected item's
    // window and hides the bottom bar.
    if ((GetPhaseTime() > 2) && (f_state == 0))
    {
      Work.character.SetParent(this.gameObject);
      f_menuSprites[2].SetScale("button_m_setting",    0f, 0f, 0f, 10, Sprite.InterpolationMode.Linear);
      f_menuSprites[2].SetScale("button_m_collection", 0f, 0f, 0f, 10, Sprite.InterpolationMode.Linear);
      // Scaled to 0.01 rather than 0; state 1 polls this button's IsScaling to learn when the
      // shrink has ended.
      f_menuSprites[2].SetScale("button_m_customize",  0.01f, 0.01f, 0.01f, 10, Sprite.InterpolationMode.Linear);
      
      foreach (ItemInfo ii in f_itemInfoList)
      {
        f_menuSprites[3].SetScale("button_s_remove_" + ii.itemDataInfo.id, 0f, 0f, 0f, 10, Sprite.InterpolationMode.Linear);
        f_menuSprites[3].SetScale("button_s_select_" + ii.itemDataInfo.id, 0f, 0f, 0f, 10, Sprite.InterpolationMode.Linear);
      }

      if (f_nowSelect != -1)
      {
        string itemId = "";
        itemId = f_itemInfoList[f_nowSelect].itemDataInfo.id;
        CloseItemWindow(itemId);
      }

      f_menuSprites[1].SetVisible(false);

      f_state++;
    }
    else if (f_state == 1)
    {
      // Once shrinking ends, the character goes back under obj_character and the layers slide to y
      // -350 or -600 over 20 frames.
      if (!f_menuSprites[2].IsScaling("button_m_customize"))
      {
        GameObject obj = f_menuSprites[2].GetGameObject("obj_character");
        Work.character.SetParent(obj);

        f_menuSprites[0].MovePosition(0f, -350f, ConstParams.LAYER_MENU_UI, 20, Sprite.InterpolationMode.Sub);
        f_menuSprites[2].MovePosition(0f, -350f, ConstParams.LAYER_MENU_UI, 20, Sprite.InterpolationMode.Sub);
        f_menuSprites[3].MovePosition(0f, -600f, ConstParams.LAYER_MENU_UI, 20, Sprite.InterpolationMode.Sub);

        f_state++;
      }
    }
    else if (f_state == 2)
    {
      // After the slide, the Customize task is created once and polled until it exits. A purchase
      // exit ends this task directly.
      if(!f_menuSprites[0].IsPositionMoving())
      {
        if (Work.customize == null)
        {
          Work.customize = AddTask("Customize", "customize") as Customize;
        }
        else
        {
          if (Work.customize.IsExited())
          {
            if (Work.customize.GetExitCode() == ConstParams.EXIT_CODE_TO_PURCHASE)
            {
              Exit(ConstParams.EXIT_CODE_TO_PURCHASE);
            }
            else
            {
              f_state++;
            }
          }
        }
      }
    }
    else if (f_state == 3)
    {
      // States 3 to 8 play a landing: a 15-frame move to (0,80), a crash sound, a bounce, then a
      // short pause.
      MoveCharacterPosition(0f, 80f, ConstParams.LAYER_MENU_UI - 10f, 15, Sprite.InterpolationMode.Linear);

      f_state++;
    }
    else if (f_state == 4)
    {
      if (!IsCharacterPositionMoving())
      {
        f_characterAddRadian = 180;

        soundPlayer.PlaySeOneShot("se_crash");

        f_state++;
      }
    }
    else if (f_state == 5)
    {  
      // The angle rises from 180 by 30 per frame and reaches 360 in 6 frames. With x = 10cos and y
      // = -20sin, at 270 the character is at (0,100) with a tilt of (180-270)/10 = -9 degrees; at
      // 360 it is at (10,80) with a tilt of -18.
      f_characterAddRadian += 30;

      if (f_characterAddRadian >= 360)
      {
        f_characterAddRadian = 360;
        f_state++;
      }

      float x = 10f * Mathf.Cos(f_characterAddRadian * Mathf.Deg2Rad);
      float y = -(20f * Mathf.Sin(f_characterAddRadian * Mathf.Deg2Rad));
      Work.character.SetPosition2D(x, y + 80f, ConstParams.LAYER_MENU_UI - 10f);
      Work.character.SetRotation(0f, 0f, (180f - f_characterAddRadian) / 10f);
    }
    else if (f_state == 6)
    {
      // Runs the arc back from 360 to 180 in 6 frames and ends at (-10,80) with no tilt.
      f_characterAddRadian -= 30;

      if (f_characterAddRadian <= 180)
      {
        f_characterAddRadian = 180;
        f_state++;
      }

      float x = 10f * Mathf.Cos(f_characterAddRadian * Mathf.Deg2Rad);
      float y = -(20f * Mathf.Sin(f_characterAddRadian * Mathf.Deg2Rad));
      Work.character.SetPosition2D(x, y + 80f, ConstParams.LAYER_MENU_UI - 10f);
      Work.character.SetRotation(0f, 0f, (180f - f_characterAddRadian) / 10f);
    }
    else if (f_state == 7)
    {
      // Snaps back to the rest position (0,80).
      f_characterAddRadian = 0;

      Work.character.SetPosition2D(0f, 80f, ConstParams.LAYER_MENU_UI - 10f);

      f_state++;
    }
    else if (f_state == 8)
    {
      // Here the angle field only counts 5 idle frames before the layers slide back.
      f_characterAddRadian ++;

      if (f_characterAddRadian >= 5)
      {
        f_state++;
        f_characterAddRadian = 0;
      }
    }
    else if (f_state == 9)
    {
      // Slides all three layers back to the origin over 15 frames, with the character under
      // obj_character.
      GameObject obj = f_menuSprites[2].GetGameObject("obj_character");
      Work.character.SetParent(obj);

      f_characterAddRadian = 0;

      f_menuSprites[0].MovePosition(0f, 0f, ConstParams.LAYER_MENU_UI, 15, Sprite.InterpolationMode.Sub);
      f_menuSprites[2].MovePosition(0f, 0f, ConstParams.LAYER_MENU_UI, 15, Sprite.InterpolationMode.Sub);
      f_menuSprites[3].MovePosition(0f, 0f, ConstParams.LAYER_MENU_UI, 15, Sprite.InterpolationMode.Sub);

      f_state++;
    }
    else if (f_state == 10)
    {
      if(!f_menuSprites[0].IsPositionMoving())
      {
        // Reverses state 0: detaches the character, grows the buttons back to scale 1 over 5
        // frames and reopens the selected item's window.
        Work.character.SetParent(this.gameObject);

        f_menuSprites[2].SetScale("button_m_setting",    1f, 1f, 1f, 5, Sprite.InterpolationMode.Linear);
        f_menuSprites[2].SetScale("button_m_collection", 1f, 1f, 1f, 5, Sprite.InterpolationMode.Linear);
        f_menuSprites[2].SetScale("button_m_customize",  1f, 1f, 1f, 5, Sprite.InterpolationMode.Linear);

        foreach (ItemInfo ii in f_itemInfoList)
        {
          f_menuSprites[3].SetScale("button_s_remove_" + ii.itemDataInfo.id, 1f, 1f, 1f, 5, Sprite.InterpolationMode.Linear);
          f_menuSprites[3].SetScale("button_s_select_" + ii.itemDataInfo.id, 1f, 1f, 1f, 5, Sprite.InterpolationMode.Linear);
        }

        if (f_nowSelect != -1)
        {
          string itemId = "";
          itemId = f_itemInfoList[f_nowSelect].itemDataInfo.id;
          OpenItemWindow(itemId, 5);
        }

        f_state++;
      }
    }
    else if (f_state == 11)
    {
      // Waits for the setting button's scaling to end, then reattaches the character, shows the
      // bottom bar and returns to select.
      if (!f_menuSprites[2].IsScaling("button_m_setting"))
      {
        GameObject obj = f_menuSprites[2].GetGameObject("obj_character");
        Work.character.SetParent(obj);
        f_menuSprites[1].SetVisible(true);

        f_state = 0;
        SetPhase(PHASE_SELECT);
      }
    }
  }
  
  private void _ItemPurchase()
  {
    // f_dialog doubles as the step marker: null means the confirmation dialog has not been created
    // yet.
    if (f_dialog == null)
    {
      DisableSelectButton();

      // ダイアログ表示
      string str = Utility.GetText("dialog", 5);
      // Puts the total in place of the 'Ｘ' marker in dialog text 5.
      str = Utility.ReplaceString(str, 'Ｘ', "" + f_totalPrice);
      f_dialog = AddTask("Dialog", "dialog") as Dialog;
      f_dialog.Initialized(
        Dialog.DialogType.YesNo,
        str,
        -10000f,
        Dialog.AnimationType.Scaling
        );
    }
    else
    {
      if (f_dialog.IsExited())
      {
        if (f_dialog.GetSelectButton() == Dialog.ButtonType.Yes)
        {
          // The buy goes through only when the stored money covers the total; the deduction is
          // saved at once.
          if (Work.systemData.numMoney >= f_totalPrice)
          {
            Work.backKeyLocked = true;

            soundPlayer.PlaySeOneShot("se_buy");

            // 所持数から差し引く
            Work.systemData.numMoney -= f_totalPrice;
            Work.systemData.updated = true;
            FileManager.SaveSystemData(Work.systemData);

            // Rebuilt from the used flags so that it holds the used item ids. Ids "100", "101" and
            // "102" each also send two tracking event IDs.
            Work.usedItemIdList.Clear();
            foreach (ItemInfo ii in f_itemInfoList)
            {
              if (ii.used)
              {
                Work.usedItemIdList.Add(ii.itemDataInfo.id);
                switch (ii.itemDataInfo.id)
                {
                  case "100":
                  {
                    Work.SendEventIDToPartyTrack(ConstParams.PT_KOBAN_MATATABI_UU);
                    Work.SendEventIDToPartyTrack(ConstParams.PT_MATATABI_FROM_KOBAN_COUNT);
                  } break;

                  case "101":
                  {
                    Work.SendEventIDToPartyTrack(ConstParams.PT_LEAD_STICK_FROM_KOBAN_UU);
                    Work.SendEventIDToPartyTrack(ConstParams.PT_LEAD_STICK_FROM_KOBAN_COUNT);
                  } break;

                  case "102":
                  {
                    Work.SendEventIDToPartyTrack(ConstParams.PT_NYA_TON_KID_FROM_MATATABI_UU);
                    Work.SendEventIDToPartyTrack(ConstParams.PT_NYATON_KID_FROM_MATATABI_COUNT);
                  } break;
                }
              }
            }

            f_exitCode = ConstParams.EXIT_CODE_TO_GAME;
            SetPhase(PHASE_FADE_OUT);
          }
          else
          {
            SetPhase(PHASE_ITEM_PURCHASE_ERROR);
          }

        }
        else if (f_dialog.GetSelectButton() == Dialog.ButtonType.No)
        {
          SetPhase(PHASE_SELECT);
        }
      }
    }
  }

  private void _ItemPurchaseError()
  {
    if (f_dialog == null)
    {
      DisableSelectButton();

      // ダイアログ表示
      string str = Utility.GetText("dialog", 7);
      // Shows the shortfall: a total of 300 with 120 money shows 180.
      str = Utility.ReplaceString(str, 'Ｘ', "" + (f_totalPrice - Work.systemData.numMoney));
      f_dialog = AddTask("Dialog", "dialog") as Dialog;
      f_dialog.Initialized(
        Dialog.DialogType.YesNo,
        str,
        -10000f,
        Dialog.AnimationType.Scaling
        );
    }
    else
    {
      if (f_dialog.IsExited())
      {
        // Yes leaves for the purchase scene; No returns to select.
        if (f_dialog.GetSelectButton() == Dialog.ButtonType.Yes)
        {
          f_exitCode = ConstParams.EXIT_CODE_TO_PURCHASE;
          SetPhase(PHASE_FADE_OUT);
        }
        else if (f_dialog.GetSelectButton() == Dialog.ButtonType.No)
        {
          SetPhase(PHASE_SELECT);
        }
      }
    }
  }
  
  private void _FadeOut()
  {
    if (GetPhaseTime() == 0)
    {
      DisableSelectButton();

      // Only the exit to the game locks the back key, plays the animated wipe and stops the menu
      // BGM with a 2f fade argument.
      if (f_exitCode == ConstParams.EXIT_CODE_TO_GAME)
      {
        Work.backKeyLocked = true;

        Work.wipe.Play(Wipe.WipeType.AnimationFadeOut, ConstParams.LAYER_WIPE);
        soundPlayer.StopBgm(SoundPlayer.BgmChannel.Play0, 2f);
      }
      else if (f_exitCode == ConstParams.EXIT_CODE_TO_TITLE)
      {
        Work.wipe.Play(Wipe.WipeType.WhiteFadeOut, ConstParams.LAYER_WIPE);
      }
      else
      {
        Work.wipe.Play(Wipe.WipeType.WhiteFadeOut, ConstParams.LAYER_WIPE);
      }
    }
    else
    {
      if (!Work.wipe.IsPlaying())
      {
        // The background colour is changed from the menu's white just before exiting.
        Work.cameras[0].SetBackGroundColor(Utility.ToColor(222,250,255,255));

        Exit(f_exitCode);
      }
    }
  }

    
  private void OpenMainMenu()
  {
    // Builds the layouts only once. The bottom bar is aligned to the screen bottom, and the other
    // layers sit at the origin.
    if (!f_mainMenuCreated)
    {
      f_menuSprites[0].SetMenu("menu_next_bg", true);
      f_menuSprites[0].SetPosition(0f, 0f, ConstParams.LAYER_MENU_UI);

      f_menuSprites[2].SetMenu("menu_next_middle0", true);
      f_menuSprites[2].SetPosition(0f, 0f, ConstParams.LAYER_MENU_UI);

      f_menuSprites[3].SetMenu("menu_next_middle1", true);
      f_menuSprites[3].SetPosition(0f, 0f, ConstParams.LAYER_MENU_UI);

      f_menuSprites[1].SetMenu("menu_next_bottom", true);
      f_menuSprites[1].SetScreenAlignment(Sprite.ScreenAlignment.Bottom);
      f_menuSprites[1].SetPosition(0f, 0f, ConstParams.LAYER_MENU_UI);
      
      f_menuSprites[1].SetNumberValue("number_00_l_yellow1", f_totalPrice, MenuSprite.AlignmentType.Center, false);
      
      f_menuSprites[1].SetButtonSound("button_m_back", "se_cancel", MenuSprite.ButtonEventType.Decided);
      f_menuSprites[1].SetButtonSound("button_l_play", "se_decision", MenuSprite.ButtonEventType.Decided);
      f_menuSprites[2].SetButtonSound("button_m_setting", "se_decision", MenuSprite.ButtonEventType.Decided);
      f_menuSprites[2].SetButtonSound("button_m_collection", "se_decision", MenuSprite.ButtonEventType.Decided);
      f_menuSprites[2].SetButtonSound("button_m_customize", "se_decision", MenuSprite.ButtonEventType.Decided);

      // Sound ids 100..102 are built by string concatenation and do not depend on f_itemInfoList.
      for (int i=0; i<3; i++)
      {
        f_menuSprites[3].SetButtonSound("button_s_remove_10" + i, "se_cancel", MenuSprite.ButtonEventType.Decided);
        f_menuSprites[3].SetButtonSound("button_s_select_10" + i, "se_decision", MenuSprite.ButtonEventType.Decided);
      }

      // The page buttons stay hidden.
      f_menuSprites[3].SetVisible("button_s_next", false);
      f_menuSprites[3].SetVisible("button_s_prev", false);

      f_mainMenuCreated = true;
    }
  }

  /// <summary>
  /// Shows one of remove or select for each item, and shows the selection frame only when the item
  /// is used.
  /// </summary>
  public void ChangeItemButtonStatus(string id, bool used)
  {
    if (used)
    {
      f_menuSprites[3].SetVisible("button_s_remove_" + id, true);
      f_menuSprites[3].SetVisible("button_s_select_" + id, false);

      f_menuSprites[3].SetVisible("window_s_select_" + id, true);
      f_menuSprites[3].SetVisible("window_s_select_parts00_" + id, true);
    }
    else
    {
      f_menuSprites[3].SetVisible("button_s_remove_" + id, false);
      f_menuSprites[3].SetVisible("button_s_select_" + id, true);

      f_menuSprites[3].SetVisible("window_s_select_" + id, false);
      f_menuSprites[3].SetVisible("window_s_select_parts00_" + id, false);
    }
  }

  private void SetItemPrice(string id, int price)
  {
    f_menuSprites[3].SetNumberValue("number_" + id + "_l_yellow0", price, MenuSprite.AlignmentType.Center, false);
  }

  /// <summary>
  /// The id must be in f_itemInfoList. The title is wrapped in 【】 and tinted, and the description
  /// goes to the second text.
  /// </summary>
  private void SetItemWindowText(string id)
  {
    ItemInfo itemInfo = f_itemInfoList.Find(c => c.itemDataInfo.id == id);

    f_menuSprites[3].SetText("text_" + id + "_00", "【" + itemInfo.itemDataInfo.name + "】");
    f_menuSprites[3].SetTextColor("text_" + id + "_00", Utility.ToColor(255,94,141,255));

    f_menuSprites[3].SetText("text_" + id + "_01", itemInfo.itemDataInfo.explanatory);
  }

  private void OpenItemWindow(string id, int time = 5)
  {
    // A scale in progress is cancelled and the grow restarts from the current size. An idle window
    // not already at x scale 1 is snapped to 0.5 first. In both cases it then eases to 1 over time
    // frames.
    if (f_menuSprites[3].IsScaling("window_iteminfo_" + id))
    {
      f_menuSprites[3].CancelScaling("window_iteminfo_" + id);
    }
    else
    {
      if (f_menuSprites[3].GetScale("window_iteminfo_" + id).x != 1f)
      {
        f_menuSprites[3].SetScale("window_iteminfo_" + id, 0.5f, 0.5f, 0.5f, 0, Sprite.InterpolationMode.Linear);
      }
    }

    f_menuSprites[3].SetScale("window_iteminfo_" + id, 1f, 1f, 1f, time, Sprite.InterpolationMode.Sub);
  }

  private void CloseItemWindow(string id, int time = 5)
  {
    // Does the reverse of OpenItemWindow: an idle window snaps to full size before it shrinks to 0
    // with Add easing. When time is 0 it goes straight to 0.
    if (f_menuSprites[3].IsScaling("window_iteminfo_" + id))
    {
      f_menuSprites[3].CancelScaling("window_iteminfo_" + id);
    }
    else
    {
      if (time > 0)
      {
        f_menuSprites[3].SetScale("window_iteminfo_" + id, 1f, 1f, 1f, 0, Sprite.InterpolationMode.Linear);
      }
    }

    f_menuSprites[3].SetScale("window_iteminfo_" + id, 0f, 0f, 0f, time, Sprite.InterpolationMode.Add);
  }

  private void UpdatePlayButton(bool updated)
  {
    // scale = 1 + 0.05 sin(frame in degrees), and frame advances 10 per call, so one pulse lasts
    // 36 frames; frame 90 gives 1.05. false resets the scale to 1 and restarts the cycle.
    if (updated)
    {
      float scale = 1f + (0.05f * Mathf.Sin(f_buttonUpdateFrame * Mathf.Deg2Rad));
      f_buttonUpdateFrame += 10;

      f_menuSprites[1].SetScale("button_l_play", scale, scale, scale, 0, Sprite.InterpolationMode.Linear);
    } 
    else
    {
      float scale = 1f;
      f_buttonUpdateFrame = 0;

      f_menuSprites[1].SetScale("button_l_play", scale, scale, scale, 0, Sprite.InterpolationMode.Linear);
    }
  }

  /// <summary>
  /// Enables or disables all main, item and purchase-menu buttons together, as does
  /// DisableSelectButton. Phases disable them on entry and _Select enables them again on its first
  /// frame.
  /// </summary>
  private void EnableSelectButton()
  {
    f_menuSprites[1].EnableButton("button_l_play");
    f_menuSprites[1].EnableButton("button_m_back");
    f_menuSprites[2].EnableButton("button_m_setting");
    f_menuSprites[2].EnableButton("button_m_collection");
    f_menuSprites[2].EnableButton("button_m_customize");

    foreach (ItemInfo ii in f_itemInfoList)
    {
      f_menuSprites[3].EnableButton("button_s_remove_" + ii.itemDataInfo.id);
      f_menuSprites[3].EnableButton("button_s_select_" + ii.itemDataInfo.id);
    }

    Work.purchaseMenu.EnableButton();
  }

  private void DisableSelectButton()
  {
    f_menuSprites[1].DisableButton("button_l_play");
    f_menuSprites[1].DisableButton("button_m_back");
    f_menuSprites[2].DisableButton("button_m_setting");
    f_menuSprites[2].DisableButton("button_m_collection");
    f_menuSprites[2].DisableButton("button_m_customize");

    foreach (ItemInfo ii in f_itemInfoList)
    {
      f_menuSprites[3].DisableButton("button_s_remove_" + ii.itemDataInfo.id);
      f_menuSprites[3].DisableButton("button_s_select_" + ii.itemDataInfo.id);
    }

    Work.purchaseMenu.DisableButton();
  }

  /// <summary>
  /// Starts a shake of sprites 0 and 2 about sprite 0's current position. UpdateShakeMenu has to be
  /// called each frame to apply it.
  /// </summary>
  public void ShakeMenu(float param, int time = 15)
  {
    f_shakeInfo.savePosition = f_menuSprites[0].GetPosition();
    f_shakeInfo.shakeParam = param;
    f_shakeInfo.elapsedFrameCount = 0;
    f_shakeInfo.targetFrameCount = time;
    f_shakeInfo.processing = true;
  }

  public bool IsShakingMenu()
  { 
    return f_shakeInfo.processing ? true : false;
  }

  public void UpdateShakeMenu()
  {
    if (f_mainMenuCreated && f_shakeInfo.processing)
    {
      int targetFrameCount = f_shakeInfo.targetFrameCount;
      int elapsedFrameCount = f_shakeInfo.elapsedFrameCount;

      // After targetFrameCount updates, both layers are set to the position saved from sprite 0.
      if (elapsedFrameCount >= targetFrameCount)
      {
        f_menuSprites[0].SetPosition(f_shakeInfo.savePosition);
        f_menuSprites[2].SetPosition(f_shakeInfo.savePosition);

        f_shakeInfo.processing = false;
      }
      else
      {
        // Each frame picks a new offset within ±shakeParam on x and y; z is kept.
        float x = f_shakeInfo.savePosition.x + Random.Range (-f_shakeInfo.shakeParam, f_shakeInfo.shakeParam);
        float y = f_shakeInfo.savePosition.y + Random.Range (-f_shakeInfo.shakeParam, f_shakeInfo.shakeParam);
        float z = f_shakeInfo.savePosition.z;
        
        f_menuSprites[0].SetPosition(new Vector3(x, y, z));
        f_menuSprites[2].SetPosition(new Vector3(x, y, z));
      }
      
      f_shakeInfo.elapsedFrameCount ++;
    }
  }

  private void UpdateCharacterPosition()
  {
    if (f_pmi.processing)
    {
      float x = 0f;
      float y = 0f;
      float z = 0f;
      float factor = 0f;

      float OFFSET = 1f;
      int tt = f_pmi.targetTime;
      int et = f_pmi.elapsedTime;

      // factor is the eased progress. For tt=4 and et=2: Linear gives 0.5, Add gives 3*2/(5*4) =
      // 0.3, and Sub gives (8-2+1)*2/(5*4) = 0.7. All three reach 1 at et = tt.
      switch (f_pmi.interpolationMode)
      {
        case Sprite.InterpolationMode.Linear:
        {
          factor = 1f / tt * et;
        } break;
        case Sprite.InterpolationMode.Add:
        {
          factor = (et + OFFSET) * (et) * 0.5f / ((tt + OFFSET) * (tt) * 0.5f);
        } break;
        case Sprite.InterpolationMode.Sub:
        {
          factor = (tt * 2 - et + OFFSET) * et * 0.5f / ((tt + OFFSET) * (tt) * 0.5f);
        } break;
      }

      // On the end frame the exact end position is used and the tween stops; before that, factor
      // is clamped to 0..1.
      if (et >= tt)
      {
        x = f_pmi.ev.x;
        y = f_pmi.ev.y;
        z = f_pmi.ev.z;

        f_pmi.processing = false;
      }
      else
      {
        if (factor > 1f) factor = 1f;
        if (factor < 0f) factor = 0f;

        x = f_pmi.sv.x + ((f_pmi.ev.x - f_pmi.sv.x) * factor);
        y = f_pmi.sv.y + ((f_pmi.ev.y - f_pmi.sv.y) * factor);
        z = f_pmi.sv.z + ((f_pmi.ev.z - f_pmi.sv.z) * factor);
      }

      Work.character.SetPosition2D(x, y, z);
      // Elapsed time advances after positioning, so the first update draws et=0, the start
      // position.
      f_pmi.elapsedTime ++;
    }
  }
  
  /// <summary>
  /// time &lt;= 0 moves at once, so the tween never divides by a zero duration. Otherwise the
  /// current position becomes the start, and OnUpdate advances the tween each frame. A new call
  /// replaces any tween in progress.
  /// </summary>
  public void MoveCharacterPosition(float x, float y, float z, int time=0, Sprite.InterpolationMode interpolationMode = Sprite.InterpolationMode.Linear)
  {
    if (time <= 0)
    {
      Work.character.SetPosition2D(x, y, z);
    }
    else
    {
      Vector3 pos = Work.character.GetPosition();
      f_pmi.sv.x = pos.x;
      f_pmi.sv.y = pos.y;
      f_pmi.sv.z = pos.z;

      f_pmi.ev.x = x;
      f_pmi.ev.y = y;
      f_pmi.ev.z = z;

      f_pmi.targetTime = time;
      f_pmi.elapsedTime = 0;
      f_pmi.interpolationMode = interpolationMode;
      f_pmi.processing = true;
    }
  }
  
  public bool IsCharacterPositionMoving()
  { 
    return f_pmi.processing;
  }
  
  public void CancelCharacterPositionMoving()
  {
    // The character stays wherever the last update put it.
    f_pmi.processing = false;
  }

  public void CreateCharacter()
  {
    // The first call creates the shared character under obj_character. Later calls rebuild it for
    // the current id and level and keep its position and parent.
    var parent = f_menuSprites[2].GetGameObject("obj_character");

    if (Work.character == null)
    {
      int type = Work.GetCharacterType(Work.characterData.useChatacterId);
    
      Work.character = AddTask("Character", "character") as Character;
      Work.character.Create2D(Work.characterData.useChatacterId, Work.GetCharacterLevel(type));
      Work.character.SetPose(Character.PoseType.Happy);
      Work.character.SetScale(1.5f, 1.5f, 1.5f, 0);
      Work.character.SetPosition2D(0, 0, 0);
      Work.character.SetParent(parent);
      // Set after SetParent so that (0,80) applies under the obj_character holder.
      Work.character.SetPosition2D(0, 80, ConstParams.LAYER_MENU_UI - 10f);
      Work.character.HideShadow();
    } 
    else
    {
      int type = Work.GetCharacterType(Work.characterData.useChatacterId);
      Vector3 pos = Work.character.GetPosition();

      Work.character.Create2D(Work.characterData.useChatacterId, Work.GetCharacterLevel(type));
      Work.character.SetPose(Character.PoseType.Happy);
      Work.character.SetScale(1.5f, 1.5f, 1.5f, 0);
      Work.character.SetPosition2D(pos.x, pos.y, pos.z);
      Work.character.HideShadow();
    }
  }

  private void ControlCats()
  {
    // Slots 0..3: count down the wait, then hop a random number of half-moves.
    for(int i = 0; i < 4; i ++)
    {
      if(f_catwaitCount[i] > 0)
      {
        f_catwaitCount[i] --;
        if (f_catwaitCount[i] <= 0)
        {
          // Random.Range(1,3) returns 1 or 2, so a hop cycle is 2 or 4 half-moves.
          f_catmoveCount[i] = Random.Range(1, 3) * 2;
        }
      }
      else
      {
        // A half-move starts only after the previous one ends. Even counts move y by -10 with Sub,
        // odd counts by +10 with Add, so each cycle ends where it began.
        if (f_catmoveCount[i] > 0 && !f_menuSprites[3].IsPositionMoving("obj_cat_0" + (i + 2)))
        {
          Vector3 pos = f_menuSprites[3].GetPosition("obj_cat_0" + (i + 2));

          if(f_catmoveCount[i] % 2 == 0)
          {
            f_menuSprites[3].MovePosition("obj_cat_0" + (i + 2), pos.x, pos.y - 10f, pos.z, 5, Sprite.InterpolationMode.Sub);
          }
          else
          {
            f_menuSprites[3].MovePosition("obj_cat_0" + (i + 2), pos.x, pos.y + 10f, pos.z, 5, Sprite.InterpolationMode.Add);
          }
          f_catmoveCount[i] --;

          if(f_catmoveCount[i] <= 0)
          {
            // Then waits 30..119 frames before the next cycle.
            f_catwaitCount[i] = Random.Range(30, 120);
          }
        }
      }
    }

    
    // The two background cats alternate between y -50 and +50, toggled by a count that only grows.
    // Each 10-frame move is followed by a 60..119 frame wait.
    for(int i = 0; i < 2; i ++)
    {
      if(f_catwaitCount[i + 4] > 0)
      {
        f_catwaitCount[i + 4] --;
      }
      else
      {
        Vector3 pos = f_menuSprites[0].GetPosition("obj_cat_0" + (i));
        if(f_catmoveCount[i + 4] % 2 == 0)
        {
          f_menuSprites[0].MovePosition("obj_cat_0" + (i), pos.x, pos.y - 50f, pos.z, 10, Sprite.InterpolationMode.Sub);
        }
        else
        {
          f_menuSprites[0].MovePosition("obj_cat_0" + (i), pos.x, pos.y + 50f, pos.z, 10, Sprite.InterpolationMode.Sub);
        }
        f_catmoveCount[i + 4] ++;
        f_catwaitCount[i + 4] = Random.Range(60, 120);
      }
    }
  }

  private void ControlPlayerCat()
  {
    // Keeping the angle at 180 holds the tilt at zero while waiting.
    if(f_playerCatCount > 0)
    {
      f_playerCatCount --;
      
      f_characterAddRadian = 180;
      return;
    }

    // Stages 0 to 3 swing the angle 180→360→0→360→0 by 30 per frame, and the tilt (180-angle)/10
    // sweeps from -18 to +18 degrees.
    if((f_playerCatState == 0 || f_playerCatState == 2))
    {
      f_characterAddRadian += 30;

      if (f_characterAddRadian >= 360)
      {
        f_characterAddRadian = 360;
        f_playerCatState ++;
      }
      Work.character.SetRotation(0f, 0f, (180f - f_characterAddRadian) / 10f);
    }
    else if((f_playerCatState == 1 || f_playerCatState == 3))
    {
      f_characterAddRadian -= 30;

      if (f_characterAddRadian <= 0)
      {
        f_characterAddRadian = 0;
        f_playerCatState ++;
      }

      Work.character.SetRotation(0f, 0f, (180f - f_characterAddRadian) / 10f);
    }
    else if (f_playerCatState == 4)
    {
      // Stage 4 returns the angle to 180, resets the position, waits 60..119 frames and then
      // restarts from stage 0.
      f_characterAddRadian += 30;

      if (f_characterAddRadian >= 180)
      {
        f_characterAddRadian = 180;

        Work.character.SetPosition2D(0f, 80f, ConstParams.LAYER_MENU_UI - 10f);
        f_playerCatCount = Random.Range(60, 120);
        f_playerCatState = 0;
      }

      Work.character.SetRotation(0f, 0f, (180f - f_characterAddRadian) / 10f);
    }
  }
}
