using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.TouchedStrategy
{
	/// <summary>
	/// This class is aggregation of methods necessary for <see cref="IVideoRevolvingFrameTouchedStrategy"/> operation.
	/// </summary>
	public static class MovingFragmentStrategyHelper
	{
		/// <summary>
		/// Gets new <see cref="Rectangle"/> with new x point, but with old image size calculating x point.
		/// </summary>
		/// <param name="x">
		/// A new x point.
		/// </param>
		/// <param name="control">
		/// Instance of <see cref="IGraphicControl"/>. 
		/// Helps to determine size and y point. 
		/// </param>
		/// <returns>
		/// Rectangle description with new x point.
		/// </returns>
		public static Rectangle GetControlClientRectangleWithNewXCoordinate(IGraphicControl control, int x)
		{
			// Only X is replaced; Y, Width and Height come from the current client rectangle. For
			// example, a control at (10, 20, 300x200) with x = -50 gives (-50, 20, 300x200).
			return new Rectangle(x, control.ClientRectangle.Y, control.ClientRectangle.Width, control.ClientRectangle.Height);
		}
	}
}
