/*
 * A disposable graphics area that carries a settable widget image.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;

namespace DRAREREX.Framework.UI.Contracts
{
	public interface IRectangularArea : IGraphicsArea, IDisposable
	{
		IWidgetImage Images { get; set; }
	}
}
