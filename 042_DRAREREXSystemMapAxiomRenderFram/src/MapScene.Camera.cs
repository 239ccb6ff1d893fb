using global::System;
using Axiom.Math;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// The scene camera's state: where it stands, the way it looks (heading, pitch and roll, as PointExtension's
    /// ToCameraOrientation gives them) and its vertical field of view. The immersion mode's states move it.
    /// </summary>
    public partial class MapScene
    {
        public event EventHandler StateTransitionCompleted;

        /// <summary>
        /// The camera's current state.
        /// </summary>
        public CameraState CameraState => new CameraState
        {
            Orientation = Camera.ParentNode?.Orientation.ToCameraOrientation() ?? Vector3.Zero,
            Center = Camera.ParentNode?.Position ?? Vector3.Zero,
            FOV = (Real)Camera.FieldOfView,
            Zoom = MapZoom,
        };

        /// <summary>
        /// The camera's heading, pitch and roll; null while the camera hangs on no node.
        /// </summary>
        public Vector3? CameraOrientation => Camera.ParentNode?.Orientation.ToCameraOrientation();

        /// <summary>
        /// Puts the camera in the state and then raises StateTransitionCompleted. The scene runs no camera animation
        /// of its own, so an animated transition also ends at once.
        /// </summary>
        public void SetCameraState(CameraState state, bool animated)
        {
            var node = Camera.ParentNode;
            if (state == null || node == null)
                return;
            IsStateTransitionInProgress = true;
            node.Position = state.Center;
            node.Orientation = state.Orientation.ToOrientation();
            Camera.FieldOfView = state.FOV;
            node.Update(false, true);
            IsStateTransitionInProgress = false;
            StateTransitionCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The state of a camera standing at the position with the orientation and field of view given (the image
        /// plane is the one it looks at).
        /// </summary>
        internal CameraState GetCameraState(Quaternion orientation, Vector3 position, double fieldOfView, MapImagePlane plane)
        {
            return new CameraState
            {
                Orientation = orientation.ToCameraOrientation(),
                Center = position,
                FOV = fieldOfView,
                Zoom = MapZoom,
            };
        }

        /// <summary>
        /// The way a camera of the given heading, pitch and roll looks (a camera looks along its -Z).
        /// </summary>
        public static Vector3 GetCameraDirection(Vector3 cameraOrientation) => cameraOrientation.ToOrientation() * -Vector3.UnitZ;

        /// <summary>
        /// The up vector of a camera of the given heading, pitch and roll.
        /// </summary>
        public static Vector3 GetCameraUp(Vector3 cameraOrientation) => cameraOrientation.ToOrientation() * Vector3.UnitY;
    }
}
