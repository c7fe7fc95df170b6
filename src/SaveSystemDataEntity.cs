using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////////////
/// System save data (Work.systemData).
///////////////////////////////////////////////////////////////////////////////
/// <summary>
/// Written by FileManager.SaveSystemData. The volumes start at 1.0 because Ci applies them right
/// after new, and cardDataList is never null, because Work.AddCardMax runs right after new.
/// </summary>
public class SaveSystemDataEntity {
	public bool					updated;									// Set before each save.
	public int					numMoney;									// Paid currency, 0..MAXIMUM_NUM_MONEY.
	public int					numCoins;									// Coins, 0..MAXIMUM_NUM_COINS.
	public float				bgmVolume		= 1.0f;						// 0..1.
	public float				seVolume		= 1.0f;						// 0..1, also used for voices.
	public long					gameHighScore;								// Same type as Work.score.
	public int					systemFlags;								// One bit per Work.SystemFlag.
	public int					tutorialFlags;								// One bit per Work.TutorialFlag.
	public List<SaveCardData>	cardDataList	= new List<SaveCardData>();	// Owned cards.
}
