using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The shop, the restore of unconsumed purchases, buying in place at a continue, Play Game
/// Services and the ad banner, driven from the program's start as the host runs it.
/// </summary>
public class ShopTests
{
	// Boot, the title's restore, then the main menu.
	const string ToMenu = "frames 200\ntap button_m_touchstart\nframes 90\n";

	/// <summary>
	/// The billing stand-in answers unpaid: the purchase fails, the error dialog offers a retry
	/// that fails again, No goes back to the shop; nothing is added or saved.
	/// </summary>
	[Fact]
	public void UnpaidBuyShowsTheErrorDialogWithRetry()
	{
		string data = PlayerRun.NewDataDir();
		PlayerRun run = PlayerRun.Start(ToMenu
			+ "tap button_s_coinshop\nframes 150\n"
			+ "tap button_s_coinshop_00\nframes 40\ntap button_yes\nframes 90\ndump\n"
			+ "tap button_yes\nframes 90\ntap button_no\nframes 40\n"
			+ "tap button_m_back\nframes 90\ndump\n", data);
		Assert.Equal("", run.Err);
		Assert.Equal(2, Count(run.Out, "GoogleIAB.purchaseProduct(coin_pack_1)"));
		Assert.Contains("\"ストアに接続できませんでした。", run.Out);
		Assert.DoesNotContain("sendPayment", run.Out);
		Assert.Contains("number_01_s_yellow0 [375,890 180x40] \"500\"", Last(run.Out));
		Assert.Equal(500, Read(data, "SystemData.bin").GetProperty("numCoins").GetInt32());
	}

	/// <summary>
	/// Purchases approved by the test: money and coins are added up to their caps, saved, and the
	/// payment sent to Partytrack; the OK dialog ends each buy and the header shows the balance.
	/// </summary>
	[Fact]
	public void ApprovedBuyAddsUpToTheCapsAndSaves()
	{
		string data = SaveWith(money: 997, coins: 9999000);
		PlayerRun run = InProcessRun.Start(ToMenu
			+ "tap button_s_moneyshop\nframes 150\n"
			+ "tap button_s_moneyshop_00\nframes 40\ntap button_yes\nframes 300\ndump\ntap button_ok\nframes 40\n"
			+ "tap button_s_next\nframes 150\n"
			+ "tap button_s_coinshop_00\nframes 40\ntap button_yes\nframes 300\ntap button_ok\nframes 40\n"
			+ "tap button_m_back\nframes 90\ndump\n", data,
			stubs => InProcessRun.Call(stubs, "GoogleIAB", "SetApprovePurchases", true));
		Assert.Equal("", run.Err);
		Assert.Contains("Partytrack.sendPayment(にゃんこばん5, 1, JPY, 100)", run.Out);
		Assert.Contains("Partytrack.sendPayment(にゃんこいん1000, 1, JPY, 100)", run.Out);
		Assert.Contains("GoogleIAB.consumeProduct(coin_pack_1)", run.Out);
		Assert.Contains("\"小判5枚を購入しました。\"", run.Out.Split("UI Root")[1]);
		JsonElement system = Read(data, "SystemData.bin");
		Assert.Equal(999, system.GetProperty("numMoney").GetInt32());
		Assert.Equal(9999999, system.GetProperty("numCoins").GetInt32());
		Assert.Contains("number_00_s_yellow0 [75,890 160x40] \"999\"", Last(run.Out));
	}

	/// <summary>A product bought earlier and not consumed is consumed at the title and credited.</summary>
	[Fact]
	public void TitleRestoresAnOwnedProduct()
	{
		string data = PlayerRun.NewDataDir();
		PlayerRun run = InProcessRun.Start("frames 200\ndump\n", data,
			stubs => InProcessRun.Call(stubs, "GoogleIAB", "SetOwnedProducts", new object[] { new[] { "money_pack_2", "coin_pack_1" } }));
		Assert.Equal("", run.Err);
		Assert.Contains("GoogleIAB.consumeProducts(money_pack_2, coin_pack_1)", run.Out);
		Assert.Contains("button_m_touchstart", run.Out);
		JsonElement system = Read(data, "SystemData.bin");
		Assert.Equal(5 + 16, system.GetProperty("numMoney").GetInt32());
		Assert.Equal(500 + 1000, system.GetProperty("numCoins").GetInt32());
	}

