// Stand-in for the NGUI user-interface plug-in (not available here): widgets hold their values, the UI
// camera turns touches into NGUI's messages, sliders and draggable panels move. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	/// <summary>True when the object and every parent above it are active.</summary>
	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>The first component of that type on the object or one of its parents.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T c = t.gameObject.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
}

/// <summary>Anything drawn: a rectangle of width x height pixels placed on its transform by its pivot.</summary>
public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		Bottom,
		BottomRight,
	}

	public Color color = Color.white;
	public int width;
	public int height;
	public Pivot pivot = Pivot.Center;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	/// <summary>The rectangle's corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			float x0 = 0f, y0 = 0f;
			if (pivot == Pivot.Top || pivot == Pivot.Center || pivot == Pivot.Bottom) x0 = -width * 0.5f;
			else if (pivot == Pivot.TopRight || pivot == Pivot.Right || pivot == Pivot.BottomRight) x0 = -width;
			if (pivot == Pivot.Left || pivot == Pivot.Center || pivot == Pivot.Right) y0 = -height * 0.5f;
			else if (pivot == Pivot.TopLeft || pivot == Pivot.Top || pivot == Pivot.TopRight) y0 = -height;
			Transform t = transform;
			return new Vector3[] {
				t.TransformPoint(new Vector3(x0, y0, 0f)),
				t.TransformPoint(new Vector3(x0, y0 + height, 0f)),
				t.TransformPoint(new Vector3(x0 + width, y0 + height, 0f)),
				t.TransformPoint(new Vector3(x0 + width, y0, 0f)),
			};
		}
	}
}

/// <summary>A picture from an atlas, named by spriteName.</summary>
public class UISprite : UIWidget
{
	public string spriteName;
}

/// <summary>A line (or lines) of text.</summary>
public class UILabel : UIWidget
{
	public string text = "";
}

/// <summary>
/// A clipped area: clipRange is the centre (x, y) and size (z, w) in the panel's own space; a zero size
/// clips nothing.
/// </summary>
public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;

	/// <summary>True when the world point lies inside the clip area (always, without clipping).</summary>
	public bool IsVisible(Vector3 worldPos)
	{
		if (clipRange.z <= 0f || clipRange.w <= 0f) return true;
		Vector3 p = transform.InverseTransformPoint(worldPos);
		return Mathf.Abs(p.x - clipRange.x) <= clipRange.z * 0.5f && Mathf.Abs(p.y - clipRange.y) <= clipRange.w * 0.5f;
	}
}

/// <summary>
/// A slider on a BoxCollider track: a press or drag sets sliderValue from the touch along the track's
/// x extent and sends functionName(sliderValue) to eventReceiver. A child "Thumb" follows the value.
/// </summary>
public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	private float mValue = 1f;

	/// <summary>0..1. Setting it from code moves the thumb and sends nothing.</summary>
	public float sliderValue
	{
		get { return mValue; }
		set
		{
			mValue = Mathf.Clamp01(value);
			UpdateThumb();
		}
	}

	private void OnPress(bool pressed)
	{
		if (pressed) SetFromTouch();
	}

	private void OnDrag(Vector2 delta)
	{
		SetFromTouch();
	}

	private void SetFromTouch()
	{
		BoxCollider track = GetComponent<BoxCollider>();
		if (track == null) return;
		Bounds b = track.bounds;
		if (b.size.x <= 0f) return;
		float v = Mathf.Clamp01((UICamera.lastWorldPosition.x - b.min.x) / b.size.x);
		if (v == mValue) return;
		sliderValue = v;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, mValue);
	}

	private void UpdateThumb()
	{
		Transform thumb = transform.Find("Thumb");
		BoxCollider track = GetComponent<BoxCollider>();
		if (thumb == null || track == null) return;
		Vector3 p = thumb.localPosition;
		p.x = track.center.x - track.size.x * 0.5f + track.size.x * mValue;
		thumb.localPosition = p;
	}
}

