/*
 * Shows status logos and a status label over a video frame's background widget, choosing them from
 * the frame's state each time Update runs. The constructor puts a spring layout on the frame's
 * background image and anchors the status label at its bottom center. ApplyStyle then creates up
 * to four image-box logos from the style's skin ids. Update walks a fixed priority of conditions
 * and shows at most one logo with its text; the background alpha changes at once, but the logo and
 * label appear only after a 2000 ms delay polled on frame-timer ticks. The same timer handler also
 * fades the background in and out after a recent alarm.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using Axiom.Core;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using SpringLayout = DRAREREX.Framework.UI.Layouts.SpringLayout;
using Padding = System.Windows.Forms.Padding;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    /// <summary>
    /// Owns the logo and label controls it creates, and writes the alpha and visibility of the
    /// frame's background image. Logos stay null until ApplyStyle supplies their skin ids, and
    /// every show method skips a null logo.
    /// </summary>
    public sealed class VideoSourceStatus : IDisposable
    {
        public const string VIDEO_FRAME_STATUS_LABEL_SKIN_ID = "{393FC06B-7AF5-41a5-86F2-C3966BFD9373}";
        public const string NO_SOURCE_LOGO_IMAGE_BOX_SKIN_ID = "{6881A298-F819-4352-806D-24AE0DFA2D12}";
        public const string CONNECTION_BROKEN_LOGO_IMAGE_BOX_SKIN_ID = "{917A925C-991F-4aee-ACF8-8243618F78E6}";
        public const string NO_ARCHIVE_LOGO_IMAGE_BOX_SKIN_ID = "{6A529D85-5D24-487c-853E-33D6E99E022E}";
        private const string NO_SOURCE_LOGO_CONTROL_NAME = "No source logo";
        private const string NO_CONTENT_LOGO_CONTROL_NAME = "No content logo";
        private const string CONNECTION_BROKEN_CONTROL_NAME = "Connection broken logo";
        private const string NO_ARCHIVE_CONTROL_NAME = "No archive logo";
        /// <summary>
        /// Serves three roles: the alarm window and render-stall limit in seconds, the starting
        /// alpha of the alarm pulse, and the step the pulse alpha moves by on each tick.
        /// </summary>
        private const int LIVE_RENDER_EXPIRED_SECONDS = 10;
        /// <summary>
        /// Gap in seconds allowed between now and the last rendered live frame before the render
        /// stall is checked at all.
        /// </summary>
        private const int LIVE_RENDER_DIFF_SECONDS = 3;
        private IImageBox _noSourceLogo;
        private IImageBox _connectionBrokenLogo;
        private IImageBox _noArchiveLogo;
        private IImageBox _noContentLogo;
        private ILabel _statusLabel;
        private readonly IGraphicControlsFactory _controlFactory;
        private readonly SpringLayout _layoutManager;
        private readonly VideoFrame _videoFrame;
        private readonly IWidget _videoFrameBackgroundControl;
        private IGraphicControl _currentLogo;
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<VideoSourceStatus>();
        /// <summary>
        /// Last alpha written through setVideoBackgroundAlpha, or read in the constructor; it is
        /// put back whenever the background image's skin is applied.
        /// </summary>
        private byte _videoBackgroundAlpha;
        /// <summary>
        /// Non-null only while a logo reveal is pending; timer ticks compare its elapsed time
        /// against the delay.
        /// </summary>
        private Stopwatch _stopWatchForLogo;
        private IFrameTimer _timerForLogo;
        private IFrameTimer _timerForJustAlarmed;
        /// <summary>
        /// True while the alarm pulse is raising the background alpha, false while it is lowering
        /// it.
        /// </summary>
        private bool _direction;

        /// <summary>
        /// The label is created last because it needs the background control and its layout to be
        /// set up first.
        /// </summary>
        public VideoSourceStatus(IGraphicControlsFactory controlFactory, VideoFrame videoFrame)
        {
            _controlFactory = Guard.ArgumentNotNull(controlFactory, "controlFactory");
            _videoFrame = Guard.ArgumentNotNull(videoFrame, "videoFrame");
            _videoFrame.ClientSizeChanged += videoFrame_ClientSizeChanged;
            _layoutManager = new SpringLayout();
            _videoFrameBackgroundControl = videoFrame.VideoBackgroundImage;
            _videoFrameBackgroundControl.Layout = _layoutManager;
            _videoFrameBackgroundControl.IsEnabled = false;
            // Seeds the cached alpha with the image's current value, so a skin applied before any
            // status is shown keeps that value.
            _videoBackgroundAlpha = videoFrame.VideoBackgroundImage.Alpha;
            _videoFrame.VideoBackgroundImage.SkinApplied += videoBackgroundImage_SkinApplied;
            initializeFrameStatusLabel();
        }

        /// <summary>
        /// A null style is logged and leaves the existing logos untouched. Each logo is rebuilt, so
        /// calling this again swaps in the new skins.
        /// </summary>
        public void ApplyStyle(IVideoFrameStyle style)
        {
            if (style == null)
            {
                Log.Error("Style for VideoFrame is null");
                return;
            }
            initializeLogo(ref _noSourceLogo, style.NoSourceLogoSkinId, NO_SOURCE_LOGO_CONTROL_NAME);
            initializeLogo(ref _noContentLogo, style.NoContentLogoSkinId, NO_CONTENT_LOGO_CONTROL_NAME);
            initializeLogo(ref _noArchiveLogo, style.NoArchiveLogoSkinId, NO_ARCHIVE_CONTROL_NAME);
            initializeLogo(ref _connectionBrokenLogo, style.ConnectionBrokenLogoSkinId, CONNECTION_BROKEN_CONTROL_NAME);
        }

        /// <summary>
        /// Passing false skips the hiding step, so the current logo and label stay as they are and
        /// any show call below restarts the reveal delay.
        /// </summary>
        public void Update(bool hide = true)
        {
            if (hide) hideAllLogos();
            // The order of checks is the priority. Import progress comes first, then a broken
            // connection with a stale texture, an unsupported panomorph lens, and a missing
            // archive record. After those, linked and activated frames are handled, and last the
            // unlinked or inactive frames. At most one show method runs per call.
            if (_videoFrame.ReplicationProgress != null)
            {
                // Appends the integer progress to the localized prefix, for example 42 gives
                // "...42%". The background is opaque only until content has ever arrived.
                showLogoControl(_noContentLogo, DRAREREX.Framework.UI.LocalizableResources.StringResources.VideoFrame_ImportProgress + String.Format("{0}%", _videoFrame.ReplicationProgress.Value), !_videoFrame.IsContentReceivedEver);
            }
            else
                if (_videoFrame.IsConnectionBroken && isVideoTextureExpired())
                    showConnectionBrokenImage();
                else
                    if (_videoFrame.Panomorph.IsPanomorphUnsupported)
                        showNonPanomorphLensImage();
                    else
                        if (_videoFrame.VideoData != null && _videoFrame.VideoData.InArchiveMode && _videoFrame.IsArchiveRecordAbsent)
                            showNoArchiveImage();
                        else
                            if (_videoFrame.IsVideoSourceLinked && _videoFrame.IsActivated)
                            {
                                // Selecting the frame cancels an alarm pulse that is running.
                                if (_videoFrame.IsSelected && _timerForJustAlarmed != null)
                                {
                                    stopJustAlarmed();
                                }
                                else
                                    if (_videoFrame.JustAlarmedTime != DateTime.MinValue)
                                    {
                                        // An alarm 4 s old with no pulse running starts a pulse.
                                        // One 12 s old, or any alarm while a pulse already runs,
                                        // goes to the else branch.
                                        if ((DateTime.UtcNow - _videoFrame.JustAlarmedTime).TotalSeconds < LIVE_RENDER_EXPIRED_SECONDS && _timerForJustAlarmed == null)
                                        {
                                            _videoFrame.SetJustAlarmedBackgroundImage(true);
                                            // Starts the pulse at alpha 10, nearly transparent;
                                            // timer ticks then raise it.
                                            setVideoBackgroundAlpha(LIVE_RENDER_EXPIRED_SECONDS);
                                            _direction = true;
                                            _videoFrame.VideoBackgroundImage.IsVisible = true;
                                            // Starting the pulse also resets JustAlarmedTime to
                                            // MinValue.
                                            showJustAlarmedDuringASecond();
                                        }
                                        else
                                        {
                                            // The stale alarm time is cleared only when no pulse
                                            // is running, since the running pulse reads that time
                                            // to decide when to stop.
                                            if (_timerForJustAlarmed == null) _videoFrame.JustAlarmedTime = DateTime.MinValue;
                                        }
                                    }
                                    else
                                    {
                                        // When access is allowed and no content has arrived, a
                                        // missing or virtual camera adapter counts as having no
                                        // source. A real camera shows the loading logo instead.
                                        if (_videoFrame.IsAccessToArchiveRecordRestricted)
                                            showAccessToArchiveRecordRestrictedImage();
                                        else
                                            if (!_videoFrame.IsContentReceived)
                                                if (_videoFrame.VideoData == null || _videoFrame.VideoData.CameraAdapter == null || _videoFrame.VideoData.CameraAdapter.IsVirtual)
                                                    showNoSourceImages();
                                                else
                                                    showNoContentImage();
                                    }
                            }
                            else
                                if (_videoFrame.IsConnectionBroken && isVideoTextureExpired())
                                    showConnectionBrokenImage();
                                else
                                    if (!_videoFrame.IsContentReceived)
                                        showNoSourceImages();
        }

        /// <summary>
        /// Detaches the label, background-skin and timer handlers.
        /// </summary>
        public void Dispose()
        {
            _statusLabel.SkinApplied -= statusLabel_SkinApplied;
            _statusLabel.VisibleChanged -= statusLabel_VisibleChanged;
            _videoFrame.VideoBackgroundImage.SkinApplied -= videoBackgroundImage_SkinApplied;
            unsubscribeFromAlarmed();
            unsubscribeFromLogo();
        }

        /// <summary>
        /// Detaching must come before the field is cleared, because timer_Elapsed treats a non-null
        /// field as a running pulse.
        /// </summary>
        private void unsubscribeFromAlarmed()
        {
            if (_timerForJustAlarmed == null) return;
            _timerForJustAlarmed.Elapsed -= timer_Elapsed;
            _timerForJustAlarmed = null;
        }

        private void unsubscribeFromLogo()
        {
            if (_timerForLogo == null) return;
            _timerForLogo.Elapsed -= timer_Elapsed;
            _timerForLogo = null;
        }

        /// <summary>
        /// Returns true when no content has been received. For live video it returns true only if
        /// the last rendered frame is more than 3 s from now in either direction and rendering has
        /// been elapsed for over 10 s. For example, 5 s since the last frame and a 12 s
        /// RenderElapsed gives true. Every other case returns false.
        /// </summary>
        private bool isVideoTextureExpired()
        {
            if (_videoFrame.IsContentReceived)
            {
                if (_videoFrame.VideoData is { InLiveMode: true })
                {
                    if (Math.Abs((DateTime.UtcNow - _videoFrame.VideoData.LastRenderedFrameTime).TotalSeconds) > LIVE_RENDER_DIFF_SECONDS)
                        return _videoFrame.VideoData.RenderElapsed.TotalSeconds > LIVE_RENDER_EXPIRED_SECONDS;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Keeps the cache and the image in step, so a later skin application restores this value.
        /// </summary>
        private void setVideoBackgroundAlpha(byte value)
        {
            _videoBackgroundAlpha = value;
            _videoFrame.VideoBackgroundImage.Alpha = value;
        }

        private void initializeFrameStatusLabel()
        {
            _statusLabel = _controlFactory.CreateLabel(VIDEO_FRAME_STATUS_LABEL_SKIN_ID);
            _statusLabel.Layer = _videoFrame.Layer;
            _statusLabel.SkinApplied += statusLabel_SkinApplied;
            _statusLabel.VisibleChanged += statusLabel_VisibleChanged;
            _videoFrameBackgroundControl.Controls.Add(_statusLabel);
            setConstraintsOfStatusLabel();
        }

        private void showNoSourceImages()
        {
            // A linked source gets an empty text, which keeps the label hidden when the reveal
            // fires. An unlinked source gets the "no source linked" text.
            showLogoControl(_noSourceLogo,
                _videoFrame.IsVideoSourceLinked ? "" : DRAREREX.Framework.UI.LocalizableResources.StringResources.VideoFrame_NoSourceLinked, true);
        }

        private void showNoContentImage()
        {
            showLogoControl(_noContentLogo, DRAREREX.Framework.UI.LocalizableResources.StringResources.Global_Loading);
        }

        private void showConnectionBrokenImage()
        {
            // The background stays opaque only while no frame was ever received and the last frame
            // is not being shown. Otherwise it is dimmed to alpha 200.
            bool isBackgroundVisible = !_videoFrame.IsContentReceivedEver && !_videoFrame.ShowLastFrame;
            showLogoControl(_connectionBrokenLogo, DRAREREX.Framework.UI.LocalizableResources.StringResources.VideoFrame_ConnectionBroken,
                isBackgroundVisible, 200);
        }

        private void showNonPanomorphLensImage()
        {
            bool isBackgroundVisible = !_videoFrame.IsContentReceivedEver && !_videoFrame.ShowLastFrame;
            // Reuses the connection-broken logo, with only the text telling the two states apart.
            showLogoControl(_connectionBrokenLogo, DRAREREX.Framework.UI.LocalizableResources.StringResources.VideoFrame_NonPanomorphLens,
                isBackgroundVisible);
        }

        private void showNoArchiveImage()
        {
            showLogoControl(_noArchiveLogo, DRAREREX.Framework.UI.LocalizableResources.StringResources.VideoFrame_NoArchive);
        }

        private void showAccessToArchiveRecordRestrictedImage()
        {
            showLogoControl(_noArchiveLogo, DRAREREX.Framework.UI.LocalizableResources.StringResources.VideoFrame_AccessToArchiveRecordRestricted, true);
        }

        private void hideAllLogos()
        {
            // The background is left visible while an alarm pulse runs, so the fade is not cut
            // off.
            if (_timerForJustAlarmed == null) _videoFrameBackgroundControl.IsVisible = false;
            if (_noContentLogo != null) _noContentLogo.IsVisible = false;
            if (_noSourceLogo != null) _noSourceLogo.IsVisible = false;
            if (_connectionBrokenLogo != null) _connectionBrokenLogo.IsVisible = false;
            if (_noArchiveLogo != null) _noArchiveLogo.IsVisible = false;
            _currentLogo = null;
            setTextOfStatusLabel(String.Empty);
            _statusLabel.IsVisible = false;
        }

        private void showLogoControl(IGraphicControl logo, string videoFrameStatusText)
        {
            // Default background rule: opaque until any content has ever been received.
            showLogoControl(logo, videoFrameStatusText, !_videoFrame.IsContentReceivedEver);
        }

        private void showLogoControl(IGraphicControl logo, string videoFrameStatusText, bool isBackgroundVisible, byte alpha = 0)
        {
            // A style without a skin id for this logo leaves it null, and then nothing is shown.
            if (logo == null) return;
            // When the style hides status text, the label keeps the empty text set by hideAllLogos
            // and so never becomes visible.
            if (_videoFrame.Style.IsVideoFrameStatusVisible) setTextOfStatusLabel(videoFrameStatusText);
            _currentLogo = logo;
            setConstraintsOfLogo(logo);
            // Opaque 255 when the background should cover the video, otherwise the given alpha. It
            // is 0 by default and 200 for a broken connection.
            setVideoBackgroundAlpha(Convert.ToByte(isBackgroundVisible ? 255 : alpha));
            // The label background takes the complementary alpha: 255 gives 0, 200 gives 55, and 0
            // gives 255. This keeps the label readable over visible video.
            _statusLabel.BackgroundAlpha = Convert.ToByte(255 - _videoFrame.VideoBackgroundImage.Alpha);
            // Only starts the delay here; the logo itself stays hidden until the timer reveals it.
            showLogoAndLabelInASecond();
            _videoFrameBackgroundControl.Layer = _videoFrame.Layer;
            _videoFrameBackgroundControl.IsVisible = true;
        }

        /// <summary>
        /// Calls while a pulse is running are ignored. Resetting JustAlarmedTime to MinValue makes
        /// the tick handler end the pulse at its first low point, unless the frame sets a new alarm
        /// time before then.
        /// </summary>
        private void showJustAlarmedDuringASecond()
        {
            if (_timerForJustAlarmed != null)
                return;
            _timerForJustAlarmed = ServiceLocator.GetInstance<IFrameTimer>();
            _timerForJustAlarmed.Elapsed += timer_Elapsed;

            _videoFrame.JustAlarmedTime = DateTime.MinValue;
        }

        /// <summary>
        /// The stopwatch and timer are created once per pending reveal. Repeated calls only restart
        /// the stopwatch, so the 2000 ms delay counts from the last call.
        /// </summary>
        private void showLogoAndLabelInASecond()
        {
            if (_stopWatchForLogo == null)
            {
                _stopWatchForLogo = new Stopwatch();
                _timerForLogo = ServiceLocator.GetInstance<IFrameTimer>();
                _timerForLogo.Elapsed += timer_Elapsed;
            }
            _stopWatchForLogo.Restart();
        }

        /// <summary>
        /// Shared by both timers. The pulse part runs only while a pulse timer exists. Starting at
        /// 10, the alpha rises in steps of 10 to 240 over 23 ticks, then falls to 50 over 19 ticks.
        /// The byte casts cannot overflow, since the highest result is 249 and the lowest is 41.
        /// </summary>
        private void timer_Elapsed(object sender, EventArgs e)
        {
            if (_timerForJustAlarmed != null)
            {
                if (_direction)
                {
                    if (_videoFrame.VideoBackgroundImage.Alpha < 240)
                        setVideoBackgroundAlpha((byte)(_videoFrame.VideoBackgroundImage.Alpha + LIVE_RENDER_EXPIRED_SECONDS));
                    else
                        _direction = !_direction;

                }
                else
                {
                    if (_videoFrame.VideoBackgroundImage.Alpha > 50)
                        setVideoBackgroundAlpha((byte)(_videoFrame.VideoBackgroundImage.Alpha - LIVE_RENDER_EXPIRED_SECONDS));
                    else
                    {
                        _direction = !_direction;
                        // With the alarm time reset to MinValue the elapsed time is huge, so the
                        // pulse stops at this low point.
                        if ((DateTime.UtcNow - _videoFrame.JustAlarmedTime).TotalSeconds > LIVE_RENDER_EXPIRED_SECONDS)
                            stopJustAlarmed();
                    }
                }
            }
            // Once more than 2000 ms have passed since the last show request, the chosen logo is
            // revealed. The label is revealed only if it fits, and the reveal timer is released.
            if (_stopWatchForLogo != null)
                if (_stopWatchForLogo.ElapsedMilliseconds > 2000)
                {
                    if (_currentLogo != null)
                        _currentLogo.IsVisible = true;
                    showStatusLabelIfCanFit();
                    _stopWatchForLogo.Stop();
                    _stopWatchForLogo = null;
                    unsubscribeFromLogo();
                }
        }

        /// <summary>
        /// Restores an opaque background and hides the image. The next Update may then show it
        /// again through a logo.
        /// </summary>
        private void stopJustAlarmed()
        {
            unsubscribeFromAlarmed();
            _videoFrame.VideoBackgroundImage.IsVisible = false;
            setVideoBackgroundAlpha(255);
            _videoFrame.SetJustAlarmedBackgroundImage(false);
        }

        /// <summary>
        /// Old constraints are removed first so repeated calls don't stack them. When the label is
        /// visible, the logo's bottom is raised by the font size; a 12-point font gives 12 units.
        /// The logo is centered on the label.
        /// </summary>
        private void setConstraintsOfLogo(ILayoutableControl logo)
        {
            _layoutManager.RemoveLayoutControl(logo);
            int yCoordDifference = _statusLabel.IsVisible ? ((int)_statusLabel.Style.FontParams.Font.GetFont().Size) : 0;
            _layoutManager.SetConstraint(Edge.Bottom, logo, -yCoordDifference, Edge.Bottom, _statusLabel);
            _layoutManager.SetConstraint(Edge.CenterX, logo, 0, Edge.CenterX, _statusLabel);
            ((ILayoutItem)_videoFrameBackgroundControl).InvalidateLayout();
        }

        private void setConstraintsOfStatusLabel()
        {
            // The label sits at the bottom center of the background, and every logo is positioned
            // relative to it.
            _layoutManager.SetConstraint(Edge.Bottom, _statusLabel, 0, Edge.Bottom, _videoFrameBackgroundControl);
            _layoutManager.SetConstraint(Edge.CenterX, _statusLabel, 0, Edge.CenterX, _videoFrameBackgroundControl);
        }

        private void setTextOfStatusLabel(string text)
        {
            _statusLabel.Text = text;
            // Only the width follows the text; the height set on skin application is kept.
            _statusLabel.Size = new Size(_statusLabel.GetRequiredWidth(_statusLabel.Text), _statusLabel.Height);
        }

        private void showStatusLabelIfCanFit()
        {
            // The label is shown only if the style allows it, the text is non-empty, and the frame
            // is at least as large as the label's preferred size in both dimensions.
            _statusLabel.IsVisible = _videoFrame.Style.IsVideoFrameStatusVisible &&
                _statusLabel.Text != String.Empty && _videoFrame.Width >= _statusLabel.PreferredSize.Width && _videoFrame.Height >= _statusLabel.PreferredSize.Height;
        }

        private void videoFrame_ClientSizeChanged(object sender, EventArgs e)
        {
            // Only a visible label is re-checked. A label hidden for lack of room is not shown
            // again here when the frame grows.
            if (_statusLabel.IsVisible) showStatusLabelIfCanFit();
        }

        private void statusLabel_SkinApplied(object sender, EventArgs e)
        {
            // Minimum width 60, with the height taken from the skin's composite background image.
            _statusLabel.MinimumSize = new Size(60, _statusLabel.CompositeBackgroundImage.Size.Height);
            _statusLabel.Padding = new Padding(5, 3, 5, 3);
            _statusLabel.Size = new Size(_statusLabel.Width, _statusLabel.CompositeBackgroundImage.Size.Height);
        }

        private void statusLabel_VisibleChanged(object sender, EventArgs e)
        {
            // The logo's vertical offset depends on whether the label is visible, so the
            // constraints are rebuilt.
            if (_currentLogo != null) setConstraintsOfLogo(_currentLogo);
        }

        private void videoBackgroundImage_SkinApplied(object sender, EventArgs e)
        {
            _videoFrame.VideoBackgroundImage.Alpha = _videoBackgroundAlpha;
        }

        /// <summary>
        /// The old logo is hidden, removed from the layout and the controls, and cleared as the
        /// current logo. An empty skin id then leaves the field null.
        /// </summary>
        private void initializeLogo(ref IImageBox logo, string skinId, string name)
        {
            if (logo != null)
            {
                logo.IsVisible = false;
                _layoutManager.RemoveLayoutControl(logo);
                _videoFrameBackgroundControl.Controls.Remove(logo);
                if (ReferenceEquals(_currentLogo, logo)) _currentLogo = null;
                logo = null;
            }
            if (String.IsNullOrEmpty(skinId)) return;
            logo = _controlFactory.CreateImageBox(skinId);
            logo.Name = name;
            _videoFrameBackgroundControl.Controls.Add(logo);
        }
    }

    /// <summary>
    /// Serializable style data. ApplyStyle reads the four logo skin ids, and
    /// IsVideoFrameStatusVisible decides whether status text is set and shown.
    /// </summary>
    [Serializable]
    public class VideoFrameStyle : IVideoFrameStyle
    {
        public int DetectorLineWidth { get; set; }
        public string DetectorObjectWidthImage { get; set; }
        public string DetectorObjectHeightImage { get; set; }
        public string DetectorObjectColorImage { get; set; }
        public string DetectorObjectLifetimeImage { get; set; }
        public ushort DetectorLineDashMask { get; set; }

        public Color MetadataMaskColor { get; set; }
        public string LogoBackground { get; set; }
        public string LogoJustAlarmedBackground { get; set; }
        public string HoveredBackground { get; set; }
        public bool IsVideoFrameStatusVisible { get; set; }
        
        /// <summary>
        /// A null or empty id means that logo is not created.
        /// </summary>
        public string NoSourceLogoSkinId { get; set; }
        public string NoContentLogoSkinId { get; set; }
        public string ConnectionBrokenLogoSkinId { get; set; }
        public string NoArchiveLogoSkinId { get; set; }

        public Color InclusionZoneLineColor { get; set; }
        public Color InclusionZoneLineSecondaryColor { get; set; }

        public Color IgnoreZoneLineColor { get; set; }
        public Color IgnoreZoneLineSecondaryColor { get; set; }

        public Color InsideColor { get; set; }
    }
}
