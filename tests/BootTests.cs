/*
 * Runs the player twice against one fresh save folder through PlayerRun.Start. The first run's
 * output and parsed saves are checked for a clean start and default values, then Snapshot keeps
 * the three save texts so the second run can be shown to read them without changing them. Test
 * parallelization is off for the whole assembly, because InProcessRun and MenuSpriteRules change
 * process-wide state: Console, the current directory and Host statics.
 */
using System.IO;
using System.Text.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BootTests
{
	/// <summary>
	/// The host starts Main: the first start loads every sheet, signs in, connects billing and
	/// writes the three saves with Ci's defaults; a second start reads them back unchanged.
	/// </summary>
	[Fact]
	public void FirstStartWritesDefaultSavesAndSecondStartReadsThem()
	{
		string data = PlayerRun.NewDataDir();
		PlayerRun run = PlayerRun.Start("frames 90\n", data);
		Assert.Equal(0, run.ExitCode);
		Assert.False(run.Err.Contains("Exception"), run.Err);
		Assert.DoesNotContain("Error cell is missing", run.Out);
		foreach (string sheet in new[] { "CharacterParams", "GameParams", "GameServices", "GimmickData", "GimmickParams", "ItemParams" }) {
			// The trailing newline makes each check exact, so a message for a longer sheet name
			// that starts with the same text is not taken for this one.
			Assert.DoesNotContain("Error not prefab name:ExcelPrefabs/" + sheet + "\n", run.Out);
		}
		Assert.Contains("authenticationSucceededEvent", run.Out);
		Assert.Contains("GoogleIAB.init", run.Out);

		JsonElement system = Read(data, "SystemData.bin");
		Assert.Equal(5, system.GetProperty("numMoney").GetInt32());
		Assert.Equal(500, system.GetProperty("numCoins").GetInt32());
		JsonElement card = system.GetProperty("cardDataList")[0];
		Assert.Equal("000", card.GetProperty("id").GetString());
		Assert.Equal(1, card.GetProperty("max").GetInt32());
		JsonElement chara = Read(data, "CharaData.bin");
		Assert.Equal("000", chara.GetProperty("useChatacterId").GetString());
		JsonElement level0 = chara.GetProperty("characterLevelList")[0];
		Assert.Equal(0, level0.GetProperty("type").GetInt32());
		Assert.Equal(1, level0.GetProperty("level").GetInt32());
		// The second level record already exists after the first start but stays at level 0.
		Assert.Equal(0, chara.GetProperty("characterLevelList")[1].GetProperty("level").GetInt32());
		Assert.True(File.Exists(Path.Combine(data, "AchievementData.bin")));

		// Assert.Equal compares the two arrays file by file, so any change to a save's text fails,
		// while rewriting identical text passes.
		string[] before = Snapshot(data);
		run = PlayerRun.Start("frames 90\n", data);
		Assert.Contains("Work.characterData != null", run.Out);
		Assert.Equal(before, Snapshot(data));
	}

	static JsonElement Read(string dir, string file)
	{
		return JsonDocument.Parse(File.ReadAllText(Path.Combine(dir, file))).RootElement;
	}

	static string[] Snapshot(string dir)
	{
		string[] files = { "SystemData.bin", "CharaData.bin", "AchievementData.bin" };
		// The array of names is overwritten in place with each file's text; a missing save throws
		// and so fails the test.
		for (int i = 0; i < files.Length; i++) files[i] = File.ReadAllText(Path.Combine(dir, files[i]));
		return files;
	}
}
