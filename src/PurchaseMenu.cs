// Skeleton: members only; the menus/run/shop issue writes the behaviour.
/// <summary>
/// Header widget with the buttons that open the shop for paid currency or coins.
/// </summary>
public class PurchaseMenu : Task
{
	/// <summary> Which shop the player chose; Unset when none. </summary>
	public enum PurchaseSelect
	{
		Unset,
		Money,
		Coin,
	}

	public void Open()
	{
	}

	public void Close()
	{
	}

	public void EnableButton()
	{
	}

	public void DisableButton()
	{
	}

	/// <summary>
	/// Sets the draw layer (z).
	/// </summary>
	public void SetLayer(float layer)
	{
	}

	public PurchaseSelect GetPurchaseSelect()
	{
		return PurchaseSelect.Unset;
	}
}
