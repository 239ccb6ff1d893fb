/*
 * Animates a video camera's sprite size between two sizes, forward on select and backward on
 * deselect, using one numeric track with keyframes at the start and end of the animation. The base
 * class passes the start and end sizes to SetAnimationTrackKeyFrames, which writes them into those
 * two keyframes as vectors through SpriteSizeAnimableValue.
 */
using System;
using System.Drawing;
using Axiom.Animating;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.Contracts.Entities;


namespace DRAREREX.System.Map.AxiomRenderFramework.Animations
{
   class CameraSelectAnimation : BaseBidirectionalAnimation<SizeF>
   {
      private NumericAnimationTrack _animationTrack;

      public IVideoCamera VideoCamera { get; private set; }

      public CameraSelectAnimation(string name, IVideoCamera videoCamera, float animationLength)
         : base(name, animationLength, videoCamera.Scene)
      {
         VideoCamera = Guard.ArgumentNotNull(videoCamera, "videoCamera");
         setupAnimation();
         }

      /// <summary>
      /// One subscription covers both directions: the handler is added to and removed from both
      /// completion events, so it fires after a select and after a deselect.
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

      public void StartSelect()
      {
         StartDirectAnimation();
         }

      public void StartDeselect()
      {
         StartInverseAnimation();
         }

      /// <summary>
      /// Time is rewound to zero before the base stop, so the animation sits at its first keyframe
      /// again.
      /// </summary>
      public override void Stop()
      {
         Time = 0f;
         base.Stop();
         }

      /// <summary>
      /// Creates exactly two keyframes, at 0 and at AnimationLength; SetAnimationTrackKeyFrames
      /// relies on indexes 0 and 1 existing.
      /// </summary>
      private void setupAnimation()
      {
         _animationTrack = Animation.CreateNumericTrack(0, new SpriteSizeAnimableValue(VideoCamera));
         _animationTrack.CreateKeyFrame(0f);
         _animationTrack.CreateKeyFrame(AnimationLength);
         }

      protected override void SetAnimationTrackKeyFrames(SizeF startKeyFrameState, SizeF endKeyFrameState)
      {
         ((NumericKeyFrame)_animationTrack.KeyFrames[0]).NumericValue = startKeyFrameState.ToVector2();
         ((NumericKeyFrame)_animationTrack.KeyFrames[1]).NumericValue = endKeyFrameState.ToVector2();
         }

      /// <summary>
      /// The camera reference is dropped only on a first managed disposal; the base disposal runs
      /// in every case.
      /// </summary>
      protected override void dispose(bool disposeManagedResources)
      {
         if (!IsDisposed)
         {
            if (disposeManagedResources)
            {
               VideoCamera = null;
               }
            }
         base.dispose(disposeManagedResources);
         }
      }
}
