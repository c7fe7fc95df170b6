// Stand-in for the SysFont native-font text plug-in (not available here).
// The text and its style are held for whoever prints them; nothing is drawn.
using UnityEngine;

public class SysFont
{
	public enum Alignment
	{
		Left = 0,
		Center = 1,
		Right = 2,
	}
}

[RequireComponent(typeof(MeshRenderer))]
public class SysFontText : MonoBehaviour
{
	public enum PivotAlignment
	{
		LeftTop = 0,
		Top = 1,
		RightTop = 2,
		Left = 3,
		Center = 4,
		Right = 5,
		LeftBottom = 6,
		Bottom = 7,
		RightBottom = 8,
	}

	public string Text = string.Empty;
	public Color FontColor = Color.white;
	public int FontSize = 16;
	public bool IsBold;
	public bool IsItalic;
	public SysFont.Alignment Alignment = SysFont.Alignment.Left;
	public PivotAlignment Pivot = PivotAlignment.Center;

	/// <summary>Redraws the text texture; here the values are already held and nothing is drawn.</summary>
	public void ForceUpdate()
	{
	}
}
