/*
 * Moves the scene camera's parent node and changes the camera's field of view together, using a
 * node track and a numeric field-of-view track in linear interpolation mode. Callers set the start
 * and end states with SetAnimationTrackKeyFrames before Start. The field of view is stored on its
 * track as 1/tan(fov/2). The animation counts as complete when the base check passes or when the
 * camera already matches the end state exactly, and completion raises Completed.
 */
using System;
using Axiom.Animating;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Animations
{
   internal class SceneCameraTransformation : BaseAnimation
   {
      private NodeAnimationTrack _transformAnimationTrack;

      private NumericAnimationTrack _fovAnimationTrack;

      /// <summary>
      /// Each instance is named with a new GUID string, so no two instances share a name.
      /// </summary>
      public SceneCameraTransformation(float animationLength, IMapScene scene) : base(Guid.NewGuid().ToString(), animationLength, scene)
      {
         setupAnimation();
         }

      public SceneCameraTransformationKeyFrameState StartKeyFrameState { get; private set; }

      public SceneCameraTransformationKeyFrameState EndKeyFrameState { get; private set; }

      public event EventHandler Completed;

      public void Start()
      {
         Time = 0f;
         BaseStart();
         }

      /// <summary>
      /// Must run before Start, because CheckCompleted reads EndKeyFrameState, which stays null
      /// until this method sets it. Keyframes 0 and 1 exist from setupAnimation.
      /// </summary>
      public void SetAnimationTrackKeyFrames(SceneCameraTransformationKeyFrameState startKeyFrameState, SceneCameraTransformationKeyFrameState endKeyFrameState)
      {
         StartKeyFrameState = startKeyFrameState;
         EndKeyFrameState = endKeyFrameState;

         var startTransformationKeyFrame = (TransformKeyFrame)_transformAnimationTrack.KeyFrames[0];
         var endTransformationKeyFrame = (TransformKeyFrame)_transformAnimationTrack.KeyFrames[1];

         var startFovKeyFrame = (NumericKeyFrame)_fovAnimationTrack.KeyFrames[0];
         var endFovKeyFrame = (NumericKeyFrame)_fovAnimationTrack.KeyFrames[1];

         setKeyFrame(startTransformationKeyFrame, startFovKeyFrame, startKeyFrameState);
         setKeyFrame(endTransformationKeyFrame, endFovKeyFrame, endKeyFrameState);
         }

      protected override bool CheckCompleted()
      {
         // The exact match on position, orientation and field of view ends the animation early
         // when the camera already sits at the end state, for example when the start and end
         // states are equal.
         return base.CheckCompleted() ||
                (Scene.Camera.ParentNode.Position == EndKeyFrameState.Position &&
                 Scene.Camera.ParentNode.Orientation == EndKeyFrameState.Orientation &&
                 Scene.Camera.FieldOfView == EndKeyFrameState.FieldOfView);
         }

      protected override void NotifyComplete()
      {
         // The handler is copied to a local before the null check, so an unsubscribe between the
         // check and the call cannot leave a null delegate to invoke.
         EventHandler completed = Completed;
         if (completed != null)
         {
            completed(this, EventArgs.Empty);
            }
         }

      private void setKeyFrame(TransformKeyFrame transformKeyFrame, NumericKeyFrame fovKeyFrame, SceneCameraTransformationKeyFrameState keyFrameState)
      {
         // The field of view goes through the same conversion that CameraFieldOfViewAnimableValue
         // uses, because that value's SetValue expects 1/tan(fov/2), not radians.
         fovKeyFrame.NumericValue = CameraFieldOfViewAnimableValue.ConvertFovToAnimableValue(keyFrameState.FieldOfView);
         transformKeyFrame.Translate = keyFrameState.Position;
         transformKeyFrame.Rotation = keyFrameState.Orientation;
         }

      private void setupAnimation()
      {
         Animation.InterpolationMode = InterpolationMode.Linear;
         // The node track drives the camera's parent node, so position and orientation apply to
         // that node and not to the camera itself. The field-of-view track uses handle 1.
         _transformAnimationTrack = Animation.CreateNodeTrack(0, Scene.Camera.ParentNode);
         _transformAnimationTrack.CreateKeyFrame(0f);
         _transformAnimationTrack.CreateKeyFrame(AnimationLength);

         _fovAnimationTrack = Animation.CreateNumericTrack(1, new CameraFieldOfViewAnimableValue(Scene.Camera));
         _fovAnimationTrack.CreateKeyFrame(0f);
         _fovAnimationTrack.CreateKeyFrame(AnimationLength);
         }

      protected override void dispose(bool disposeManagedResources)
      {
         if (!IsDisposed)
         {
            if (disposeManagedResources)
            {
               Completed = null;
               }
            }
         base.dispose(disposeManagedResources);
         }
      }
}
