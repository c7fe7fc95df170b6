/// <summary>
/// "Connecting" indicator shown around store and network waits: one animation, drawn in front
/// of everything else (the tips layer).
/// </summary>
public class Loading : Task
{
	/// <summary> Kind of indicator, the same values as Dialog.LoadingInfoType. </summary>
	public enum LoadingInfoType
	{
		Loading = (int)Dialog.LoadingInfoType.Loading,
		Connecting = (int)Dialog.LoadingInfoType.Connecting,
	}

	// アニメーション
	private AnimationSprite f_animationSprite = null;

	public override void OnAwake()
	{
		base.OnAwake();

		f_animationSprite = AddSprite("AnimationSprite", "animationSprite") as AnimationSprite;
	}

	/// <summary>
	/// Chooses the indicator and its position, and shows it.
	/// </summary>
	public void SetLoadingInfo(LoadingInfoType loadingInfoType, float x, float y)
	{
		ShowLoadingInfo(f_animationSprite, (Dialog.LoadingInfoType)loadingInfoType, x, y, ConstParams.LAYER_TIPS);
	}

	public void SetVisible(bool visible)
	{
		f_animationSprite.SetVisible(visible);
	}

	/// <summary>
	/// Plays the "Loading" or "Connecting" animation on the sprite at (x, y, layer) on the 2D
	/// layer and shows it. Dialog's tips show theirs the same way.
	/// </summary>
	public static void ShowLoadingInfo(AnimationSprite animationSprite, Dialog.LoadingInfoType loadType, float x, float y, float layer)
	{
		// 「Loading・Connecting」を設定
		if (loadType == Dialog.LoadingInfoType.Loading)
		{
			animationSprite.PlayAnimation("tips_nowloading_ssa");
		}
		else
		{
			animationSprite.PlayAnimation("tips_connecting_ssa");
		}

		// レイヤー
		animationSprite.SetRenderTarget(8, true);
		// 位置
		animationSprite.SetPosition(x, y, layer);
		// 表示
		animationSprite.SetVisible(true);
	}
}
