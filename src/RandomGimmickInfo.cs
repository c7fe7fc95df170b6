/*
 * For one id, holds a list of gimmick IDs, a list of integer probabilities and a total field.
 * Work.GetRandomGimmickInfo finds a record by its id.
 */
using System.Collections.Generic;
///////////////////////////////////////////////////////////////////////////////
/// ギミック登場リスト情報.
///////////////////////////////////////////////////////////////////////////////
public class RandomGimmickInfo{
	public string			id;				// ターンのパターン.
	public int 				sumProbability;	// 全確率.
	public List<string>		gimmickIds = new List<string>();	// ギミック登場リスト.
	public List<int>		probabilities = new List<int>();	// ギミック登場リスト.
}
