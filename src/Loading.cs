// Skeleton: members only; the menus/run/shop issue writes the behaviour.
/// <summary>
/// "Connecting" indicator shown around store and network waits.
/// </summary>
public class Loading : Task
{
	/// <summary> Kind of indicator, as Dialog.LoadingInfoType. </summary>
	public enum LoadingInfoType
	{
		Loading,
		Connecting,
	}

	/// <summary>
	/// Chooses the indicator and its position.
	/// </summary>
	public void SetLoadingInfo(LoadingInfoType loadingInfoType, float x, float y)
	{
	}

	public void SetVisible(bool visible)
	{
	}
}
