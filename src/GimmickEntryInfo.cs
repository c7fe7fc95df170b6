/*
 * Maps one ID to a list of gimmick IDs, and Work.GetGimmickEntryInfo returns the first record
 * whose id matches, or null.
 */
using System.Collections.Generic;
///////////////////////////////////////////////////////////////////////////////
/// ギミック登場リスト情報.
///////////////////////////////////////////////////////////////////////////////
public class GimmickEntryInfo{
	public string			id;				// ID.
	public List<string>		gimmickIds = new List<string>();	// ギミック登場リスト.
}
