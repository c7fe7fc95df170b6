/*
 * Runs a paged collection screen as a Task whose OnUpdate drives five phases: a white fade-in,
 * waiting for taps, a ten-frame page slide, a card detail popup, and a white fade-out that exits
 * with a code. Items come from Work.GetCollectionList for one of three tabs and are shown six per
 * page. MakePage fills the visible middle menu, while MakeSubPage fills a second copy of the same
 * layout that _Slide moves across it. f_pageNo, f_pageType, f_list and f_pagemax are shared by all
 * of these; ChangeTab keeps the tab-dependent ones in step. Cards with a count above zero get a
 * picture, stars and a tappable button, and cards with a count of zero are drawn locked.
 */
using System.Collections.Generic;
using UnityEngine;

public class Collection : Task
{
    /// <summary>
    /// Number of shared atlas textures loaded in OnAwake for the collection and limited tabs. Each
    /// atlas holds 21 cells, so ids 500–520 use texture 0, ids 521–541 use texture 1, and ids 542
    /// and up use texture 2.
    /// </summary>
    private const int COLLECTION_TEXTURE_NUM = 3;
    private const int PAGE_MAX = 9;
    /// <summary>
    /// Slots per page. Slot i of page p reads list entry i + ITEM_PAGE_NUM * p, so page 2 shows
    /// entries 12 to 17.
    /// </summary>
    private const int ITEM_PAGE_NUM = 6;
    /// <summary>
    /// Frames a slide lasts. At 60 units per frame the moving page travels 600 units, which is the
    /// same offset MakeSubPage uses as the left-hand start position.
    /// </summary>
    private const int PAGE_SLIDE_TIME = 10;
    /// <summary>
    /// Tab ids. They are passed straight to Work.GetCollectionList and GetPageMax and kept in
    /// f_pageType. The player tab is 0, so a new instance starts on it through the field's default
    /// value.
    /// </summary>
    private const int PAGE_TYPE_PLAYER = 0;
    private const int PAGE_TYPE_COLLECTION = 1;
    private const int PAGE_TYPE_LIMITED = 2;
    /// <summary>
    /// Phase ids dispatched by OnUpdate. Every handler treats phase time 0 as its one-time setup
    /// frame.
    /// </summary>
    private const int PHASE_FADE_IN = 0;
    private const int PHASE_SELECT = 1;
    private const int PHASE_SLIDE = 2;
    private const int PHASE_CARDDETAIL = 3;
    private const int PHASE_FADE_OUT = 4;
    /// <summary>
    /// Indexes into f_menuSprites. MENU_MIDDLE is the live page, MENU_MIDDLE_SUB is a second
    /// instance of the same layout used only while sliding, and MENU_DETAIL is the card popup.
    /// </summary>
    private const int MENU_BOTTOM = 0;
    private const int MENU_MIDDLE = 1;
    private const int MENU_MIDDLE_SUB = 2;
    private const int MENU_BG = 3;
    private const int MENU_DETAIL = 4;
    private const int MENU_MAX = 5;
    /// <summary>
    /// Indexes into f_sprites. 0 is the full-screen dimming plane for the popup, 1–6 are icons on
    /// the live page, 7–12 are icons on the sliding copy, and 13 is the large icon in the popup.
    /// </summary>
    private const int SPRITE_FADE = 0;
    private const int SPRITE_COLLECTION1 = 1;
    private const int SPRITE_COLLECTION2 = 2;
    private const int SPRITE_COLLECTION3 = 3;
    private const int SPRITE_COLLECTION4 = 4;
    private const int SPRITE_COLLECTION5 = 5;
    private const int SPRITE_COLLECTION6 = 6;
    private const int SPRITE_S_COLLECTION1 = 7;
    private const int SPRITE_S_COLLECTION2 = 8;
    private const int SPRITE_S_COLLECTION3 = 9;
    private const int SPRITE_S_COLLECTION4 = 10;
    private const int SPRITE_S_COLLECTION5 = 11;
    private const int SPRITE_S_COLLECTION6 = 12;
    private const int SPRITE_DETAIL = 13;
    private const int SPRITE_MAX = 14;
    /// <summary>
    /// Menu layouts loaded in OnAwake and released in OnDestroy through pdb. OpenMenu and
    /// _CardDetail pick them by name with SetMenu.
    /// </summary>
    static private string[] MenuImages =
    {
        "collection/menu_collection_bottom",
        "collection/menu_collection_middle",
        "collection/menu_collection_bg",
        "collection/menu_card_middle"
    };

    /// <summary>
    /// Image set that supplies the "cat_large" sprite. Every icon sprite is built from it before
    /// its texture is swapped for a card texture or an atlas.
    /// </summary>
    static private string[] Images =
    {
        "chara/assets/cat_large"
    };
    
    /// <summary>
    /// Five menu instances created in OnAwake and addressed by the MENU_ constants.
    /// </summary>
    private MenuSprite[] f_menuSprites;
    private Sprite[] f_sprites;
    /// <summary>
    /// Makes OpenMenu set up the layouts only on its first call.
    /// </summary>
    private bool f_menuCreated = false;
    /// <summary>
    /// Code handed to Exit by _FadeOut. Only the back button in _Select sets it.
    /// </summary>
    private int f_exitCode = 0;
    /// <summary>
    /// Zero-based page on the current tab. The prev/next checks in _Select keep it within 0 to
    /// f_pagemax - 1, and each tab change resets it to 0.
    /// </summary>
    private int f_pageNo;
    private int f_oldPageNo;
    /// <summary>
    /// Current tab as a PAGE_TYPE_ value. It selects the list, the card backgrounds, and whether
    /// icons come from per-card textures or the shared atlases.
    /// </summary>
    private int f_pageType;
    /// <summary>
    /// Position of the collection tab, captured in OpenMenu. All three tabs use its x and y and are
    /// stacked only by z: the active tab sits at f_tabpos.z and the others at +1 and +2.
    /// </summary>
    private Vector3 f_tabpos;
    /// <summary>
    /// List entry chosen in _Select and shown by _CardDetail. It stays null until a card is first
    /// tapped.
    /// </summary>
    private CollectionParams f_detail;
    /// <summary>
    /// Thirteen sprites that draw per-card textures for the player tab. Indices 0–5 belong to the
    /// live page, ITEM_PAGE_NUM + i to the sliding copy, and index 6 is also used by the popup.
    /// </summary>
    private Sprite[] f_characters;
    /// <summary>
    /// Slide direction set by MakeSubPage and read by _Slide. 1 means the old page slides off to
    /// the left; -1 means the new page slides in from the left.
    /// </summary>
    private int f_subadd = 0;
    /// <summary>
    /// Shared atlases chosen by how far a card id lies past 500, in steps of 21.
    /// </summary>
    private Texture[] f_textures =new Texture[3];
    /// <summary>
    /// Page count for the current tab (item count divided by six, rounded up). ChangeTab refreshes
    /// it together with f_list.
    /// </summary>
    private int f_pagemax;
    /// <summary>
    /// Items of the current tab in display order. Entry i of page p is at index i + 6 * p.
    /// </summary>
    private List<CollectionParams> f_list;
    /// <summary>
    /// Background suffixes indexed by limitEndMonth - 1, so a month from 1 to 12 selects one of the
    /// twelve entries and month 1 selects the first. Any other month would fall outside the array.
    /// </summary>
    static private string[] limited_bg =
    {
        "1401_m",
        "1402_m",
        "1403_m",
        "1312_m",
        "1312_m",
        "1312_m",
        "1312_m",
        "1312_m",
        "1312_m",
        "1312_m",
        "1312_m",
        "1312_m"
    };

