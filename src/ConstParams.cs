/*
 * Holds game-wide tuning values and id tables as static readonly fields. Other classes read them:
 * Wipe puts its task and sprites in PAUSE_GROUP_SYSTEM, and its default depth of -256 matches
 * LAYER_WIPE. Nothing here is reassigned after type initialization.
 */
using UnityEngine;

public class ConstParams
{
	/// <summary>
	/// Has no initializer, so it holds default(Base.PauseGroup), the enum's zero value, which sets
	/// it apart from the four User groups below.
	/// </summary>
	public static readonly Base.PauseGroup PAUSE_GROUP_DEFAULT;
	/// <summary>
	/// Wipe places its task and every sprite it creates in this group, so the transition overlay is
	/// grouped apart from the main, debug and back-key groups.
	/// </summary>
	public static readonly Base.PauseGroup PAUSE_GROUP_SYSTEM   = Base.PauseGroup.User01;
	public static readonly Base.PauseGroup PAUSE_GROUP_MAIN     = Base.PauseGroup.User02;
	public static readonly Base.PauseGroup PAUSE_GROUP_DEBUG    = Base.PauseGroup.User03;
	public static readonly Base.PauseGroup PAUSE_GROUP_BACKKEY  = Base.PauseGroup.User04;

	/// <summary>
	/// Starting balances stay well under their caps: 5 against 999 and 500 against 9999999.
	/// </summary>
	public static readonly int INITIAL_NUM_MONEY = 5;
	public static readonly int INITIAL_NUM_COINS = 500;
	/// <summary>
	/// int.MaxValue is more than 200 times 9999999, so even the sum of two capped coin values still
	/// fits in an int.
	/// </summary>
	public static readonly int MAXIMUM_NUM_MONEY = 999;
	public static readonly int MAXIMUM_NUM_COINS = 9999999;

	public static readonly int LEVEL_FEVER = 90;
	public static readonly int CHARACTER_TYPE_MAX = 50;
	public static readonly int CHARACTER_MAX = 21;
	public static readonly int NUM_CHARACTERS_IN_ONE_TYPE = 5;	// cats per type; ids are type*10 + slot 0..4

	public static readonly float CHARACTER_ROTATION     = 40.0f;
	public static readonly int   CHARACTER_ANIMATION_TIME = 4;
	public static readonly int   GIMMICK_LAYOUT_CELL_MAX = 15;
	public static readonly int   GIMMICK_LAYOUT_ROW_MAX = 15;
	public static readonly int   SCROLL_OBJECT_MAX = 12;

	/// <summary>
	/// The two bounds are symmetric around zero and 6.24 units apart in total.
	/// </summary>
	public static readonly float MAP_LIMIT_LEFT  = -3.12f;
	public static readonly float MAP_LIMIT_RIGHT = 3.12f;

	/// <summary>
	/// Scene ids run 0 through 7 with no gaps and no repeats.
	/// </summary>
	public static readonly int SCENE_CI             = 0;
	public static readonly int SCENE_TITLE          = 1;
	public static readonly int SCENE_MENU           = 2;
	public static readonly int SCENE_CUSTOMIZE      = 3;
	public static readonly int SCENE_COLLECTION     = 4;
	public static readonly int SCENE_GAME           = 5;
	public static readonly int SCENE_SETTING        = 6;
	public static readonly int SCENE_PUECHASE       = 7;

	/// <summary>
	/// Depth values run from 120 down to -500. Several layers share a value: 120 for menu and game
	/// UI, 80 for pause and result, and 50 for customize, setting and continue. These numbers alone
	/// give those layers no fixed order among themselves.
	/// </summary>
	public static readonly float LAYER_MENU_UI     = 120.0f;
	public static readonly float LAYER_GAME_UI     = 120.0f;
	public static readonly float LAYER_GAME_TELOP  = 100.0f;
	public static readonly float LAYER_PAUSE_UI    = 80.0f;
	public static readonly float LAYER_RESULT_UI   = 80.0f;
	public static readonly float LAYER_CUSTOMIZE_UI = 50.0f;
	public static readonly float LAYER_SETTING_UI  = 50.0f;
	public static readonly float LAYER_CONTINUE_UI = 50.0f;
	public static readonly float LAYER_PUECHASE_UI = -50.0f;
	public static readonly float LAYER_DIALOG_UI   = -150.0f;
	/// <summary>
	/// Wipe.Play writes its default z as the literal -256.0f instead of reading this field, so
	/// changing this value leaves that default unchanged.
	/// </summary>
	public static readonly float LAYER_WIPE        = -256.0f;
	public static readonly float LAYER_TIPS        = -300.0f;
	public static readonly float LAYER_AD_BANNER  = -500.0f;

	/// <summary>
	/// Exit codes run 0 through 9 with no gaps and are numbered apart from the scene ids:
	/// EXIT_CODE_TO_GAME is 4 while SCENE_GAME is 5.
	/// </summary>
	public static readonly int EXIT_CODE_TO_TITLE     = 0;
	public static readonly int EXIT_CODE_TO_MENU      = 1;
	public static readonly int EXIT_CODE_TO_CUSTOMIZE = 2;
	public static readonly int EXIT_CODE_TO_COLLECTION= 3;
	public static readonly int EXIT_CODE_TO_GAME      = 4;
	public static readonly int EXIT_CODE_TO_RESULT    = 5;
	public static readonly int EXIT_CODE_TO_RESUME_GAME = 6;
	public static readonly int EXIT_CODE_TO_RETRY_GAME  = 7;
	public static readonly int EXIT_CODE_TO_SETTING   = 8;
	public static readonly int EXIT_CODE_TO_PURCHASE  = 9;