/// <summary>
/// A scroll list (on an object that also holds a UIPanel): drags move it along the scale axes and shift
/// the clip area back so the visible window stays put; on release it is pulled back within its contents.
/// </summary>
public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 scale = Vector3.one;

	/// <summary>Moves the panel by a screen drag (pixels).</summary>
	public void Drag(Vector2 delta)
	{
		if (!enabled) return;
		Vector3 s = transform.parent != null ? transform.parent.lossyScale : Vector3.one;
		Vector3 move = new Vector3(s.x != 0f ? delta.x / s.x : 0f, s.y != 0f ? delta.y / s.y : 0f, 0f);
		MoveRelative(Vector3.Scale(move, scale));
	}

	public void Press(bool pressed)
	{
		if (!enabled || pressed) return;
		RestrictWithinBounds();
	}

	/// <summary>Moves the panel and its clip area the other way, so the contents slide under the window.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= relative.x;
			cr.y -= relative.y;
			panel.clipRange = cr;
		}
	}

	/// <summary>Pulls the contents back so they cover the clip area (or stay inside it when smaller).</summary>
	public void RestrictWithinBounds()
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (panel == null || panel.clipRange.z <= 0f || panel.clipRange.w <= 0f) return;
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			foreach (Vector3 c in w.worldCorners)
			{
				Vector3 p = transform.InverseTransformPoint(c);
				if (!any)
				{
					min = max = p;
					any = true;
				}
				min = Vector3.Min(min, p);
				max = Vector3.Max(max, p);
			}
		}
		if (!any) return;
		Vector4 cr = panel.clipRange;
		Vector2 offset = new Vector2(
			Constrain(min.x, max.x, cr.x - cr.z * 0.5f, cr.x + cr.z * 0.5f),
			Constrain(min.y, max.y, cr.y - cr.w * 0.5f, cr.y + cr.w * 0.5f));
		if (scale.x == 0f) offset.x = 0f;
		if (scale.y == 0f) offset.y = 0f;
		if (offset.x != 0f || offset.y != 0f) MoveRelative(new Vector3(offset.x, offset.y, 0f));
	}

	// How far the contents [min, max] must move along one axis to cover the area (or fit in it).
	private static float Constrain(float min, float max, float areaMin, float areaMax)
	{
		float diff = (max - min) - (areaMax - areaMin);
		if (diff > 0f)
		{
			areaMin -= diff;
			areaMax += diff;
		}
		float offset = 0f;
		if (min < areaMin) offset += areaMin - min;
		if (max > areaMax) offset -= max - areaMax;
		return offset;
	}
}

/// <summary>On a collider inside a draggable panel: hands its presses and drags to that panel.</summary>
public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	private UIDraggablePanel Panel()
	{
		if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		return draggablePanel;
	}

	private void OnPress(bool pressed)
	{
		if (enabled && Panel() != null) draggablePanel.Press(pressed);
	}

	private void OnDrag(Vector2 delta)
	{
		if (enabled && Panel() != null) draggablePanel.Drag(delta);
	}
}

/// <summary>
/// The UI camera. Each frame it reads finger 0: on Began the front-most (smallest world z) enabled
/// BoxCollider of an active layer-8 object under the finger gets OnPress(true); moves send it
/// OnDrag(delta); on Ended it gets OnPress(false), then OnClick (and OnDoubleClick for a second click
/// within 0.25 s) when the finger is still on it and has not dragged away. Canceled sends OnPress(false).
/// </summary>
public class UICamera : MonoBehaviour
{
	/// <summary>The UI layer.</summary>
	public const int UI_LAYER = 8;
	// A touch that moved further than this (pixels) is a drag, not a click.
	private const float CLICK_THRESHOLD = 40f;
	private const float DOUBLE_CLICK_TIME = 0.25f;

	/// <summary>Where the last touch was, in world space (sliders read it).</summary>
	public static Vector3 lastWorldPosition;

