/*
 * Implements a layer selector that reports every graphic control layer as active; subclasses may
 * override the check.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL
{
	public class AlwaysActiveLayerSelector : ILayerSelector
	{
		#region ILayerSelector Members

		public virtual bool IsLayerActive(IGraphicControlLayer layer)
		{
			return true;
		}

		#endregion
	}
}
