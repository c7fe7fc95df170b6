/// <summary>
/// Render layers chosen by display area, for Sprite.SetRenderTarget(int).
/// </summary>
public static class RenderTargetRoot
{
	public static class DisplayAreaSystemType
	{
		/// <summary>
		/// The 2D/UI layer, 8 (SystemWork.RENDER_TARGET_2D is not const, so Work.RenderTarget.Render2D gives the value).
		/// </summary>
		public const int AutoSelect = (int)Work.RenderTarget.Render2D;
	}
}
