/// <summary>
/// Header bar shared by the menu screens: the balances of money and coins, and the buttons that
/// open the shop for either. Its view is "next/menu_customize_top" (the top band of the screen).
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

	private static string[] MenuImages =
	{
		"next/menu_customize_top",
	};

	private MenuSprite	f_menuSprite;
	private bool		f_opened = false;

	public override void OnAwake()
	{
		base.OnAwake();

		pdb.LoadMenu(MenuImages, "MenuPrefabs/@@@@@/");

		f_menuSprite = AddMenuSprite("MenuSprite", "menuSprite");
		f_menuSprite.SetMenu("menu_customize_top");
		f_menuSprite.SetScreenAlignment(Sprite.ScreenAlignment.Top);
		f_menuSprite.SetButtonSound("button_s_moneyshop", "se_decision", MenuSprite.ButtonEventType.Decided);
		f_menuSprite.SetButtonSound("button_s_coinshop", "se_decision", MenuSprite.ButtonEventType.Decided);
		f_menuSprite.SetVisible(false);
		DisableButton();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		pdb.UnloadMenu(MenuImages);
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		// The balances are redrawn every frame, so a purchase anywhere shows at once.
		if (f_opened)
		{
			f_menuSprite.SetNumberValue("number_00_s_yellow0", Work.systemData.numMoney, MenuSprite.AlignmentType.Right);
			f_menuSprite.SetNumberValue("number_01_s_yellow0", Work.systemData.numCoins, MenuSprite.AlignmentType.Right);
		}
	}

	/// <summary> Shows the bar. </summary>
	public void Open()
	{
		f_opened = true;
		f_menuSprite.SetVisible(true);
	}

	/// <summary> Hides the bar; while closed no shop is chosen. </summary>
	public void Close()
	{
		f_opened = false;
		f_menuSprite.SetVisible(false);
	}

	public void EnableButton()
	{
		f_menuSprite.EnableButton("button_s_moneyshop");
		f_menuSprite.EnableButton("button_s_coinshop");
	}

	public void DisableButton()
	{
		f_menuSprite.DisableButton("button_s_moneyshop");
		f_menuSprite.DisableButton("button_s_coinshop");
	}

	/// <summary>
	/// Sets the draw layer (z).
	/// </summary>
	public void SetLayer(float layer)
	{
		f_menuSprite.SetPosition(0, 0, layer);
	}

	/// <summary>
	/// The shop chosen by a click, answered only in the frame after the click (a hidden or
	/// disabled button gives Unset), so a caller returning from the shop does not see it again.
	/// </summary>
	public PurchaseSelect GetPurchaseSelect()
	{
		if (f_menuSprite.IsButtonDecided("button_s_moneyshop"))
		{
			return PurchaseSelect.Money;
		}
		if (f_menuSprite.IsButtonDecided("button_s_coinshop"))
		{
			return PurchaseSelect.Coin;
		}
		return PurchaseSelect.Unset;
	}
}
