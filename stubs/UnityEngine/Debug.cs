// Stand-in for UnityEngine.Debug (no Unity here): Log to stdout, LogWarning to stdout with "Warning: ", LogError and
// LogException to stderr.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		private static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.Error.WriteLine(Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine(exception == null ? "Null" : exception.ToString()); }

		/// <summary>Pauses the editor in Unity; nothing to pause here.</summary>
		public static void Break() { }

		/// <summary>Draws in the editor's scene view in Unity; nothing is drawn here.</summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
