///////////////////////////////////////////////////////////////////////////////
/// Achievement save data (Work.achievementData).
///////////////////////////////////////////////////////////////////////////////
public class SaveAchievementDataEntity {
	public int				clearFlags;				// Bit no-1 per cleared achievement.
	public int				totalCoin;
	public int				totalFever;
	public int				totalFishmongerAttack;
	public int				totalRunningDistance;

	/// <summary>
	/// Tests the bit that Work.SetAchievementClearFlag sets: achievement 1 is bit 0.
	/// </summary>
	public bool CheckClearFlag(int no) {
		return (clearFlags & (1 << ((no-1) & 31))) != 0;
	}
}
