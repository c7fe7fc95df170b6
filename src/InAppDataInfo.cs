///////////////////////////////////////////////////////////////////////////////
/// ゲーム内課金情報記録クラス.
///////////////////////////////////////////////////////////////////////////////
public class InAppDataInfo{
	/// <summary>
	/// Work keeps two lists of these records, moneyInAppDataInfoList and coinInAppDataInfoList, and
	/// both start as null.
	/// </summary>
	public int			no				= 0;
	public string		type			= null;
	public int			numMoney		= 0;
	public int			numCoins		= 0;
	public string		price;
	public string		entryId;
	public string		formattedPrice;
}
