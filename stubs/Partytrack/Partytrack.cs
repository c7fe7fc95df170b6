// Stand-in for the Partytrack analytics plug-in (not available here): logs what it is asked.
using System.Globalization;
using UnityEngine;

public static class Partytrack
{
	public static void start(int appId, string appKey)
	{
		UnityEngine.Debug.Log("Partytrack.start(" + appId + ")");
	}
	public static void sendEvent(int eventId)
	{
		UnityEngine.Debug.Log("Partytrack.sendEvent(" + eventId + ")");
	}
	public static void sendPayment(string itemName, int itemNum, string currency, double price)
	{
		UnityEngine.Debug.Log("Partytrack.sendPayment(" + itemName + ", " + itemNum + ", " + currency + ", " + price.ToString(CultureInfo.InvariantCulture) + ")");
	}
}
