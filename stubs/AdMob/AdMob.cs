// Stand-in for the AdMob banner plug-in (not available here): logs what it is asked.
using System.Globalization;
using UnityEngine;

public enum AdMobPosition
{
	Bottom = 0,
}

public static class AdBannerObserver
{
	public static void CreateAdMob(string publisherId, AdMobPosition position, float refresh, string testDeviceId)
	{
		UnityEngine.Debug.Log("AdMob: create banner, publisher \"" + publisherId + "\", " + position + ", refresh " + refresh.ToString(CultureInfo.InvariantCulture) + "s");
	}
	public static void Show()
	{
		UnityEngine.Debug.Log("AdMob: show banner");
	}
	public static void Hide()
	{
		UnityEngine.Debug.Log("AdMob: hide banner");
	}
}
