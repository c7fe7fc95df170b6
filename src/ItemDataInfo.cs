///////////////////////////////////////////////////////////////////////////////
/// アイテムデータクラス.
///////////////////////////////////////////////////////////////////////////////
public class ItemDataInfo {
	/// <summary>
	/// The string fields start as empty strings rather than null, so reading them before they are
	/// filled gives empty text.
	/// </summary>
	public string				id					= string.Empty;
	public string				name				= string.Empty;
	public string				explanatory			= string.Empty;
	public int					price;
}
