/*
 * Draws the base control background and then, for archive toolbars with a nonzero status, a
 * status-colored border on the left, bottom and right edges, leaving the top open.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate.ArchiveToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Timeline.Archive
{
	public class ArchiveToolbarRenderer : GraphicControlRenderer
	{
		public override void DrawBackground(IGraphicControl control, IGraphics graphics)
		{
			base.DrawBackground(control, graphics);

			IArchiveToolbar archiveToolbar = control as IArchiveToolbar;
			if (archiveToolbar != null)
			{
				if (archiveToolbar.StatusBorder != 0)
				{
					// The status color's alpha is forced to 255, so the border is always opaque.
					Color color = Color.FromArgb(255, StatusBorderHelper.GetColor(archiveToolbar.StatusBorder));

					// Edges sit two pixels inside the width and height. The left line is 5 wide
					// and the others are 3 wide; the right line runs up to y = -1.
					OpenGLHelper.DrawLine( //left
						new Point(0, 0),
						new Point(0, archiveToolbar.Height - 2),
						color, 5);

					OpenGLHelper.DrawLine( // bottom
						new Point(0, archiveToolbar.Height - 2),
						new Point(archiveToolbar.Width - 2, archiveToolbar.Height - 2),
						color, 3);
					//right
					OpenGLHelper.DrawLine( new Point(archiveToolbar.Width-2, archiveToolbar.Height-2), new Point(archiveToolbar.Width-2, -1), color, 3 );
				}
			}
		}
	}
}