    /// <summary>
    /// Loads assets and creates every sprite up front; the phases later only reposition, retexture
    /// and show or hide them. It ends by loading the player tab's list and page count, matching
    /// f_pageType's default of 0.
    /// </summary>
    public override void OnAwake()
    {
        base.OnAwake();
        // Frees resources left unused by earlier screens before this screen's menus, images and
        // textures are loaded.
        ResourceLoader.UnloadUnused();

        //ロード
        pdb.LoadMenu(MenuImages, "MenuPrefabs/@@@@@/");
        pdb.LoadImage(Images, "SpritePrefabs/@@@@@/image/");

        string path = string.Empty;
        // Both listed resolutions build the same names, so the three atlases load as
        // collection_cat_00 to collection_cat_02 in index order.
        for (int i = 0; i < COLLECTION_TEXTURE_NUM; i++)
        {
            switch (SystemWork.gameScreen.GetResolution())
            {
                case GameScreen.ResolutionMode.Mode640x960:
                    path = "collection_cat_0" + i;
                    break;
                case GameScreen.ResolutionMode.Mode320x480:
                    path = "collection_cat_0" + i;
                    break;
            }
            
            f_textures[i] = ResourceLoader.LoadTexture2D(path, "Textures/@@@@@/collection/");
        }
        // Menu sprites start empty. OpenMenu and _CardDetail assign their layouts later with
        // SetMenu.
        f_menuSprites = new MenuSprite[MENU_MAX];
        for (int i = 0; i < f_menuSprites.Length; i++)
        {
            f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite", true);
        }

        f_sprites = new Sprite[SPRITE_MAX];
        for (int i = 0; i < f_sprites.Length; i++)
        {
            f_sprites[i] = AddSprite("Sprite", "sprite", true);
        }
        // Sized by SPRITE_DETAIL, which is 13: six live slots, six sliding slots and one more.
        f_characters = new Sprite[SPRITE_DETAIL];

        for (int i = 0; i < SPRITE_DETAIL; i++)
        {
            f_characters[i] = AddSprite("Sprite", "sprite", true);
            // These draw to RenderTextureA like the atlas icon sprites, so both kinds of icon
            // share one target.
            f_characters[i].SetRenderTarget(Sprite.RenderTarget.RenderTextureA, true);
        }

        // Starts at SPRITE_COLLECTION1 so sprite 0, the dimming plane, gets no image here;
        // _CardDetail gives it "plane_sprite" when the popup opens.
        for (int i = SPRITE_COLLECTION1; i < SPRITE_MAX; i++)
        {
            f_sprites[i].SetImage("cat_large", Sprite.CenterPoint.Center, true);
            f_sprites[i].SetVisible(false);
            f_sprites[i].SetRenderTarget(Sprite.RenderTarget.RenderTextureA, true);
        }

        // White background for this screen. _FadeOut sets a different color just before exiting.
        Work.cameras[0].SetBackGroundColor(Utility.ToColor(255, 255, 255, 255));

        // BGM再生
        if (!soundPlayer.IsBgmPlaying(SoundPlayer.BgmChannel.Play0))
        {
            soundPlayer.PlayBgm("bgm_menu", 0.0f, true, SoundPlayer.BgmChannel.Play0);
        }

        // The initial list and page count must exist before _FadeIn's first MakePage reads them.
        f_pagemax = GetPageMax(PAGE_TYPE_PLAYER);
        f_list = Work.GetCollectionList(PAGE_TYPE_PLAYER);
    }

    public override void OnStart()
    {
        base.OnStart();
    }

    /// <summary>
    /// Drops the atlas references and unloads the menu and image assets. It then marks
    /// Work.systemData as updated, saves it through FileManager, and finally unloads unused
    /// resources so the released textures can be freed.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        for (int i = 0; i < COLLECTION_TEXTURE_NUM; i++)
        {
            f_textures[i] = null;
        }
        f_textures = null;

        // Unload
        pdb.UnloadMenu(MenuImages);
        pdb.UnloadImage(Images);

