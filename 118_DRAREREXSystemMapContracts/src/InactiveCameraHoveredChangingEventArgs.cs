/*
 * Event data carrying a camera's name and a hover permission flag that receivers may change.
 */
using System;

namespace DRAREREX.System.Map.Contracts
{
    public class InactiveCameraHoveredChangingEventArgs : EventArgs
    {
        public string CameraName
        {
            get;
            private set;
        }

        public bool CanBeHovered { get; set; }

        public InactiveCameraHoveredChangingEventArgs(string cameraName)
        {
            CameraName = cameraName;

            // Starts false, so the flag is true only if code sets it after construction.
            CanBeHovered = false;
        }
    }
}
