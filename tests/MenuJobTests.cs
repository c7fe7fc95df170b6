using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu jobs, each played by the host from the program's start
/// with a script written from its dump output, and checked in the log, the dump or the saves.
/// </summary>
public class MenuJobTests
{
	// The splash skipped by a tap, then the title's select phase (its buttons show at frame ~87).
	const string Title = "frames 30\ntap 320 480\nframes 60\n";
	const string Menu = Title + "tap button_m_touchstart\nframes 60\n";
	const string Setting = Menu + "tap button_m_setting\nframes 30\n";
	const string Customize = Menu + "tap button_m_customize\nframes 150\n";

	[Fact]
	public void SplashIsSkippedByATap()
	{
		// Untouched, the logos stay until frame ~110; after the tap the title is up by frame 92.
		List<string> dumps = Dumps(Play("frames 30\ndump\ntap 320 480\nframes 60\ndump\n"));
		Assert.True(Shows(dumps[0], "menu_ci_0"));
		Assert.False(Shows(dumps[1], "menu_ci_0"));
		Assert.True(Shows(dumps[1], "button_m_touchstart"));
	}

	[Fact]
	public void TitleStartsByTapOrAfter150IdleFrames()
	{
		// Tapped, the menu is up at frame ~154; left alone, the title goes on to frame ~235.
		List<string> tapped = Dumps(Play(Title + "tap button_m_touchstart\nframes 60\ndump\n"));
		Assert.True(Shows(tapped[0], "menu_next_bottom"));

		List<string> waited = Dumps(Play(Title + "frames 100\ndump\nframes 100\ndump\n"));
		Assert.True(Shows(waited[0], "button_m_touchstart"));
		Assert.False(Shows(waited[0], "menu_next_bottom"));
		Assert.True(Shows(waited[1], "menu_next_bottom"));
	}

	[Fact]
	public void TitleBackKeyAsksToQuitNoResumesYesQuits()
	{
		PlayerRun run = Play(Title + "key Escape\nframes 30\ndump\ntap button_no\nframes 30\ndump\n"
			+ "key Escape\nframes 30\ntap button_yes\nframes 30\ndump\n");
		List<string> dumps = Dumps(run);
		Assert.Equal("アプリを終了しますか？", TextOf(dumps[0], "text_00"));
		Assert.True(Shows(dumps[0], "button_no"));
		Assert.False(Shows(dumps[1], "menu_dialog_00"));
		Assert.True(Shows(dumps[1], "button_m_touchstart"));
		// The second back key is taken in the title phase again; Yes quits before the last dump.
		Assert.Equal(2, dumps.Count);
		Assert.EndsWith("Application.Quit", run.Out.TrimEnd());
	}

	[Fact]
	public void MenuBackButtonAndBackKeyReturnToTheTitle()
	{
		PlayerRun run = Play(Menu + "tap button_m_back\nframes 60\ndump\n"
			+ "tap button_m_touchstart\nframes 60\nkey Escape\nframes 60\ndump\n");
		foreach (string dump in Dumps(run)) {
			Assert.True(Shows(dump, "button_m_touchstart"));
			Assert.False(Shows(dump, "menu_next_bottom"));
		}
		// Back on the title the store is not asked again.
		Assert.Single(Regex.Matches(run.Out, "GoogleIAB.queryInventory"));
	}

	[Fact]
	public void SettingSlidersAreSavedOnBack()
	{
		// slider_bgm [140,357 360x16], slider_se [140,265 360x16]: 230 is a quarter along, 356 0.6.
		string data = PlayerRun.NewDataDir();
		PlayerRun run = Play(Setting + "swipe 480 365 230 365 5\nswipe 480 273 356 273 5\n"
			+ "tap button_m_back\nframes 30\ndump\n", data);
		JsonElement system = Save(data, "SystemData.bin");
		Assert.Equal(0.25, system.GetProperty("bgmVolume").GetDouble(), 2);
		Assert.Equal(0.6, system.GetProperty("seVolume").GetDouble(), 2);
		Assert.False(Shows(Dumps(run)[0], "menu_setting_middle"));
	}

	[Fact]
	public void SettingHelpTurnsPages()
	{
		List<string> dumps = Dumps(Play(Setting + "tap button_l_help\nframes 30\ndump\n"
			+ "tap button_next\nframes 10\ndump\ntap button_prev\nframes 10\ndump\ntap button_back\nframes 30\ndump\n"));
		Assert.Equal(new[] { "1", "2", "1" }, new[] {
			TextOf(dumps[0], "number_00_s_orange1"), TextOf(dumps[1], "number_00_s_orange1"), TextOf(dumps[2], "number_00_s_orange1") });
		Assert.Equal("14", TextOf(dumps[1], "number_01_s_orange1"));
		Assert.False(Shows(dumps[3], "menu_tutorial"));
		Assert.True(Shows(dumps[3], "button_l_help"));
	}

