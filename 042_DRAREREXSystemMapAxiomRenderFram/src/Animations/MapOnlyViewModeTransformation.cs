using System;
using System.Drawing;
using Axiom.Animating;

namespace DRAREREX.System.Map.AxiomRenderFramework.Animations
{
   /// <summary>
   /// Moves the scene's projection between the layout's (the map below the cells) and the map-only view's; the
   /// direct direction goes to the map-only view, the inverse back to the map with the layout.
   /// </summary>
   class MapOnlyViewModeTransformation : BaseBidirectionalAnimation<MapOnlyViewModeTransformationKeyFrameState>
   {
      private NumericAnimationTrack[] _projectionTracks;

      /// <summary>
      /// Raised when the transformation is over, whichever way it went.
      /// </summary>
      public event EventHandler Completed
      {
         add
         {
            DirectAnimationCompleted += value;
            InverseAnimationCompleted += value;
            }
         remove
         {
            DirectAnimationCompleted -= value;
            InverseAnimationCompleted -= value;
            }
         }

      public MapOnlyViewModeTransformation(string name, float animationLength, MapScene scene) : base(name, animationLength, scene)
      {
         setupAnimation(scene);
         }

      public void ToMapOnlyMode()
      {
         StartDirectAnimation();
         }

      public void ToMapAndLayoutMode()
      {
         StartInverseAnimation();
         }

      protected override void SetAnimationTrackKeyFrames(MapOnlyViewModeTransformationKeyFrameState startKeyFrameState, MapOnlyViewModeTransformationKeyFrameState endKeyFrameState)
      {
         var start = startKeyFrameState.XkratorProjection;
         var end = endKeyFrameState.XkratorProjection;
         setKeyFrames(_projectionTracks[0], start.X, end.X);
         setKeyFrames(_projectionTracks[1], start.Y, end.Y);
         setKeyFrames(_projectionTracks[2], start.Width, end.Width);
         setKeyFrames(_projectionTracks[3], start.Height, end.Height);
         }

      private void setupAnimation(MapScene scene)
      {
         Animation.InterpolationMode = InterpolationMode.Linear;
         _projectionTracks = new[]
         {
            createTrack(0, new XkratorProjectionAnimableValue(scene, r => r.X, (r, v) => new RectangleF(v, r.Y, r.Width, r.Height))),
            createTrack(1, new XkratorProjectionAnimableValue(scene, r => r.Y, (r, v) => new RectangleF(r.X, v, r.Width, r.Height))),
            createTrack(2, new XkratorProjectionAnimableValue(scene, r => r.Width, (r, v) => new RectangleF(r.X, r.Y, v, r.Height))),
            createTrack(3, new XkratorProjectionAnimableValue(scene, r => r.Height, (r, v) => new RectangleF(r.X, r.Y, r.Width, v))),
            };
         }

      private NumericAnimationTrack createTrack(ushort handle, AnimableValue value)
      {
         var track = Animation.CreateNumericTrack(handle, value);
         track.CreateKeyFrame(0f);
         track.CreateKeyFrame(AnimationLength);
         return track;
         }

      private static void setKeyFrames(NumericAnimationTrack track, float startValue, float endValue)
      {
         ((NumericKeyFrame)track.KeyFrames[0]).NumericValue = startValue;
         ((NumericKeyFrame)track.KeyFrames[1]).NumericValue = endValue;
         }
      }
}
