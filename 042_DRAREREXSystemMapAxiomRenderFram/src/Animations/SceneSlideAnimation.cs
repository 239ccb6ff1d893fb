/*
 * Slides the map scene node between two positions while changing the map plane's incline, forward
 * to open the scene and backward to close it. The base class passes start and end states to
 * SetAnimationTrackKeyFrames, which writes the positions into the node track's translations and
 * the inclines into the numeric track. SceneOpened and SceneClosed map onto the base class's
 * direct and inverse completion events.
 */
using System;
using Axiom.Animating;
using Axiom.Math;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework.Animations
{
   class SceneSlideAnimation : BaseBidirectionalAnimation<SceneSlideAnimationKeyFrameState>
   {
      private NumericAnimationTrack _mapInclineAnimationTrack;

      private NodeAnimationTrack _sceneNodeAnimationTrack;

      public event EventHandler SceneOpened
      {
         add { DirectAnimationCompleted += value; }
         remove { DirectAnimationCompleted -= value; }
         }

      public event EventHandler SceneClosed
      {
         add { InverseAnimationCompleted += value; }
         remove { InverseAnimationCompleted -= value; }
         }

      public SceneSlideAnimation(string name, float animationLength, IMapScene scene) : base(name, animationLength, scene)
      {
         setupAnimation();
         }

      public void StartOpening()
      {
         StartDirectAnimation();
         }

      public void StartClosing()
      {
         StartInverseAnimation();
         }

      protected override void SetAnimationTrackKeyFrames(SceneSlideAnimationKeyFrameState startKeyFrameState, SceneSlideAnimationKeyFrameState endKeyFrameState)
      {
         setNodeAnimationTrackKeyFrames(startKeyFrameState.ScenePosition, endKeyFrameState.ScenePosition);
         setMapInclineAnimationTrackKeyFrames(startKeyFrameState.MapIncline, endKeyFrameState.MapIncline);
         }

      /// <summary>
      /// Each track gets exactly two keyframes, at 0 and at AnimationLength. The setters below
      /// address them by index 0 and 1, so that count must stay.
      /// </summary>
      private void setupAnimation()
      {
         _sceneNodeAnimationTrack = Animation.CreateNodeTrack(0, Scene.MapSceneNode);
         _sceneNodeAnimationTrack.CreateNodeKeyFrame(0f);
         _sceneNodeAnimationTrack.CreateNodeKeyFrame(AnimationLength);

         _mapInclineAnimationTrack = Animation.CreateNumericTrack(0, new MapInclineAnimableValue(Scene.MapPlane));
         _mapInclineAnimationTrack.CreateKeyFrame(0f);
         _mapInclineAnimationTrack.CreateKeyFrame(AnimationLength);
         }

      /// <summary>
      /// Only the translation is keyed here; rotation and scale of these keyframes are not set by
      /// this class.
      /// </summary>
      private void setNodeAnimationTrackKeyFrames(Vector3 startValue, Vector3 endValue)
      {
         ((TransformKeyFrame)_sceneNodeAnimationTrack.KeyFrames[0]).Translate = startValue;
         ((TransformKeyFrame)_sceneNodeAnimationTrack.KeyFrames[1]).Translate = endValue;
         }

      /// <summary>
      /// These values reach MapInclineAnimableValue, which writes the interpolated incline straight
      /// to the map plane.
      /// </summary>
      private void setMapInclineAnimationTrackKeyFrames(Real startValue, Real endValue)
      {
         ((NumericKeyFrame)_mapInclineAnimationTrack.KeyFrames[0]).NumericValue = startValue;
         ((NumericKeyFrame)_mapInclineAnimationTrack.KeyFrames[1]).NumericValue = endValue;
         }
      }
}