	/// <summary>
	/// The 49 ids from here to the end of the class are all distinct and together cover every value
	/// from 6209 to 6257. They are not in declaration order; the NO05 entries, for example, sit at
	/// 6252 to 6255. A new id needs a value outside that range to stay unique.
	/// </summary>
	public static readonly int PT_PAYMENT_KOBAN_NO01_COUNT = 6209;
	public static readonly int PT_PAYMENT_KOBAN_NO02_COUNT = 6210;
	public static readonly int PT_PAYMENT_KOBAN_NO03_COUNT = 6211;
	public static readonly int PT_PAYMENT_KOBAN_NO04_COUNT = 6212;
	public static readonly int PT_PAYMENT_KOBAN_NO05_COUNT = 6254;
	public static readonly int PT_PAYMENT_COIN_NO01_COUNT  = 6213;
	public static readonly int PT_PAYMENT_COIN_NO02_COUNT  = 6214;
	public static readonly int PT_PAYMENT_COIN_NO03_COUNT  = 6215;
	public static readonly int PT_PAYMENT_COIN_NO04_COUNT  = 6216;
	public static readonly int PT_PAYMENT_COIN_NO05_COUNT  = 6252;
	public static readonly int PT_PAYMENT_KOBAN_NO01_UU    = 6217;
	public static readonly int PT_PAYMENT_KOBAN_NO02_UU    = 6218;
	public static readonly int PT_PAYMENT_KOBAN_NO03_UU    = 6219;
	public static readonly int PT_PAYMENT_KOBAN_NO04_UU    = 6220;
	public static readonly int PT_PAYMENT_KOBAN_NO05_UU    = 6255;
	public static readonly int PT_PAYMENT_COIN_NO01_UU     = 6221;
	public static readonly int PT_PAYMENT_COIN_NO02_UU     = 6222;
	public static readonly int PT_PAYMENT_COIN_NO03_UU     = 6223;
	public static readonly int PT_PAYMENT_COIN_NO04_UU     = 6224;
	public static readonly int PT_PAYMENT_COIN_NO05_UU     = 6253;
	public static readonly int PT_CONTINUE_FROM_KOBAN_UU   = 6225;
	public static readonly int PT_KOBAN_MATATABI_UU        = 6226;
	public static readonly int PT_LEAD_STICK_FROM_KOBAN_UU = 6227;
	public static readonly int PT_NYA_TON_KID_FROM_MATATABI_UU = 6228;
	public static readonly int PT_PARAMETER_UP_FROM_KOBAN_UU   = 6229;
	public static readonly int PT_NEKO_01_FROM_KOBAN_UU    = 6230;
	public static readonly int PT_NEKO_02_FROM_KOBAN_UU    = 6231;
	public static readonly int PT_NEKO_03_FROM_KOBAN_UU    = 6232;
	public static readonly int PT_NEKO_04_FROM_KOBAN_UU    = 6233;
	public static readonly int PT_NEKO_05_FROM_KOBAN_UU    = 6234;
	public static readonly int PT_NEKO_06_FROM_KOBAN_UU    = 6235;
	public static readonly int PT_LV10MEKA_FROM_KOBAN_UU   = 6257;
	public static readonly int PT_CONTINUE_FROM_KOBAN_COUNT = 6236;
	public static readonly int PT_MATATABI_FROM_KOBAN_COUNT = 6237;
	public static readonly int PT_LEAD_STICK_FROM_KOBAN_COUNT = 6238;
	public static readonly int PT_NYATON_KID_FROM_MATATABI_COUNT = 6239;
	public static readonly int PT_PARAMETER_UP_FROM_KOBAN_COUNT = 6241;
	public static readonly int PT_PARAMETER_UP_FROM_COIN_UU    = 6240;
	public static readonly int PT_NEKO_01_FROM_COIN_UU    = 6242;
	public static readonly int PT_NEKO_02_FROM_COIN_UU    = 6243;
	public static readonly int PT_NEKO_03_FROM_COIN_UU    = 6244;
	public static readonly int PT_PARAMETER_UP_FROM_COIN_COUNT = 6245;
	public static readonly int PT_PLAY_COUNT = 6246;
	public static readonly int PT_SHOW_SCORE_0_TO_99999_COUNT = 6247;
	public static readonly int PT_SHOW_SCORE_100000_TO_299999_COUNT = 6248;
	public static readonly int PT_SHOW_SCORE_300000_TO_499999_COUNT = 6249;
	public static readonly int PT_SHOW_SCORE_500000_TO_999999_COUNT = 6250;
	public static readonly int PT_SHOW_SCORE_UPPER_1000000_COUNT = 6256;
	public static readonly int PT_SHOW_RANKING_UU = 6251;
}