        Work.systemData.updated = true;
        FileManager.SaveSystemData(Work.systemData);
        ResourceLoader.UnloadUnused();
    }

    /// <summary>
    /// Calls one handler per frame for the current phase. A phase value outside the five constants
    /// does nothing.
    /// </summary>
    public override void OnUpdate()
    {
        base.OnUpdate();

        switch (GetPhase())
        {
            case PHASE_FADE_IN: _FadeIn(); break;
            case PHASE_SELECT: _Select(); break;
            case PHASE_SLIDE: _Slide(); break;
            case PHASE_CARDDETAIL: _CardDetail(); break;
            case PHASE_FADE_OUT: _FadeOut(); break;
        }
    }

    /// <summary>
    /// On the first frame it starts the white wipe and builds the menus and first page underneath
    /// it. Once the wipe has finished, it disables the player tab button, because that tab is
    /// already showing, and hands over to selection.
    /// </summary>
    private void _FadeIn()
    {
        if (GetPhaseTime() == 0)
        {
            Work.wipe.Play(Wipe.WipeType.WhiteFadeIn, ConstParams.LAYER_WIPE);
            OpenMenu();
            MakePage();
        }
        else if (!Work.wipe.IsPlaying())
        {
            f_menuSprites[MENU_MIDDLE].DisableButton("button_l_player");
            SetPhase(PHASE_SELECT);
        }
    }

    /// <summary>
    /// Polls every button once per frame. The prev, next and tab branches each call MakeSubPage at
    /// a chosen point around the page change so that the sliding copy holds the intended page
    /// before _Slide starts.
    /// </summary>
    private void _Select()
    {

        //// 戻るボタン押す
        if (f_menuSprites[MENU_BOTTOM].IsButtonDecided("button_m_back"))
        {
            // Back button: store the exit code; _FadeOut passes it to Exit after the wipe.
            f_exitCode = ConstParams.EXIT_CODE_TO_MENU;
            SetPhase(PHASE_FADE_OUT);
        }
        ////Slide
        if (f_menuSprites[MENU_MIDDLE].IsButtonDecided("button_s_next"))
        {
            // Fills the sliding copy with the current page before advancing. The old page then
            // slides off while _Slide redraws the live menu with the new page underneath.
            if (f_pageNo < f_pagemax - 1)
            {
                MakeSubPage(f_pageNo, 1);
                f_pageNo++;
                SetPhase(PHASE_SLIDE);
            }
        }

        if (f_menuSprites[MENU_MIDDLE].IsButtonDecided("button_s_prev"))
        {
            if (f_pageNo > 0)
            {
                // Steps back first, so the sliding copy shows the new page and slides in from the
                // left over the unchanged live page.
                f_pageNo--;
                MakeSubPage(f_pageNo, -1);
                SetPhase(PHASE_SLIDE);
            }
        }

        if (f_menuSprites[MENU_MIDDLE].IsButtonDecided("button_l_collection"))
        {
            if (f_pageType != PAGE_TYPE_COLLECTION)
            {
                // Snapshots the outgoing tab's page while f_pageType and f_list still describe it.
                // Only then does it switch the tab, reset to page 0 and let ChangeTab load the new
                // list and page count.
                MakeSubPage(f_pageNo, 1);
                f_pageType = PAGE_TYPE_COLLECTION;
                f_pageNo = 0;
                ChangeTab();
                SetPhase(PHASE_SLIDE);
            }
        }

        if (f_menuSprites[MENU_MIDDLE].IsButtonDecided("button_l_player"))
        {
            if (f_pageType != PAGE_TYPE_PLAYER)
            {
                MakeSubPage(f_pageNo, 1);
                f_pageType = PAGE_TYPE_PLAYER;
                f_pageNo = 0;
                ChangeTab();
                SetPhase(PHASE_SLIDE);
            }
        }
       
        if (f_menuSprites[MENU_MIDDLE].IsButtonDecided("button_l_limited"))
        {
            if (f_pageType != PAGE_TYPE_LIMITED)
            {
                MakeSubPage(f_pageNo, 1);
                f_pageType = PAGE_TYPE_LIMITED;
                f_pageNo = 0;
                ChangeTab();
                SetPhase(PHASE_SLIDE);
            }
        }

        // Maps each of the six card buttons to its list entry. Slots past the end of the list, and
        // cards whose count is 0, ignore taps. With 8 items on page 1, only slots 0 and 1 have
        // entries.
        for (int i = 0; i < ITEM_PAGE_NUM; i++)
        {
            CollectionParams param = null;
            if (i + ITEM_PAGE_NUM * f_pageNo < f_list.Count)
            {
                string id = f_list[i + ITEM_PAGE_NUM * f_pageNo].id;
                param = f_list[i + ITEM_PAGE_NUM * f_pageNo];
            }
            if (param != null)
            {
                // Owned count for the card; only a positive count lets its button open the popup.
                int num = Work.GetCardMax(param.id);
                if (num > 0 && f_menuSprites[MENU_MIDDLE].IsButtonDecided("button_l_listcard_player_0" + i))
                {
                    // Hides the slot's "new" marker at once. _CardDetail clears the stored flag
                    // with Work.SetNewCard.
                    f_menuSprites[MENU_MIDDLE].SetVisible("icon_new_0" + i, false);
                    f_detail = param;
                    SetPhase(PHASE_CARDDETAIL);
                }
            }
        }
    }

    /// <summary>
    /// Animates the sliding copy over PAGE_SLIDE_TIME frames and then returns to selection. Frame 0
    /// shows and enables prev and next only where another page exists in that direction; with
    /// f_pagemax of 1, both are hidden.
    /// </summary>
    private void _Slide()
    {
        if (phaseTime == 0)
        {
            f_menuSprites[MENU_MIDDLE].SetVisible("button_s_prev", (f_pageNo > 0));
            if (f_pageNo > 0)
            {
                f_menuSprites[MENU_MIDDLE].EnableButton("button_s_prev");
            }
            else
            {
                f_menuSprites[MENU_MIDDLE].DisableButton("button_s_prev");
            }
            f_menuSprites[MENU_MIDDLE].SetVisible("button_s_next", (f_pageNo < f_pagemax - 1));
            if (f_pageNo < f_pagemax - 1)
            {
                f_menuSprites[MENU_MIDDLE].EnableButton("button_s_next");
            }
            else
            {
                f_menuSprites[MENU_MIDDLE].DisableButton("button_s_next");
            }
        }
        // Forward slide: on the second frame the live menu is redrawn with the new page behind the
        // old copy that is moving off.
        if (phaseTime == 1 && f_subadd > 0)
        {
            MakePage();
        }
        float x;
        float y;
        
        // Forward path: x = -60t gives -300 at t = 5 and -600 at t = 10. y = 50·sin(12t°) rises to
        // 50 at t = 7.5 and is about 43.3 at t = 10, so the page arcs up as it leaves.
        if (f_subadd > 0)
        {
            x =  0.0f - 60 * phaseTime;
            y = 50.0f * Mathf.Sin(Mathf.PI * phaseTime * 12.0f / 180.0f);
            f_menuSprites[MENU_MIDDLE_SUB].SetPosition("menu_collection_middle", x, y, -100.0f);
        }
        else
        {
            // Backward path: x runs from -600 to 0 while y = 50·sin(12(10 - t)°) falls from about
            // 43.3 to 0. The page therefore lands exactly at the live menu's origin; MakeSubPage's
            // start point of (-600, 40) is close to the first frame.
            x = -600.0f + 60 * phaseTime;
            y = 50.0f * Mathf.Sin(Mathf.PI * (PAGE_SLIDE_TIME - phaseTime) * 12.0f / 180.0f);
            f_menuSprites[MENU_MIDDLE_SUB].SetPosition("menu_collection_middle", x, y, -100.0f);
        }
        // Icons are separate sprites, so each one follows the copy using the same x and y offset
        // from its slot's button position, 60 units below it.
        for (int i = 0; i < ITEM_PAGE_NUM; i++)
        {
            Vector3 base_pos = f_menuSprites[MENU_MIDDLE_SUB].GetPosition("button_l_listcard_player_0" + i);
            f_characters[ITEM_PAGE_NUM + i].SetPosition(base_pos.x + x, base_pos.y - 60.0f + y, base_pos.z - 105.0f);
            f_sprites[SPRITE_S_COLLECTION1 + i].SetPosition(base_pos.x + x, base_pos.y - 60.0f + y, base_pos.z - 105.0f);
        }
        // On the last frame the live menu is redrawn with the current page (the new page in either
        // direction). The copy and its icons are hidden, and textures no longer referenced are
        // released.
        if (phaseTime == PAGE_SLIDE_TIME)
        {
            MakePage();
            f_menuSprites[MENU_MIDDLE_SUB].SetVisible(false);
            for (int i = 0; i < ITEM_PAGE_NUM; i++)
            {
                f_sprites[SPRITE_S_COLLECTION1 + i].SetVisible(false);
                f_characters[ITEM_PAGE_NUM + i].SetVisible(false);
            }
            ResourceLoader.UnloadUnused();
            SetPhase(PHASE_SELECT);
        }
    }



    /// <summary>
    /// Frame 0 opens the popup over five frames: it dims the screen to alpha 128, grows the card
    /// menu from scale 0 to 1, fills in the text and stars, and clears the card's new flag. From
    /// frame 5 on, a touch ending anywhere plays the reverse five-frame animation and returns to
    /// selection; the sprites are shrunk to zero rather than hidden.
    /// </summary>
    private void _CardDetail()
    {
        if (phaseTime == 0)
        {
            //se
            soundPlayer.PlaySeOneShot("se_decision");

            // Turns sprite 0 into a black plane the size of the screen at z -99. Its alpha goes
            // from 0 to 128 over five frames, behind the popup at -100 and its icon at -101.
            f_sprites[0].SetImage("plane_sprite", Sprite.CenterPoint.Center, false);
            f_sprites[0].SetScale(gameScreen.GetWidth(), gameScreen.GetHeight(), 1.0f, 0, Sprite.InterpolationMode.Linear);
            f_sprites[0].SetPosition(0.0f, 0.0f, -99.0f);
            f_sprites[0].SetColor(Utility.ToColor(0, 0, 0, 255));
            f_sprites[0].SetAlpha(0.0f, 0, Sprite.InterpolationMode.Linear);
            f_sprites[0].SetAlpha(128.0f, 5, Sprite.InterpolationMode.Sub);

            f_menuSprites[MENU_DETAIL].SetVisible(true);
            f_menuSprites[MENU_DETAIL].SetMenu("menu_card_middle", true);
            // Chooses the popup background per tab. Collection uses a rarity-based part (rarity 3
            // gives "bg_l_card_parts02_m"), limited uses the month table, and player shows bg_00
            // without changing its sprite.
            switch (f_pageType)
            {
                case PAGE_TYPE_COLLECTION:
                    f_menuSprites[MENU_DETAIL].SetVisible("bg_l_card_player", false);
                    f_menuSprites[MENU_DETAIL].SetVisible("bg_l_card_collection", true);
                    f_menuSprites[MENU_DETAIL].SetVisible("bg_l_card_limited", false);

                    f_menuSprites[MENU_DETAIL].ChangeSprite("bg_00", "bg_l_card_parts0" + (f_detail.rarity - 1) + "_m");
                    f_menuSprites[MENU_DETAIL].SetVisible("bg_limited_00", false);
                    f_menuSprites[MENU_DETAIL].SetVisible("bg_00", true);

                    break;
                case PAGE_TYPE_PLAYER:
                    f_menuSprites[MENU_DETAIL].SetVisible("bg_l_card_player", true);
                    f_menuSprites[MENU_DETAIL].SetVisible("bg_l_card_collection", false);
                    f_menuSprites[MENU_DETAIL].SetVisible("bg_l_card_limited", false);
                    f_menuSprites[MENU_DETAIL].SetVisible("bg_limited_00", false);
                    f_menuSprites[MENU_DETAIL].SetVisible("bg_00", true);

                    break;

                case PAGE_TYPE_LIMITED:
                    f_menuSprites[MENU_DETAIL].SetVisible("bg_l_card_player", false);
                    f_menuSprites[MENU_DETAIL].SetVisible("bg_l_card_collection", false);
                    f_menuSprites[MENU_DETAIL].SetVisible("bg_l_card_limited", true);
                    f_menuSprites[MENU_DETAIL].SetVisible("bg_limited_00", true);
                    f_menuSprites[MENU_DETAIL].SetVisible("bg_00", false);
                    f_menuSprites[MENU_DETAIL].ChangeSprite("bg_limited_00", "bg_l_card_parts" + limited_bg[f_detail.limitEndMonth - 1]);
                    break;

                default:
                    break;
            }
            f_menuSprites[MENU_DETAIL].SetPosition(0.0f, 40.0f, -100.0f);
            f_menuSprites[MENU_DETAIL].SetScale("menu_card_middle", 0.0f, 0.0f, 1.0f, 0, Sprite.InterpolationMode.Linear);
            f_menuSprites[MENU_DETAIL].SetScale("menu_card_middle", 1.0f, 1.0f, 1.0f, 5, Sprite.InterpolationMode.Linear);
            f_menuSprites[MENU_DETAIL].SetText("text_00", f_detail.name);
            // Concatenating with an empty string turns collectionNo into text for the label.
            f_menuSprites[MENU_DETAIL].SetText("text_01", string.Empty + f_detail.collectionNo);
            f_menuSprites[MENU_DETAIL].SetText("text_02", f_detail.explanatory);

            // One star per rarity level: rarity 2 shows obj_m_rare0 and obj_m_rare1 and hides
            // obj_m_rare2.
            for (int i = 0; i < 3; i++)
            {
                f_menuSprites[MENU_DETAIL].SetVisible("obj_m_rare" + i, (f_detail.rarity > i));
            }
            Work.SetNewCard(f_detail.id, false);

            // The player tab loads a texture named after the card id into f_characters[6] and
            // hides the atlas sprite. The other tabs do the reverse and use sprite 13.
            if (f_pageType == PAGE_TYPE_PLAYER)
            {
                string name = string.Empty;
                name = "texture_cat_large_" + f_detail.id + "_m";
                Texture tex = ResourceLoader.LoadTexture2D(name, "Textures/@@@@@/chara/");
                f_characters[6].SetImage("cat_large", Sprite.CenterPoint.Center, true);
                f_characters[6].SetTexture(tex);
                f_characters[6].SetUVsFromPixelCoords(288.0f, 336.0f);
                f_characters[6].SetPosition(0, -20.0f, -101.0f);
                // Width grows from 0 to 2 over five frames while height stays at 2, so the picture
                // opens sideways.
                f_characters[6].SetScale(0.0f, 2.0f, 1.0f, 0, Sprite.InterpolationMode.Linear);
                f_characters[6].SetScale(2.0f, 2.0f, 1.0f, 5, Sprite.InterpolationMode.Linear);
                f_characters[6].SetVisible(true);
                f_sprites[SPRITE_DETAIL].SetVisible(false);
            }
            else
            {
                f_characters[6].SetVisible(false);
                f_sprites[SPRITE_DETAIL].SetVisible(true);
                // Atlas cell lookup. For id 530 the offset is 30, so it uses texture 1 (30 lies
                // between 21 and 41). The cell is 30 % 21 = 9, the column is 9 % 7 = 2 and the row
                // is 9 / 7 = 1, giving a pixel origin of (288, 168). Ids must parse as integers.
                int id = int.Parse(f_detail.id);
                int num = (id - 500) % 21;
                if (int.Parse(f_detail.id) - 500 < 21)
                {
                    f_sprites[SPRITE_DETAIL].SetTexture(f_textures[0]);
                }
                else if (int.Parse(f_detail.id) - 500 < 42)
                {
                    f_sprites[SPRITE_DETAIL].SetTexture(f_textures[1]);
                }
                else
                {
                    f_sprites[SPRITE_DETAIL].SetTexture(f_textures[2]);
                }

                f_sprites[SPRITE_DETAIL].SetUVsFromPixelCoords(144 * (num % 7), 168 * (num / 7));
                f_sprites[SPRITE_DETAIL].SetPosition(0, -20.0f, -101.0f);
                f_sprites[SPRITE_DETAIL].SetScale(0.0f, 0.0f, 1.0f, 0, Sprite.InterpolationMode.Linear);
                f_sprites[SPRITE_DETAIL].SetScale(2.0f, 2.0f, 2.0f, 5, Sprite.InterpolationMode.Linear);
            }
        }
        // Touches are ignored until the five-frame opening animation has finished.
        if (phaseTime >= 5)
        {
            if (SystemWork.touchPointer.GetTouchStatus(0) == Sprite.TouchStatus.Ended)
            {
                //se
                soundPlayer.PlaySeOneShot("se_decision");

                // Both icon sprites are shrunk because either one may be the visible one for this
                // tab.
                f_sprites[0].SetAlpha(0.0f, 5, Sprite.InterpolationMode.Sub);
                f_menuSprites[MENU_DETAIL].SetScale("menu_card_middle", 0.0f, 0.0f, 1.0f, 5, Sprite.InterpolationMode.Linear);
                f_characters[6].SetScale(0.0f, 0.0f, 1.0f, 5, Sprite.InterpolationMode.Linear);
                f_sprites[SPRITE_DETAIL].SetScale(0.0f, 0.0f, 1.0f, 5, Sprite.InterpolationMode.Linear);

                SetPhase(PHASE_SELECT);
            }
        }
    }

    private void _FadeOut()
    {
        // Starts the white wipe on the first frame, then waits for it to end before exiting.
        if (GetPhaseTime() == 0)
        {
            Work.wipe.Play(Wipe.WipeType.WhiteFadeOut, ConstParams.LAYER_WIPE);
        }
        else if (!Work.wipe.IsPlaying())
        {
            // Sets a different background color before Exit, so the next screen does not start on
            // this screen's white.
            Work.cameras[0].SetBackGroundColor(Utility.ToColor(222, 250, 255, 255));
            Exit(f_exitCode);
        }
    }

    /// <summary>
    /// 画面オープン
    /// </summary>
    private void OpenMenu()
    {
        // Builds the layouts only once. It wires button sounds, places the sliding copy at z -100
        // and hides it until MakeSubPage shows it.
        if (!f_menuCreated)
        {
            f_menuSprites[MENU_BOTTOM].SetMenu("menu_collection_bottom", true);
            f_menuSprites[MENU_BOTTOM].SetButtonSound("button_m_back", "se_cancel", MenuSprite.ButtonEventType.Decided);

            f_menuSprites[MENU_MIDDLE].SetMenu("menu_collection_middle", true);
            f_menuSprites[MENU_MIDDLE].SetPosition("menu_collection_middle", 0.0f, 0.0f, 0.0f);

            f_menuSprites[MENU_MIDDLE].SetButtonSound("button_l_collection", "se_turnpage", MenuSprite.ButtonEventType.Decided);
            f_menuSprites[MENU_MIDDLE].SetButtonSound("button_l_player", "se_turnpage", MenuSprite.ButtonEventType.Decided);
            f_menuSprites[MENU_MIDDLE].SetButtonSound("button_l_limited", "se_turnpage", MenuSprite.ButtonEventType.Decided);
            f_menuSprites[MENU_MIDDLE].SetButtonSound("button_s_prev", "se_turnpage", MenuSprite.ButtonEventType.Decided);
            f_menuSprites[MENU_MIDDLE].SetButtonSound("button_s_next", "se_turnpage", MenuSprite.ButtonEventType.Decided);

            f_menuSprites[MENU_MIDDLE_SUB].SetMenu("menu_collection_middle", true);
            f_menuSprites[MENU_MIDDLE_SUB].SetPosition("menu_collection_middle", 0.0f, 0.0f, -100.0f);
            f_menuSprites[MENU_MIDDLE_SUB].SetVisible("menu_collection_middle", false);

            f_menuSprites[MENU_BG].SetMenu("menu_collection_bg", true);
            // With f_pageNo at 0, prev starts hidden; _Slide updates prev and next after every
            // page move.
            f_menuSprites[MENU_MIDDLE].SetVisible("button_s_prev", (f_pageNo > 0));
            // Stacks the tabs as in ChangeTab's player case: player stays in front at the captured
            // z, while collection and limited move back by 1 and 2.
            f_tabpos = f_menuSprites[MENU_MIDDLE].GetPosition("button_l_collection");
            f_menuSprites[MENU_MIDDLE].SetPosition("button_l_collection", f_tabpos.x, f_tabpos.y, f_tabpos.z + 1.0f);
            f_menuSprites[MENU_MIDDLE].SetPosition("button_l_limited", f_tabpos.x, f_tabpos.y, f_tabpos.z + 2.0f);


            f_menuCreated = true;
        }
    }


    /// <summary>
    /// Mirrors MakePage on MENU_MIDDLE_SUB, drawing icons with f_sprites 7–12 and f_characters 6–11
    /// at z offset -105. It reads the entries at f_pageNo for the current f_pageType, which is why
    /// _Select orders its calls around it. a and b hold the start offset added to each icon.
    /// </summary>
    private void MakeSubPage(int page, int add)
    {
        f_subadd = add;
        float a;
        float b;
        // A forward copy starts over the live page at the origin; a backward copy starts off to
        // the left at (-600, 40).
        if (add > 0)
        {
            f_menuSprites[MENU_MIDDLE_SUB].SetPosition("menu_collection_middle", 0.0f, 0.0f, -100.0f);
            a = 0.0f;
            b = 0.0f;
        }
        else
        {
            f_menuSprites[MENU_MIDDLE_SUB].SetPosition("menu_collection_middle", -600.0f, 40.0f, -100.0f);
            a = -600.0f;
            b = 40.0f;
        }
        for (int i = 0; i < ITEM_PAGE_NUM; i++)
        {
            CollectionParams param = null;
            if (i + ITEM_PAGE_NUM * f_pageNo < f_list.Count)
            {
                string id = f_list[i + ITEM_PAGE_NUM * f_pageNo].id;
                param = f_list[i + ITEM_PAGE_NUM * f_pageNo];
            }
            if (param != null)
            {
                int num = Work.GetCardMax(param.id);
                // The displayed count is capped at 99 so it fits two digits; a count of 150 shows
                // as 99.
                if (num > 99)
                {
                    num = 99;
                }
                f_menuSprites[MENU_MIDDLE_SUB].SetVisible("img_0" + i + "_txt_no", true);
                f_menuSprites[MENU_MIDDLE_SUB].SetVisible("obj_0" + i + "_catmark0", true);
                f_menuSprites[MENU_MIDDLE_SUB].SetVisible("obj_0" + i + "_catmark1", true);
                f_menuSprites[MENU_MIDDLE_SUB].SetNumberValue("number_0" + i + "_s_orange0", param.collectionNo, MenuSprite.AlignmentType.Right, false);
                f_menuSprites[MENU_MIDDLE_SUB].SetVisible("number_0" + i + "_s_orange0", true);
                // Owned card: set the slot frame and rarity background for the tab. Rarity 1 gives
                // "button_l_listcard_part00_m".
                if (num > 0)
                {
                    switch (f_pageType)
                    {
                        case PAGE_TYPE_PLAYER:
                            f_menuSprites[MENU_MIDDLE_SUB].ChangeSprite("Background_0" + i, "button_l_listcard_player_m");
                            f_menuSprites[MENU_MIDDLE_SUB].ChangeSprite("bg_0" + i, "button_l_listcard_part0" + (param.rarity - 1) + "_m");
                            break;
                        case PAGE_TYPE_COLLECTION:
                            f_menuSprites[MENU_MIDDLE_SUB].ChangeSprite("Background_0" + i, "button_l_listcard_collection_m");
                            f_menuSprites[MENU_MIDDLE_SUB].ChangeSprite("bg_0" + i, "button_l_listcard_part0" + (param.rarity - 1) + "_m");
                            break;
                        case PAGE_TYPE_LIMITED:
                            f_menuSprites[MENU_MIDDLE_SUB].ChangeSprite("Background_0" + i, "button_l_listcard_limited_m");
                            f_menuSprites[MENU_MIDDLE_SUB].ChangeSprite("bg_0" + i, "button_l_listcard_part" + limited_bg[param.limitEndMonth - 1]);
                            
                            break;
                        default:
                            break;
                    }
                    f_menuSprites[MENU_MIDDLE_SUB].SetVisible("button_l_listcard_player_0" + i, true);
                    f_menuSprites[MENU_MIDDLE_SUB].SetVisible("button_l_listcard_lock_0" + i, false);
                    f_menuSprites[MENU_MIDDLE_SUB].EnableButton("button_l_listcard_player_0" + i);
                    for (int j = 0; j < 3; j++)
                    {
                        f_menuSprites[MENU_MIDDLE_SUB].SetVisible("obj_s_rare" + j + "_0" + i, (param.rarity > j));
                    }
                    f_menuSprites[MENU_MIDDLE_SUB].SetVisible("text_0" + i + "_00", false);
                    Vector3 base_pos = f_menuSprites[MENU_MIDDLE_SUB].GetPosition("button_l_listcard_player_0" + i);
                    if (f_pageType == PAGE_TYPE_PLAYER)
                    {
                        string name = "texture_cat_large_" + param.id + "_m";
                        Texture tex = ResourceLoader.LoadTexture2D(name, "Textures/@@@@@/chara/");
                        f_characters[ITEM_PAGE_NUM + i].SetImage("cat_large", Sprite.CenterPoint.Center, true);
                        f_characters[ITEM_PAGE_NUM + i].SetTexture(tex);
                        f_characters[ITEM_PAGE_NUM + i].SetUVsFromPixelCoords(288.0f, 336.0f);
                        f_characters[ITEM_PAGE_NUM + i].SetPosition(base_pos.x + a, base_pos.y - 60.0f + b, base_pos.z - 105.0f);
                        f_characters[ITEM_PAGE_NUM + i].SetScale(0.8f, 0.8f, 1.0f, 0, Sprite.InterpolationMode.Linear);
                        f_characters[ITEM_PAGE_NUM + i].SetVisible(true);
                        f_sprites[SPRITE_S_COLLECTION1 + i].SetVisible(false);
                    }
                    else
                    {
                        f_characters[ITEM_PAGE_NUM + i].SetVisible(false);
                        f_sprites[SPRITE_S_COLLECTION1 + i].SetVisible(true);
                        // Same atlas lookup as _CardDetail: texture by blocks of 21 ids from 500,
                        // then a 7-column grid of 144×168 cells.
                        int id = int.Parse(param.id);
                        int num2 = (id - 500) % 21;
                        if (int.Parse(param.id) - 500 < 21)
                        {
                            f_sprites[SPRITE_S_COLLECTION1 + i].SetTexture(f_textures[0]);
                        }
                        else if (int.Parse(param.id) - 500 < 42)
                        {
                            f_sprites[SPRITE_S_COLLECTION1 + i].SetTexture(f_textures[1]);
                        }
                        else
                        {
                            f_sprites[SPRITE_S_COLLECTION1 + i].SetTexture(f_textures[2]);
                        }
                        f_sprites[SPRITE_S_COLLECTION1 + i].SetUVsFromPixelCoords(144 * (num2 % 7), 168 * (num2 / 7));
                        f_sprites[SPRITE_S_COLLECTION1 + i].SetPosition(base_pos.x + a, base_pos.y - 60.0f + b, base_pos.z - 105.0f);
                        f_sprites[SPRITE_S_COLLECTION1 + i].SetScale(0.8f, 0.8f, 1.0f, 0, Sprite.InterpolationMode.Linear);
                    }
                    f_menuSprites[MENU_MIDDLE_SUB].SetVisible("icon_new_0" + i, Work.IsNewCard(param.id));
                }
                else
                {
                    // Locked card: show the lock graphic, use the plain background, disable the
                    // button and hide all icons and stars; the count label shows 0.
                    f_menuSprites[MENU_MIDDLE_SUB].SetVisible("button_l_listcard_player_0" + i, false);
                    f_menuSprites[MENU_MIDDLE_SUB].SetVisible("button_l_listcard_lock_0" + i, true);
                    f_menuSprites[MENU_MIDDLE_SUB].ChangeSprite("bg_0" + i, "button_l_listcard_part00_m");
                    f_menuSprites[MENU_MIDDLE_SUB].SetVisible("text_0" + i + "_00", false);
                    f_menuSprites[MENU_MIDDLE_SUB].DisableButton("button_l_listcard_player_0" + i);
                    for (int j = 0; j < 3; j++)
                    {
                        f_menuSprites[MENU_MIDDLE_SUB].SetVisible("obj_s_rare" + j + "_0" + i, false);
                    }
                    f_characters[ITEM_PAGE_NUM + i].SetVisible(false);
                    f_sprites[SPRITE_S_COLLECTION1 + i].SetVisible(false);
                    f_menuSprites[MENU_MIDDLE_SUB].SetVisible("icon_new_0" + i, false);
                }
                f_menuSprites[MENU_MIDDLE_SUB].SetNumberValue("number_0" + i + "_s_white0", num, MenuSprite.AlignmentType.Right, false);
            }
            else
            {
                // Empty slot past the end of the list: hide every part of it.
                for (int j = 0; j < 3; j++)
                {
                    f_menuSprites[MENU_MIDDLE_SUB].SetVisible("obj_s_rare" + j + "_0" + i, false);
                }

                f_menuSprites[MENU_MIDDLE_SUB].SetVisible("text_0" + i + "_00", false);
                f_sprites[SPRITE_S_COLLECTION1 + i].SetVisible(false);
                f_menuSprites[MENU_MIDDLE_SUB].SetVisible("number_0" + i + "_s_orange0", false);
                f_menuSprites[MENU_MIDDLE_SUB].SetVisible("img_0" + i + "_txt_no", false);
                f_menuSprites[MENU_MIDDLE_SUB].SetVisible("obj_0" + i + "_catmark0", false);
                f_menuSprites[MENU_MIDDLE_SUB].SetVisible("obj_0" + i + "_catmark1", false);
                f_menuSprites[MENU_MIDDLE_SUB].SetVisible("button_l_listcard_player_0" + i, false);
                f_menuSprites[MENU_MIDDLE_SUB].SetVisible("button_l_listcard_lock_0" + i, false);
                f_menuSprites[MENU_MIDDLE_SUB].SetVisible("icon_new_0" + i, false);
                f_characters[ITEM_PAGE_NUM + i].SetVisible(false);
            }
        }
        // Shows the copy but hides its own prev, next and back buttons, which would duplicate the
        // live menu's buttons. Only the copy's active tab stays visible.
        f_menuSprites[MENU_MIDDLE_SUB].SetVisible("menu_collection_middle", true);
        f_menuSprites[MENU_MIDDLE_SUB].SetVisible("button_s_prev", false);
        f_menuSprites[MENU_MIDDLE_SUB].SetVisible("button_s_next", false);
        f_menuSprites[MENU_MIDDLE_SUB].SetVisible("button_m_back", false);

        if (f_pageType == PAGE_TYPE_PLAYER)
        {
            f_menuSprites[MENU_MIDDLE_SUB].SetVisible("button_l_collection", false);
            f_menuSprites[MENU_MIDDLE_SUB].SetVisible("button_l_player", true);
            f_menuSprites[MENU_MIDDLE_SUB].SetVisible("button_l_limited", false);
        }
        else if (f_pageType == PAGE_TYPE_COLLECTION)
        {
            f_menuSprites[MENU_MIDDLE_SUB].SetVisible("button_l_collection", true);
            f_menuSprites[MENU_MIDDLE_SUB].SetVisible("button_l_player", false);
            f_menuSprites[MENU_MIDDLE_SUB].SetVisible("button_l_limited", false);
        }
        else
        {
            f_menuSprites[MENU_MIDDLE_SUB].SetVisible("button_l_collection", false);
            f_menuSprites[MENU_MIDDLE_SUB].SetVisible("button_l_player", false);
            f_menuSprites[MENU_MIDDLE_SUB].SetVisible("button_l_limited", true);           
        }
    }

    private void MakePage()
    {
        // Puts the live menu back at its origin and redraws all six slots from f_list at f_pageNo.
        // This is called at fade-in and by _Slide, mid-way or at the end.
        f_menuSprites[MENU_MIDDLE].SetPosition("menu_collection_middle", 0.0f, 0.0f, 0.0f);
        for (int i = 0; i < ITEM_PAGE_NUM; i++)
        {

            CollectionParams param = null;
            if (i + ITEM_PAGE_NUM * f_pageNo < f_list.Count)
            {
                string id = f_list[i + ITEM_PAGE_NUM * f_pageNo].id;
                param = f_list[i + ITEM_PAGE_NUM * f_pageNo];
            }
            if (param != null)
            {
                int num = Work.GetCardMax(param.id);
                // Same 99 cap as on the sliding copy.
                if (num > 99)
                {
                    num = 99;
                }
                f_menuSprites[MENU_MIDDLE].SetVisible("button_l_listcard_player_0" + i, true);
                f_menuSprites[MENU_MIDDLE].SetVisible("img_0" + i + "_txt_no", true);
                f_menuSprites[MENU_MIDDLE].SetVisible("obj_0" + i + "_catmark0", true);
                f_menuSprites[MENU_MIDDLE].SetVisible("obj_0" + i + "_catmark1", true);
                f_menuSprites[MENU_MIDDLE].SetNumberValue("number_0" + i + "_s_orange0", param.collectionNo, MenuSprite.AlignmentType.Right, false);
                f_menuSprites[MENU_MIDDLE].SetVisible("number_0" + i + "_s_orange0", true);

                if (num > 0)
                {
                    f_menuSprites[MENU_MIDDLE].SetVisible("button_l_listcard_player_0" + i, true);
                    f_menuSprites[MENU_MIDDLE].SetVisible("button_l_listcard_lock_0" + i, false);
                    switch (f_pageType)
                    {
                        case PAGE_TYPE_PLAYER:
                            f_menuSprites[MENU_MIDDLE].ChangeSprite("Background_0" + i, "button_l_listcard_player_m");
                            f_menuSprites[MENU_MIDDLE].ChangeSprite("bg_0" + i, "button_l_listcard_part0" + (param.rarity - 1) + "_m");
                            break;
                        case PAGE_TYPE_COLLECTION:
                            f_menuSprites[MENU_MIDDLE].ChangeSprite("Background_0" + i, "button_l_listcard_collection_m");
                            f_menuSprites[MENU_MIDDLE].ChangeSprite("bg_0" + i, "button_l_listcard_part0" + (param.rarity - 1) + "_m");
                            break;
                        case PAGE_TYPE_LIMITED:
                            f_menuSprites[MENU_MIDDLE].ChangeSprite("Background_0" + i, "button_l_listcard_limited_m");
                            f_menuSprites[MENU_MIDDLE].ChangeSprite("bg_0" + i, "button_l_listcard_part" + limited_bg[param.limitEndMonth - 1]);
                            break;
                        default:
                            break;
                    }
                    f_menuSprites[MENU_MIDDLE].EnableButton("button_l_listcard_player_0" + i);
                    for (int j = 0; j < 3; j++)
                    {
                        f_menuSprites[MENU_MIDDLE].SetVisible("obj_s_rare" + j + "_0" + i, (param.rarity > j));
                    }

                    f_menuSprites[MENU_MIDDLE].SetVisible("text_0" + i + "_00", false);
                    Vector3 base_pos = f_menuSprites[MENU_MIDDLE].GetPosition("button_l_listcard_player_0" + i);
                    // Player icons sit at z offset -10 from their button, unlike the -105 offset
                    // used on the copy at z -100.
                    if (f_pageType == PAGE_TYPE_PLAYER)
                    {
                        string name = "texture_cat_large_" + param.id + "_m";
                        Texture tex = ResourceLoader.LoadTexture2D(name, "Textures/@@@@@/chara/");
                        f_characters[i].SetImage("cat_large", Sprite.CenterPoint.Center, true);
                        f_characters[i].SetTexture(tex);
                        f_characters[i].SetUVsFromPixelCoords(288.0f, 336.0f);
                        f_characters[i].SetPosition(base_pos.x, base_pos.y - 60.0f, base_pos.z - 10.0f);
                        f_characters[i].SetScale(0.8f, 0.8f, 1.0f, 0, Sprite.InterpolationMode.Linear);
                        f_characters[i].SetVisible(true);
                        f_sprites[SPRITE_COLLECTION1 + i].SetVisible(false);
                    }
                    else
                    {
                        f_characters[i].SetVisible(false);
                        f_sprites[SPRITE_COLLECTION1 + i].SetVisible(true);
                        int id = int.Parse(param.id);
                        int num2 = (id - 500) % 21;
                        if (int.Parse(param.id) - 500 < 21)
                        {
                            f_sprites[SPRITE_COLLECTION1 + i].SetTexture(f_textures[0]);
                        }
                        else if (int.Parse(param.id) - 500 < 42)
                        {
                            f_sprites[SPRITE_COLLECTION1 + i].SetTexture(f_textures[1]);
                        }
                        else
                        {
                            f_sprites[SPRITE_COLLECTION1 + i].SetTexture(f_textures[2]);
                        }
                        f_sprites[SPRITE_COLLECTION1 + i].SetUVsFromPixelCoords(144 * (num2 % 7), 168 * (num2 / 7));
                        f_sprites[SPRITE_COLLECTION1 + i].SetPosition(base_pos.x, base_pos.y - 60.0f, base_pos.z - 10.0f);
                        f_sprites[SPRITE_COLLECTION1 + i].SetScale(0.8f, 0.8f, 1.0f, 0, Sprite.InterpolationMode.Linear);
                        f_menuSprites[MENU_MIDDLE].SetVisible("text_0" + i + "_00", false);
                    }
                    f_menuSprites[MENU_MIDDLE].SetVisible("icon_new_0" + i, Work.IsNewCard(param.id));
                }
                else
                {
                    // Locked card: it stays listed with its number but cannot be tapped, and
                    // _Select also checks the count.
                    f_menuSprites[MENU_MIDDLE].SetVisible("button_l_listcard_player_0" + i, false);
                    f_menuSprites[MENU_MIDDLE].SetVisible("button_l_listcard_lock_0" + i, true);
                    f_menuSprites[MENU_MIDDLE].ChangeSprite("bg_0" + i, "button_l_listcard_part00_m");
                    f_menuSprites[MENU_MIDDLE].SetVisible("text_0" + i + "_00", false);
                    f_menuSprites[MENU_MIDDLE].DisableButton("button_l_listcard_player_0" + i);
                    for (int j = 0; j < 3; j++)
                    {
                        f_menuSprites[MENU_MIDDLE].SetVisible("obj_s_rare" + j + "_0" + i, false);
                    }

                    f_characters[i].SetVisible(false);
                    f_sprites[SPRITE_COLLECTION1 + i].SetVisible(false);
                    f_menuSprites[MENU_MIDDLE].SetVisible("icon_new_0" + i, false);
                    f_menuSprites[MENU_MIDDLE].SetVisible("text_0" + i + "_00", false);
                }
                f_menuSprites[MENU_MIDDLE].SetNumberValue("number_0" + i + "_s_white0", num, MenuSprite.AlignmentType.Right, false);
            }
            else
            {
                for (int j = 0; j < 3; j++)
                {
                    f_menuSprites[MENU_MIDDLE].SetVisible("obj_s_rare" + j + "_0" + i, false);
                }

                f_sprites[SPRITE_COLLECTION1 + i].SetVisible(false);
                f_menuSprites[MENU_MIDDLE].SetVisible("number_0" + i + "_s_orange0", false);
                f_menuSprites[MENU_MIDDLE].SetVisible("img_0" + i + "_txt_no", false);
                f_menuSprites[MENU_MIDDLE].SetVisible("obj_0" + i + "_catmark0", false);
                f_menuSprites[MENU_MIDDLE].SetVisible("obj_0" + i + "_catmark1", false);
                f_menuSprites[MENU_MIDDLE].SetVisible("button_l_listcard_player_0" + i, false);
                f_menuSprites[MENU_MIDDLE].SetVisible("button_l_listcard_lock_0" + i, false);
                f_menuSprites[MENU_MIDDLE].SetVisible("icon_new_0" + i, false);
                f_menuSprites[MENU_MIDDLE].SetVisible("text_0" + i + "_00", false);
                f_characters[i].SetVisible(false);
            }
        }
        // The page counter is 1-based: f_pageNo 0 of 3 pages shows 1 and 3.
        f_menuSprites[MENU_BOTTOM].SetNumberValue("number_00_s_orange1", f_pageNo + 1, MenuSprite.AlignmentType.Right, false);
        f_menuSprites[MENU_BOTTOM].SetNumberValue("number_01_s_orange1", f_pagemax, MenuSprite.AlignmentType.Right, false);
    }

    private void ChangeTab()
    {
        // Applies f_pageType: disables the active tab's button, enables the other two, reloads
        // f_list and f_pagemax, and brings the active tab to the front at f_tabpos.z. Any value
        // other than player or collection is treated as limited.
        switch (f_pageType)
        {
            case PAGE_TYPE_PLAYER:
                f_menuSprites[MENU_MIDDLE].DisableButton("button_l_player");
                f_menuSprites[MENU_MIDDLE].EnableButton("button_l_collection");
                f_menuSprites[MENU_MIDDLE].EnableButton("button_l_limited");
                f_pagemax = GetPageMax(PAGE_TYPE_PLAYER);
                f_list = Work.GetCollectionList(PAGE_TYPE_PLAYER);
                f_menuSprites[MENU_MIDDLE].SetPosition("button_l_player", f_tabpos.x, f_tabpos.y, f_tabpos.z);
                f_menuSprites[MENU_MIDDLE].SetPosition("button_l_collection", f_tabpos.x, f_tabpos.y, f_tabpos.z + 1.0f);
                f_menuSprites[MENU_MIDDLE].SetPosition("button_l_limited", f_tabpos.x, f_tabpos.y, f_tabpos.z + 2.0f);

                break;
            case PAGE_TYPE_COLLECTION:
                f_menuSprites[MENU_MIDDLE].EnableButton("button_l_player");
                f_menuSprites[MENU_MIDDLE].DisableButton("button_l_collection");
                f_menuSprites[MENU_MIDDLE].EnableButton("button_l_limited");
                f_pagemax = GetPageMax(PAGE_TYPE_COLLECTION);
                f_list = Work.GetCollectionList(PAGE_TYPE_COLLECTION);
                f_menuSprites[MENU_MIDDLE].SetPosition("button_l_collection", f_tabpos.x, f_tabpos.y, f_tabpos.z);
                f_menuSprites[MENU_MIDDLE].SetPosition("button_l_player", f_tabpos.x, f_tabpos.y, f_tabpos.z + 1.0f);
                f_menuSprites[MENU_MIDDLE].SetPosition("button_l_limited", f_tabpos.x, f_tabpos.y, f_tabpos.z + 2.0f);

                break;

            default:
                f_menuSprites[MENU_MIDDLE].EnableButton("button_l_player");
                f_menuSprites[MENU_MIDDLE].EnableButton("button_l_collection");
                f_menuSprites[MENU_MIDDLE].DisableButton("button_l_limited");
                f_pagemax = GetPageMax(PAGE_TYPE_LIMITED);
                f_list = Work.GetCollectionList(PAGE_TYPE_LIMITED);
                f_menuSprites[MENU_MIDDLE].SetPosition("button_l_collection", f_tabpos.x, f_tabpos.y, f_tabpos.z + 1);
                f_menuSprites[MENU_MIDDLE].SetPosition("button_l_player", f_tabpos.x, f_tabpos.y, f_tabpos.z + 2);
                f_menuSprites[MENU_MIDDLE].SetPosition("button_l_limited", f_tabpos.x, f_tabpos.y, f_tabpos.z);
                break;
        }
    }

    /// <summary>
    /// Item総数取得
    /// </summary>
    /// <param name="tabNo">データ配列タブNo</param>
    /// <returns>Item総数</returns>
    private int GetItemNum(int tabNo)
    {
        // Fetches the whole list for the tab just to count it.
        List<CollectionParams> list = Work.GetCollectionList(tabNo); 
        return list.Count;
    }

    /// <summary>
    /// ページ最大数取得
    /// </summary>
    /// <param name="tabNo">データ配列タブNo</param>
    private int GetPageMax(int tabNo)
    {
        int num = GetItemNum(tabNo);
        // Integer ceiling division by six: 13 items give (13 + 5) / 6 = 3 pages, 12 give 2, and 0
        // give 0. With 0 pages, neither prev nor next is ever offered.
        return (num + ITEM_PAGE_NUM - 1) / ITEM_PAGE_NUM;
    }
}
