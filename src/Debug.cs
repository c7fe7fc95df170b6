/*
 * Replaces UnityEngine.Debug for code in the global namespace, since a type declared there wins
 * over one brought in by a using directive. Each method forwards to the UnityEngine call of the
 * same name only in development builds, so in release builds logs, warnings, errors, breaks and
 * drawn lines all do nothing.
 */
using UnityEngine;

public static class Debug
{
	public static void Break()
    {
		if (UnityEngine.Debug.isDebugBuild)
		{
			UnityEngine.Debug.Break();
		}
	}
    public static void Log(string message)
    {
		if (UnityEngine.Debug.isDebugBuild)
		{
			UnityEngine.Debug.Log(message);
		}
	}
    public static void Log(string message, Object context)
    {
		if (UnityEngine.Debug.isDebugBuild)
		{
			UnityEngine.Debug.Log(message, context);
		}
	}
    public static void LogWarning(string message)
    {
		if (UnityEngine.Debug.isDebugBuild)
		{
			UnityEngine.Debug.LogWarning(message);
		}
	}
    public static void LogWarning(string message, Object context)
    {
		if (UnityEngine.Debug.isDebugBuild)
		{
			UnityEngine.Debug.LogWarning(message, context);
		}
	}
    public static void LogError(string message)
    {
		if (UnityEngine.Debug.isDebugBuild)
		{
			UnityEngine.Debug.LogError(message);
		}
	}
    public static void LogError(string message, Object context)
    {
		if (UnityEngine.Debug.isDebugBuild)
		{
			UnityEngine.Debug.LogError(message, context);
		}
	}
	public static void DrawLine(Vector3 start, Vector3 end, Color color)
    {
		if (UnityEngine.Debug.isDebugBuild)
		{
			UnityEngine.Debug.DrawLine(start, end, color);
		}
	}
}
