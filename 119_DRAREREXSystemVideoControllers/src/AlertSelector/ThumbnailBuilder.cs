/*
 * Builds and refreshes alert thumbnail controls for the alert selector. CreateAlertInfo turns a
 * business-layer alert plus its camera adapter and archives into an AlertInfo, or null.
 * CreateThumbnail wraps that info in an AlertThumbnail with its own bordered video frame and
 * renderer. UpdateThumbnail refreshes the tooltip and border of an existing thumbnail from newer
 * info. Border colour follows severity, but only for closed alerts.
 */
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.GraphicControls.VideoFrame;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;
using DRAREREX.System.Video.Controls.AlertSelector;

namespace DRAREREX.System.Video.Controllers.AlertSelector
{
    public partial class ThumbnailBuilder
    {
        /// <summary>
        /// Skin id given to every AlertThumbnail created by this builder.
        /// </summary>
        public const string ALERT_THUMBNAIL_SKIN_ID = "82b098ce-f7fa-4669-9226-4d3aacc46b47";

        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<ThumbnailBuilder>();

        private readonly IUIControlsFactory _controlsFactory;


        public ThumbnailBuilder(IUIControlsFactory controlsFactory)
        {
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
        }

        public IAlertThumbnail CreateThumbnail(IAlertInfo alertInfo)
        {
            var videoFrameRenderer = _controlsFactory.CreateBorderedVideoFrameRenderer();
            // Each thumbnail gets its own renderer and bordered frame; nothing is shared between
            // thumbnails.
            var borderVideoFrame = new BorderedVideoFrame("{4F7EBE1A-F2AF-4698-8744-E826A2810B0F}", _controlsFactory, videoFrameRenderer, null);

            AlertThumbnail thumbnail = new AlertThumbnail(ALERT_THUMBNAIL_SKIN_ID, _controlsFactory, borderVideoFrame, alertInfo,
                _controlsFactory.CreateImageButtonRenderer());
            // The info is also kept in Tag, and video metadata display is switched on for the
            // frame.
            thumbnail.Tag = alertInfo;
            thumbnail.Frame.ShowVideoMetadata = true;
            // The first border colour comes from the info the thumbnail was built with.
            setBorderColorBySeverity(thumbnail);
            return thumbnail;
        }

        /// <summary>
        /// Returns the same instance it was given. Only the tooltip and the border use the new
        /// info; the thumbnail's stored AlertInfo is not replaced here.
        /// </summary>
        public IAlertThumbnail UpdateThumbnail(IAlertThumbnail thumbnail, IAlertInfo alertInfo)
        {
            thumbnail.SetToolTip(alertInfo.Caption, alertInfo.Description);
            setBorderColorBySeverity(thumbnail, alertInfo);

            return thumbnail;
        }

        public IAlertInfo CreateAlertInfo(IAlert alert, ICameraAdapter cameraAdapter, IArchiveDataSource[] archives)
        {
            // A missing camera adapter or missing archives give null without reading the alert.
            if ((cameraAdapter == null) || (archives == null))
                return null;

            try
            {
                DRAREREX.BusinessLayer.Contracts.DetectorEventDetails.DetectorEventArgs alertEvent = alert.DetectorEvent;

                // An alert with no detector event gets DetectorType.NONE and passes a null event
                // on.
                DetectorType detectorType = alertEvent != null
                    ? alertEvent.Type
                    : DetectorType.NONE;

                IAlertInfo thumbnailInfo = new AlertInfo(alert.Id, cameraAdapter,
                    archives, alert.ArchiveName,
                    alert.GetDetectorTime(),
                    alert.Priority,
                    alert.State, detectorType, alertEvent,alert.GetUserName(), AlertTooltip.GetAlertTooltipText(alert, alertEvent, cameraAdapter));
                return thumbnailInfo;
            }
            catch (global::System.Exception ex)
            {
                // Any failure while building the info is logged and treated like missing inputs:
                // the method returns null.
                Log.Error(ex, "CreateAlertInfo failed.");
            }
            return null;
        }

        private void setBorderColorBySeverity(IAlertThumbnail thumbnail)
        {
            setBorderColorBySeverity(thumbnail, thumbnail.AlertInfo);
        }

        /// <summary>
        /// Open alerts return early and keep whatever border they already have. Closed alerts get
        /// Warning orange, Alert red, Normal forest green, and any other severity dark gray.
        /// </summary>
        private void setBorderColorBySeverity(IAlertThumbnail thumbnail, IAlertInfo alertInfo)
        {
            if (!alertInfo.State.Closed)
            {
                return;
            }

            global::System.Drawing.Color borderColor = global::System.Drawing.Color.DarkGray;

            switch (alertInfo.Severity)
            {
                case Norvivio.Bl.Events.AlertState.Types.ESeverity.Warning:
                    borderColor = global::System.Drawing.Color.Orange;
                    break;
                case Norvivio.Bl.Events.AlertState.Types.ESeverity.Alert:
                    borderColor = global::System.Drawing.Color.Red;
                    break;
                case Norvivio.Bl.Events.AlertState.Types.ESeverity.Normal:
                    borderColor = global::System.Drawing.Color.ForestGreen;
                    break;
            }

            thumbnail.BorderColor = borderColor;
        }
    }
}
