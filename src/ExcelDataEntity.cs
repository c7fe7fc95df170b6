using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spreadsheet asset read by Sheet (Resources "ExcelPrefabs/..."). All sheets share the flat
/// cellDatas and cellColors, row by row: cell (col, row) of sheet s, both 1-based, is at
/// startIndexes[s] + (row-1)*cellMaxes[s] + col-1. Sheet only indexes the per-sheet and per-cell
/// fields, so they are arrays; it needs Count on sheetNames, so that one is a List.
/// </summary>
public class ExcelDataEntity : ScriptableObject
{
	public List<string>	sheetNames;		// Sheet names, in sheet order.
	public int[]		startIndexes;	// Per sheet: index of its first cell.
	public int[]		cellMaxes;		// Per sheet: column count.
	public int[]		rowMaxes;		// Per sheet: row count.
	public string[]		cellDatas;		// Per cell: text; blank cells hold "".
	public int[]		cellColors;		// Per cell: Excel palette index of the background.
}