	/// <summary>A failed query at the title shows the retry dialog; Yes asks again, No goes on.</summary>
	[Fact]
	public void TitleQueryErrorOffersRetry()
	{
		string data = PlayerRun.NewDataDir();
		PlayerRun run = InProcessRun.Start("frames 200\ndump\ntap button_yes\nframes 60\ntap button_no\nframes 60\ndump\n", data,
			stubs => InProcessRun.Call(stubs, "GoogleIAB", "SetQueryError", "service unavailable"));
		Assert.Equal("", run.Err);
		Assert.Equal(2, Count(run.Out, "query inventory failed: service unavailable"));
		string first = run.Out.Split("UI Root")[1];
		Assert.Contains("\"ストアに接続できませんでした。", first);
		Assert.DoesNotContain("ストアに接続できませんでした。", Last(run.Out));
		Assert.Contains("button_m_touchstart", Last(run.Out));
	}

	/// <summary>
	/// With no money the continue offers the smallest money pack that covers the price and buys
	/// it in place: unpaid gives the retry dialog and back to the continue; approved adds the
	/// pack, and the continue is then paid from it.
	/// </summary>
	[Fact]
	public void ContinueWithTooLittleMoneyBuysInPlace()
	{
		string toBuy = ToMenu + "tap button_l_play\n" + Repeat("frames 150\ntap button_resume\ntap button_yes\n", 20) + "dump\n";

		string data = SaveWith(money: 0, coins: 500);
		PlayerRun run = PlayerRun.Start(toBuy + "tap button_buy\nframes 60\ndump\n"
			+ "tap button_yes\nframes 60\ntap button_no\nframes 60\ntap button_no\nframes 60\ndump\n", data);
		Assert.DoesNotContain("Exception", run.Err);
		string[] dumps = run.Out.Split("UI Root");
		Assert.Contains("\"小判が1枚たりません。\\n小判5枚のセットを購入しますか？\"", dumps[1]);
		Assert.Contains("\"ストアに接続できませんでした。", dumps[2]);
		Assert.Equal(2, Count(run.Out, "GoogleIAB.purchaseProduct(money_pack_1)"));
		Assert.Contains("menu_continue_middle", dumps[3]);
		Assert.DoesNotContain("menu_dialog_00", dumps[3]);
		Assert.Equal(0, Read(data, "SystemData.bin").GetProperty("numMoney").GetInt32());

		data = SaveWith(money: 0, coins: 500);
		run = InProcessRun.Start(toBuy + "tap button_buy\nframes 60\ndump\ntap button_ok\nframes 60\ntap button_yes\nframes 60\n", data,
			stubs => InProcessRun.Call(stubs, "GoogleIAB", "SetApprovePurchases", true));
		Assert.DoesNotContain("Exception", run.Err);
		Assert.Contains("\"小判5枚を購入しました。\"", run.Out.Split("UI Root")[2]);
		Assert.Contains("Partytrack.sendEvent(6225)", run.Out);
		Assert.Equal(5 - 1, Read(data, "SystemData.bin").GetProperty("numMoney").GetInt32());
	}

