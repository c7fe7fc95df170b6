/*
 * Fits a fixed portrait game resolution (640x960 or 320x480) to the device screen and covers the
 * unused margins with colored bars. Adjust must run first. It clamps the device aspect, sizes the
 * main camera's orthographic view, computes the scale from device pixels to game units and shows
 * up to four bar sprites. The getters then report the resulting size, its edges around the origin,
 * and how far those edges extend past the original resolution.
 */
using UnityEngine;
//--------------------------------
//! @brief ゲーム用スクリーン
//--------------------------------
public class GameScreen : Task
{
	//! @brief 解像度モード
	public enum ResolutionMode
	{
		Mode640x960,
		Mode320x480
	}

	private float			f_width;						//!< 横幅
	private float			f_height;						//!< 高さ
	private float			f_originWidth;					//!< フルサイズ時の横幅
	private float			f_originHeight;					//!< フルサイズ時の高さ
	/// <summary>
	/// Stays Mode640x960 until Adjust sets it, so ResolutionToPixel and ResolutionToString report
	/// 640x960 before then.
	/// </summary>
	private ResolutionMode	f_resolution;					//!< 解像度
	private Sprite[]		f_sprites = new Sprite[4];		//!< 黒帯用スプライト
	private float			f_screenScale = 1.0f;			//!< 画面割合
	private float			f_positionScale = 1.0f;			//!< 表示位置割合

	/// @brief 初期化
	public override void OnAwake()
	{
		base.OnAwake();
	}

	/// @brief GameScreenクラス調整メソッド
	public void Adjust( GameCamera mainCamera, ResolutionMode resolution = ResolutionMode.Mode640x960 )
	{
		// The default bar color is black.
		Adjust( mainCamera, resolution, Utility.ToColor(0, 0, 0) );
	}

	/// @brief GameScreenクラス調整メソッド
	public void Adjust( GameCamera mainCamera, ResolutionMode resolution, Color color )
	{
		f_resolution = resolution;

		// カメラオブジェクトを取得
		Camera camera = mainCamera.GetCamera();

		// 実機のスクリーンピクセル解像度
        float	phyWidth  = Screen.width;
		float	phyHeight = Screen.height;

		// 調整後スクリーン解像度
		Vector2 ret		= ResolutionToPixel();
		float	width	= ret.x;
		float	height	= ret.y;

		// フルサイズ時のスクリーン解像度
		f_originWidth	= width;
		f_originHeight	= height;

		// 端末スクリーンのアスペクト比
		float aspect = (float)phyHeight / (float)phyWidth;

		// 基準解像度に調整する前にアスペクト比を制限
		if (aspect < 1.5f) { aspect = 1.5f; }
		// Height/width is clamped to 1.5–1.785, so for a width of 640 the game height lies between
		// 960 and about 1142. A 1536x2048 tablet (1.333) is treated as 1.5, giving a height of
		// 960.
		if (aspect > 1.785f) { aspect = 1.785f; }
		height	= width * aspect;

		// 3D用カメラの描画領域を設定
		Rect camRect  = new Rect(0f, 0f, width, height);
		camera.rect = camRect;

		// カメラの高さ
		float cameraHeight = height / 2;

		// 実際の端末とゲームの解像度比から描画に使用する倍率を受け取る
		if (phyHeight / height > phyWidth / width) {
			// When the device is relatively taller than the clamped game area, the view grows
			// vertically so the game width still fills the screen. For 1080x2400 the height is
			// 1142.4, and 2400/1142.4 = 2.10 exceeds 1080/640 = 1.69, so cameraHeight = 2400/1080
			// × 320 ≈ 711.1.
			cameraHeight = phyHeight / phyWidth * (width / 2f);
		}

		// カメラのサイズを設定
		camera.orthographicSize = cameraHeight;

		// スクリーンサイズを保持
		f_width = width;
		f_height = height;

		// 画面割合を設定
		if (cameraHeight != height / 2) {
			// Scale from device pixels to game units. It is width-based when the view was grown
			// vertically and height-based otherwise. For 1080x2400 it is 640/1080 ≈ 0.593; for
			// 1536x2048 it is 960/2048 = 0.46875.
			f_screenScale = width / phyWidth;
		} else {
			f_screenScale = height / phyHeight;
		}

		if (f_resolution == ResolutionMode.Mode320x480) {
			f_positionScale = 0.5f;
		} else {
			f_positionScale = 1.0f;
		}

		 //黒帯用スプライト                                            
		for( int i = 0; i < 4; i++ )                                      
		{                                                                 
			// Four cover sprites are created hidden in the given color. Only those whose gap
			// exceeds 0.1 units are shown below.
			f_sprites[i]   = AddSprite( "Sprite", "cover_sprite" + i, true );
			f_sprites[i].SetImage( "plane_sprite", Sprite.CenterPoint.LeftTop);  
			f_sprites[i].SetColor( color );                               
			f_sprites[i].SetVisible( false );                             
		}                                                                 
		// Gaps between the whole device screen in game units and the game area. For 1536x2048,
		// offsetWidth = 1536 × 0.46875 − 640 = 80 and offsetHeight = 0. For 1080x2400, offsetWidth
		// = 0 and offsetHeight ≈ 1422.2 − 1142.4 ≈ 279.8.
		float offsetWidth = phyWidth * f_screenScale - f_width;                                 
		float offsetHeight = phyHeight * f_screenScale - f_height;                              

		// 画面割合と表示位置割合に合わせてスクリーンサイズを調整
		f_width = phyWidth * f_screenScale;
		f_width /= f_positionScale;
		f_height /= f_positionScale;
            
		if( Mathf.Abs( offsetWidth ) > 0.1f )
		{
			// Side bars sit just outside ±f_width/2, each as wide as half the gap. For the tablet
			// that is x = −400 and 400, each 40 wide and 960 high.
			f_sprites[0].SetPosition( -1 * ( f_width / 2.0f + Mathf.Abs( offsetWidth ) / 2.0f ), (f_height / 2.0f), -999.0f );
			f_sprites[0].SetScale   ( offsetWidth / 2.0f, f_height, 1.0f );
			f_sprites[0].SetVisible ( true );

			f_sprites[1].SetPosition( f_width / 2.0f + Mathf.Abs( offsetWidth ) / 2.0f, (f_height / 2.0f), -999.0f );
			f_sprites[1].SetScale   ( offsetWidth / 2.0f, f_height, 1.0f );
			f_sprites[1].SetVisible ( true );
		}

		if( Mathf.Abs( offsetHeight ) > 0.1f )
		{
			// Top and bottom bars span the width and sit just beyond ±f_height/2, each as tall as
			// half the vertical gap.
			f_sprites[2].SetPosition( -1 * ( f_width / 2.0f ), f_height / 2.0f + Mathf.Abs( offsetHeight ) / 2.0f, -999.0f );
			f_sprites[2].SetScale   ( f_width, offsetHeight / 2.0f, 1.0f );
			f_sprites[2].SetVisible ( true );

			f_sprites[3].SetPosition( -1 * ( f_width / 2.0f ), -1 * ( f_height / 2.0f ) - Mathf.Abs( offsetHeight ) / 2.0f, -999.0f );
			f_sprites[3].SetScale   ( f_width, offsetHeight / 2.0f, 1.0f );
			f_sprites[3].SetVisible ( true );
		}
	}

