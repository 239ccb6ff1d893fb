// Stand-in for Axiom.Core.Camera of the Axiom 3D engine: the viewpoint a scene is rendered from. Plain: no rendering here.
namespace Axiom.Core
{
    public class Camera : Frustum
    {
        public string Name { get; set; }

        public bool AutoAspectRatio { get; set; }

        public Math.Vector3 DerivedPosition => ParentNode?.DerivedPosition ?? Math.Vector3.Zero;

        public Math.Quaternion DerivedOrientation => ParentNode?.DerivedOrientation ?? Math.Quaternion.Identity;

        /// <summary>
        /// The way the camera looks relative to its node: a camera looks along -Z.
        /// </summary>
        public Math.Vector3 Direction => -Math.Vector3.UnitZ;
    }
}
