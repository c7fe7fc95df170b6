// The run's jobs: the player from its start with a script, as a
// person plays it, read through the log, the dumps and the save files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class RunJobTests
{
	/// <summary>Title: the start button; then the menu is up.</summary>
	const string ToMenu = "frames 200\ntap button_m_touchstart\nframes 120\n";
	/// <summary>The menu's play button: tips, boot and the start telop; then the cat runs.</summary>
	const string Play = "tap button_l_play\nframes 300\n";
	/// <summary>Bits of the tutorials a player has seen: all six, or the first run's four in play.</summary>
	const int AllTutorials = 63, PlayTutorials = 1 | 2 | 4 | 16;

	static string Times(int n, string lines) { return string.Concat(Enumerable.Repeat(lines, n)); }

	/// <summary>
	/// A save folder of a returning player: the tutorials given seen, that much money, 500 coins,
	/// card 000; with cat "040" (type 4, one free continue) when asked, else Ci's default cat.
	/// </summary>
	static string Saves(int money = 5, int tutorials = AllTutorials, bool revivingCat = false)
	{
		string dir = PlayerRun.NewDataDir();
		File.WriteAllText(Path.Combine(dir, "SystemData.bin"), "{\"numMoney\":" + money + ",\"numCoins\":500,\"bgmVolume\":1,\"seVolume\":1,"
			+ "\"tutorialFlags\":" + tutorials + ",\"cardDataList\":[{\"id\":\"000\",\"max\":1}]}");
		if (revivingCat) {
			File.WriteAllText(Path.Combine(dir, "CharaData.bin"), "{\"useChatacterId\":\"040\",\"characterDataList\":[{\"id\":\"000\",\"acquisition\":true},"
				+ "{\"id\":\"040\",\"acquisition\":true}],\"characterLevelList\":[{\"type\":0,\"level\":1},{\"type\":4,\"level\":1}]}");
		}
		return dir;
	}

	/// <summary>One run of the player: its log, its dumps in order, its save folder.</summary>
	sealed class Run
	{
		public string Out, Data;
		public List<Dump> Dumps = new List<Dump>();

		public Run(string script, string data)
		{
			Data = data;
			PlayerRun run = PlayerRun.Start(script, data);
			Assert.Equal(0, run.ExitCode);
			Assert.DoesNotContain("Exception", run.Err);
			Out = run.Out;
			foreach (string part in Regex.Split(Out, @"^(?=UI Root \()", RegexOptions.Multiline).Skip(1)) Dumps.Add(new Dump(part));
		}

		public JsonElement Save(string file) { return JsonDocument.Parse(File.ReadAllText(Path.Combine(Data, file))).RootElement; }
		public string Raw(string file) { return File.ReadAllText(Path.Combine(Data, file)); }
		public int Count(string logLine) { return Regex.Matches(Out, "^" + Regex.Escape(logLine) + "$", RegexOptions.Multiline).Count; }
	}

	/// <summary>One dump: the visible objects, one a line, with screen rectangles or world positions.</summary>
	sealed class Dump
	{
		readonly string f_text;
		public Dump(string text) { f_text = text; }

		Match Line(string name, string rest) { return Regex.Match(f_text, @"^ *" + Regex.Escape(name) + rest, RegexOptions.Multiline); }
		public bool Shows(string name) { return Line(name, @" [\[(]").Success; }
		/// <summary>Whether an object of that name shows that text.</summary>
		public bool Shows(string name, string text) { return Line(name, @" \[.*\] """ + Regex.Escape(text) + @"""\r?$").Success; }
		/// <summary>The text the first object of that name shows, null when none shows.</summary>
		public string Text(string name) { Match m = Line(name, @" \[.*\] ""(.*)""\r?$"); return m.Success ? m.Groups[1].Value : null; }
		public int Number(string name) { return int.Parse(Text(name)); }
		/// <summary>The width of the first object's screen rectangle.</summary>
		public float Width(string name) { return F(Line(name, @" \[[-\d.]+,[-\d.]+ ([\d.]+)x").Groups[1].Value); }
		/// <summary>The world position of the first object of that name.</summary>
		public float[] Position(string name)
		{
			Match m = Line(name, @" \(([-\d.]+),([-\d.]+),([-\d.]+)\)");
			Assert.True(m.Success, name + " not in the dump");
			return new[] { F(m.Groups[1].Value), F(m.Groups[2].Value), F(m.Groups[3].Value) };
		}
		// The run's own screens, told apart by what they show.
		public bool Running { get { return Shows("menu_play_top") && Width("button_pause") == 90 && !Shows("menu_continue_middle") && !Shows("menu_pause_bottom"); } }
		public bool Continue { get { return Shows("menu_continue_middle"); } }
		public bool Result { get { return Shows("menu_result_bg"); } }
		public int Score { get { return Number("number_00_m_blue0"); } }
		public int Coins { get { return Number("number_00_s_bronze0"); } }

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	}

	/// <summary>
	/// Item 100 (super catnip, 1 money) is picked, play asks to pay 1; Yes takes it from the
	/// saved money and the run starts with the catnip roll.
	/// </summary>
	[Fact]
	public void PaidItemIsTakenFromTheSavedMoneyAndStartsTheRunOnCatnip()
	{
		Run r = new Run(ToMenu + "tap button_s_select_100\nframes 10\ndump\ntap button_l_play\nframes 30\ndump\ntap button_yes\nframes 300\ndump\nquit\n", Saves());
		Assert.True(r.Dumps[0].Shows("button_s_remove_100"));
		Assert.Equal("【スーパーまたたび】", r.Dumps[0].Text("text_100_00"));
		Assert.Equal(1, r.Dumps[0].Number("number_00_l_yellow1"));
		Assert.Equal("小判を1枚つかいます。\\nよろしいですか？", r.Dumps[1].Text("text_00"));
		Assert.Equal(4, r.Save("SystemData.bin").GetProperty("numMoney").GetInt32());
		Assert.Equal(1, r.Count("Partytrack.sendEvent(6226)"));
		Assert.Equal(1, r.Count("Partytrack.sendEvent(6237)"));
		Assert.True(r.Dumps[2].Shows("catNipGet"));
		Assert.True(r.Dumps[2].Shows("eff_matatabi_telop_ssa"));
	}

	/// <summary>Item 102 costs 2; with 1 money Yes offers the shop for the 1 missing, No goes back.</summary>
	[Fact]
	public void TooLittleMoneyForTheItemOffersTheShop()
	{
		string data = Saves(money: 1);
		string before = File.ReadAllText(Path.Combine(data, "SystemData.bin"));
		Run r = new Run(ToMenu + "tap button_s_select_102\nframes 10\ntap button_l_play\nframes 30\ndump\ntap button_yes\nframes 30\ndump\ntap button_no\nframes 30\ndump\nquit\n", data);
		Assert.Equal("小判を2枚つかいます。\\nよろしいですか？", r.Dumps[0].Text("text_00"));
		Assert.Equal("小判が1枚たりません。\\nショップへ行きますか？", r.Dumps[1].Text("text_00"));
		Assert.False(r.Dumps[2].Shows("menu_dialog_00"));
		Assert.True(r.Dumps[2].Shows("button_l_play"));
		Assert.Equal(2, r.Dumps[2].Number("number_00_l_yellow1"));
		Assert.Equal(before, r.Raw("SystemData.bin"));
		Assert.DoesNotContain("Partytrack.sendEvent(6246)", r.Out);	// no run started
	}

	/// <summary>
	/// A swipe moves the cat by its length over the swipe weight (100 px a unit) and its
	/// release makes it jump; score and coins grow; steered far left the cat falls into the next
	/// river (the river achievement), the continue panel's No ends the run, home leaves Result.
	/// </summary>
	[Fact]
	public void SwipesSteerReleaseJumpsAndTheRunEndsInTheRiver()
	{
		Run r = new Run(ToMenu + Play + "dump\nswipe 320 300 420 300 5\nframes 3\ndump\nswipe 420 300 320 300 5\nframes 465\ndump\n"
			+ "swipe 320 300 100 300 10\n" + Times(20, "frames 30\ntap button_no\n") + "dump\ntap button_m_home\nframes 200\ndump\nquit\n", Saves());
		Dump start = r.Dumps[0], swiped = r.Dumps[1], later = r.Dumps[2];
		float[] cat0 = start.Position("cat_large"), cat1 = swiped.Position("cat_large");
		Assert.Equal(0f, cat0[0], 2);
		Assert.Equal(1f, cat1[0], 2);
		Assert.True(cat1[1] > cat0[1] + 0.3f, "the cat jumps on release: y " + cat0[1] + " -> " + cat1[1]);
		Assert.True(later.Running && later.Score > swiped.Score && later.Coins > 0);
		Assert.True(r.Dumps[3].Result);
		Assert.Equal(1, r.Count("PlayGameServices.unlockAchievement(achievement_24)"));	// fell into a river
		Assert.NotEqual(0, r.Save("AchievementData.bin").GetProperty("clearFlags").GetInt32() & 1 << 23);
		Assert.True(r.Dumps[4].Shows("button_l_play") && !r.Dumps[4].Result);
	}

	/// <summary>The fever button does nothing until coins fill the gauge; then it starts the fever (speed 15).</summary>
	[Fact]
	public void FeverStartsOnlyFromAFullGauge()
	{
		Run r = new Run(ToMenu + Play + "tap button_fever\nframes 30\ndump\nframes 570\ndump\nframes 2\ndump\ntap button_fever\nframes 30\ndump\nframes 30\ndump\nquit\n", Saves());
		Dump early = r.Dumps[0], full = r.Dumps[1], fever = r.Dumps[3], on = r.Dumps[4];
		Assert.False(early.Shows("obj_hand") || early.Shows("eff_linework_top_ssa"));
		Assert.True(full.Shows("obj_hand") && full.Shows("icon_feverballoon") && !full.Shows("eff_linework_top_ssa"));
		Assert.NotEqual(full.Width("icon_feverballoon"), r.Dumps[2].Width("icon_feverballoon"));	// the balloon pulses
		Assert.True(fever.Shows("eff_linework_top_ssa") && !fever.Shows("obj_hand"));
		Assert.True(on.Score - fever.Score >= 15 * 30, "fever speed: " + fever.Score + " -> " + on.Score);
	}

	/// <summary>
	/// Pause, resume; pause, retry (dialog 37) starts a new run; pause, home (dialog 35)
	/// goes to the menu; the coins of the runs are not credited.
	/// </summary>
	[Fact]
	public void PauseResumesRetriesOrGoesHomeWithoutCrediting()
	{
		string data = Saves();
		string before = File.ReadAllText(Path.Combine(data, "SystemData.bin"));
		Run r = new Run(ToMenu + Play + "frames 300\ntap button_pause\nframes 30\ndump\nframes 30\ndump\ntap button_resume\nframes 30\ndump\n"
			+ "tap button_pause\nframes 30\ntap button_retry\nframes 20\ndump\ntap button_yes\nframes 300\ndump\n"
			+ "frames 300\ntap button_pause\nframes 30\ntap button_home\nframes 20\ndump\ntap button_yes\nframes 200\ndump\nquit\n", data);
		Dump paused = r.Dumps[0], still = r.Dumps[1], resumed = r.Dumps[2], retry = r.Dumps[3], retried = r.Dumps[4], home = r.Dumps[5], menu = r.Dumps[6];
		Assert.True(paused.Shows("button_resume") && paused.Shows("button_retry") && paused.Shows("button_home"));
		Assert.True(paused.Coins > 0);
		Assert.Equal(paused.Score, still.Score);
		Assert.True(resumed.Running && resumed.Score > paused.Score);
		Assert.Equal("最初からやり直しますか？", retry.Text("text_00"));
		Assert.True(retried.Running && retried.Score < resumed.Score);
		Assert.Equal("ホームにもどりますか？", home.Text("text_00"));
		Assert.True(home.Coins > 0);
		Assert.True(menu.Shows("button_l_play") && !menu.Shows("menu_play_top"));
		Assert.Equal(before, r.Raw("SystemData.bin"));
	}

	/// <summary>
	/// Cat 040 revives once for free (no panel); the next death shows the panel at 1 money
	/// and 5 cats, Yes and the dialog's Yes take the money (saved) and the run goes on; the third
	/// death shows 3 money and 10 cats, and the countdown running out ends the run at Result.
	/// </summary>
	[Fact]
	public void ContinueIsFreeOnceThenCostsMoneyAndTimesOut()
	{
		Run r = new Run(ToMenu + Play + Times(51, "frames 30\ndump\n") + "tap button_yes\nframes 10\ndump\ntap button_yes\n"
			+ Times(40, "frames 30\ndump\n") + "quit\n", Saves(revivingCat: true));
		List<Dump> d = r.Dumps;
		int died = d.FindIndex(x => x.Shows("menu_play_top") && x.Width("button_pause") > 90);
		int panel = d.FindIndex(x => x.Continue);
		Assert.True(died >= 0 && panel > died, "a death before the first panel");
		Assert.Contains(d.Skip(died).Take(panel - died), x => x.Running && x.Score > d[died].Score);	// revived for free
		Assert.Equal(1, d[panel].Number("number_00_l_yellow2"));
		Assert.Equal(5, d[panel].Number("number_00_s_continue"));
		Dump ask = d.First(x => x.Shows("menu_dialog_00"));
		Assert.Equal("小判を1枚つかいます。\\nよろしいですか？", ask.Text("text_00"));
		int paid = d.IndexOf(ask);
		int again = d.FindIndex(paid, x => x.Running);
		int panel2 = d.FindIndex(paid, x => x.Continue && x.Number("number_00_l_yellow2") == 3);
		Assert.True(again > paid && panel2 > again, "the paid continue runs on, then a second panel");
		Assert.Equal(10, d[panel2].Number("number_00_s_continue"));
		int result = d.FindIndex(panel2, x => x.Result);
		Assert.True(result > panel2 && !d.Skip(panel2).Take(result - panel2).Any(x => x.Running), "the countdown ends the run");
		Assert.Equal(4, r.Save("SystemData.bin").GetProperty("numMoney").GetInt32());
		Assert.Equal(1, r.Count("Partytrack.sendEvent(6225)"));
	}

	/// <summary>
	/// A first run shows the game, obstacle, cat box and fever tutorials once each; each
	/// closed tutorial is saved at once (the run is left before it ends, nothing else is saved).
	/// </summary>
	[Fact]
	public void FirstRunTutorialsAreShownOnceAndSavedWhenClosed()
	{
		Run r = new Run(ToMenu + Play + Times(20, "frames 60\ndump\ntap button_resume\n") + "quit\n", PlayerRun.NewDataDir());
		List<string> titles = r.Dumps.Where(x => x.Shows("menu_tutorial")).Select(x => x.Text("text_01")).ToList();
		Assert.Equal(new[] { "ゲームの目的", "障害物", "みっちり箱", "フィーバー" }, titles.Where((t, i) => i == 0 || t != titles[i - 1]));
		JsonElement system = r.Save("SystemData.bin");
		Assert.Equal(PlayTutorials, system.GetProperty("tutorialFlags").GetInt32());
		Assert.Equal(0, system.GetProperty("gameHighScore").GetInt32());
	}

	/// <summary>
	/// A player who has not met a lost article yet gets a card from the first one;
	/// pushed out, Result multiplies the score by the cat's bonus (type 0 level 1: 5 %), saves it
	/// as the high score with the coins, draws a new card into the save, shows the result
	/// tutorial once; retry starts a new run.
	/// </summary>
	[Fact]
	public void ResultCreditsTheBonusScoreCoinsAndADrawnCardThenRetries()
	{
		Run r = new Run("frames 200\ntap button_m_touchstart\nframes 150\n" + Play + Times(50, "frames 30\ndump\ntap button_resume\ntap button_no\n")
			+ Times(8, "frames 30\ndump\ntap button_resume\ntap 320 900\n") + "tap button_m_score\nframes 30\ndump\ntap button_m_retry\nframes 400\ndump\nquit\n",
			Saves(tutorials: PlayTutorials));
		List<Dump> d = r.Dumps;
		Assert.Contains(d, x => x.Shows("menu_tutorial") && x.Shows("text_01", "落とし物"));
		Assert.Contains(d, x => x.Running && x.Number("number_00_s_pink0") == 1);		// the card picked up
		Dump last = d[d.FindIndex(x => x.Continue) - 1];		// the run's last frames, before the panel
		int score = last.Score, coins = last.Coins, credited = (int)(score * 1.05f);
		Assert.Equal(1, r.Count("Work.score = " + score));
		Assert.Equal(1, r.Count("Work.scoreBonusRate = 1.05"));
		Assert.Equal(1, r.Count("PlayGameServices.unlockAchievement(achievement_25)"));	// pushed out
		Dump card = d.First(x => x.Result && x.Shows("menu_card_middle"));
		Dump scores = d[d.Count - 2], retried = d[d.Count - 1];
		Assert.Equal(credited, scores.Number("number_00_l_blue0"));
		Assert.Equal(coins, scores.Number("number_00_s_bronze0"));
		Assert.True(scores.Shows("obj_highscore"));
		Assert.Contains(d, x => x.Result && x.Shows("text_01", "結果画面"));
		JsonElement system = r.Save("SystemData.bin");
		Assert.Equal(credited, system.GetProperty("gameHighScore").GetInt32());
		Assert.Equal(500 + coins, system.GetProperty("numCoins").GetInt32());
		Assert.Equal(AllTutorials, system.GetProperty("tutorialFlags").GetInt32());
		JsonElement drawn = system.GetProperty("cardDataList").EnumerateArray().Single(c => c.GetProperty("id").GetString() != "000");
		Assert.Equal(1, drawn.GetProperty("max").GetInt32());
		Assert.True(drawn.GetProperty("newCard").GetBoolean());
		Assert.Equal(1, r.Count("collectionParam.id = " + drawn.GetProperty("id").GetString()));	// its detail was shown
		Assert.False(string.IsNullOrEmpty(card.Text("text_00")));
		Assert.True(retried.Running && retried.Score < score);
	}

	/// <summary>Back key in a run: the exit-game dialog (43); No plays on, Yes goes to the menu, nothing credited.</summary>
	[Fact]
	public void BackKeyInARunAsksToLeaveTheGame()
	{
		string data = Saves();
		string before = File.ReadAllText(Path.Combine(data, "SystemData.bin"));
		Run r = new Run(ToMenu + Play + "frames 300\nkey Escape\nframes 20\ndump\nframes 30\ndump\ntap button_no\nframes 30\ndump\n"
			+ "key Escape\nframes 20\ntap button_yes\nframes 150\ndump\nquit\n", data);
		Dump asked = r.Dumps[0], waiting = r.Dumps[1], on = r.Dumps[2], menu = r.Dumps[3];
		Assert.Equal("ゲームをやめて\\nメニューにもどりますか？", asked.Text("text_00"));
		Assert.True(asked.Coins > 0);
		Assert.Equal(asked.Score, waiting.Score);
		Assert.True(on.Running && on.Score > waiting.Score);
		Assert.True(menu.Shows("button_l_play") && !menu.Shows("menu_play_top"));
		Assert.Equal(before, r.Raw("SystemData.bin"));
	}

	/// <summary>
	/// The gimmicks' two death causes (Character's "gimmick_2020" and "gimmick_2030"), met by
	/// holding the cat at one wall and paying every continue (1000 money) until they come: the lion
	/// (layout 120003, levels 4-7) chases the cat along x and eats it at the right wall (Eaten); the
	/// cat ball (layout 120002, levels 3-7) rolls left from x -2.56, so it catches the cat held at
	/// the left wall (Involved). The dump shows the cat held by the gimmick; No on the panel goes to
	/// Result, which reports the cause's achievement, 22 or 23 (the img_0N it shows on img_00 is a
	/// sprite name, not in the dump).
	/// </summary>
	[Fact]
	public void DeathCausesTheLionEatsTheCatBallInvolvesUpToResult()
	{
		var causes = new[] { new { x = 520, died = 118, panel = 120, gimmick = "gimmickLion", cause = 22, other = 23 },
			new { x = 0, died = 119, panel = 121, gimmick = "gimmickCatBall", cause = 23, other = 22 } };
		Run[] runs = causes.AsParallel().AsOrdered().Select(c => {
			string steer = "swipe 320 150 " + c.x + " 150 8\nframes 30\n", block = steer + "tap button_yes\nframes 5\ntap button_yes\n";
			return new Run(ToMenu + Play + Times(c.died - 1, block) + steer + "dump\ntap button_yes\nframes 5\ntap button_yes\n"
				+ Times(c.panel - c.died - 1, block) + steer + "dump\ntap button_no\nframes 300\ndump\nquit\n", Saves(money: 1000));
		}).ToArray();
		for (int i = 0; i < causes.Length; i++) {
			Run r = runs[i];
			Assert.Matches(new Regex(@"^( *)" + causes[i].gimmick + @" .*\n(\1 .*\n)*\1 +cat_large ", RegexOptions.Multiline), r.Out.Split("UI Root (")[1]);
			Assert.True(r.Dumps[1].Continue && r.Dumps[2].Result);
			Assert.Equal(1, r.Count("PlayGameServices.unlockAchievement(achievement_" + causes[i].cause + ")"));
			Assert.Equal(0, r.Count("PlayGameServices.unlockAchievement(achievement_" + causes[i].other + ")"));
			Assert.NotEqual(0, r.Save("AchievementData.bin").GetProperty("clearFlags").GetInt32() & 1 << causes[i].cause - 1);
		}
	}

	/// <summary>
	/// The app suspended in a run writes the system and character saves and the run pauses;
	/// back in front the pause panel waits, and its resume plays on.
	/// </summary>
	[Fact]
	public void SuspendingTheAppSavesAndPausesTheRunThenResumeGoesOn()
	{
		string data = Saves(revivingCat: true);
		string[] before = { File.ReadAllText(Path.Combine(data, "SystemData.bin")), File.ReadAllText(Path.Combine(data, "CharaData.bin")) };
		Run r = new Run(ToMenu + Play + "dump\npause\nframes 30\ndump\nresume\nframes 30\ndump\ntap button_resume\nframes 30\ndump\nquit\n", data);
		Dump running = r.Dumps[0], suspended = r.Dumps[1], back = r.Dumps[2], on = r.Dumps[3];
		Assert.True(running.Running);
		Assert.True(suspended.Shows("menu_pause_bottom") && suspended.Shows("button_resume"));
		Assert.True(back.Shows("menu_pause_bottom") && back.Score == suspended.Score);
		Assert.True(on.Running && on.Score > back.Score);
		Assert.NotEqual(before[0], r.Raw("SystemData.bin"));		// written again, same values
		Assert.NotEqual(before[1], r.Raw("CharaData.bin"));
		Assert.Equal(5, r.Save("SystemData.bin").GetProperty("numMoney").GetInt32());
		Assert.Equal("040", r.Save("CharaData.bin").GetProperty("useChatacterId").GetString());
	}

	/// <summary>
	/// The rules the run rests on where a job test would not catch a fault: called directly (they
	/// set Work's statics, so they stay in this one class).
	/// </summary>
	public class Rules
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		static object Call(object target, string method) { return target.GetType().GetMethod(method, Any).Invoke(target, null); }
		static void Set(object target, string field, object value) { target.GetType().GetField(field, Any).SetValue(target, value); }
		static T Bare<T>() { return (T)RuntimeHelpers.GetUninitializedObject(typeof(T)); }

		/// <summary>
		/// Game's speed table (GameLevel sheet, as Ci loads it): the level is the first row whose
		/// distance is beyond the distance run, past the last row the last one. The fishmonger's
		/// attack scores by the same level's rate, 8 at the last level.
		/// </summary>
		[Fact]
		public void LevelAndSpeedFollowTheDistanceRun()
		{
			Host.ResourcesPath = Path.Combine(PlayerRun.RepoRoot(), "Resources");
			Call(Bare<Ci>(), "LoadExcelData");
			Game game = Bare<Game>();
			Work.map = Bare<Map>();
			foreach (int[] row in new[] { new[] { 0, 1, 5 }, new[] { 149, 1, 5 }, new[] { 150, 2, 6 }, new[] { 799, 3, 7 }, new[] { 800, 4, 8 },
					new[] { 2999, 6, 10 }, new[] { 3000, 7, 11 }, new[] { 5000000, 7, 11 } }) {
				Set(Work.map, "f_totalDistance", (float)row[0]);
				Call(game, "UpdateMapScrollSpeed");
				Assert.Equal(row[1], Work.level);
				Assert.Equal(row[2], Work.map.GetLoopSpeed());
			}
			Assert.Equal(8f, (float)Call(Bare<FishMongerAttack>(), "GetLevelRate"));
		}

		/// <summary>
		/// The continue price: 1, 3, 6, 16, 24 money by the paid continues so far (continues beyond
		/// the cat's free ones), 24 from then on.
		/// </summary>
		[Fact]
		public void ContinuePriceRisesByTheTableThenStays()
		{
			Host.ResourcesPath = Path.Combine(PlayerRun.RepoRoot(), "Resources");
			foreach (int[] c in new[] { new[] { 0, 0, 1 }, new[] { 1, 0, 3 }, new[] { 2, 0, 6 }, new[] { 3, 0, 16 }, new[] { 4, 0, 24 }, new[] { 9, 0, 24 },
					new[] { 3, 2, 3 }, new[] { 0, 1, 1 } }) {
				Work.continueCount = c[0];
				Work.freeContinueMax = c[1];
				Continues continues = new GameObject("continues").AddComponent<Continues>();
				Assert.Equal(c[2], (int)continues.GetType().GetField("f_requiredMoney", Any).GetValue(continues));
			}
		}

		static CollectionParams Card(string id, int tab, float probability, int fromMonth = 0, int fromDay = 0, int toMonth = 0, int toDay = 0, int year = 0)
		{
			return new CollectionParams { id = id, tabNo = tab, probability = probability, limitStartMonth = fromMonth, limitStartDay = fromDay,
				limitEndMonth = toMonth, limitEndDay = toDay, limitYear = year };
		}

		/// <summary>Result's draw of the run's cards on that day: how many of each id.</summary>
		static Dictionary<string, int> Draw(int cards, DateTime now, params string[] owned)
		{
			Work.systemData = new SaveSystemDataEntity();
			foreach (string id in owned) Work.AddCardMax(id, 1);
			Work.numCards = cards;
			Result result = Bare<Result>();
			List<SaveCardData> drawn = new List<SaveCardData>();
			Set(result, "f_cardDataList", drawn);
			Set(result, "f_cardDataListTemp", new List<SaveCardData>());
			Set(result, "f_isNew", new bool[cards]);
			Set(result, "f_nowtime", now);
			Call(result, "UpdateCardData");
			return drawn.GroupBy(c => c.id).ToDictionary(g => g.Key, g => g.Count());
		}

		/// <summary>
		/// Result's card draw: weights by the sheet's probability, halved for cards already owned;
		/// player (tab 0) and tab 3 cards never; limited (tab 2) cards only inside their month/day
		/// window (which may wrap over the year end) and their year when one is given.
		/// </summary>
		[Fact]
		public void CardsAreDrawnByWeightOwnershipAndLimitedDates()
		{
			Work.collectionParamList = new List<CollectionParams> {
				Card("000", 0, 0), Card("100", 1, 10), Card("101", 1, 10), Card("200", 0, 10), Card("300", 3, 10),
				Card("400", 2, 10, 12, 20, 1, 10), Card("401", 2, 10, 3, 1, 3, 31), Card("402", 2, 10, 1, 1, 1, 31, 2001), Card("403", 2, 10, 1, 6, 1, 20) };
			UnityEngine.Random.seed = 1;
			Dictionary<string, int> jan5 = Draw(2500, new DateTime(2030, 1, 5), "101");
			Assert.Equal(new[] { "100", "101", "400" }, jan5.Keys.OrderBy(k => k));
			Assert.InRange(jan5["100"], 900, 1100);		// weights 10 : 5 (owned) : 10 of 25
			Assert.InRange(jan5["101"], 400, 600);
			Assert.InRange(jan5["400"], 900, 1100);
			Dictionary<string, int> jan15 = Draw(500, new DateTime(2030, 1, 15));
			Assert.Equal(new[] { "100", "101", "403" }, jan15.Keys.OrderBy(k => k));
			Dictionary<string, int> dec31 = Draw(500, new DateTime(2001, 12, 31));
			Assert.Equal(new[] { "100", "101", "400" }, dec31.Keys.OrderBy(k => k));
			Assert.Equal(new[] { "100", "101", "402" }, Draw(500, new DateTime(2001, 1, 31)).Keys.OrderBy(k => k));
		}
	}
}
