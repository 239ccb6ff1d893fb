/*
 * Moves a map scene's top viewport position from a given start to a given end over the animation
 * length, using one numeric track with two keyframes. Start and Stop both rewind the time to zero,
 * so each run begins at the start position.
 */
using Axiom.Animating;
using Axiom.Math;

namespace DRAREREX.System.Map.AxiomRenderFramework.Animations
{
   using Contracts;

   internal class MapTopViewportPositionAnimation : BaseAnimation
   {
      private NumericAnimationTrack _animationTrack;

      public MapTopViewportPositionAnimation(string name, float startMapTopViewportPosition, float endMapTopViewportPosition, float animationLength, IMapScene mapScene)
         : base(name, animationLength, mapScene)
      {
         setupAnimation(startMapTopViewportPosition, endMapTopViewportPosition);
         }

      public void Start()
      {
         Time = 0f;
         BaseStart();
         }

      public override void Stop()
      {
         Time = 0f;
         base.Stop();
         }

      private void setupAnimation(Real startMapTopViewportPosition, Real endMapTopViewportPosition)
      {
         var animableValue = new MapTopViewportPositionAnimableValue(Scene);
         animableValue.SetCurrentStateAsBaseValue();

         // The keyframe values are fixed here at construction; no member of this class changes
         // them afterwards, so a different range needs a new instance.
         _animationTrack = Animation.CreateNumericTrack(0, animableValue);
         _animationTrack.CreateKeyFrame(0f);
         _animationTrack.CreateKeyFrame(AnimationLength);

         ((NumericKeyFrame)_animationTrack.KeyFrames[0]).NumericValue = startMapTopViewportPosition;
         ((NumericKeyFrame)_animationTrack.KeyFrames[1]).NumericValue = endMapTopViewportPosition;
         }
      }
}
