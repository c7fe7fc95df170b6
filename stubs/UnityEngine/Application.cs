// Stand-in for UnityEngine's Application, Screen, SystemInfo, SystemLanguage and NetworkReachability (no Unity
// here): a 640x960 Android-like device with a save folder set by the host.
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Japanese = 22,
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2,
	}

	public static class Application
	{
		private static int s_targetFrameRate = 30;
		private static string s_dataPath;

		/// <summary>Frames per second of the fixed step (0 or less: 30).</summary>
		public static int targetFrameRate
		{
			get { return s_targetFrameRate; }
			set { s_targetFrameRate = value; }
		}

		public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		/// <summary>The host's save folder (Host.SetDataPath); by default a folder under the system temp folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_dataPath == null) SetDataPath(Path.Combine(Path.GetTempPath(), "standin-data"));
				return s_dataPath;
			}
		}

		public static string temporaryCachePath
		{
			get { return Path.Combine(persistentDataPath, "cache"); }
		}

		internal static void SetDataPath(string dir)
		{
			s_dataPath = Path.GetFullPath(dir);
			Directory.CreateDirectory(s_dataPath);
			Directory.CreateDirectory(Path.Combine(s_dataPath, "cache"));
		}

		/// <summary>Sets Host.QuitRequested and sends OnApplicationQuit once; the host ends the run.</summary>
		public static void Quit()
		{
			Host.RequestQuit();
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS (stand-in)"; } }
		public static bool supportsGyroscope { get { return false; } }
	}
}