	/// @brief 解像度取得
	public Vector2 ResolutionToPixel()
	{
		float width  = 640.0f;
		float height = 960.0f;
		if (f_resolution == ResolutionMode.Mode320x480)
		{
			width = 320.0f;
			height = 480.0f;
		}
		return new Vector2(width, height);
	}

	/// @brief 解像度取得(文字列で取得)
	public string ResolutionToString()
	{
		string ret= "640x960";
		if ( f_resolution == ResolutionMode.Mode320x480 ) { ret= "320x480"; }
		return ret;
	}

	/// @brief 使用されている解像度を取得
	public ResolutionMode GetResolution()
	{
		return f_resolution;
	}

	/// @brief 画面割合を取得
	public float GetScreenScale()
	{
		return f_screenScale;
	}

	/// @brief 表示位置割合を取得
	public float GetPositionScale()
	{
		return f_positionScale;
	}

	/// @brief スクリーン幅を取得
	public float GetWidth()
	{
		return f_width;
	}

	/// @brief スクリーン高さを取得
	public float GetHeight()
	{
		return f_height;
	}

	/// @brief 画面上部の座標を取得
	public float GetRangeTop()
	{
		return f_height / 2;
	}

	/// @brief 画面下部の座標を取得
	public float GetRangeBottom()
	{
		return -( f_height / 2 );
	}

	/// @brief 画面左部の座標を取得
	public float GetRangeLeft()
	{
		return -( f_width / 2 );
	}

	/// @brief 画面右部の座標を取得
	public float GetRangeRight()
	{
		return ( f_width / 2 );
	}

	/// @brief 画面上部のオフセット座標を取得
	public float GetOffsetRangeTop()
	{
		// Half the growth over the original resolution. For the tablet, GetOffsetRangeRight
		// returns (720 − 640)/2 = 40 and the vertical offsets are 0.
		return ( f_height - f_originHeight ) / 2;
	}

	/// @brief 画面下部のオフセット座標を取得
	public float GetOffsetRangeBottom()
	{
		return -( ( f_height - f_originHeight ) / 2 );
	}

	/// @brief 画面左部のオフセット座標を取得
	public float GetOffsetRangeLeft()
	{
		return -( ( f_width - f_originWidth ) / 2 );
	}

	/// @brief 画面右部のオフセット座標を取得
	public float GetOffsetRangeRight()
	{
		return ( f_width - f_originWidth ) / 2;
	}
};
