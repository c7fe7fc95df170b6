///////////////////////////////////////////////////////////////////////////////
/// 実績エントリーポイントクラス.
///////////////////////////////////////////////////////////////////////////////
public class AchievementEntryParams {
	/// <summary>
	/// Work.achievementEntryList holds these records; Work has no lookup for them by no or entryId.
	/// </summary>
	public int				no;
	public string			entryId;
	public int				entryPoint;
	public int				lastPoint;
}
