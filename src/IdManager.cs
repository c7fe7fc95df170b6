/// <summary>
/// Classifies gimmick ids by the ranges the code hard-codes; Map and ScrollObject ask only for
/// coins and random groups.
/// </summary>
public static class IdManager
{
	/// <summary>
	/// Gimmick families.
	/// </summary>
	public enum GimmickType
	{
		None,		// Any other id.
		Coin,		// 3010-3049: medals (Gimmick.cs: the range that calls CreateCoin).
		Random,		// 4000-4999: random groups of the "ランダムギミック" sheet (Game.cs reads group "4000").
	}

	/// <summary>
	/// Returns the family of a gimmick id.
	/// </summary>
	public static GimmickType GetGimmickType(int id)
	{
		if (id >= 3010 && id < 3050) return GimmickType.Coin;
		if (id / 1000 == 4) return GimmickType.Random;
		return GimmickType.None;
	}
}
