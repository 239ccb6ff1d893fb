/*
 * Read-only dewarping state. It holds Axiom.Math quaternions for orientation, pan and tilt, zoom,
 * view type, camera position and lens, field-of-view values, aspect ratio and output size. Its
 * methods give the required and zoomed video sizes and a bounding rectangle.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using Axiom.Math;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph
{
    public interface IBaseDewarpController
    {
        Quaternion Orientation { get; }
        Quaternion PictureSphereOrientation { get; }
        PointF PanTilt { get; }
        float ZoomValue { get; }
        PanomorphViewType ViewType { get; }
        PanomorphCameraPosition CameraPosition { get; }
        PanomorphLensDescription CameraLens { get; }
        float MaxRealFov { get; }
        float RealFov { get; }
        float AspectRatio { get; }
        bool IsInitialized { get; }
        System.Drawing.Size OutputVideoSize { get; }

        System.Drawing.Size GetRequiredVideoSize();
        /// <summary>
        /// Both size methods have one overload taking a video size and one without.
        /// </summary>
        System.Drawing.Size GetRequiredVideoSize(System.Drawing.Size videoSize);
        System.Drawing.Size GetZoomedVideoSize();
        System.Drawing.Size GetZoomedVideoSize(System.Drawing.Size videoSize);
        RectangleF GetBoundingRectangle();
    }
}
