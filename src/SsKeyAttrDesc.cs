/*
 * Bundles an attribute with its value type and cast type. NeedsInterpolatable is true for every
 * value type except User, Sound and Param.
 */
using System;

// Attr属性のインスペクタでの表示に使う数値.
public class SsKeyAttrDesc {

	public SsKeyAttrDesc(SsKeyAttr a, SsKeyValueType v, SsKeyCastType c) {
		Attr = a;
		ValueType = v;
		CastType = c;
	}
	public SsKeyAttr Attr { get; set; }
	public SsKeyValueType ValueType { get; set; }
	public SsKeyCastType CastType { get; set; }

	public bool NeedsInterpolatable {
		get {
			return !(ValueType == SsKeyValueType.User || ValueType == SsKeyValueType.Sound || ValueType == SsKeyValueType.Param);
		}
	}
}
