/*
 * Builds a Sheet over a hand-made ExcelDataEntity to check cell addressing and its fallbacks for
 * blank, null and absent cells. Then points Host at a new temp folder to check that FileManager
 * loads return null until a save is written, that a save reads back, and that user and cache files
 * can be deleted.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Sheet's addressing and fallbacks, and FileManager's absent-file and delete paths.</summary>
public class SheetAndFileTests
{
	/// <summary>Two sheets in one flat array: 2x2 "A" from index 0, 3x2 "B" from index 4.</summary>
	static Sheet TwoSheets()
	{
		ExcelDataEntity e = ScriptableObject.CreateInstance<ExcelDataEntity>();
		e.sheetNames = new List<string> { "A", "B" };
		e.startIndexes = new[] { 0, 4 };
		e.cellMaxes = new[] { 2, 3 };
		e.rowMaxes = new[] { 2, 2 };
		// Each sheet's rows sit one after another, and a cell (column, row) is read at startIndex
		// + (row-1)*cellMax + (column-1): B's (3,2) is 4+3+2 = 9, "2.5", and B's (2,2) is index 8,
		// the null cell with color 10.
		e.cellDatas = new[] { "a11", "a21", "a12", "7", "b11", "b21", "b31", "", null, "2.5" };
		e.cellColors = new[] { 64, 64, 64, 64, 64, 64, 64, 64, 10, 64 };
		Sheet sheet = new Sheet();
		// The data goes in through the non-public excelData field instead of LoadAsset.
		typeof(Sheet).GetField("excelData", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sheet, e);
		return sheet;
	}

	[Fact]
	public void CellsAreAddressedPerSheetFromOne()
	{
		Sheet s = TwoSheets();
		Assert.Equal("a21", s.GetString(2, 1, "A"));
		Assert.Equal(7, s.GetInteger(2, 2, "A"));
		Assert.Equal("b31", s.GetString(3, 1, "B"));
		Assert.Equal(2.5f, s.GetFloat(3, 2, "B"));
		Assert.Equal(10, s.GetBgColor(2, 2, "B"));
		Assert.Equal("a12", s.GetString(1, 2, "missing"));		// an unknown sheet is sheet 0
		Assert.Equal(3, s.GetCellMax("B"));
		Assert.Equal(2, s.GetRowMax("B"));
	}

	[Fact]
	public void EmptyAndMissingCellsFallBack()
	{
		Sheet s = TwoSheets();
		Assert.Equal("", s.GetString(1, 2, "B"));				// blank cells are "", read as text
		Assert.Null(s.GetString(2, 2, "B"));					// a null cell is missing
		Assert.Equal(-1, s.GetInteger(2, 2, "B"));
		Assert.Equal(-1, s.GetFloat(2, 2, "B"));
		// Blank text is parsed and fails, while the null cell above gives -1.
		Assert.Throws<System.FormatException>(() => s.GetInteger(1, 2, "B"));

		Sheet none = new Sheet();
		// With no data loaded, the getters give null, -1 or 0.
		Assert.False(none.LoadAsset("NoSuchAsset"));
		Assert.Null(none.GetString(1, 1));
		Assert.Equal(-1, none.GetInteger(1, 1));
		Assert.Equal(-1, none.GetBgColor(1, 1));
		Assert.Equal(0, none.GetRowMax());
	}

	[Fact]
	public void SavesAreAbsentUntilWrittenAndDeleteRemovesThem()
	{
		string dir = Path.Combine(Path.GetTempPath(), "cat-tests", System.Guid.NewGuid().ToString("N"));
		Host.SetDataPath(dir);
		// The folder is never created, so every load finds no file.
		Assert.Null(FileManager.LoadSystemData());
		Assert.Null(FileManager.LoadCharacterData());
		Assert.Null(FileManager.LoadAchievementData());

		SaveSystemDataEntity system = new SaveSystemDataEntity();
		system.numCoins = 1234;
		// This is beyond the int range, so the save must keep the high score as a long.
		system.gameHighScore = 5000000000L;
		system.cardDataList.Add(new SaveCardData { id = "501", max = 3, newCard = true });
		FileManager.SaveSystemData(system);
		SaveSystemDataEntity back = FileManager.LoadSystemData();
		Assert.Equal(1234, back.numCoins);
		Assert.Equal(5000000000L, back.gameHighScore);
		Assert.Equal("501", back.cardDataList[0].id);
		// bgmVolume is never set here, so 1.0 is the entity's own default.
		Assert.Equal(1.0f, back.bgmVolume);

		FileManager.DeleteUserFile("SystemData.bin");
		Assert.Null(FileManager.LoadSystemData());
		FileManager.DeleteUserFile("SystemData.bin");			// an absent file is fine

		string cached = Path.Combine(Application.temporaryCachePath, "cachefile");
		File.WriteAllText(cached, "x");
		FileManager.DeleteCacheFile("cachefile");
		Assert.False(File.Exists(cached));
	}
}
