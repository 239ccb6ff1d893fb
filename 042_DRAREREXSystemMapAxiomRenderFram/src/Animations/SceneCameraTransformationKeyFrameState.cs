/*
 * Holds one camera keyframe: the parent node's position and orientation, plus the field of view as
 * an angle.
 */
using Axiom.Math;

namespace DRAREREX.System.Map.AxiomRenderFramework.Animations
{
   internal class SceneCameraTransformationKeyFrameState
   {
      public Vector3 Position { get; set; }

      public Quaternion Orientation { get; set; }

      public Radian FieldOfView { get; set; }
      }
}
