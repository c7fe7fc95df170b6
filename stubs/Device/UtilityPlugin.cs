// Stand-in for the game's device plug-in UtilityPlugin (native code, not available here).

public static class UtilityPlugin
{
	/// <summary>Whether the device's music player is playing; there is no music player here.</summary>
	public static bool IsMusicPlaying()
	{
		return false;
	}
}
