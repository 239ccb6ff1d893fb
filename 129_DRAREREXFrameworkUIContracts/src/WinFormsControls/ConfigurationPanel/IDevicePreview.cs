/*
 * Declares the device preview control. It takes a video frame as its preview source and a top
 * control above it. It exposes its time box, PTZ position and zoom controls, the toggle switching
 * them, and a sound level. Changes of its preview size and video aspect ratio are reported by
 * events.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System;
    using System.Drawing;

    public interface IDevicePreview : IWinFormsControl
    {
        GraphicControls.TimeBox.ITimeBox TimeBox { get; }

        float VideoAspectRatio { get; }

        GraphicControls.Button.ToggleButton.IToggleButton VideoFramePtzControlsSwitcher { get; }

        GraphicControls.VideoFrame.PTZ.IVideoFramePTZPosition VideoFramePtzPosition { get; }

        GraphicControls.VideoFrame.PTZ.IVideoFramePTZZoom VideoFramePtzZoom { get; }
        
        Size PreviewSize { get; }

        bool ShowTrackingParams { get; set; }

        event EventHandler PreviewSizeChanged;

        event EventHandler VideoAspectRatioChanged;

        void SetTopControl(ITopControlForDevicePreview topControl);

        void SetPreviewSource(GraphicControls.VideoFrame.IVideoFrame previewControl);

        void RemovePreviewSource();

        GraphicControls.SoundLevel.ISoundLevel SoundLevel { get; }
    }
}
