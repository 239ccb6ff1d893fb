/*
 * Shared base for PTZ dewarp modes. It moves between an immersive mesh and a flat ellipse mesh
 * depending on zoom, and it fills an intermediate mesh between the two for zoom levels outside the
 * immersive view.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.Panomorph.PanomorphModes
{
    public abstract class BasePTZDewarpMode : BaseDewarpMode
    {
        protected BasePTZDewarpMode()
        {
            PanomorphViewType = BusinessLayer.Contracts.Configuration.Panomorph.PanomorphViewType.Ptz;
            MeshCenterOffset = Size.Empty;
        }

        /// <summary>
        /// IsImmersiveView decides whether the immersive mesh or the blended intermediate mesh is
        /// drawn.
        /// </summary>
        public override Vertex3D[] GetVertexArray(float zoom)
        {
            if (!IsImmersiveView(zoom))
                return IntermediateVerticesArr;
            return ImmersiveVerticesArr;
        }

        public override void CalculateIntermediateMesh(float zoom)
        {
            if (IntermediateVerticesArr == null) return;
            if (IsImmersiveView(zoom)) return;

            // t grows linearly with zoom: it is 0 when zoom equals the first constant and 1 at
            // their sum, 180, where positions equal the flat mesh. The loop assumes the
            // intermediate and flat arrays are as long as the immersive one. Texture coordinates
            // stay immersive.
            var t = (float)((zoom - 137.50987083139756)/42.49012916860244);
            for (var i = 0; i < ImmersiveVerticesArr.Length; i++)
            {
                IntermediateVerticesArr[i].x = t*(FlatEllipseVerticesArr[i].x - ImmersiveVerticesArr[i].x) + ImmersiveVerticesArr[i].x;
                IntermediateVerticesArr[i].y = t*(FlatEllipseVerticesArr[i].y - ImmersiveVerticesArr[i].y) + ImmersiveVerticesArr[i].y;
                IntermediateVerticesArr[i].z = t*(FlatEllipseVerticesArr[i].z - ImmersiveVerticesArr[i].z) + ImmersiveVerticesArr[i].z;

                IntermediateVerticesArr[i].u = ImmersiveVerticesArr[i].u;
                IntermediateVerticesArr[i].v = ImmersiveVerticesArr[i].v;
            }
        }
    }
}
