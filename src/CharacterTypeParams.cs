///////////////////////////////////////////////////////////////////////////////
/// 覚醒状態のパラメータクラス
///////////////////////////////////////////////////////////////////////////////
public class CharacterTypeParams {

	/// <summary>
	/// Together with level this forms the lookup key: Work.GetCharacterTypeParams returns the first
	/// record matching both values, or null.
	/// </summary>
	public int				type;
	/// <summary>
	/// The level is matched exactly, so the lookup has no fallback to a nearest level.
	/// </summary>
	public int				level;
	public int				moveRate;
	public int				jumpPowerRate;
	public float			stayTime;
	public int				jumpCount;
	public int				scoreBonusRate;
	public float			lostArticleTime;
	public float			cannedTunaTime; // 猫缶持続(秒).
	public int				coinScoreRate; // 小判スコア（%）.
	public int				catBoxBonusRate;// 箱ネコ加算（%）.
	public int				fishmongerBonusRate;// いさば焼きボーナスレート（%）.
	public int				lostArticleSuctionRate; // 忘れ物自動回収率（%）.
	public float			spykitBonusTime; // スパイキット持続(秒).
	public int				feverBonusRate; // フィーバーボーナス.
	public float			feverTime; // フィーバー時間.
	public bool				eatCat; // ネコ吸収.
	public int				eatCatBonusRate; // ネコ吸収時スコアボーナス.
	public int				coinBonusRate; // コインボーナス.
	public int				aliveCount; // 延命回数.
	public int				numMoney; // 所持金.
	public int				numCoins; // 利用可能コイン枚数.
	public string			unlockId; // 解放ＩＤ.
	public int				pairType; // 代替表示用ペアタイプ.

}
