/*
 * Declares the preview of a text source over a camera. It holds a selected camera, an area as a
 * RectangleF and an opacity, and each has its own change event. It can show or remove the camera's
 * video frame and fill its camera selector from a source object.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System;
    using System.Drawing;

    using GraphicControls.VideoFrame;

    using DRAREREX.Framework.Utility;

    public interface ITextSourcePreview : IWinFormsControl
    {
        #region Properties

        string SelectedCamera { get; set; }

        RectangleF Area { get; set; }

        double Opacity { get; set; }

        Size PreviewSize { get; }

        int CameraSelectorHeight { get; }

        #endregion

        event EventHandler PreviewSizeChanged;

        event DataEventHandler<RectangleF> AreaChanged;

        event DataEventHandler<double> OpacityChanged;

        event DataEventHandler<string> CameraSelected;

        void ProcessContentUpdate();

        void ShowCameraPreview(IVideoFrame previewControl);

        void RemoveCameraPreview();

        void SetCameraSelectorSource(object source);
    }
}
