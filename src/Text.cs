/*
 * Text shows a string through a SysFontText component on a child object cloned from a font prefab
 * that pdb returns by name. Color, size, style, alignment, visibility and render target are cached
 * in fields, so SetText can reapply them to a freshly cloned font object. The setters also push
 * each value to the component whenever it exists. SetText marks the text as changed, and
 * OnLateUpdate then calls ForceUpdate once, however many times SetText ran that frame.
 */
using UnityEngine;
public class Text : Sprite {
	public enum FontStyle {
		Normal,
		Bold,
		Italic,
		BoldAndItalic,
	}
	public enum AlignmentType {
		/// <summary>
		/// Has explicit values 0 to 2; SetAlignment maps each to the SysFont.Alignment of the same
		/// name.
		/// </summary>
		Left	= 0,
		Center	= 1,
		Right	= 2,
	}

	protected GameObject f_text = null;
	protected Color f_color = Color.white;
	protected string f_fontName = string.Empty;
	/// <summary>
	/// Defaults to 32 and is truncated to int when applied.
	/// </summary>
	protected float f_fontSize = 32.0f;
	protected FontStyle f_fontStyle = FontStyle.Normal;
	protected AlignmentType f_alignmentType = AlignmentType.Left;
	private SysFontText f_sysText = null;
	/// <summary>
	/// Only SetText raises this flag; the other setters do not request ForceUpdate.
	/// </summary>
	private bool f_textUpdated = false;

	public override void OnAwake() {
		base.OnAwake();
	}

	/**
	 * 更新後の処理
	 */
	public override void OnLateUpdate() {
		base.OnLateUpdate();
		// 更新されていたら、再描画.
		if (f_textUpdated) {
			f_textUpdated = false;
			f_sysText.ForceUpdate();
		}
	}
	/**
	 * テキストの設定
	 */
	public virtual void SetText(string textName, int lineNo, CenterPoint centerPoint = CenterPoint.LeftTop, string fontName = "main_font") {
		string str = string.Empty;
		// Reads line lineNo of the named text. A missing name gives an empty string, which still
		// builds the font object and clears the shown text.
		if (pdb.ExistsText(textName)) {
			str = pdb.GetTextInfo(textName).textLines[lineNo];
		}
		SetText(str, centerPoint, fontName);
	}

	public virtual void SetText(string text, CenterPoint centerPoint = CenterPoint.LeftTop, string fontName = "main_font") {
		// フォント生成
		if (f_text == null || f_fontName != fontName) {
			// 生成済みのフォントと名称が違ったら削除する
			if (f_text != null && f_fontName != fontName) {
				// A different font name replaces the clone. The old object is destroyed before the
				// new prefab is looked up, so a missing new font leaves no text object at all.
				GameObject.Destroy(f_text);
				f_text = null;
			}
			// フォント生成
			GameObject font = pdb.GetFont(fontName);
			if (font != null) {
				f_fontName = fontName;
				// Cloned at this object's position and rotation and then parented here, so it
				// follows this object afterwards.
				f_text = GameObject.Instantiate(font, transform.position, transform.rotation) as GameObject;
				f_text.name = fontName;
				f_text.transform.parent = transform;
				// SysFontText取得
				f_sysText = f_text.GetComponent("SysFontText") as SysFontText;
			} else {
				// f_fontName still holds the previous name here, so a later call with that name
				// rebuilds its object.
				Debug.LogWarning("Warning don't load prefab name:" + fontName);
			}
		}

		if (f_text != null) {
			// ▽ in the source text marks a line break, e.g. A▽B shows on two lines.
			text = Utility.ReplaceString(text, '▽', "\n");
			if (f_sysText != null) {
				// Center is the fallback for any CenterPoint value not listed below.
				SysFontText.PivotAlignment align = SysFontText.PivotAlignment.Center;
				switch(centerPoint) {
				case CenterPoint.LeftTop:
					align = SysFontText.PivotAlignment.LeftTop;
					break;
				case CenterPoint.Top:
					align = SysFontText.PivotAlignment.Top;
					break;
				case CenterPoint.RightTop:
					align = SysFontText.PivotAlignment.RightTop;
					break;
				case CenterPoint.Left:
					align = SysFontText.PivotAlignment.Left;
					break;
				case CenterPoint.Center:
					align = SysFontText.PivotAlignment.Center;
					break;
				case CenterPoint.Right:
					align = SysFontText.PivotAlignment.Right;
					break;
				case CenterPoint.LeftBottom:
					align = SysFontText.PivotAlignment.LeftBottom;
					break;
				case CenterPoint.Bottom:
					align = SysFontText.PivotAlignment.Bottom;
					break;
				case CenterPoint.RightBottom:
					align = SysFontText.PivotAlignment.RightBottom;
					break;
				}
				f_sysText.Text = text;
				f_sysText.Pivot = align;
				f_textUpdated = true;
				// Cached settings are reapplied after every text change, which matters when the
				// font object was just recreated with the prefab's defaults.
				SetColor(f_color);
				SetFontSize(f_fontSize);
				SetFontStyle(f_fontStyle);
				SetAlignment(f_alignmentType);
				SetVisible(f_visible);
				if (f_renderTarget != -1) {
					SetRenderTarget(f_renderTarget, f_childTargetd);
				}
			}
		}
	}
	public override void SetColor(Color color) {
		f_color = color;
		if (f_sysText != null) {
			f_sysText.FontColor = color;
		}
	}
	// サイズの設定
	public virtual void SetFontSize(float size) {
		f_fontSize = size;
		if (f_sysText != null) {
			// The cast truncates, e.g. 20.9 becomes 20.
			f_sysText.FontSize = (int)f_fontSize;
		}
	}
	// フォントスタイルの設定
	public virtual void SetFontStyle(FontStyle style) {
		f_fontStyle = style;
		if (f_sysText != null) {
			// Each style sets both flags, so switching from Bold to Italic also clears bold.
			switch(f_fontStyle) {
			case FontStyle.Normal:
				f_sysText.IsBold = false;
				f_sysText.IsItalic = false;
				break;
			case FontStyle.Bold:
				f_sysText.IsBold = true;
				f_sysText.IsItalic = false;
				break;
			case FontStyle.Italic:
				f_sysText.IsBold = false;
				f_sysText.IsItalic = true;
				break;
			case FontStyle.BoldAndItalic:
				f_sysText.IsBold = true;
				f_sysText.IsItalic = true;
				break;
			}
		}
	}
	// テキストの揃え位置の設定
	public virtual void SetAlignment(AlignmentType aligmentType) {
		f_alignmentType = aligmentType;
		if (f_sysText != null) {
			SysFont.Alignment alignment = SysFont.Alignment.Left;
			switch(aligmentType) {
			case AlignmentType.Left:
				alignment = SysFont.Alignment.Left;
				break;
			case AlignmentType.Center:
				alignment = SysFont.Alignment.Center;
				break;
			case AlignmentType.Right:
				alignment = SysFont.Alignment.Right;
				break;
			}
			f_sysText.Alignment = alignment;
		}
	}
	public override void SetVisible(bool visible) {
		f_visible = visible;
		if (f_sysText != null) {
			// Only the renderer is toggled, and f_visible keeps the state so SetText can reapply
			// it after a font change.
			f_sysText.renderer.enabled = visible;
		}
	}
	// 表示状態取得
	public override bool IsVisible() {
		return f_visible;
	}
}
