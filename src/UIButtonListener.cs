/*
 * Turns button callbacks into per-frame flags for click, double click, press, release and repeat,
 * and plays an optional sound for each. The On* methods set flags whenever they are called. Update
 * clears the click flags, ends a press after a release, and counts held frames to raise the repeat
 * flag. Callers poll the Is* methods, so click and double click read true only until the next
 * Update.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

//--------------------------------
//! @brief UI用ボタンリスナー
//--------------------------------
public class UIButtonListener : Task
{
	private bool	f_clicked				= false;			//!< クリックフラグ
	private bool	f_doubleClicked			= false;			//!< ダブルクリックフラグ
	private bool	f_pressed				= false;			//!< プレスフラグ
	private bool	f_released				= false;			//!< リリースフラグ
	private bool	f_repeated				= false;			//!< リピートフラグ

	private int		f_repeatCounter			= 0;				//!< 繰り返しカウンタ
	private string	f_clickedSound			= string.Empty;		//!< クリックした時に鳴らす音の名前
	private string	f_doubleClickedSound	= string.Empty;		//!< ダブルクリックした時に鳴らす音の名前
	private string	f_pressedSound			= string.Empty;		//!< 押した時に鳴らす音の名前
	private string	f_releasedSound			= string.Empty;		//!< 離した時に鳴らす音の名前
	private string	f_repeatedSound			= string.Empty;		//!< リピートした時に鳴らす音の名前

    /// @brief リセット
    public void Reset()
    {
        // Clears every flag and the counter but keeps the configured sound names.
        f_clicked = false;
        f_doubleClicked = false;
        f_pressed = false;
        f_released = false;
        f_repeated = false;
        f_repeatCounter = 0;
    }

	/// @brief 更新
	protected void Update()
	{
		// クリックフラグを更新する
		f_clicked = false;

		// ダブルクリックフラグを更新する
		f_doubleClicked = false;

		// リリース状態ならプレスしていない状態にする
		if(f_released) {
			// A release recorded since the last Update ends the press here.
			f_pressed = false;
			f_repeated = false;
			f_repeatCounter = 0;
		}

		// プレスフラグが立っていなかったら何もしない
		if(f_pressed)
		{
			f_repeatCounter++;
			// With a threshold of N, IsRepeated reads false on the first N−1 Updates after a press
			// and true from the Nth on. The repeat sound plays on every such frame.
			if(f_repeatCounter < SystemWork.BUTTON_REPEAT_FRAME) {
				f_repeated = false;
			} else {
				f_repeated = true;
				if(f_repeatedSound != null && f_repeatedSound != string.Empty) {
					soundPlayer.PlaySeOneShot( f_repeatedSound );
				}
			}
		}

		// リリースは最後に置いておく
		f_released = false;
	}

	/// @brief クリックした時に呼び出される
	public void OnClick()
	{
		f_clicked = true;
        if (f_clickedSound != null && f_clickedSound != string.Empty )
		{
			soundPlayer.PlaySeOneShot( f_clickedSound );
		}
	}

	/// @brief プレスした時に呼び出される
	public void OnPress()
	{
		// もしボタンが押されているのに呼ばれたらリリース
		if(f_pressed) {
			// A second press while already pressed is treated as a release instead of a new press.
			OnRelease();
        } else {
			if(f_pressedSound != null && f_pressedSound != string.Empty) {
				soundPlayer.PlaySeOneShot( f_pressedSound );
			}
			if(f_repeatedSound != null && f_repeatedSound != string.Empty) {
				soundPlayer.PlaySeOneShot( f_repeatedSound );
			}
			f_repeatCounter = 0;
			// IsRepeated is true right after the press, until the next Update below the threshold
			// resets it.
			f_repeated = true;
			f_pressed = true;
        }
	}

	/// @brief ボタンを離した時に呼び出される
	public void OnRelease()
	{
		if (f_releasedSound != null && f_releasedSound != string.Empty )
		{
			soundPlayer.PlaySeOneShot( f_releasedSound );
		}
		// IsReleased stays true until the end of the next Update, which also clears the press.
		f_released = true;
	}

	/// @brief ダブルクリックした時に呼び出される
	public void OnDoubleClick()
	{
        if (f_doubleClickedSound != null && f_doubleClickedSound != string.Empty )
		{
			soundPlayer.PlaySeOneShot( f_doubleClickedSound );
		}
		f_doubleClicked = true;
	}

	/// @brief クリック状態かを返す
	public bool IsClicked()
	{
		return f_clicked;
	}

	/// @brief プレス状態かを返す
	public bool IsPressed()
	{
		return f_pressed;
	}

	/// @brief リリース状態かを返す
	public bool IsReleased()
	{
		return f_released;
	}

	/// @brief ダブルクリック状態かを返す
	public bool IsDoubleClicked()
	{
		return f_doubleClicked;
	}

	/// @brief リピート状態かを返す
	public bool IsRepeated()
	{
		return f_repeated;
	}

	/// @brief クリックした時に鳴らす音を変更する
	public void SetClickedSound(string soundName)
	{
		f_clickedSound = soundName;
	}

	/// @brief 押した時に鳴らす音を変更する
	public void SetPressedSound(string soundName)
	{
		f_pressedSound = soundName;
	}

	/// @brief 離した時に鳴らす音を変更する
	public void SetReleasedSound(string soundName)
	{
		f_releasedSound = soundName;
	}

	/// @brief ダブルクリックした時に鳴らす音を変更する
	public void SetDoubleClickedSound(string soundName)
	{
		f_doubleClickedSound = soundName;
	}

	/// @brief リピートした時に鳴らす音を変更する
	public void SetRepeatedSound(string soundName)
	{
		f_repeatedSound = soundName;
	}
};
