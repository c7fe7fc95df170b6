/*
 * Tests the static rules in Work against fresh save entities: card counts clamped to 0..99 with
 * new-card marking, the collection count, bit flags, level and percent rates, and character type
 * counting. xUnit builds a new instance for each fact, so the constructor gives every test empty
 * card lists and zeroed flags.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>The rules in Work that the jobs rest on.</summary>
public class WorkRuleTests
{
	public WorkRuleTests()
	{
		Work.systemData = new SaveSystemDataEntity();
		Work.achievementData = new SaveAchievementDataEntity();
	}

	[Fact]
	public void CardCountsAreClampedAndNewCardsMarked()
	{
		// 98 plus the later 5 makes 103, which the test expects to be clamped to 99.
		Work.AddCardMax("500", 98);
		Assert.True(Work.IsNewCard("500"));
		Work.SetNewCard("500", false);
		Work.AddCardMax("500", 5);
		Assert.Equal(99, Work.GetCardMax("500"));
		Assert.False(Work.IsNewCard("500"));			// adding to an owned card keeps its flag
		// Subtracting 200 from 99 must stop at 0 rather than go negative.
		Work.AddCardMax("500", -200);
		Assert.Equal(0, Work.GetCardMax("500"));
		Work.SetCardMax("501", 150);
		Assert.Equal(99, Work.GetCardMax("501"));
		Work.SetCardMax("500", -3);
		Assert.Equal(0, Work.GetCardMax("500"));
		Assert.True(Work.IsNewCard("500"));				// SetCardMax marks it new again
		Assert.Equal(0, Work.GetCardMax("999"));
		Assert.False(Work.IsNewCard("999"));
		Work.SetNewCard("999", true);					// an unknown id adds nothing
		// Only "500" and "501" were ever added, so reading or flagging "999" must not create an
		// entry.
		Assert.Equal(2, Work.systemData.cardDataList.Count);
	}

	[Fact]
	public void CollectionCountTakesCardsBelow540()
	{
		Work.AddCardMax("000");
		Work.AddCardMax("539");
		Work.AddCardMax("540");
		// "539" still counts but "540" does not.
		Assert.Equal(2, Work.GetCollectionCardGetNum());
	}

	[Fact]
	public void FlagsUseOneBitEach()
	{
		Work.SetTutorialFlag(Work.TutorialFlag.FirstResult);
		// FirstResult sits on bit 5, so setting it alone gives 32.
		Assert.Equal(32, Work.systemData.tutorialFlags);
		Assert.True(Work.CheckTutorialFlag(Work.TutorialFlag.FirstResult));
		Assert.False(Work.CheckTutorialFlag(Work.TutorialFlag.FirstGame));
		Work.ResetTutorialFlag(Work.TutorialFlag.FirstResult);
		Assert.Equal(0, Work.systemData.tutorialFlags);

		Work.SetSystemFlag(Work.SystemFlag.MyPageUpdate);
		Assert.True(Work.CheckSystemFlag(Work.SystemFlag.MyPageUpdate));
		Assert.False(Work.CheckSystemFlag(Work.SystemFlag.Init));
		// System flags are stored apart from tutorialFlags, which stays 0.
		Assert.Equal(0, Work.systemData.tutorialFlags);

		// Set through Work, read through the save entity: both use bit no-1.
		Work.SetAchievementClearFlag(1);
		Work.SetAchievementClearFlag(30);
		Assert.True(Work.achievementData.CheckClearFlag(1));
		Assert.True(Work.achievementData.CheckClearFlag(30));
		Assert.False(Work.achievementData.CheckClearFlag(2));
		Work.ResetAchievementClearFlag(30);
		Assert.False(Work.CheckAchievementClearFlag(30));
	}

	[Fact]
	public void LevelRateAndPercentRate()
	{
		Work.level = 0;
		Assert.Equal(1.0f, Work.GetLevelRate());
		Work.level = 4;
		Assert.Equal(2.5f, Work.GetLevelRate());
		Work.level = 6;
		Assert.Equal(5.0f, Work.GetLevelRate());
		Work.level = 7;
		Assert.Equal(8.0f, Work.GetLevelRate());
		Work.level = 8;
		Assert.Equal(1.0f, Work.GetLevelRate());
		// A percent p becomes 1 + p/100, so 20 gives 1.2 and -50 gives 0.5, compared to 5 decimal
		// places.
		Assert.Equal(1.2f, Work.PersentToRate(20), 5);
		Assert.Equal(0.5f, Work.PersentToRate(-50), 5);
		Assert.Equal(1.05f, Work.PersentToRate(5), 5);
	}

	[Fact]
	public void CharacterTypesAreCountedByRuns()
	{
		Work.characterParamList = new List<CharacterParams>();
		foreach (int type in new[] { 0, 0, 1, 1, 2, 999 }) {
			CharacterParams p = new CharacterParams();
			p.type = type;
			Work.characterParamList.Add(p);
		}
		// Resets the cached characterTypeMax to -1 through reflection, public or not, so the count
		// is rebuilt from the new list.
		typeof(Work).GetField("characterTypeMax", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(null, -1);
		// The list holds four distinct types, yet 3 is expected.
		Assert.Equal(3, Work.GetCharacterTypeMax());
	}
}
