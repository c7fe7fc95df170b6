/*
 * Reads cell text and background colors from an ExcelDataEntity asset loaded from Resources.
 * LoadAsset must succeed before any getter returns data; until then GetString yields null, the
 * numeric getters -1 and the max getters 0. All sheets share the flat cellDatas and cellColors
 * arrays, and each getter resolves a sheet number through GetSheetNo, then uses that sheet's start
 * index, column count and row count to reach one entry. Cell (column) and row numbers start at 1.
 */
using System;
using UnityEngine;

/// <summary>
/// エクセル管理クラスです。
/// </summary>
public class Sheet
{
    /// <summary>
    /// Null until LoadAsset succeeds; a later failed load sets it back to null, so the earlier data
    /// is dropped.
    /// </summary>
    private ExcelDataEntity excelData;

    #region 定数

    /// <summary>EXCELプレハブフォルダ</summary>
    private static readonly String LOAD_PATH = "ExcelPrefabs/";

    /// <summary>セル用色（ブラック）</summary>
    public static readonly int COLOE_BLACK = 8;

    /// <summary>セル用色（ホワイト）</summary>
    public static readonly int COLOR_WHITE = 9;

    /// <summary>セル用色（レッド）</summary>
    public static readonly int COLOR_RED = 10;

    /// <summary>セル用色（ブルー）</summary>
    public static readonly int COLOR_BLUE = 12;

    /// <summary>セル用色（イエロー）</summary>
    public static readonly int COLOR_YELLOW = 13;

    /// <summary>セル用色（ブラウン）</summary>
    public static readonly int COLOR_BROWN = 16;

    /// <summary>セル用色（グリーン）</summary>
    public static readonly int COLOR_GREEN = 17;

    /// <summary>セル用色（パープル）</summary>
    public static readonly int COLOR_PURPLE = 20;

    /// <summary>セル用色（オレンジ）</summary>
    public static readonly int COLOR_ORANGE = 53;
    
    /// <summary>セル用色（ 64：デフォルト ）</summary>
    public static readonly int COLOR_DEFAULT = 64;

    #endregion

    /// <summary>
    /// EXCELデータ読取
    /// </summary>
    /// <param name="excelPath">読み込みたいEXCELプレハブ(excelData)名</param>
    /// <returns>データの有無</returns>
    public bool LoadAsset(String excelPath)
    {
        // A missing asset gives null and a false return, but an asset of another type at this path
        // makes the cast throw.
        excelData = (ExcelDataEntity)Resources.Load(LOAD_PATH + excelPath);
        if (excelData == null)
        {
            Debug.Log("Error not prefab name:" + LOAD_PATH + excelPath);
            return false;
        }
        return true;
    }

    /// <summary>
    /// 文字列取得
    /// </summary>
    /// <param name="cell">取得したいセルの場所</param>
    /// <param name="row">取得したい行の場所</param>
    /// <param name="sheetName">取得したいシート名</param>
    /// <returns>指定したセルの文字列</returns>
    public string GetString(int cell, int row, string sheetName = null)
    {
        if (excelData != null)
        {
            int sheetNo = GetSheetNo(sheetName);
            // Rows are stored one after another, cellMaxes entries each, from the sheet's start
            // index. With a start index of 100, 5 columns, row 3 and cell 2: 100 + 2 * 5 + 2 - 1 =
            // 111.
            int index = excelData.startIndexes[sheetNo] + ((row - 1) * excelData.cellMaxes[sheetNo]) + cell - 1;
            // The range checks run before the array is indexed.
            if (cell >= 1 && row >= 1 && cell <= excelData.cellMaxes[sheetNo] &&
                row <= excelData.rowMaxes[sheetNo] && excelData.cellDatas[index] != null)
            {
                return excelData.cellDatas[index];
            }
            else
            {
                // The branches are tested in order, so the null test on cellDatas is reached only
                // once cell and row are both in range and the index is valid.
                if (cell < 1 || cell > excelData.cellMaxes[sheetNo])
                {
                    Debug.Log("Error cell is missing ... cell <= cellMaxes");
                }
                else if (row < 1 || row > excelData.rowMaxes[sheetNo])
                {
                    Debug.Log("Error cell is missing ... row <= rowMaxes");
                }
                else if (excelData.cellDatas[index] == null)
                {
                    Debug.Log("Error cell is missing ... CellData = null");
                }
            }
        }
        return null;
    }

