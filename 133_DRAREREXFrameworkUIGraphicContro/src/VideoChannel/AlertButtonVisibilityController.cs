/*
 * Decides for one video channel whether the alert is shown as a button or as a live preview of the
 * alert video, and keeps that choice in the shared Control property. The presenter drives it
 * through ProcessButtonAppearance, ProcessCameraChanging and ProcessContentUpdate, while size
 * events from the preview re-check whether the preview still fits. Showing the preview asks the
 * IAlertPreviewFiller to attach video sized to the view's client area, and hiding it detaches that
 * video. Visibility depends on the appearance passed in, the external CanAlertControlBeVisible
 * flag, an activated archive on the camera, selection and size limits of 200 pixels. A click on
 * the button or a mouse-down on the preview raises AlertRaisedRequested, and Dispose detaches the
 * handlers and disposes the filler once.
 */
using System;
using System.Drawing;
using System.Linq;
using Norvivio.Bl.Security;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    public class AlertButtonVisibilityController : IAlertButtonVisibilityController
    {
        public const string VIDEO_FRAME_SKIN_ID = "{4F7EBE1A-F2AF-4698-8744-E826A2810B0F}";
        public const string ALERT_PREVIEW_SKIN_ID = "{5AD36AFD-24C2-45c7-B1DD-B799896C74F4}";
        public const string TRANSPARENCY_FRAME_SKIN_ID = "{164D577D-B38D-4EED-A5AA-3089D8848EB4}";

        #region Readonly & Static Fields

        private readonly IBusinessLayerProvider _businessProvider;
        private readonly VideoChannelElementsPresenter _presenter;

        private readonly IVideoChannelElementsView _view;

        #endregion
        #region Fields

        private IAlertPreviewFiller _alertPreviewFiller;
        /// <summary>
        /// Alpha stored by SetAlpha; it reaches the button only while Control is enabled, otherwise
        /// the style's deselected alpha is used instead.
        /// </summary>
        private byte _elementsAlpha;
        /// <summary>
        /// True when either the button or the processing panel appearance is not Invisible; set
        /// only in ProcessButtonAppearance, so until that first call neither the button nor the
        /// preview can become visible.
        /// </summary>
        private bool _isLogicallyVisible;
        /// <summary>
        /// External veto set by CanAlertControlBeVisible; starts true, so only an explicit false
        /// call blocks the button and preview.
        /// </summary>
        private bool _canBeVisible;
        #endregion

        private bool _isDisposed;

        /// <summary>
        /// Время, в теч. котрого отображается filename, для ALERT видео,
        /// находящегося в режиме "Перемотки." в мониторе. [2012-09-25 code review]
        /// </summary>
        private const int ALERT_DRAWDOWN_SHOW_TIME = 500; // ms (0.5s)

        /// <summary>
        /// Null until the first ProcessCameraChanging; while null, the HasActivatedArchive check
        /// fails and both button and preview stay hidden.
        /// </summary>
        private ICameraAdapter _cameraAdapter;

        /// <summary>
        /// Control starts as the button, and view events are subscribed at once, so Dispose is
        /// needed to release them. A null alertPreviewFiller skips all preview video work, although
        /// the preview frame itself can still be shown.
        /// </summary>
        public AlertButtonVisibilityController(VideoChannelElementsPresenter presenter, IAlertPreviewFiller alertPreviewFiller)
        {
            _businessProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();
            _presenter = presenter.ArgumentNotNull(nameof(presenter));
            _view = _presenter.View;
            Control = _view.AlertButton;
            _canBeVisible = true;
            _alertPreviewFiller = alertPreviewFiller;
            subscribeOnEvents();
        }

        #region IAlertButtonVisibilityController Members

        public event EventHandler AlertRaisedRequested;

        /// <summary>
        /// Re-evaluates visibility right away only when the preview is the current control; a
        /// button keeps its state until the next ProcessButtonAppearance.
        /// </summary>
        public void CanAlertControlBeVisible(bool visible)
        {
            _canBeVisible = visible;
            if (Control is IAlertPreview)
            {
                Control.IsVisible = isCanPreviewBeVisible();
            }
        }

        /// <summary>
        /// Reads the preview's own visibility, independent of which control is current.
        /// </summary>
        public bool IsAlertPreviewActive => ((IGraphicControl)_view.AlertPreview).IsVisible;

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Guarded by _isDisposed, so repeated calls do nothing after the first.
            if (_isDisposed) return;

            unsubscribeOnEvents();
            _cameraAdapter = null;

            if (_alertPreviewFiller != null)
            {
                _alertPreviewFiller.Dispose();
                _alertPreviewFiller = null;
            }
            _isDisposed = true;
        }

        #endregion

        /// <summary>
        /// Whichever of button or preview is active: makeAlertPreviewVisible(true) and the visible
        /// branch of makeAlertButtonVisible swap it, and handlers test "Control is IAlertPreview"
        /// to know they are in preview mode.
        /// </summary>
        private IGraphicControl Control { get; set; }

        /// <summary>
        /// Processes the alert button appearance.
        /// </summary>
        /// <param name="alertButtonAppearance">The alert button appearance.</param>
        /// <param name="alertProcessingPanelAppearance">The processing panel appearance.</param>
        /// <param name="isPreviewAvailable">true if preview is available.</param>
        public void ProcessButtonAppearance(AlertButtonAppearance alertButtonAppearance,
                                            AlertProcessingPanelAppearance alertProcessingPanelAppearance,
                                            bool isPreviewAvailable)
        {
            _isLogicallyVisible = alertButtonAppearance != AlertButtonAppearance.Invisible ||
                                  alertProcessingPanelAppearance != AlertProcessingPanelAppearance.Invisible;

            // An alert counts as active only for a Red appearance while the channel view itself is
            // visible.
            bool isAlertActive = alertButtonAppearance == AlertButtonAppearance.Red &&
                                 ((IGraphicControl)_view).IsVisible;
            bool isShowPreview = isAlertActive && isPreviewAvailable && isCanPreviewBeVisible();

            // Preview is handled first, so when the button is then shown Control ends up as the
            // button; if neither is shown, Control keeps its previous value.
            makeAlertPreviewVisible(isShowPreview);
            // Example: Red, preview available and allowed, so isShowPreview is true and the button
            // is hidden. Red without a preview shows an animated button. Any other appearance
            // shows a still button when logically visible, disabled only for White on a visible
            // view.
            makeAlertButtonVisible(
                isAlertActive && !isShowPreview || !isAlertActive && _isLogicallyVisible, isAlertActive,
                alertButtonAppearance == AlertButtonAppearance.White && ((IGraphicControl)_view).IsVisible);
        }

        public void ProcessCameraChanging(ICameraAdapter cameraAdapter)
        {
            // On a switch away from an existing camera the preview is detached and a plain, still,
            // enabled button is requested before the filler gets the new camera; the first call
            // skips this reset.
            if (_cameraAdapter != null)
            {
                makeAlertPreviewVisible(false);
                makeAlertButtonVisible(true, false, false);
            }

            _cameraAdapter = cameraAdapter;
            if (_alertPreviewFiller != null)
                _alertPreviewFiller.ReplaceCamera(cameraAdapter);
        }

        public void ProcessContentUpdate(global::System.Collections.Generic.IEnumerable<int> viewportIdCollection)
        {
            // Reacts only when the filler's viewport is among the updated ones.
            if (_alertPreviewFiller != null && viewportIdCollection.Contains(_alertPreviewFiller.ViewportId))
            {

                _view.AlertPreview.Frame.ProcessContentUpdate();

                DateTime lastRendererFrameTime = _alertPreviewFiller.LastRendererFrameTime;
                TimeSpan delta = lastRendererFrameTime.Subtract(_alertPreviewFiller.AlertTime);
                // Metadata is shown only within 500 ms of the alert time: a frame 300 ms before
                // the alert gives |-300| <= 500 and shows it, while one 800 ms after hides it.
                _view.AlertPreview.Frame.ShowVideoMetadata = Math.Abs(delta.TotalMilliseconds) <= ALERT_DRAWDOWN_SHOW_TIME;
                // If the preview is the current control but hidden, it is shown again once
                // isCanPreviewBeVisible allows it.
                if (!((IGraphicControl)_view.AlertPreview).IsVisible && Control is IAlertPreview)
                {
                    ((IGraphicControl)_view.AlertPreview).IsVisible = isCanPreviewBeVisible();
                }
            }
        }

        /// <summary>
        /// Задает полупрозрачность.
        /// </summary>
        /// <param name="alfa">прозрачность</param>
        public void SetAlpha(byte alfa)
        {
            _elementsAlpha = alfa;
            setAlertButtonAlpha();
        }

        private void subscribeOnEvents()
        {
            _view.AlertButton.AlertRised += view_AlertRised;
            _view.AlertPreview.Frame.MouseDown += view_MouseDown;
            _view.AlertPreview.Frame.SizeChanged += alertPreview_SizeChanged;
            _view.AlertPreview.Frame.VideoSourceSizeChanged += alertPreviewFrame_VideoSourceSizeChanged;
            _view.AlertPreview.ClientSizeChanged += alertPreview_ClientSizeChanged;
            _view.AlertPreview.SizeChanged += alertPreview_ClientSizeChanged;
        }

        /// <summary>
        /// Guarded by IsVisible, so a resize can only hide the active preview or leave it shown,
        /// never show it.
        /// </summary>
        private void alertPreview_ClientSizeChanged(object sender, EventArgs e)
        {
            if (Control.IsVisible && Control is IAlertPreview)
            {
                Control.IsVisible = isCanPreviewBeVisible();
            }
        }

        /// <summary>
        /// Example: an unselected 250x150 view gives false because both sides must exceed 200,
        /// while a selected view passes at any size.
        /// </summary>
        private bool isCanButtonBeVisible()
        {
            if (_isLogicallyVisible && _canBeVisible && _cameraAdapter?.HasActivatedArchive == true)
            {
                return _presenter.IsSelected ||
                       _view.Width > 200 && _view.Height > 200;
            }
            return false;
        }

        /// <summary>
        /// Stricter than the button check: a configuration must exist, UIOptions must not disable
        /// previews, the button must be allowed, the preview size must be non-empty and the client
        /// width at least 200. A selected channel 150 wide therefore shows the button rather than
        /// the preview.
        /// </summary>
        private bool isCanPreviewBeVisible()
        {
            if (_businessProvider.MainConfigurationManager != null &&
                !_businessProvider.MainConfigurationManager.UIOptions.DisableAlertPreview &&
                isCanButtonBeVisible() && !_view.AlertPreview.Size.IsEmpty)
            {
                return _view.ClientSize.Width >= 200;
            }

            return false;
        }

        private void alertPreview_SizeChanged(object sender, EventArgs e)
        {
            setViewportSize();
        }

        /// <summary>
        /// Pushes the client size to the filler only while the preview is visible and a filler
        /// exists.
        /// </summary>
        private void setViewportSize()
        {
            if (_view.AlertPreview.IsVisible && _alertPreviewFiller != null)
            {
                _alertPreviewFiller.ChangeViewportSize(_view.ClientSize);
            }
        }

        private void unsubscribeOnEvents()
        {
            _view.AlertButton.AlertRised -= view_AlertRised;
            _view.AlertPreview.Frame.MouseDown -= view_MouseDown;
            _view.AlertPreview.Frame.VideoSourceSizeChanged -= alertPreviewFrame_VideoSourceSizeChanged;
            _view.AlertPreview.Frame.SizeChanged -= alertPreview_SizeChanged;
            _view.AlertPreview.ClientSizeChanged -= alertPreview_ClientSizeChanged;
            _view.AlertPreview.SizeChanged -= alertPreview_ClientSizeChanged;
        }

        private void setAlertButtonAlpha()
        {
            // An enabled control gets the alpha from SetAlpha; otherwise the style's alpha for
            // deselected mode is used.
            byte alfa = Control.IsEnabled ? _elementsAlpha : _view.Style.AlertButtonAlphaInDeselectedMode;
            _view.AlertButton.SetAlpha(alfa);
        }

        private void makeAlertPreviewVisible(bool visible)
        {
            if (visible)
            {
                // Control switches to the preview even when the filler is missing or the attach
                // fails.
                Control = _view.AlertPreview;

                if (_alertPreviewFiller != null)
                {
                    IVideoData alertPreviewVideoData =
                        _alertPreviewFiller.AttachPreview(_view.ClientSize, out var finalSize);
                    // The frame is configured only when the attach returns video data and reports
                    // a final size; otherwise the preview is shown with whatever VideoData it
                    // already had.
                    if (alertPreviewVideoData != null && finalSize)
                    {
                        _alertPreviewFiller.ChangeViewportSize(_view.ClientSize);

                        _view.AlertPreview.Frame.VideoData = alertPreviewVideoData;
                        _view.AlertPreview.Frame.ZoomStrategy.ExecuteZoomParameters(null, true);
                        _view.AlertPreview.Frame.IsContentReceived = false;
                        _view.AlertPreview.Frame.IsVideoSourceLinked = true;
                        _view.AlertPreview.Frame.ShowVideoMetadata = true;
                        // Public when the user has Show_Blurred_Faces access for the main domain,
                        // otherwise Hide.
                        _view.AlertPreview.Frame.AllowShowPrivacyVideo =
                            (SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.Show_Blurred_Faces)
                                ? PrivacyVideoShowing.Public
                                : PrivacyVideoShowing.Hide);
                        _view.AlertPreview.IsAnimationActive = true;
                        // Runs after VideoData is assigned because it reads VideoData.Metadata.
                        setPreviewZoomPositionByBounds();
                    }
                }
                _view.AlertPreview.IsVisible = true;
            }
            else
            {
                _view.AlertPreview.IsVisible = false;
                _view.AlertPreview.Frame.ShowVideoMetadata = false;

                // Detaching clears the frame's VideoData so the frame keeps no reference to the
                // released preview.
                if (_alertPreviewFiller != null)
                {
                    _alertPreviewFiller.DetachPreview();
                    _view.AlertPreview.Frame.VideoData = null;
                }
            }
        }

        private void makeAlertButtonVisible(bool visible, bool isAnimationActive, bool isDisabled)
        {
            // While the presenter reports IsAnyAround the button is always hidden. On the visible
            // path the result still goes through isCanButtonBeVisible, so Control can become the
            // button while it stays hidden.
            if (visible && !_presenter.IsAnyAround)
            {
                _view.AlertButton.IsAnimation = isAnimationActive;
                _view.AlertButton.IsVisible = isCanButtonBeVisible();
                _view.AlertButton.IsDisabled = isDisabled;
                Control = _view.AlertButton;
            }
            else
            {
                _view.AlertButton.IsVisible = false;
            }
        }

        private void setPreviewZoomPositionByBounds()
        {
            _view.AlertPreview.Frame.ZoomStrategy.SetZoomPositionByBounds(_view.AlertPreview.Frame.VideoData.Metadata,
                                                                          _view.AlertPreview.BoundsMultiplier,
                                                                          _view.AlertPreview.MaxZoom);
        }

        #region Event Handlers

        /// <summary>
        /// A click on the button and a mouse-down on the preview frame raise the same
        /// AlertRaisedRequested event.
        /// </summary>
        private void view_AlertRised(object sender, EventArgs e)
        {
            onAlertRaised();
        }

        private void view_MouseDown(object sender, global::System.Windows.Forms.MouseEventArgs e)
        {
            onAlertRaised();
        }

        private void alertPreviewFrame_VideoSourceSizeChanged(object sender, EventArgs e)
        {
            // The preview size is updated first so setViewportSize then pushes the new client
            // size.
            _view.UpdateAlertPreviewSize();
            setViewportSize();
        }

        private void onAlertRaised()
        {
            AlertRaisedRequested.Call(this);
        }

        #endregion
    }
}