	[Fact]
	public void SettingSupportOpensItsPage()
	{
		Assert.Contains("OpenURL: http://support.example/game_support", Play(Setting + "tap button_l_support\nframes 5\n").Out);
	}

	[Fact]
	public void CollectionTabsPagesAndOpeningACardClearsItsNewFlag()
	{
		string data = PlayerRun.NewDataDir();
		List<string> dumps = Dumps(Play(Menu + "tap button_m_collection\nframes 60\ndump\n"
			+ "tap button_s_next\nframes 20\ndump\ntap button_l_collection\nframes 20\ndump\n"
			+ "tap button_l_player\nframes 20\ntap button_l_listcard_player_00\nframes 20\ndump\n"
			+ "tap 320 480\nframes 20\ntap button_m_back\nframes 60\ndump\n"
			+ "tap button_m_collection\nframes 60\nkey Escape\nframes 5\nkey Escape\nframes 200\ndump\n", data));
		Assert.Equal("1/9", Page(dumps[0]));
		Assert.True(Shows(dumps[0], "icon_new_00"));
		Assert.Equal("2/9", Page(dumps[1]));
		Assert.Equal("7", TextOf(dumps[1], "number_00_s_orange0"));		// the first card number on page 2
		Assert.Equal("1/4", Page(dumps[2]));
		Assert.Equal("しろ", TextOf(Under(dumps[3], "menu_card_middle"), "text_00"));				// the card's detail
		Assert.False(Shows(dumps[3], "icon_new_00"));
		Assert.True(Shows(dumps[4], "menu_next_bottom"));
		Assert.True(Shows(dumps[5], "button_l_play"));		// a second back key during the fade is dropped
		JsonElement card = Save(data, "SystemData.bin").GetProperty("cardDataList")[0];
		Assert.Equal("000", card.GetProperty("id").GetString());
		Assert.False(card.GetProperty("newCard").GetBoolean());
	}

	[Fact]
	public void CustomizeLevelUpTakesCoinsAndUnlocksTheNextCat()
	{
		// Level 2 costs 200 coins and level 3 300, which unlocks "001"; 500 to start with. The
		// second save was written before "001" had a record of its own.
		string older = PlayerRun.NewDataDir();
		File.WriteAllText(Path.Combine(older, "CharaData.bin"), "{\"useChatacterId\":\"000\",\"characterDataList\":[{\"id\":\"000\",\"acquisition\":true}],"
			+ "\"characterLevelList\":[{\"type\":0,\"level\":1}]}");
		foreach (string data in new[] { PlayerRun.NewDataDir(), older }) {
			string levelUp = "tap button_l_lvup\nframes 30\ntap button_yes\nframes 60\ntap button_ok\nframes 30\n";
			List<string> dumps = Dumps(Play(Customize + levelUp + levelUp + "dump\n", data));
			Assert.Equal("しろまるが仲間になりました！", TextOf(Under(dumps[0], "menu_dialog_00"), "text_00"));
			Assert.Equal("Lv.3", TextOf(dumps[0], "text_01"));
			Assert.Equal(0, Save(data, "SystemData.bin").GetProperty("numCoins").GetInt32());
			JsonElement chara = Save(data, "CharaData.bin");
			Assert.Equal(3, chara.GetProperty("characterLevelList")[0].GetProperty("level").GetInt32());
			Assert.True(chara.GetProperty("characterDataList")[1].GetProperty("acquisition").GetBoolean());
		}
	}

	[Fact]
	public void CustomizeBuysAGroupAndDecidesOnItsCat()
	{
		string data = PlayerRun.NewDataDir();
		List<string> dumps = Dumps(Play(Customize + "tap button_s_next\nframes 40\ntap button_l_buy\nframes 30\ndump\n"
			+ "tap button_buy\nframes 60\ntap button_ok\nframes 30\ntap button_s_cat0_000\nframes 5\n"
			+ "tap button_l_decide\nframes 150\ndump\n", data));
		Assert.Equal("200こいんで\nくろを仲間にしますか？", TextOf(Under(dumps[0], "menu_dialog_00"), "text_00"));
		Assert.True(Shows(dumps[1], "menu_next_bottom"));
		Assert.Equal(300, Save(data, "SystemData.bin").GetProperty("numCoins").GetInt32());
		JsonElement chara = Save(data, "CharaData.bin");
		Assert.Equal("010", chara.GetProperty("useChatacterId").GetString());
		Assert.Equal(1, chara.GetProperty("characterLevelList")[1].GetProperty("level").GetInt32());
	}

