///////////////////////////////////////////////////////////////////////////////
/// One row of the "Achievement" sheet (Ci loads it into Work.achievementParamList).
///////////////////////////////////////////////////////////////////////////////
public class AchievementParams {
	/// <summary>
	/// Achievement numbers used as case labels; each value is the number in its name.
	/// </summary>
	public const int	ID_11_COLLECTION_GET_10_CARD	= 11;
	public const int	ID_12_COLLECTION_GET_20_CARD	= 12;
	public const int	ID_13_COLLECTION_GET_30_CARD	= 13;
	public const int	ID_26_CHARACTER_LV10_1			= 26;
	public const int	ID_27_CHARACTER_LV10_2			= 27;
	public const int	ID_28_CHARACTER_LV10_3			= 28;
	public const int	ID_29_CHARACTER_LV10_4			= 29;
	public const int	ID_30_CHARACTER_LV10_6			= 30;

	public int			no;				// Achievement number, 1-based.
	public string		entryId;		// Id on the game service.
	public int			setPoint;		// Value that clears it.
	public int			entryPoint;		// Points sent to the game service.
}
