// Stand-in for Axiom.Core.Frustum of the Axiom 3D engine: a perspective view volume attached to a scene node, with its
// view and projection matrices. Plain: no rendering here.
using Axiom.Math;

namespace Axiom.Core
{
    public class Frustum
    {
        public Node ParentNode { get; set; }

        /// <summary>
        /// The vertical field of view, in radians (the engine's default is 45 degrees).
        /// </summary>
        public Radian FieldOfView { get; set; } = System.Math.PI / 4;

        public Real AspectRatio { get; set; } = 4.0 / 3.0;

        public Real Near { get; set; } = 100;

        public Real Far { get; set; } = 100000;

        public Matrix4 ProjectionMatrix
        {
            get
            {
                double cotangent = 1.0 / System.Math.Tan((Real)FieldOfView / 2);
                double near = Near, far = Far;
                return new Matrix4(
                    cotangent / AspectRatio, 0, 0, 0,
                    0, cotangent, 0, 0,
                    0, 0, -(far + near) / (far - near), -2 * far * near / (far - near),
                    0, 0, -1, 0);
            }
        }

        /// <summary>
        /// The inverse of the node's world transform: scene points into the frustum's own space (looking along -Z).
        /// </summary>
        public Matrix4 ViewMatrix
        {
            get
            {
                var orientation = ParentNode?.DerivedOrientation ?? Quaternion.Identity;
                var position = ParentNode?.DerivedPosition ?? Vector3.Zero;
                var inverse = orientation.Inverse();
                return Matrix4.FromRotationAndTranslation(inverse, -(inverse * position));
            }
        }
    }
}