	[Fact]
	public void CustomizeLevelUpWithTooFewCoinsOffersTheShop()
	{
		string data = PlayerRun.NewDataDir();
		File.WriteAllText(Path.Combine(data, "SystemData.bin"),
			"{\"numMoney\":5,\"numCoins\":100,\"bgmVolume\":1,\"seVolume\":1,\"cardDataList\":[{\"id\":\"000\",\"max\":1,\"newCard\":false}]}");
		List<string> dumps = Dumps(Play(Customize + "tap button_l_lvup\nframes 30\ntap button_yes\nframes 30\ndump\n"
			+ "tap button_no\nframes 30\ndump\n", data));
		Assert.Equal("こいんが100枚たりません。\nショップへ行きますか？", TextOf(Under(dumps[0], "menu_dialog_00"), "text_00"));
		Assert.True(Shows(dumps[0], "button_yes"));
		Assert.False(Shows(dumps[1], "menu_dialog_00"));
		Assert.Equal("Lv.1", TextOf(dumps[1], "text_01"));
		Assert.Equal(100, Save(data, "SystemData.bin").GetProperty("numCoins").GetInt32());
	}

	[Fact]
	public void CustomizeLockedCatShowsItsUnlockCondition()
	{
		List<string> dumps = Dumps(Play(Customize + "tap button_s_cat1_lock\nframes 30\ndump\n"));
		Assert.Contains("解放条件：レベル３にする", TextOf(Under(dumps[0], "menu_dialog_00"), "text_00"));
	}

	// ---- helpers ----

	static PlayerRun Play(string script, string data = null)
	{
		PlayerRun run = PlayerRun.Start(script, data ?? PlayerRun.NewDataDir());
		Assert.Equal(0, run.ExitCode);
		Assert.DoesNotContain("Exception", run.Err);
		Assert.DoesNotContain("tap: no visible object", run.Err);
		return run;
	}

	/// <summary>The output cut at each dump (a dump starts with the scene root "UI Root").</summary>
	static List<string> Dumps(PlayerRun run)
	{
		List<string> dumps = new List<string>(Regex.Split(run.Out, "^(?=UI Root )", RegexOptions.Multiline));
		dumps.RemoveAt(0);
		return dumps;
	}

	static bool Shows(string dump, string name)
	{
		return Regex.IsMatch(dump, "^ *" + name + " ", RegexOptions.Multiline);
	}

	/// <summary>The text of the first shown label of that name (line breaks as \n), else null.</summary>
	static string TextOf(string dump, string name)
	{
		Match m = Regex.Match(dump, "^ *" + name + " \\[[^\\]]*\\](?: alpha [0-9.]+)? \"(.*)\"$", RegexOptions.Multiline);
		return m.Success ? m.Groups[1].Value.Replace("\\n", "\n") : null;
	}

	/// <summary>The dump from the object of that name on (its parts come first).</summary>
	static string Under(string dump, string name)
	{
		Match m = Regex.Match(dump, "^ *" + name + " ", RegexOptions.Multiline);
		return m.Success ? dump.Substring(m.Index) : "";
	}

	/// <summary>The collection's page counter, "page/pages".</summary>
	static string Page(string dump)
	{
		return TextOf(dump, "number_00_s_orange1") + "/" + TextOf(dump, "number_01_s_orange1");
	}

	static JsonElement Save(string data, string file)
	{
		return JsonDocument.Parse(File.ReadAllText(Path.Combine(data, file))).RootElement;
	}

	/// <summary>
	/// MenuSprite's rules the jobs rest on, in a small scene of the engine stand-in (UI camera, panel,
	/// one menu) run frame by frame in this process. Only this class builds scenes in-process.
	/// </summary>
	public class MenuSpriteRules
	{
		/// <summary>Records the frames in which its Update sees the button decided.</summary>
		class Poller : MonoBehaviour
		{
			public MenuSprite menu;
			public List<int> frames = new List<int>();

			void Update()
			{
				if (menu != null && menu.IsButtonDecided("button_m_touchstart")) frames.Add(Time.frameCount);
			}
		}