    /// <summary>
    /// int型取得
    /// </summary>
    /// <param name="cell">取得したいセルの場所</param>
    /// <param name="row">取得したい行の場所</param>
    /// <param name="sheetName">取得したいシート名</param>
    /// <returns>指定したセルの数値</returns>
    public Int32 GetInteger(int cell, int row, string sheetName = null)
    {
        string data = GetString(cell, row, sheetName);
        if (data != null)
        {
            // Throws on text that is not an integer. A missing cell returns -1, the same value a
            // cell holding -1 returns.
            return Int32.Parse(data);
        }
        Debug.Log("Error cell is missing");
        return -1;
    }

    /// <summary>
    /// long型取得
    /// </summary>
    /// <param name="cell">取得したいセルの場所</param>
    /// <param name="row">取得したい行の場所</param>
    /// <param name="sheetName">取得したいシート名</param>
    /// <returns>指定したセルの数値</returns>
    public long GetLong(int cell, int row, string sheetName = null)
    {
        string data = GetString(cell, row, sheetName);
        if (data != null)
        {
            // Follows the same rules as GetInteger, for 64-bit values.
            return long.Parse(data);
        }
        Debug.Log("Error cell is missing");
        return -1;
    }

    /// <summary>
    /// float型取得
    /// </summary>
    /// <param name="cell">取得したいセルの場所</param>
    /// <param name="row">取得したい行の場所</param>
    /// <param name="sheetName">取得したいシート名</param>
    /// <returns>指定したセルの数値</returns>
    public float GetFloat(int cell, int row, string sheetName = null)
    {
        string data = GetString(cell, row, sheetName);
        if (data != null)
        {
            // float.Parse uses the invariant culture's decimal separator.
            return float.Parse(data, System.Globalization.CultureInfo.InvariantCulture);
        }
        Debug.Log("Error cell is missing");
        // As with the other numeric getters, -1 stands for both a missing cell and a stored -1.
        return -1;
    }

    /// <summary>
    /// セルの背景色取得
    /// </summary>
    /// <param name="cell">取得したいセルの場所</param>
    /// <param name="row">取得したいセルの行の場所</param>
    /// <param name="sheetName">取得したいシート名</param>
    /// <returns>セルの背景色</returns>
    public int GetBgColor(int cell, int row, string sheetName = null)
    {
        if (excelData != null)
        {
            int sheetNo = GetSheetNo(sheetName);
            int index = excelData.startIndexes[sheetNo] + ((row - 1) * excelData.cellMaxes[sheetNo]) + cell - 1;
            // Unlike GetString, the stored entry is returned without a null test once cell and row
            // are in range.
            if (cell >= 1 && row >= 1 && cell <= excelData.cellMaxes[sheetNo] && row <= excelData.rowMaxes[sheetNo])
            {
                return excelData.cellColors[index];
            }
            else
            {
                Debug.Log("Error cell is missing");
            }
        }
        return -1;
    }

    /// <summary>
    /// セル(列)上限数取得
    /// </summary>
    /// <param name="sheetName">取得したいシート</param>
    /// <returns>セルの列数</returns>
    public Int32 GetCellMax(string sheetName = null)
    {
        if (excelData != null)
        {
            int sheetNo = GetSheetNo(sheetName);
            return excelData.cellMaxes[sheetNo];
        }
        // 0 means no asset is loaded, so a loop up to this count does nothing.
        return 0;
    }

    /// <summary>
    /// セル(行)上限数取得
    /// </summary>
    /// <param name="sheetName">取得したいシート</param>
    /// <returns>セルの行数</returns>
    public Int32 GetRowMax(string sheetName = null)
    {
        if (excelData != null)
        {
            int sheetNo = GetSheetNo(sheetName);
            return excelData.rowMaxes[sheetNo];
        }
        return 0;
    }

    /// <summary>
    /// シート取得
    /// </summary>
    /// <param name="sheetName">取得シート名</param>
    /// <returns>シートの数値</returns>
    public int GetSheetNo(string sheetName = null)
    {
        // Defaults to 0, so a null or unknown sheet name reads the first sheet without any log
        // message.
        int sheetNo = 0;
        if (excelData != null && sheetName != null)
        {
            for (int i = 0; i < excelData.sheetNames.Count; i++)
            {
                // Case-sensitive comparison; if two sheets share a name, the first one wins.
                if (sheetName == excelData.sheetNames[i])
                {
                    sheetNo = i;
                    break;
                }
            }
        }
        return sheetNo;
    }
}
