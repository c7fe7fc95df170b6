using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Loads and saves the three save entities as JSON files in Application.persistentDataPath.
/// A save goes to a temporary file that is then moved over the old one, so a crash cannot leave
/// half a file.
/// </summary>
public static class FileManager
{
	// File names; DebugMenu deletes the same names.
	private const string SYSTEM_DATA_FILE		= "SystemData.bin";
	private const string CHARACTER_DATA_FILE	= "CharaData.bin";
	private const string ACHIEVEMENT_DATA_FILE	= "AchievementData.bin";

	// The entities keep their state in public fields.
	private static readonly JsonSerializerOptions f_options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

	/// <summary>Null when there is no saved file.</summary>
	public static SaveSystemDataEntity LoadSystemData()
	{
		return Load<SaveSystemDataEntity>(SYSTEM_DATA_FILE);
	}

	public static void SaveSystemData(SaveSystemDataEntity data)
	{
		Save(SYSTEM_DATA_FILE, data);
	}

	/// <summary>Null when there is no saved file.</summary>
	public static SaveCharacterDataEntity LoadCharacterData()
	{
		return Load<SaveCharacterDataEntity>(CHARACTER_DATA_FILE);
	}

	public static void SaveCharacterData(SaveCharacterDataEntity data)
	{
		Save(CHARACTER_DATA_FILE, data);
	}

	/// <summary>Null when there is no saved file.</summary>
	public static SaveAchievementDataEntity LoadAchievementData()
	{
		return Load<SaveAchievementDataEntity>(ACHIEVEMENT_DATA_FILE);
	}

	public static void SaveAchievementData(SaveAchievementDataEntity data)
	{
		Save(ACHIEVEMENT_DATA_FILE, data);
	}

	/// <summary>Deletes a file in the save folder; an absent file is fine.</summary>
	public static void DeleteUserFile(string fileName)
	{
		Delete(Path.Combine(Application.persistentDataPath, fileName));
	}

	/// <summary>Deletes a file in the cache folder; an absent file is fine.</summary>
	public static void DeleteCacheFile(string fileName)
	{
		Delete(Path.Combine(Application.temporaryCachePath, fileName));
	}

	private static T Load<T>(string fileName) where T : class
	{
		string path = Path.Combine(Application.persistentDataPath, fileName);
		if (!File.Exists(path)) {
			return null;
		}
		try {
			return JsonSerializer.Deserialize<T>(File.ReadAllText(path), f_options);
		} catch (JsonException e) {
			// An unreadable file counts as absent, so the caller builds fresh data.
			Debug.LogError("FileManager: cannot read " + path + ": " + e.Message);
			return null;
		}
	}

	private static void Save<T>(string fileName, T data)
	{
		string dir = Application.persistentDataPath;
		Directory.CreateDirectory(dir);
		string path = Path.Combine(dir, fileName);
		string temp = path + ".tmp";
		File.WriteAllText(temp, JsonSerializer.Serialize(data, f_options));
		File.Move(temp, path, true);
	}

	private static void Delete(string path)
	{
		if (File.Exists(path)) {
			File.Delete(path);
		}
	}
}