		readonly Poller f_before, f_after;
		readonly MenuSprite f_menu;

		/// <summary>A poller updating before the UI camera, the scene, the title's bottom menu, a poller after.</summary>
		public MenuSpriteRules()
		{
			Host.Reset();
			Host.ResourcesPath = Path.Combine(PlayerRun.RepoRoot(), "Resources");
			f_before = new GameObject("before").AddComponent<Poller>();
			GameObject cam = new GameObject("Camera");
			cam.AddComponent<Camera>();
			cam.AddComponent<UICamera>();
			GameObject panel = new GameObject("Panel");
			panel.transform.parent = cam.transform;
			panel.AddComponent<UIPanel>();
			if (SystemWork.gameScreen == null) SystemWork.gameScreen = new GameObject("gameScreen").AddComponent<GameScreen>();
			PrefabDatabase.GetInstance().LoadMenu("title/menu_title_bottom", "MenuPrefabs/@@@@@/");
			f_menu = new GameObject("menuSprite").AddComponent<MenuSprite>();
			f_menu.transform.parent = panel.transform;
			f_menu.SetMenu("menu_title_bottom");
			f_after = new GameObject("after").AddComponent<Poller>();
			f_before.menu = f_after.menu = f_menu;
			Host.Frame();
		}

		[Fact]
		public void ClickIsDecidedInExactlyOneFrameWhateverTheUpdateOrder()
		{
			// button_m_touchstart [140,87 360x96]: centre (320,135).
			Host.Touch(0, TouchPhase.Began, 320, 135);
			Host.Frame();
			Host.Touch(0, TouchPhase.Ended, 320, 135);
			Host.Frame();
			int clicked = Time.frameCount;
			for (int i = 0; i < 5; i++) Host.Frame();
			Assert.Equal(new[] { clicked + 1 }, f_before.frames);
			Assert.Equal(new[] { clicked + 1 }, f_after.frames);
		}

		[Fact]
		public void UnknownPartNamesAreHarmless()
		{
			MenuSprite empty = new GameObject("empty").AddComponent<MenuSprite>();
			empty.SetMenu("no_such_menu");
			foreach (MenuSprite m in new[] { f_menu, empty }) {
				string n = "no_such_part";
				m.SetVisible(n, false);
				m.SetText(n, "x");
				m.SetNumberValue(n, 5, MenuSprite.AlignmentType.Left);
				m.ChangeSprite(n, "x");
				m.MovePosition(n, 1, 2, 3, 5, Sprite.InterpolationMode.Linear);
				m.SetScale(n, 2, 2, 2, 5);
				m.SetRotation(n, 0, 0, 90, 5);
				m.SetAlpha(n, 0, 5, Sprite.InterpolationMode.Linear);
				m.EnableButton(n);
				m.ActiveButton(n, true);
				m.SetSliderValue(n, 0.5f);
				m.EnableScroll(n);
				Assert.False(m.IsButtonDecided(n) || m.IsButtonTouched(n) || m.IsVisible(n) || m.IsScaling(n)
					|| m.IsPositionMoving(n) || m.IsSliderVolumeChanged(n) || m.IsTouchedScrollItem(n));
				Assert.Null(m.GetGameObject(n));
				Assert.Equal(Vector3.zero, m.GetPosition(n));
				Assert.Equal(0f, m.GetSliderValue(n));
			}
			Host.Frame();
			Assert.False(f_menu.IsScaling() || f_menu.IsPositionMoving());
			Assert.True(f_menu.IsVisible("button_m_touchstart"));
		}

		[Fact]
		public void WholeMenuWaitsCoverNamedPartTweens()
		{
			f_menu.MovePosition("button_m_touchstart", 0, -100, 0, 5, Sprite.InterpolationMode.Linear);
			f_menu.SetScale("button_m_ranking", 2, 2, 1, 5);
			f_menu.SetRotation("button_m_achievement", 0, 0, 90, 5);
			for (int i = 0; i < 3; i++) Host.Frame();
			Assert.True(f_menu.IsPositionMoving() && f_menu.IsScaling() && f_menu.IsRotating());
			for (int i = 0; i < 5; i++) Host.Frame();
			Assert.False(f_menu.IsPositionMoving() || f_menu.IsScaling() || f_menu.IsRotating());
			Assert.Equal(new Vector3(0, -100, 0), f_menu.GetPosition("button_m_touchstart"));
			Assert.Equal(new Vector3(2, 2, 1), f_menu.GetScale("button_m_ranking"));
		}
	}
}
