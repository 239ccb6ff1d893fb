using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector
{
    public class ApplyLayoutArgs : EventArgs
    {
        /// <summary>
        /// Fixed at construction; the id is passed on as given, without checks.
        /// </summary>
        public Guid LayoutId { get; private set; }

        /// <summary>
        /// Cameras to show, given by their positions in the camera list.
        /// </summary>
        public NumberRange CameraRange { get; private set; }

        public ApplyLayoutArgs(Guid layoutId)
        {
            LayoutId = layoutId;
        }

        public ApplyLayoutArgs(Guid layoutId, NumberRange cameraRange) : this(layoutId)
        {
            CameraRange = cameraRange;
        }
    }
}
