// Stand-in for the NGUI user-interface plug-in (not available here).
using UnityEngine;

public static class NGUITools
{
	/// <summary>True when the object and every parent above it are active.</summary>
	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}
}

/// <summary>The scene's UI camera. For now it only holds itself; touch dispatch comes later.</summary>
public class UICamera : MonoBehaviour
{
}

/// <summary>The scene's UI panel ("Panel"), holding its clip range (centre x, y, width, height).</summary>
public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}
