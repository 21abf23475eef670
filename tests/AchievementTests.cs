/*
 * Checks the achievement rules by calling AchievementManager's static methods directly. The rules
 * covered are rank bands by height, same-kind death streaks, coin-tier progress and combo deaths.
 * Each test that depends on earlier reports first calls World.Fresh, then reads the reports from
 * Social.progressById.
 */
using Xunit;

public class AchievementTests
{
	[Fact]
	public void RanksAreLowerInclusiveBands() {
		// 99 and 100 fall on either side of a band edge, so each rank starts at its lower bound
		// and includes it.
		Assert.Equal("Nullus", AchievementManager.GetRank(99));
		Assert.Equal("Servus", AchievementManager.GetRank(100));
		Assert.Equal("Corax", AchievementManager.GetRank(999));
		Assert.Equal("Pater vanitati", AchievementManager.GetRank(20000));
	}

	[Fact]
	public void FiveOfOneDeathInARowGiveTheStreakAchievement() {
		World.Fresh();
		// Four spike deaths in a row are not enough, and the fifth reports the streak.
		for (int i = 0; i < 4; i++) AchievementManager.ReportDeath(DeathType.Spikes);
		Assert.False(World.Reported("ACHIEVEMENT_ID_5_SPIKES_IN_ROW"));
		AchievementManager.ReportDeath(DeathType.Spikes);
		Assert.True(World.Reported("ACHIEVEMENT_ID_5_SPIKES_IN_ROW"));

		// Another kind of death starts the count again.
		World.Fresh();
		for (int i = 0; i < 4; i++) AchievementManager.ReportDeath(DeathType.Arrow);
		AchievementManager.ReportDeath(DeathType.Saw);
		AchievementManager.ReportDeath(DeathType.Arrow);
		Assert.False(World.Reported("ACHIEVEMENT_ID_5_ARROWS_IN_ROW"));
	}

	[Fact]
	public void CoinProgressIsReportedInPercentOfTheNextTier() {
		World.Fresh();
		AchievementManager.TotalCoinsCollected = 4200;
		AchievementManager.ReportGame(50, 3);
		Assert.True(World.Reported("ACHIEVEMENT_ID_TOTAL_COINS_1000"));
		// A total of 4200 against the next tier of 10000 is reported as 42 percent, compared to
		// six decimals. Social keeps the highest progress reported per id.
		Assert.Equal(42, UnityEngine.Social.progressById["ACHIEVEMENT_ID_TOTAL_COINS_10000"], 6);
	}

	[Fact]
	public void ComboDeathsReportEachTierReached() {
		World.Fresh();
		AchievementManager.ReportComboDeath(1);
		// A combo of one reports nothing, while a combo of three reports both the two-death and
		// three-death tiers.
		Assert.Empty(UnityEngine.Social.progressById);
		AchievementManager.ReportComboDeath(3);
		Assert.True(World.Reported("ACHIEVEMENT_ID_COMBO_DEATH_2"));
		Assert.True(World.Reported("ACHIEVEMENT_ID_COMBO_DEATH_3"));
	}
}
