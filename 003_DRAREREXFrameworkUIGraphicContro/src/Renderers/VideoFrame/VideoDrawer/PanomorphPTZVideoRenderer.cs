/*
 * Draws the dewarped mesh as a perspective pan-tilt-zoom view. The projection uses the
 * controller's field of view and output size ratio, and the model is rotated before all of its
 * indices are drawn.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.Utility;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame.VideoDrawer
{
    public class PanomorphPTZVideoRenderer : BasePanomorphModeVideoRenderer
    {
        public PanomorphPTZVideoRenderer(IDewarpController wrapper) : base(wrapper)
        {
        }

        #region Overriden BasePanomorphModeVideoRenderer members

        public override void RenderModel(global::System.Drawing.Rectangle videoRectangle)
        {
            base.RenderModel(videoRectangle);

            // Since the camera stays fixed looking down negative Z, the view rotation is applied
            // inversely to the model, combined with the picture sphere orientation.
            Axiom.Math.Quaternion quaternion = Wrapper.Dewarp.Orientation.Inverse()*Wrapper.Dewarp.PictureSphereOrientation;
            var mat = Matrix4d.CreateFromQuaternion(new Quaterniond(quaternion.x, quaternion.y, quaternion.z, quaternion.w));
            GL.MultMatrix(ref mat);
            DrawVideo(Wrapper.IndexArray.Length);
        }

        protected override void SetProjection()
        {
            // Near and far planes of 0.1 and 100 bound the depth range.
            Matrix4d projection = Matrix4d.CreatePerspectiveFieldOfView(Wrapper.Dewarp.RealFov, Wrapper.OutputVideoSize.Ratio(), 0.1f, 100f);
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadMatrix(ref projection);
        }

        #endregion
    }
}
