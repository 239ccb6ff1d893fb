/*
 * Draws the dewarped mesh flat under an orthographic projection for the surround view, with
 * horizontal units in radians of pan. The visible height is the field of view, and the width is
 * that value times the output size ratio. The mesh is shifted by the pan and drawn once for each
 * 2π period the view overlaps, so panning past an edge wraps around.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.Utility;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame.VideoDrawer
{
	public class PanomorphPerimetricVideoRenderer : BasePanomorphModeVideoRenderer
	{
		public PanomorphPerimetricVideoRenderer(IDewarpController wrapper) : base(wrapper)
		{
		}

		#region Overriden BasePanomorphModeVideoRenderer members

		public override void RenderModel(global::System.Drawing.Rectangle videoRectangle)
		{
			base.RenderModel(videoRectangle);

			global::System.Drawing.PointF pan = Wrapper.Dewarp.PanTilt;
			double normalizedFov = Wrapper.Dewarp.RealFov * Wrapper.OutputVideoSize.Ratio();
			// Rounded left and right image points
			int startIndex = (int) Math.Floor((-pan.X - normalizedFov/2.0 + Math.PI/2.0)/Math.PI/2.0);
			int endIndex = (int) Math.Floor((-pan.X + normalizedFov/2.0 + Math.PI)/Math.PI/2.0);

			GL.Translate(pan.X + startIndex*(Math.PI*2), -pan.Y, 0);

			// We have maximum 2 additional images. When we get out of image bounds we move back to valid points in texture coordinates
			for (int i = startIndex; i <= endIndex; i++)
			{
				if (i > startIndex)
				{
					// Each later copy sits one full turn, 2π, to the right of the previous one.
					GL.Translate(Math.PI*2, 0, 0);
				}
				DrawVideo(Wrapper.IndexArray.Length);
			}
		}

	    protected override void SetProjection()
	    {
	        double normalizedFov = Wrapper.Dewarp.RealFov;
	        double normalizedWidth = normalizedFov*Wrapper.OutputVideoSize.Ratio();

	        Matrix4d mat = Matrix4d.CreateOrthographicOffCenter(
	            -normalizedWidth/2.0, normalizedWidth/2.0,
	            -normalizedFov/2.0, normalizedFov/2.0,
	            -100,
	            100);
	        GL.MatrixMode(MatrixMode.Projection);
	        GL.LoadMatrix(ref mat);
	    }

	    #endregion
	}
}
