using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One NGUI menu prefab placed under the "Panel", whose parts are reached by their names inside
/// this menu. Unknown names are harmless: getters give false/zero, setters do nothing.
/// Tweens count frames, as Sprite's, and run in OnUpdate, so they stop only while this sprite's
/// own pause group is paused (not when Time.timeScale is 0).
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

	/// <summary>
	/// One object of the menu and what is kept for it: its tweens, and its button, slider or
	/// scroll list state.
	/// </summary>
	private class Part
	{
		public GameObject gameObject;
		public MoveInfo pmi = new MoveInfo();		// 位置
		public MoveInfo rmi = new MoveInfo();		// 回転
		public MoveInfo smi = new MoveInfo();		// 拡大
		public MoveInfo ami = new MoveInfo();		// 透明度 (0..255 in x)
		public Vector3 rotation;					// last rotation set, in degrees
		public UIWidget[] alphaWidgets;				// widgets the alpha tween writes

		// ボタン
		public UIButtonListener buttonListener;
		public BoxCollider collider;
		public bool buttonEnabled = true;
		public bool buttonActive = true;
		public int decidedFrame = -1;				// frame in which IsButtonDecided answers true
		public int touchedFrame = -1;				// frame in which IsButtonTouched answers true

		// 数字
		public AlignmentType numberAlignment = AlignmentType.Right;

		// スライダー
		public UISlider slider;
		public UISliderListener sliderListener;
		public float sliderVolume;
		public int sliderChangedFrame = -1;

		// スクロール
		public UIDraggablePanel draggablePanel;
		public List<UIScrollListener> scrollListeners = new List<UIScrollListener>();
	}

	// 生成したメニュー
	private GameObject f_menu = null;

	// 名前 → 部品 (最初に見つかったもの)
	private Dictionary<string, Part> f_parts = new Dictionary<string, Part>();
	private List<Part> f_partList = new List<Part>();

	private bool f_exited = false;

	#region Whole menu

	/// <summary>
	/// Builds the menu from the prefab of that name (loaded with pdb.LoadMenu) under this sprite.
	/// Every button starts enabled, active and silent. A second call replaces the menu.
	/// The flag is kept for the callers (always true); menus are built the same way either way.
	/// </summary>
	public void SetMenu(string menuName, bool flag = true)
	{
		DestroyMenu();

		GameObject prefab = pdb.GetMenu(menuName);
		if (prefab == null) {
			Debug.LogWarning("Warning don't load menu name:" + menuName);
			return;
		}

		// Prefabからインスタンスを作成し、このスプライトの下に置く
		f_menu = Instantiate(prefab) as GameObject;
		f_menu.name = menuName;
		f_menu.transform.parent = transform;
		f_menu.transform.localPosition = Vector3.zero;
		f_menu.transform.localRotation = Quaternion.identity;
		f_menu.transform.localScale = Vector3.one;

		// 名前で引けるように登録し、リスナーを付ける
		AddPart(f_menu.transform, null);

		// A menu built while the sprite is hidden stays hidden.
		f_menu.SetActive(f_visible);
	}

	// Registers the object and everything below it (parents first, so the first match wins).
	private void AddPart(Transform t, Part scrollList)
	{
		GameObject go = t.gameObject;
		go.layer = SystemWork.RENDER_TARGET_2D;

		Part part = new Part();
		part.gameObject = go;
		part.rotation = t.localEulerAngles;

		BoxCollider collider = go.GetComponent<BoxCollider>();
		if (collider != null && go.name.StartsWith("button_")) {
			// The listener's own Update is switched off: LateUpdate below reads and clears it, so
			// no click is lost to the order in which objects update.
			part.collider = collider;
			part.buttonListener = go.AddComponent<UIButtonListener>();
			part.buttonListener.enabled = false;
		}

		part.slider = go.GetComponent<UISlider>();
		if (part.slider != null) {
			part.sliderListener = go.AddComponent<UISliderListener>();
			part.slider.eventReceiver = go;
			part.sliderVolume = part.sliderListener.GetSliderVolume();
		}

		part.draggablePanel = go.GetComponent<UIDraggablePanel>();
		if (part.draggablePanel != null) {
			scrollList = part;
		}
		if (scrollList != null && collider != null) {
			// The list's items: their presses tell whether the list is being dragged.
			scrollList.scrollListeners.Add(go.AddComponent<UIScrollListener>());
		}

		if (!f_parts.ContainsKey(go.name)) {
			f_parts.Add(go.name, part);
		}
		f_partList.Add(part);

		foreach (Transform child in t) {
			AddPart(child, scrollList);
		}
	}

	// Removes the built menu (at once from view and from the name table).
	private void DestroyMenu()
	{
		if (f_menu != null) {
			f_menu.SetActive(false);
			Destroy(f_menu);
		}
		f_menu = null;
		f_parts.Clear();
		f_partList.Clear();
	}

	public override void Exit()
	{
		// Task lists a menu sprite twice, so this may run twice in one frame.
		if (!f_exited) {
			f_exited = true;
			DestroyMenu();
		}
		base.Exit();
	}

	/// <summary>
	/// Shows or hides the built menu. The sprite's own object stays active, so it keeps updating
	/// and its tweens keep running.
	/// </summary>
	public override void SetVisible(bool visible)
	{
		base.SetVisible(visible);
		if (f_menu != null) {
			if (!visible) {
				ResetButtons(f_menu.transform);
			}
			f_menu.SetActive(visible);
		}
	}

	/// <summary> Also true while a named part is moving (a dialog moves its root by name). </summary>
	public new bool IsPositionMoving()
	{
		if (base.IsPositionMoving()) {
			return true;
		}
		foreach (Part part in f_partList) {
			if (part.pmi.processing) {
				return true;
			}
		}
		return false;
	}

	/// <summary> Also true while a named part is rotating. </summary>
	public new bool IsRotating()
	{
		if (base.IsRotating()) {
			return true;
		}
		foreach (Part part in f_partList) {
			if (part.rmi.processing) {
				return true;
			}
		}
		return false;
	}

	/// <summary> Also true while a named part is scaling. </summary>
	public new bool IsScaling()
	{
		if (base.IsScaling()) {
			return true;
		}
		foreach (Part part in f_partList) {
			if (part.smi.processing) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Scales this sprite's own transform (Sprite's version only scales a tk2d sprite), so it also
	/// works on a menu sprite without a menu.
	/// </summary>
	public new void SetScale(float x, float y, float z, int time = 0, InterpolationMode interpolationMode = InterpolationMode.Linear)
	{
		// 移動時間が「0」以下であれば瞬間
		if (time <= 0) {
			transform.localScale = new Vector3(x, y, z);
		} else {
			StartTween(f_smi, transform.localScale, new Vector3(x, y, z), time, interpolationMode);
		}
	}

	// Sprite's tween loop calls this every frame.
	protected override void UpdateScale()
	{
		if (f_smi.processing) {
			transform.localScale = StepTween(f_smi);
		}
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		// 部品のアニメーション
		if (f_paused == false) {
			UpdateParts();
		}
	}

	/// <summary>
	/// Latches this frame's button and slider events for the next frame's polls. It runs every frame,
	/// paused or not, after every Update (where the UI camera sends its events), so a click is
	/// answered by IsButtonDecided for exactly the whole next frame.
	/// </summary>
	protected new void LateUpdate()
	{
		int nextFrame = Time.frameCount + 1;
		foreach (Part part in f_partList) {
			UIButtonListener listener = part.buttonListener;
			if (listener != null) {
				if (listener.IsClicked()) {
					part.decidedFrame = nextFrame;
				}
				if (listener.IsPressed() && !listener.IsReleased()) {
					part.touchedFrame = nextFrame;
				}
				// What the listener's own Update would do after a release: start over.
				if (listener.IsClicked() || listener.IsReleased() || listener.IsDoubleClicked()) {
					listener.Reset();
				}
			}
			if (part.sliderListener != null) {
				float volume = part.sliderListener.GetSliderVolume();
				if (volume != part.sliderVolume) {
					part.sliderVolume = volume;
					part.sliderChangedFrame = nextFrame;
				}
			}
		}

		base.LateUpdate();
	}

	#endregion

	#region Tweens

	// Starts a frame-counted tween from sv to ev.
	private static void StartTween(MoveInfo mi, Vector3 sv, Vector3 ev, int time, InterpolationMode interpolationMode)
	{
		mi.sv = sv;
		mi.ev = ev;
		mi.targetTime = time;
		mi.elapsedTime = 0;
		mi.interpolationMode = interpolationMode;
		mi.processing = true;	// 移動中フラグをon
	}

	// One frame of a tween, with Sprite's curves; the last frame gives the end value exactly.
	private static Vector3 StepTween(MoveInfo mi)
	{
		float f = 0;
		float a = 1;
		int targetTime = mi.targetTime;
		int elapsedTime = mi.elapsedTime;
		switch (mi.interpolationMode) {
		case InterpolationMode.Linear:
			f = (1.0f / targetTime) * elapsedTime;
			break;
		case InterpolationMode.Add:
			f = (elapsedTime + a) * elapsedTime * 0.5f / ((targetTime + a) * targetTime * 0.5f);
			break;
		case InterpolationMode.Sub:
			f = (targetTime * 2 - elapsedTime + a) * elapsedTime * 0.5f / ((targetTime + a) * targetTime * 0.5f);
			break;
		}

		Vector3 v;
		if (elapsedTime >= targetTime) {
			v = mi.ev;
			mi.processing = false;
		} else {
			f = Mathf.Clamp01(f);
			v = mi.sv + (mi.ev - mi.sv) * f;
		}
		mi.elapsedTime++;
		return v;
	}

	// Advances every part's tweens by one frame.
	private void UpdateParts()
	{
		foreach (Part part in f_partList) {
			if (part.gameObject == null) {
				continue;
			}
			Transform t = part.gameObject.transform;
			if (part.pmi.processing) {
				t.localPosition = StepTween(part.pmi);
			}
			if (part.rmi.processing) {
				part.rotation = StepTween(part.rmi);
				t.localRotation = Quaternion.Euler(part.rotation);
			}
			if (part.smi.processing) {
				t.localScale = StepTween(part.smi);
			}
			if (part.ami.processing) {
				ApplyAlpha(part.alphaWidgets, StepTween(part.ami).x);
			}
		}
	}

	#endregion

	#region Named parts

	// The part of that name in this menu, or null.
	private Part GetPart(string name)
	{
		Part part;
		if (name != null && f_parts.TryGetValue(name, out part) && part.gameObject != null) {
			return part;
		}
		return null;
	}

	// The component on the part, else the first one below it (hidden ones too).
	private static T GetWidget<T>(Part part) where T : Component
	{
		if (part == null) {
			return null;
		}
		T[] found = part.gameObject.GetComponentsInChildren<T>(true);
		return (found.Length > 0) ? found[0] : null;
	}

	/// <summary> Hides a part and everything below it (also objects parented there); hidden buttons do not fire. </summary>
	public void SetVisible(string name, bool visible)
	{
		Part part = GetPart(name);
		if (part == null) {
			return;
		}
		if (part.gameObject == f_menu) {
			SetVisible(visible);
			return;
		}
		if (!visible) {
			ResetButtons(part.gameObject.transform);
		}
		part.gameObject.SetActive(visible);
	}

	public bool IsVisible(string name)
	{
		Part part = GetPart(name);
		if (part == null) {
			return false;
		}
		return part.gameObject.activeSelf;
	}

	public GameObject GetGameObject(string name)
	{
		Part part = GetPart(name);
		return (part != null) ? part.gameObject : null;
	}

	/// <summary> The part's local position, as GetPosition(name) returns it. </summary>
	public void SetPosition(string name, float x, float y, float z)
	{
		Part part = GetPart(name);
		if (part != null) {
			part.gameObject.transform.localPosition = new Vector3(x, y, z);
		}
	}

	public void SetPosition(string name, Vector3 position)
	{
		SetPosition(name, position.x, position.y, position.z);
	}

	public Vector3 GetPosition(string name)
	{
		Part part = GetPart(name);
		return (part != null) ? part.gameObject.transform.localPosition : Vector3.zero;
	}

	/// <summary> Moves the part from where it is now; time is in frames (0 = at once). </summary>
	public void MovePosition(string name, float x, float y, float z, int time, InterpolationMode interpolationMode)
	{
		Part part = GetPart(name);
		if (part == null) {
			return;
		}
		if (time <= 0) {
			SetPosition(name, x, y, z);
		} else {
			StartTween(part.pmi, part.gameObject.transform.localPosition, new Vector3(x, y, z), time, interpolationMode);
		}
	}

	public bool IsPositionMoving(string name)
	{
		Part part = GetPart(name);
		return (part != null) && part.pmi.processing;
	}

	/// <summary> Scales the part from its current scale; time is in frames (0 = at once). </summary>
	public void SetScale(string name, float x, float y, float z, int time = 0, InterpolationMode interpolationMode = InterpolationMode.Linear)
	{
		Part part = GetPart(name);
		if (part == null) {
			return;
		}
		if (time <= 0) {
			part.gameObject.transform.localScale = new Vector3(x, y, z);
		} else {
			StartTween(part.smi, part.gameObject.transform.localScale, new Vector3(x, y, z), time, interpolationMode);
		}
	}

	public Vector3 GetScale(string name)
	{
		Part part = GetPart(name);
		return (part != null) ? part.gameObject.transform.localScale : Vector3.zero;
	}

	public bool IsScaling(string name)
	{
		Part part = GetPart(name);
		return (part != null) && part.smi.processing;
	}

	/// <summary> Stops the scale tween where it is. </summary>
	public void CancelScaling(string name)
	{
		Part part = GetPart(name);
		if (part != null) {
			part.smi.processing = false;
		}
	}

	/// <summary> Rotates the part (Euler degrees, as given); time is in frames (0 = at once). </summary>
	public void SetRotation(string name, float x, float y, float z, int time = 0, InterpolationMode interpolationMode = InterpolationMode.Linear)
	{
		Part part = GetPart(name);
		if (part == null) {
			return;
		}
		if (time <= 0) {
			part.rotation = new Vector3(x, y, z);
			part.gameObject.transform.localRotation = Quaternion.Euler(part.rotation);
		} else {
			StartTween(part.rmi, part.rotation, new Vector3(x, y, z), time, interpolationMode);
		}
	}

	public Vector3 GetRotation(string name)
	{
		Part part = GetPart(name);
		return (part != null) ? part.rotation : Vector3.zero;
	}

	/// <summary> alpha is 0..255; it goes to the part's widget (or, for a plain container, the widgets below it). </summary>
	public void SetAlpha(string name, float alpha, int time, InterpolationMode interpolationMode)
	{
		Part part = GetPart(name);
		if (part == null) {
			return;
		}
		UIWidget[] widgets = part.gameObject.GetComponents<UIWidget>();
		if (widgets.Length == 0) {
			widgets = part.gameObject.GetComponentsInChildren<UIWidget>(true);
		}
		StartAlpha(part, widgets, alpha, time, interpolationMode);
	}

	/// <summary> Sets the alpha (0..255) of every widget under the part. </summary>
	public void SetAlphaChildren(string name, float alpha, int time, InterpolationMode interpolationMode)
	{
		Part part = GetPart(name);
		if (part == null) {
			return;
		}
		StartAlpha(part, part.gameObject.GetComponentsInChildren<UIWidget>(true), alpha, time, interpolationMode);
	}

	private void StartAlpha(Part part, UIWidget[] widgets, float alpha, int time, InterpolationMode interpolationMode)
	{
		part.alphaWidgets = widgets;
		if (time <= 0) {
			part.ami.processing = false;
			ApplyAlpha(widgets, alpha);
		} else {
			float start = (widgets.Length > 0) ? widgets[0].color.a * 255.0f : alpha;
			StartTween(part.ami, new Vector3(start, 0, 0), new Vector3(alpha, 0, 0), time, interpolationMode);
		}
	}

	// 0..255 → the widgets' colour alpha.
	private static void ApplyAlpha(UIWidget[] widgets, float alpha)
	{
		if (widgets == null) {
			return;
		}
		foreach (UIWidget widget in widgets) {
			if (widget != null) {
				widget.alpha = Mathf.Clamp01(alpha * (1.0f / 255.0f));
			}
		}
	}

	public bool IsAlphaMoving(string name)
	{
		Part part = GetPart(name);
		return (part != null) && part.ami.processing;
	}

	/// <summary> Changes the atlas sprite the part shows. </summary>
	public void ChangeSprite(string name, string spriteName)
	{
		UISprite sprite = GetWidget<UISprite>(GetPart(name));
		if (sprite != null) {
			sprite.spriteName = spriteName;
		}
	}

	/// <summary> Sets a label's text; '▽' stands for a line break, as in Text. </summary>
	public void SetText(string name, string text)
	{
		UILabel label = GetWidget<UILabel>(GetPart(name));
		if (label != null) {
			label.text = (text != null) ? Utility.ReplaceString(text, '▽', "\n") : string.Empty;
		}
	}

	public void SetTextColor(string name, Color color)
	{
		UILabel label = GetWidget<UILabel>(GetPart(name));
		if (label != null) {
			label.color = color;
		}
	}

	/// <summary>
	/// Shows a number on the part's label, aligned to the part's position. The flag is kept for
	/// the callers (the shop balance passes true); the digits are drawn the same either way.
	/// </summary>
	public void SetNumberValue(string name, long value, AlignmentType alignmentType, bool flag = false)
	{
		Part part = GetPart(name);
		if (part == null) {
			return;
		}
		part.numberAlignment = alignmentType;
		SetNumberVolume(name, value);
	}

	/// <summary> Updates the number, keeping the alignment last given (Right before any). </summary>
	public void SetNumberVolume(string name, long value)
	{
		Part part = GetPart(name);
		UILabel label = GetWidget<UILabel>(part);
		if (label == null) {
			return;
		}
		switch (part.numberAlignment) {
		case AlignmentType.Left:
			label.pivot = UIWidget.Pivot.Left;
			break;
		case AlignmentType.Center:
			label.pivot = UIWidget.Pivot.Center;
			break;
		default:
			label.pivot = UIWidget.Pivot.Right;
			break;
		}
		label.text = value.ToString();
	}

	#endregion

	#region Buttons

	// A button answers only while enabled, active and shown.
	private bool IsButtonUsable(Part part)
	{
		return part != null && part.buttonListener != null
			&& part.buttonEnabled && part.buttonActive
			&& part.gameObject.activeInHierarchy;
	}

	// Input reaches a button through its collider, so gating it leaves the look unchanged.
	private static void UpdateButtonCollider(Part part)
	{
		part.collider.enabled = part.buttonEnabled && part.buttonActive;
	}

	// Forgets presses on the buttons under t (a hidden button never hears its release).
	private void ResetButtons(Transform t)
	{
		foreach (UIButtonListener listener in t.gameObject.GetComponentsInChildren<UIButtonListener>(true)) {
			listener.Reset();
		}
	}

	/// <summary> Lets the button take input again. </summary>
	public void EnableButton(string name)
	{
		Part part = GetPart(name);
		if (part != null && part.buttonListener != null) {
			part.buttonEnabled = true;
			UpdateButtonCollider(part);
		}
	}

	/// <summary> Stops the button taking input; it looks the same. </summary>
	public void DisableButton(string name)
	{
		Part part = GetPart(name);
		if (part != null && part.buttonListener != null) {
			part.buttonEnabled = false;
			UpdateButtonCollider(part);
		}
	}

	/// <summary> An inactive button (e.g. an unowned choice) does not work, whatever Enable/DisableButton say. </summary>
	public void ActiveButton(string name, bool active)
	{
		Part part = GetPart(name);
		if (part != null && part.buttonListener != null) {
			part.buttonActive = active;
			UpdateButtonCollider(part);
		}
	}

	public bool IsButtonActived(string name)
	{
		Part part = GetPart(name);
		return (part != null) && part.buttonListener != null && part.buttonActive;
	}

	/// <summary> True for the one frame after the button was clicked. </summary>
	public bool IsButtonDecided(string name)
	{
		Part part = GetPart(name);
		return IsButtonUsable(part) && part.decidedFrame == Time.frameCount;
	}

	/// <summary> True while the button is held down (as it was at the end of the last frame). </summary>
	public bool IsButtonTouched(string name)
	{
		Part part = GetPart(name);
		return IsButtonUsable(part) && part.touchedFrame == Time.frameCount;
	}

	/// <summary> The sound played (through soundPlayer, by the listener) when that event happens. </summary>
	public void SetButtonSound(string name, string soundName, ButtonEventType buttonEventType)
	{
		Part part = GetPart(name);
		if (part == null || part.buttonListener == null) {
			return;
		}
		UIButtonListener listener = part.buttonListener;
		switch (buttonEventType) {
		case ButtonEventType.Decided:
			listener.SetClickedSound(soundName);
			break;
		case ButtonEventType.Touched:
			listener.SetPressedSound(soundName);
			break;
		case ButtonEventType.Released:
			listener.SetReleasedSound(soundName);
			break;
		case ButtonEventType.DoubleClicked:
			listener.SetDoubleClickedSound(soundName);
			break;
		case ButtonEventType.Repeated:
			listener.SetRepeatedSound(soundName);
			break;
		}
	}

	#endregion

	#region Sliders and scroll lists

	public void EnableSlider(string name)
	{
		Part part = GetPart(name);
		BoxCollider track = (part != null && part.slider != null) ? part.gameObject.GetComponent<BoxCollider>() : null;
		if (track != null) {
			track.enabled = true;
		}
	}

	public void DisableSlider(string name)
	{
		Part part = GetPart(name);
		BoxCollider track = (part != null && part.slider != null) ? part.gameObject.GetComponent<BoxCollider>() : null;
		if (track != null) {
			track.enabled = false;
		}
	}

	/// <summary> value is 0..1. Setting it from code is not a change for IsSliderVolumeChanged. </summary>
	public void SetSliderValue(string name, float value)
	{
		Part part = GetPart(name);
		if (part != null && part.slider != null) {
			part.slider.sliderValue = value;
			// The listener keeps the value too (as NGUI's own setter would tell it), so the next
			// touch is compared with this one.
			part.sliderListener.OnSliderChange(part.slider.sliderValue);
			part.sliderVolume = part.slider.sliderValue;
		}
	}

	public float GetSliderValue(string name)
	{
		Part part = GetPart(name);
		return (part != null && part.slider != null) ? part.slider.sliderValue : 0.0f;
	}

	/// <summary> True for the one frame after the slider was moved by touch. </summary>
	public bool IsSliderVolumeChanged(string name)
	{
		Part part = GetPart(name);
		return (part != null) && part.sliderChangedFrame == Time.frameCount;
	}

	public void EnableScroll(string name)
	{
		SetScrollEnabled(name, true);
	}

	public void DisableScroll(string name)
	{
		SetScrollEnabled(name, false);
	}

	private void SetScrollEnabled(string name, bool enabled)
	{
		Part part = GetPart(name);
		if (part == null || part.draggablePanel == null) {
			return;
		}
		part.draggablePanel.enabled = enabled;
		foreach (UIScrollListener listener in part.scrollListeners) {
			listener.enabled = enabled;
		}
	}

	/// <summary> True while an item of the list is held (being dragged). </summary>
	public bool IsTouchedScrollItem(string name)
	{
		Part part = GetPart(name);
		if (part == null) {
			return false;
		}
		foreach (UIScrollListener listener in part.scrollListeners) {
			if (listener != null && listener.IsPressed()) {
				return true;
			}
		}
		return false;
	}

	/// <summary> The list panel's clip area: centre x, y and size z, w in the panel's own space. </summary>
	public Vector4 GetScrollClipRange(string name)
	{
		Part part = GetPart(name);
		UIPanel panel = (part != null) ? part.gameObject.GetComponent<UIPanel>() : null;
		return (panel != null) ? panel.clipRange : Vector4.zero;
	}

	public void SetScrollClipRange(string name, Vector4 clipRange)
	{
		Part part = GetPart(name);
		UIPanel panel = (part != null) ? part.gameObject.GetComponent<UIPanel>() : null;
		if (panel != null) {
			panel.clipRange = clipRange;
		}
	}

	#endregion
}
