/*
 * Thumbnail button that shows one camera's video frame above its caption and keeps the frame's
 * size matched to the video's aspect ratio. The constructor adds the frame, constrains it in the
 * spring layout and wires the video data through the VideoData property, which subscribes to the
 * source's size changes. CalcSize runs on each size change of the thumbnail and after the first
 * rendered frame. Until a texture exists, the aspect ratio falls back to 16:9 and a one-shot
 * handler waits for rendering. Dispose detaches the handlers it attached, partly by assigning null
 * to VideoData.
 */
using System;
using System.Drawing;
using Norvivio.Bl.Security;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Utility;



namespace DRAREREX.Framework.UI.GraphicControls.Thumbnail
{
    public class CameraThumbnail : Thumbnail, ICameraThumbnail
    {
        public const string VIDEO_FRAME_SKIN_ID = "{ABC6BB22-963F-4eb4-BFA0-2D81FFDD73F0}";
        public const string CONNECTION_BROKEN_LOGO_IMAGE_BOX_SKIN_ID = "{76D6F88E-36FE-4941-B6BC-FA96F4EA9449}";

        protected readonly IVideoFrame VideoFrame;

        public CameraThumbnail(string skinId, IUIControlsFactory factory, IVideoFrame videoFrame, ICameraInfo cameraInfo, IImageButtonRenderer renderer, String caption)
            : base(skinId, factory, caption, renderer)
        {
            CameraInfo = Guard.ArgumentNotNull(cameraInfo, nameof(cameraInfo));
            VideoFrame = Guard.ArgumentNotNull(videoFrame, nameof(videoFrame));
            // Assigning the frame's own data back through the setter subscribes to its size
            // changes and, if no texture has been rendered yet, to its next rendered frame.
            VideoData = VideoFrame.VideoData;

            SizeChanged += this_SizeChanged;

            VideoFrame.IsVideoSourceLinked = true;
            VideoFrame.IsEnabled = false;

            // Power users may see privacy video only on explicit command; for everyone else it is
            // forbidden.
            VideoFrame.AllowShowPrivacyVideo = SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.Feature_PowerUser)
                ? PrivacyVideoShowing.OnlyByUserCommand
                : PrivacyVideoShowing.Forbidden;

            Controls.Add(VideoFrame);
            Controls.BringToFront(VideoFrame);
            VideoFrame.ContentReceivedChanged += videoFrame_ContentReceivedChanged;

            var r = Layout as SpringLayout;
            // Top and left edges follow this control's, and the bottom edge sits at offset -1 from
            // its bottom; the frame's size itself is set by CalcSize.
            r.SetConstraint(Edge.Top, VideoFrame, 0, Edge.Top, this);
            r.SetConstraint(Edge.Left, VideoFrame, 0, Edge.Left, this);
            r.SetConstraint(Edge.Bottom, VideoFrame, -1, Edge.Bottom, this);
            
            IsFocusable = false;
        }

        public bool IsContentReceived
        {
            get => VideoFrame.IsContentReceived;
            set => VideoFrame.IsContentReceived = value;
        }

        public IVideoData VideoData
        {
            get => VideoFrame.VideoData;

            set
            {
                // Handlers come off the outgoing data first, so a replaced source no longer calls
                // into this thumbnail. Only the size handler is added here; the rendered-frame
                // handler is added by GetCurrentAspectRatio, whose return value is discarded in
                // this call.
                if (VideoData != null)
                {
                    VideoData.ActualVideoSourceSizeChanged -= videoData_ActualVideoSourceSizeChanged;
                    VideoData.LastRenderedFrameTimeChanged -= videoData_LastRenderedFrameTimeChanged;
                }
                VideoFrame.VideoData = value;

                if (value != null)
                {
                    value.ActualVideoSourceSizeChanged += videoData_ActualVideoSourceSizeChanged;
                    GetCurrentAspectRatio();
                }
            }
        }

        public override void Dispose()
        {
            SizeChanged -= this_SizeChanged;
            VideoFrame.ContentReceivedChanged -= videoFrame_ContentReceivedChanged;
            VideoData = null;
            base.Dispose();
        }

        public ICameraInfo CameraInfo { get; }

        public Size ViewportSize => VideoFrame.Size;

        public void SetConnectionBrokenState(bool isConnectionBroken)
        {
            VideoFrame.IsConnectionBroken = isConnectionBroken;
        }

        public void ProcessContentUpdate()
        {
            VideoFrame.ProcessContentUpdate();
        }

        private void this_SizeChanged(object sender, EventArgs e)
        {
            CalcSize();
        }

        protected virtual void CalcSize()
        {
            if (Size.Width == 0 || Size.Height == 0)
            {
                return;
            }

            // The video gets the height left after the caption label and its vertical margin: 200
            // px with a 20 px label and a 10 px margin leaves 170 px. A remainder of zero or less
            // leaves the frame size unchanged.
            var calculatedClientHeight = Size.Height - TextLabel.Height - SimpleButtonStyle.TextMargin.Vertical;

            if (calculatedClientHeight <= 0)
            {
                return;
            }

            VideoFrame.Size = VideoHelper.CorrectVideoSize(new Size(ClientSize.Width, calculatedClientHeight), GetCurrentAspectRatio());
        }

        protected virtual void OnActualVideoSourceSizeChanged()
        {
            Invalidate();
        }

        protected virtual void OnContentReceivedChanged()
        {
        }

        protected float GetCurrentAspectRatio()
        {
            // Missing data, a missing texture and an empty texture all count as no picture yet.
            var isTextureEmpty = VideoData?.Texture?.IsEmpty ?? true;

            if (isTextureEmpty)
            {
                if (VideoData != null)
                {
                    // Removing before adding keeps a single subscription however often this runs
                    // before the first frame, for example on every resize.
                    VideoData.LastRenderedFrameTimeChanged -= videoData_LastRenderedFrameTimeChanged;
                    VideoData.LastRenderedFrameTimeChanged += videoData_LastRenderedFrameTimeChanged;
                }

                return 16f / 9f;
            }

            return VideoHelper.GetAspectRatio(VideoFrame.VideoData.Texture.VideoSourceSize);
        }

        private void videoData_LastRenderedFrameTimeChanged(object sender, EventArgs e)
        {
            ((IVideoData)sender).LastRenderedFrameTimeChanged -= videoData_LastRenderedFrameTimeChanged;
            // The handler has just removed itself, so it fires once per wait; CalcSize then asks
            // for the ratio again, which sets up a new wait if the texture is still empty.
            CalcSize();
        }

        private void videoData_ActualVideoSourceSizeChanged(object sender, EventArgs e)
        {
            OnActualVideoSourceSizeChanged();
        }

        private void videoFrame_ContentReceivedChanged(object sender, EventArgs e)
        {
            OnContentReceivedChanged();
        }
    }
}
