///////////////////////////////////////////////////////////////////////////////
/// One row of the "GameLevel" sheet (Ci loads it into Work.gameLevelInfoList).
///////////////////////////////////////////////////////////////////////////////
public class GameLevelInfo {
	/// <summary>
	/// Work.GetGameLevelInfo returns the first row whose level matches, or null.
	/// </summary>
	public int			level;
	public int			distance;				// The level holds while the total distance is below this.
	public int			speed;					// Loop speed of the map.
	public int			fishmongerEntryMin;		// Random.Range bounds for the fishmonger entry.
	public int			fishmongerEntryMax;
	public int			itemEntryMin;			// Random.Range bounds for the lost-article entry.
	public int			itemEntryMax;
	public int			allCoinGetBonus;		// Score for taking every coin of a group.
}
