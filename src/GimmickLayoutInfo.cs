///////////////////////////////////////////////////////////////////////////////
/// ギミック配置情報クラス.
///////////////////////////////////////////////////////////////////////////////
public class GimmickLayoutInfo{
	public string		id;
	/// <summary>
	/// There is one slot per layout cell, CELL_MAX times ROW_MAX. The group array below has the
	/// same length, so one index can address both arrays.
	/// </summary>
	public string[]		cell = new string[ConstParams.GIMMICK_LAYOUT_CELL_MAX * ConstParams.GIMMICK_LAYOUT_ROW_MAX];
	public Gimmick.Group[] group = new Gimmick.Group[ConstParams.GIMMICK_LAYOUT_CELL_MAX * ConstParams.GIMMICK_LAYOUT_ROW_MAX];
}
