/*
 * Draws a status-colored border around a custom substrate when its status is nonzero, either as a
 * full rectangle outline or as three lines with the bottom left open.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.Utility;
using OpenTK.Graphics.OpenGL;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
	public class CustomSubstrateRenderer : GraphicControlRenderer, ICustomSubstrateRenderer
	{
		#region ICustomSubstrateRenderer Members

		public void Draw(IBaseCustomSubstrate substrate)
		{
			if (substrate.StatusBorder != 0)
			{
				Color color = StatusBorderHelper.GetColor(substrate.StatusBorder);
				Rectangle borderBounds = substrate.BorderBounds;
				// With a bottom border, the whole rectangle is outlined at width 2 and the method
				// returns, skipping the three-line path.
				if (substrate.DrawBottomBorder)
				{
					OpenGLHelper.DrawRectangleBorder(2, borderBounds.Location, new Point(borderBounds.Right, borderBounds.Bottom), color);
					return;
				}

				// Without it, the left, top and right edges are drawn at width 3.
				OpenGLHelper.DrawLine(new Point(borderBounds.Location.X, borderBounds.Bottom), borderBounds.Location, color, 3);
				OpenGLHelper.DrawLine(borderBounds.Location, new Point(borderBounds.Right, borderBounds.Top), color, 3);
				OpenGLHelper.DrawLine(new Point(borderBounds.Right, borderBounds.Top), new Point(borderBounds.Right, borderBounds.Bottom), color, 3);
			}
		}

		#endregion
	}
}
