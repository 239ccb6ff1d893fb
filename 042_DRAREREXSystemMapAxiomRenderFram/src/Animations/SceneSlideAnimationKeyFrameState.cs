/*
 * One end of a scene slide: the map plane's incline and the scene node's position.
 */
using Axiom.Math;

namespace DRAREREX.System.Map.AxiomRenderFramework.Animations
{
   class SceneSlideAnimationKeyFrameState
   {
      public float MapIncline { get; set; }

      public Vector3 ScenePosition { get; set; }
      }
}
