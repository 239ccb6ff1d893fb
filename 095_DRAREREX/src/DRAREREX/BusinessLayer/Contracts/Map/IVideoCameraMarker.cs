/*
 * A map marker for a video camera, holding its field of view, immersion data and video frame
 * arrangement. It also has a read-only VideoOn flag and an event raised when the field of view
 * changes.
 */
using System;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public interface IVideoCameraMarker : IMarker
    {
        #region == Properties ==


        VideoCameraFieldOfView FieldOfView { get; set; }

        VideoCameraImmersionData ImmersionData { get; set; }

        CameraVideoFrameArrangement VideoFrameArrangement { get; set; }

        bool VideoOn { get; }

        #endregion

        #region == Events ==

        event EventHandler FieldOfViewChanged; 
        #endregion
    }
}
