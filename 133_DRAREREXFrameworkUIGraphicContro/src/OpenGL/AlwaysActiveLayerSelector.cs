namespace DRAREREX.Framework.UI.GraphicControls.OpenGL
{
	using DRAREREX.Framework.UI.Contracts;
	using DRAREREX.Framework.UI.Contracts.GraphicControls;

	/// <summary>
	/// This implementation of ILayerSelector interface ensures that all layers will be drawn constantly
	/// </summary>
	public class AlwaysActiveLayerSelector
		: ILayerSelector
	{
		#region ILayerSelector Members

		/// <summary>
		/// Every layer counts as active, so all layers are always drawn.
		/// </summary>
		public bool IsLayerActive(IGraphicControlLayer layer)
		{
			return true;
		}

		#endregion
	}
}
