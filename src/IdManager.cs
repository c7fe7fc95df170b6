/// <summary>
/// Classifies gimmick ids by the ranges the code hard-codes. The thousands digit is the family
/// (Map.cs tests id / 1000 % 10 == 3 for the item family).
/// </summary>
public static class IdManager
{
	/// <summary>
	/// Gimmick families.
	/// </summary>
	public enum GimmickType
	{
		None,		// Not a gimmick id.
		Obstacle,	// 1000-1999: boards, floating boards, cycle, bench, construction (ScrollObject.cs switch).
		Enemy,		// 2000-2999: fishmongers 2000/2010, lion 2020, cat ball 2030-2032 (ScrollObject.cs switch).
		Coin,		// 3010-3049: medals (Gimmick.cs: the range that calls CreateCoin).
		Money,		// 3100-3109: bills (Gimmick.cs: the range that calls CreateMoney).
		Item,		// Rest of 3000-3999: lost articles and shop (Map.cs id / 1000 % 10 == 3 family).
		Random,		// 4000-4999: random groups of the "ランダムギミック" sheet (Game.cs reads group "4000").
	}

	/// <summary>
	/// Returns the family of a gimmick id; ids outside every range give None.
	/// </summary>
	public static GimmickType GetGimmickType(int id)
	{
		if (id >= 3010 && id < 3050) return GimmickType.Coin;
		if (id >= 3100 && id < 3110) return GimmickType.Money;
		switch (id / 1000) {
			case 1:	return GimmickType.Obstacle;
			case 2:	return GimmickType.Enemy;
			case 3:	return GimmickType.Item;
			case 4:	return GimmickType.Random;
		}
		return GimmickType.None;
	}
}