	private static UICamera s_current;
	private GameObject f_pressed;
	private float f_dragged;
	private GameObject f_lastClicked;
	private float f_lastClickTime = -1f;

	private void Awake()
	{
		s_current = this;
	}

	private void Update()
	{
		foreach (Touch t in Input.touches)
		{
			if (t.fingerId != 0) continue;
			lastWorldPosition = ScreenToWorld(t.position);
			switch (t.phase)
			{
			case TouchPhase.Began:
				if (f_pressed != null) f_pressed.SendMessage("OnPress", false);
				f_pressed = Raycast(t.position);
				f_dragged = 0f;
				if (f_pressed != null) f_pressed.SendMessage("OnPress", true);
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				Drag(t.deltaPosition);
				break;
			case TouchPhase.Ended:
				Drag(t.deltaPosition);
				if (f_pressed != null)
				{
					GameObject pressed = f_pressed;
					f_pressed = null;
					pressed.SendMessage("OnPress", false);
					if (f_dragged <= CLICK_THRESHOLD && Raycast(t.position) == pressed) Click(pressed);
				}
				break;
			case TouchPhase.Canceled:
				if (f_pressed != null) f_pressed.SendMessage("OnPress", false);
				f_pressed = null;
				break;
			}
		}
	}

	private void Drag(Vector2 delta)
	{
		if (f_pressed == null || (delta.x == 0f && delta.y == 0f)) return;
		f_dragged += delta.magnitude;
		f_pressed.SendMessage("OnDrag", delta);
	}

	private void Click(GameObject go)
	{
		go.SendMessage("OnClick");
		float now = Time.realtimeSinceStartup;
		if (go == f_lastClicked && now - f_lastClickTime <= DOUBLE_CLICK_TIME)
		{
			go.SendMessage("OnDoubleClick");
			f_lastClicked = null;
		}
		else
		{
			f_lastClicked = go;
			f_lastClickTime = now;
		}
	}

	/// <summary>Screen pixels (origin bottom-left) to a world point on the UI camera.</summary>
	public static Vector3 ScreenToWorld(Vector2 screen)
	{
		Camera cam = UICameraObject();
		if (cam != null && cam.orthographic) return cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f));
		return new Vector3(screen.x - Screen.width * 0.5f, screen.y - Screen.height * 0.5f, 0f);
	}

	/// <summary>World point to screen pixels on the UI camera.</summary>
	public static Vector2 WorldToScreen(Vector3 world)
	{
		Camera cam = UICameraObject();
		if (cam != null && cam.orthographic) return cam.WorldToScreenPoint(world);
		return new Vector2(world.x + Screen.width * 0.5f, world.y + Screen.height * 0.5f);
	}

	// The Camera beside the live UICamera (the scene's "Camera" object).
	private static Camera UICameraObject()
	{
		if (s_current == null) return null;
		return s_current.GetComponent<Camera>();
	}

	// The front-most usable collider's object under the screen point, or null.
	private static GameObject Raycast(Vector2 screen)
	{
		Vector3 p = ScreenToWorld(screen);
		GameObject best = null;
		float bestZ = float.MaxValue;
		foreach (BoxCollider bc in SceneQuery.All<BoxCollider>())
		{
			GameObject go = bc.gameObject;
			if (!bc.enabled || go.layer != UI_LAYER || !go.activeInHierarchy) continue;
			Bounds b = bc.bounds;
			if (p.x < b.min.x || p.x > b.max.x || p.y < b.min.y || p.y > b.max.y) continue;
			if (!InsideClip(go, p)) continue;
			if (b.center.z < bestZ)
			{
				bestZ = b.center.z;
				best = go;
			}
		}
		return best;
	}

	// A collider under a clipping panel counts only inside the clip area.
	private static bool InsideClip(GameObject go, Vector3 p)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			UIPanel panel = t.gameObject.GetComponent<UIPanel>();
			if (panel != null && !panel.IsVisible(p)) return false;
		}
		return true;
	}
}
