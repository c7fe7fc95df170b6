using UnityEngine;
using System.Collections.Generic;

public class SpriteStudioDatabase : SsAssetDatabase {
	private SpriteStudioDatabase() {}
	/// <summary>
	/// The single instance is created when the class is first used. It lives on its own GameObject,
	/// and the private constructor only stops direct construction from code.
	/// </summary>
	private static SpriteStudioDatabase f_instance = new GameObject("SpriteStudioDatabase").AddComponent("SpriteStudioDatabase") as SpriteStudioDatabase;
	public static SpriteStudioDatabase GetInstance() {
		return f_instance;
	}
	public void LoadAnimation(string ssaName, string path) {
		// The marker in the path is replaced by the current screen resolution string, so one path
		// can serve resolution-specific asset folders. The load path is the folder path with the
		// file name appended directly, so the path must end with a separator.
		path = path.Replace("@@@@@", SystemWork.gameScreen.ResolutionToString());
		// If the resource is missing, Resources.Load returns null and that null is passed to
		// AddAnime.
		AddAnime(Resources.Load(path + ssaName) as SsAnimation);
	}
	public void LoadAnimation(string[] ssaNames, string path) {
		foreach(string ssaName in ssaNames) {
			LoadAnimation(ssaName, path);
		}
	}
	public void UnloadAnimation(string ssaName) {
		SsAnimation[] anime = GetAnimeArray();
		foreach(SsAnimation a in anime) {
			// The given name matches exactly or as the last segment of a path, as it was loaded.
			// Only the first match is removed per call.
			if(a.name == ssaName || ssaName.EndsWith("/" + a.name)) {
				animeList.Remove(a);
				break;
			}
		}
		CleanupAnimeList();
	}
	public void UnloadAnimation(string[] ssaNames) {
		foreach(string ssaName in ssaNames) {
			UnloadAnimation(ssaName);
		}
	}
	public void UnloadAllAnimation() {
		SsAnimation[] anime = GetAnimeArray();
		foreach(SsAnimation a in anime) {
			// Each animation is destroyed before the list is cleaned up, so the cleanup can drop
			// the now-destroyed entries.
			Destroy(a);
		}
		CleanupAnimeList();
	}
}
