/*
 * Tracks whether a scroll area is held down. The pressed state from OnPress is kept only while the
 * component is enabled and its GameObject active.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

//--------------------------------
//! @brief UI用スクロールリスナー
//--------------------------------
public class UIScrollListener : Task
{
	private bool f_pressed = false;			//!< Pressフラグ

	/// @brief プレス状態が変化した時に呼び出される
	private void OnPress(bool pressed)
	{
		if( enabled && NGUITools.GetActive(gameObject) )
		{
			f_pressed = pressed;
		}
		else
		{
			f_pressed = false;
		}
	}

	/// @brief スクロールのPress状態取得
	public bool IsPressed()
	{
		return f_pressed;
	}
};
