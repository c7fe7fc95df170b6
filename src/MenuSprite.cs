using UnityEngine;

// Skeleton: members only; the menus/run/shop issue writes the behaviour.
/// <summary>
/// One NGUI menu prefab placed under the "Panel", whose parts are reached by their names inside
/// this menu. Unknown names are harmless: getters give false/zero, setters do nothing.
/// </summary>
public class MenuSprite : Sprite
{
	/// <summary> Number alignment against the widget's position. </summary>
	public enum AlignmentType
	{
		Left,
		Center,
		Right,
	}

	/// <summary> Button events that can carry a sound, as UIButtonListener's. </summary>
	public enum ButtonEventType
	{
		Decided,		// Clicked.
		Touched,		// Pressed.
		Released,
		DoubleClicked,
		Repeated,
	}

	#region Whole menu

	/// <summary>
	/// Builds the menu from the prefab of that name.
	/// </summary>
	public void SetMenu(string menuName, bool flag = true)
	{
	}

	public override void SetVisible(bool visible)
	{
		base.SetVisible(visible);
	}

	public new bool IsPositionMoving()
	{
		return base.IsPositionMoving();
	}

	public new bool IsRotating()
	{
		return base.IsRotating();
	}

	public new bool IsScaling()
	{
		return base.IsScaling();
	}

	public new void SetScale(float x, float y, float z, int time = 0, InterpolationMode interpolationMode = InterpolationMode.Linear)
	{
		base.SetScale(x, y, z, time, interpolationMode);
	}

	#endregion

	#region Named parts

	public void SetVisible(string name, bool visible)
	{
	}

	public bool IsVisible(string name)
	{
		return false;
	}

	public GameObject GetGameObject(string name)
	{
		return null;
	}

	public void SetPosition(string name, float x, float y, float z)
	{
	}

	public void SetPosition(string name, Vector3 position)
	{
	}

	public Vector3 GetPosition(string name)
	{
		return Vector3.zero;
	}

	public void MovePosition(string name, float x, float y, float z, int time, InterpolationMode interpolationMode)
	{
	}

	public bool IsPositionMoving(string name)
	{
		return false;
	}

	public void SetScale(string name, float x, float y, float z, int time = 0, InterpolationMode interpolationMode = InterpolationMode.Linear)
	{
	}

	public Vector3 GetScale(string name)
	{
		return Vector3.zero;
	}

	public bool IsScaling(string name)
	{
		return false;
	}

	public void CancelScaling(string name)
	{
	}

	public void SetRotation(string name, float x, float y, float z, int time = 0, InterpolationMode interpolationMode = InterpolationMode.Linear)
	{
	}

	public Vector3 GetRotation(string name)
	{
		return Vector3.zero;
	}

	/// <summary> alpha is 0..255. </summary>
	public void SetAlpha(string name, float alpha, int time, InterpolationMode interpolationMode)
	{
	}

	/// <summary> Sets the alpha (0..255) of every widget under the part. </summary>
	public void SetAlphaChildren(string name, float alpha, int time, InterpolationMode interpolationMode)
	{
	}

	public bool IsAlphaMoving(string name)
	{
		return false;
	}

	public void ChangeSprite(string name, string spriteName)
	{
	}

	public void SetText(string name, string text)
	{
	}

	public void SetTextColor(string name, Color color)
	{
	}

	public void SetNumberValue(string name, long value, AlignmentType alignmentType, bool flag = false)
	{
	}

	public void SetNumberVolume(string name, long value)
	{
	}

	#endregion

	#region Buttons

	public void EnableButton(string name)
	{
	}

	public void DisableButton(string name)
	{
	}

	public void ActiveButton(string name, bool active)
	{
	}

	public bool IsButtonActived(string name)
	{
		return false;
	}

	public bool IsButtonDecided(string name)
	{
		return false;
	}

	public bool IsButtonTouched(string name)
	{
		return false;
	}

	public void SetButtonSound(string name, string soundName, ButtonEventType buttonEventType)
	{
	}

	#endregion

	#region Sliders and scroll lists

	public void EnableSlider(string name)
	{
	}

	public void DisableSlider(string name)
	{
	}

	/// <summary> value is 0..1. </summary>
	public void SetSliderValue(string name, float value)
	{
	}

	public float GetSliderValue(string name)
	{
		return 0.0f;
	}

	public bool IsSliderVolumeChanged(string name)
	{
		return false;
	}

	public void EnableScroll(string name)
	{
	}

	public void DisableScroll(string name)
	{
	}

	public bool IsTouchedScrollItem(string name)
	{
		return false;
	}

	public Vector4 GetScrollClipRange(string name)
	{
		return Vector4.zero;
	}

	public void SetScrollClipRange(string name, Vector4 clipRange)
	{
	}

	#endregion
}
