///////////////////////////////////////////////////////////////////////////////
/// 足場の情報クラス.<br>
/// ground_params.txt のパラメータ.
///////////////////////////////////////////////////////////////////////////////
public class GroundParams {

	// 保存ライブラリにデータを保存するときに使用
	// パラメーター
	public string				id;				// ID.
	/// <summary>
	/// Work.GetGroundParam matches on id only and returns the first hit, so ids must be unique for
	/// the others to be reachable.
	/// </summary>
	public string				groundName;		// 床の名前.
	public string				leftWallName;	// 左壁の名前
	public float				leftPoint;		// 左壁のポイント.
	public string				rightWallName;	// 右壁の名前
	public float				rightPoint;		// 右壁のポイント.
	public string				roofName;		// 天井の名前.
	public float				roofPoint;		// 天井のポイント.
	public string				otherName;		// その他の名前(予約).
	public float				otherPoint;		// その他のポイント(予約).

}
