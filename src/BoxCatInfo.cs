///////////////////////////////////////////////////////////////////////////////
/// 箱ネコ出現確率クラス.
///////////////////////////////////////////////////////////////////////////////
public class BoxCatInfo {
	/// <summary>
	/// Work.GetBoxCatInfo returns the first record whose gameLevel equals the requested level, or
	/// null if there is none.
	/// </summary>
	public int			gameLevel;
	public int			probabilityS;
	public int			probabilityM;
	public int			probabilityL;
}
