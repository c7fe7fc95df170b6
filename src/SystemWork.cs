/*
 * Holds global static settings and shared references: frame rate, touch limit, render targets, and
 * the game screen, touch pointer and sound player.
 */
using UnityEngine;

public class SystemWork : MonoBehaviour {

	public static bool DEBUG_MODE = false;

	public static int TOUCH_MAX = 1;
	public static int FPS = 30;
	public static int RENDER_TARGET_2D = 8;
	public static int RENDER_TARGET_3D = 0;
	public static int BUTTON_REPEAT_FRAME = 15;
	public static GameScreen gameScreen;
	public static TouchPointer touchPointer;
	public static SoundPlayer soundPlayer;
}