	/// <summary>
	/// Title shows the achievements, Customize reports its card achievements, the result submits
	/// the score and reports the run's achievements (each unlock saved as a clear flag), and the
	/// result's ranking button shows the leaderboard with that score.
	/// </summary>
	[Fact]
	public void PlayGamesGetsTheScoreAndAchievements()
	{
		string data = PlayerRun.NewDataDir();
		PlayerRun run = PlayerRun.Start("frames 200\ntap button_m_achievement\nframes 10\ntap button_m_touchstart\nframes 90\n"
			+ "tap button_m_customize\nframes 200\ntap button_m_back\nframes 120\n"
			+ "tap button_l_play\n" + Repeat("frames 150\ntap button_resume\ntap button_no\n", 20)
			+ "tap button_m_ranking\nframes 10\n", data);
		Assert.DoesNotContain("Exception", run.Err);
		Assert.Contains("PlayGameServices.showAchievements(): achievement_01 locked", run.Out);
		int runStart = run.Out.IndexOf("Partytrack.sendEvent(6246)");
		Assert.InRange(run.Out.IndexOf("PlayGameServices.incrementAchievement(achievement_11, 1)"), 0, runStart);

		int score = Read(data, "SystemData.bin").GetProperty("gameHighScore").GetInt32();
		Assert.True(score > 0);
		Assert.Contains("PlayGameServices.submitScore(leaderboard_high_score, " + score + ")", run.Out);
		Assert.Contains("PlayGameServices.showLeaderboard(leaderboard_high_score, AllTime): " + score, run.Out);
		MatchCollection unlocked = Regex.Matches(run.Out, @"unlockAchievementSucceededEvent\. achievementId: achievement_(\d+)");
		Assert.NotEmpty(unlocked);
		long flags = Read(data, "AchievementData.bin").GetProperty("clearFlags").GetInt64();
		foreach (Match m in unlocked) {
			Assert.True((flags & (1L << (int.Parse(m.Groups[1].Value) - 1))) != 0, m.Value);
		}
	}

	/// <summary>
	/// The banner is created at the title, stays up through menu and settings, is hidden when the
	/// run starts, shown by the pause screen and hidden again on resume.
	/// </summary>
	[Fact]
	public void AdBannerFollowsTheScreens()
	{
		PlayerRun run = PlayerRun.Start(ToMenu + "tap button_m_setting\nframes 60\ntap button_m_back\nframes 60\n"
			+ "tap button_l_play\nframes 300\ntap button_resume\nframes 60\n"
			+ "tap button_pause\nframes 60\ntap button_resume\nframes 60\n", PlayerRun.NewDataDir());
		Assert.Equal("", run.Err);
		string[] banner = run.Out.Split('\n').Where(l => l.StartsWith("AdMob: ") || l.StartsWith("Partytrack.sendEvent(6246)")).ToArray();
		Assert.Equal(new[] {
			"AdMob: create banner, publisher \"admob_publisher_android\", Bottom, refresh 30s",
			"Partytrack.sendEvent(6246)",
			"AdMob: hide banner",
			"AdMob: show banner",
			"AdMob: hide banner" }, banner);
	}

	// ---- helpers ----

	static string Repeat(string lines, int times)
	{
		return string.Concat(Enumerable.Repeat(lines, times));
	}

	static int Count(string text, string part)
	{
		return Regex.Matches(text, Regex.Escape(part)).Count;
	}

	/// <summary>The last dump in the output.</summary>
	static string Last(string output)
	{
		return output.Substring(output.LastIndexOf("UI Root"));
	}

	static JsonElement Read(string dir, string file)
	{
		return JsonDocument.Parse(File.ReadAllText(Path.Combine(dir, file))).RootElement;
	}

	/// <summary>A save folder from a first start, with the balances changed as a player would have them.</summary>
	static string SaveWith(int money, int coins)
	{
		string data = PlayerRun.NewDataDir();
		PlayerRun.Start("frames 90\n", data);
		string path = Path.Combine(data, "SystemData.bin");
		JsonNode system = JsonNode.Parse(File.ReadAllText(path));
		system["numMoney"] = money;
		system["numCoins"] = coins;
		File.WriteAllText(path, system.ToJsonString());
		return data;
	}
}
