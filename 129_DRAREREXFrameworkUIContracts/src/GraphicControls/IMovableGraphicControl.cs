/*
 * Adds a settable RelativeLocation, held as a PointF, to a graphic control.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	public interface IMovableGraphicControl : IGraphicControl
	{
		PointF RelativeLocation { get;
			set; }
	}
}
