/*
 * Runs the add, edit and remove bookmark dialogs for one video channel and turns their results
 * into bookmark events. Show builds a new unsaved bookmark and Edit loads an existing one. Either
 * path places a preview view in the primitive editor, shows the dialog and subscribes to dialog
 * and channel events. On close, dialog_Closed builds a fresh Bookmark from the dialog values and
 * raises BookmarkAdded or BookmarkChanged; the remove dialog raises BookmarkRemoved. An optional
 * editable area primitive (point, rectangle or ellipse, or a privacy-mask rectangle or ellipse)
 * stores shape data per frame time, and each save asks the bookmark service for a rendered track
 * once there are two or more time points. The fields _dialog, _preview, _editablePrimitive and
 * _prevPrimitive are shared state: Show or Edit sets them up, and closeBookmarkView and
 * disposeControls tear them down.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using Norvivio.Bl.Bookmarks;
using static Norvivio.Bl.Bookmarks.Geometry.Types;
using Norvivio.Bl.Security;
using Google.Protobuf.WellKnownTypes;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.EditablePrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.StaticPrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.LocalizableResources;
using System;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Forms;
using static DRAREREX.Framework.UI.Contracts.PrimitiveHelper;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark
{
    using Bookmark = Norvivio.Bl.Bookmarks.Bookmark;
    using Point = global::System.Drawing.Point;
    using Rectangle = global::System.Drawing.Rectangle;

    /// <summary>
    /// Holds at most one edit dialog and one remove dialog. Each public entry point disposes any
    /// open dialog before creating a new one. Dispose drops the channel subscriptions, the preview
    /// and the privacy-mask renderer manager.
    /// </summary>
    public class BookmarkDialogController : IDisposable
    {
        /// <summary>
        /// Logger scoped to this class. It is used only to warn when track rendering fails.
        /// </summary>
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<BookmarkDialogController>();

        #region Consts

        /// <summary>
        /// Centre of the editor client area in relative coordinates. restoreControlsPosition
        /// converts it with RelativePointToAbsolute to centre a newly created preview.
        /// </summary>
        private static readonly PointF CONTAINER_CENTER = new PointF(0.5f, 0.5f);
        /// <summary>
        /// Pixel offset for a new point primitive. createPrimitive also divides the preview width
        /// by this value when it picks the anchor for any new primitive.
        /// </summary>
        private const int POINT_RADIUS = 10;
        /// <summary>
        /// Horizontal radius of a new ellipse primitive. The ellipse origin is shifted left from
        /// the anchor by this amount.
        /// </summary>
        private const int ELLIPSE_X_RADIUS = 20;
        /// <summary>
        /// Vertical radius of a new ellipse primitive. The ellipse origin is shifted up from the
        /// anchor by this amount.
        /// </summary>
        private const int ELLIPSE_Y_RADIUS = 15;
        /// <summary>
        /// Side length of a new rectangle primitive, placed up and to the left of the anchor.
        /// </summary>
        private const int RECTANGLE_SIDE = 20;
        /// <summary>
        /// Lower bound on the stored boundary width in dialog_Closed. For example, notes 40 wide
        /// give max(75, 42) = 75, and notes 120 wide give 122.
        /// </summary>
        private const int MIN_BOOKMARK_WIDTH = 75;
        /// <summary>
        /// Extra width added to the left of the preview rectangle in adjustDialogOverlap. This
        /// makes a dialog that sits just left of the preview also count as overlapping.
        /// </summary>
        private const int PRIMITIVE_OFFSET = 50;

        #endregion

        #region Fields

        /// <summary>
        /// Source of the camera, state, channel time and freeze information. Its events are
        /// subscribed only while a dialog is open.
        /// </summary>
        private readonly IVideoChannel _videoChannel;
        /// <summary>
        /// Add/edit dialog, or null when none is open. Handlers check for null so that late events
        /// after disposal do nothing.
        /// </summary>
        private IBookmarkEditDialog _dialog;
        /// <summary>
        /// Remove-confirmation dialog, or null when none is open.
        /// </summary>
        private IBookmarkDialog _removeDialog;
        /// <summary>
        /// Bookmark view being edited. It is null outside a dialog session; resetPreview clears it.
        /// </summary>
        private IBookmarkView _preview;
        /// <summary>
        /// Preview location captured in setPreview. dialog_Closed compares against it to detect a
        /// drag, and a cancel restores it. Point.Empty means not set.
        /// </summary>
        private Point _previewInitLocation;
        private readonly IBookmarkPrimitiveEditor _editor;
        private readonly IGraphicControlsFactory _controlsFactory;
        private readonly BookmarkPrimitiveBuilder _primitiveBuilder;
        /// <summary>
        /// Current editable geometry. setPrimitive replaces it, tryRemovePrimitive disposes it, and
        /// its PrimitiveChanged event is subscribed while it is set.
        /// </summary>
        private IEditableBookmarkPrimitive _editablePrimitive;
        /// <summary>
        /// Static primitive hidden from the preview while editing, so a cancel can put it back.
        /// After OK it holds the newly edited static primitive, which closeBookmarkView reattaches
        /// when the view is kept.
        /// </summary>
        private IBookmarkPrimitive _prevPrimitive;
        private readonly IBusinessLayerProvider _blProvider;
        /// <summary>
        /// Built over the channel's video frame and disposed in Dispose. Every mask primitive
        /// receives its renderer from GetRenderer.
        /// </summary>
        private readonly IPrivacyMaskRendererManager _privacyMaskRendererManager;
        /// <summary>
        /// Frame time captured when a dialog opens; DateTime.MinValue means none was captured.
        /// getFrameTime uses it when the channel is not in archive state.
        /// </summary>
        private DateTime _channelTime = DateTime.MinValue;
        /// <summary>
        /// Handle for the in-flight track render. Disposing a CancellationDisposable cancels its
        /// token, so replacing or disposing this field stops the previous request.
        /// </summary>
        private CancellationDisposable _renderTrackCts;

        #endregion

        #region Construct

        /// <summary>
        /// Validates the injected collaborators and throws on null. The business layer provider is
        /// resolved from the service locator, not passed in.
        /// </summary>
        public BookmarkDialogController(IVideoChannel videoChannel, IGraphicControlsFactory factory, 
            IBookmarkPrimitiveEditor editor, BookmarkPrimitiveBuilder primitiveBuilder)
        {
            _editor = editor.ArgumentNotNull(nameof(editor));
            _videoChannel = videoChannel.ArgumentNotNull(nameof(videoChannel));
            _controlsFactory = factory.ArgumentNotNull(nameof(factory));
            _primitiveBuilder = primitiveBuilder.ArgumentNotNull(nameof(primitiveBuilder));
            _blProvider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
            // The renderer manager belongs to this controller and lives until Dispose.
            _privacyMaskRendererManager = new PrivacyMaskRendererManager(_videoChannel.View.VideoFrame);
        }

        #endregion

        #region Windows.

        /// <summary>
        /// Tears down controls first, so the preview and subscriptions go before the renderer that
        /// mask primitives draw through.
        /// </summary>
        public void Dispose()
        {
            disposeControls();
            _privacyMaskRendererManager?.Dispose();
        }

        /// <summary>
        /// Detaches the edit dialog from its root pane and unhooks every handler before disposing
        /// it. Both fields are nulled, so later Closed events hit the null guards. Channel
        /// subscriptions and the preview are left alone.
        /// </summary>
        private void disposeDialogs()
        {
            if (_dialog != null)
            {
                if (_dialog.Parent is IRootPane rootPane) rootPane.Controls.Remove(_dialog);
                _dialog.PreviewChanged -= dialog_PreviewChanged;
                _dialog.Closed -= dialog_Closed;
                _dialog.AddTimePointRequested -= dialog_AddTimePointRequested;
                _dialog.RemovePrimitivePointRequested -= dialog_RemoveMaskPointRequested;
                _dialog.RemoveAllPrimitivePointsRequested -= dialog_RemoveAllMaskPointsRequested;
                _dialog.PrimitivePointSelected -= dialog_MaskPointSelected;
                _dialog.PrimitiveButtonClick -= primitiveButton_Click;
                _dialog.Dispose();
                _dialog = null;
            }

            if (_removeDialog != null)
            {
                _removeDialog.Closed -= removeDialog_Closed;
                _removeDialog.Dispose();
                _removeDialog = null;
            }
        }

        /// <summary>
        /// Cancels any track render, closes the dialogs and drops the channel subscriptions added
        /// in subscribeDialog. With releaseView false, the preview loses its edit flag but stays
        /// alive and visible; only the controller's reference is dropped.
        /// </summary>
        private void disposeControls(bool releaseView = true)
        {
            _renderTrackCts?.Dispose();
            _renderTrackCts = null;
            disposeDialogs();
            _videoChannel.VideoFrozenChanged -= videoChannel_VideoFrozenChanged;
            _videoChannel.StateController.StateChanged -= videoChannel_StateChanged;
            _videoChannel.VideoDataChanged -= videoChannel_VideoDataChanged;
            _videoChannel.ChannelTimeChanged -= _videoChannel_ChannelTimeChanged;

            // With no preview there is nothing left to release. Dialogs and subscriptions are
            // already cleaned up above.
            if (_preview == null) return;
            _preview.Bookmark.IsEdit = false;
            if (releaseView) _preview.Dispose();
            resetPreview();
        }

        #endregion

        #region Events.

        public event DataEventHandler<Bookmark> BookmarkAdded;
        public event DataEventHandler<Bookmark> BookmarkChanged;
        public event DataEventHandler<Bookmark> BookmarkRemoved;
        public event EventHandler DialogClosed;
        public event DataEventHandler<DateTime> ChangePositionRequested;

        #endregion

        #region Implementation.

        /// <summary> Выполнить удаление закладки. </summary>
        public void Remove(IBookmarkView view)
        {
            var rootPane = _videoChannel.View.GetRootPane();
            // Nothing happens without a root pane, or while the bookmark is suspended;
            // dialog_Closed sets that flag when it submits a result.
            if (rootPane == null || view.Bookmark.IsSuspend.Value) return;
            // Closes any open edit dialog, so only one dialog is shown at a time.
            disposeDialogs();

            var bookmark = view.Bookmark;
            _removeDialog = _controlsFactory.CreateRemoveBookmarkDialog(bookmark);
            _removeDialog.Closed += removeDialog_Closed;
            _removeDialog.ShowMiddleCenter(rootPane);
        }

        /// <summary>
        /// On OK, raises BookmarkRemoved with the dialog's bookmark and then closes the view with
        /// release. Either way the dialog is disposed and DialogClosed is raised.
        /// </summary>
        private void removeDialog_Closed(object sender, EventArgs e)
        {
            if (_removeDialog == null) return;
            // Unhooked before disposal so a second Closed from the same dialog cannot run this
            // handler again.
            _removeDialog.Closed -= removeDialog_Closed;

            if (_removeDialog.DialogResult == DialogResult.OK)
            {
                onBookmarkRemoved(_removeDialog.Bookmark);
                closeBookmarkView(true);
            }

            disposeDialogs();
            onDialogClosed();
        }

        /// <summary> Выполнить редактирование закладки. </summary>
        public void Edit(IBookmarkView view)
        {
            var rootPane = _videoChannel.View.GetRootPane();
            if (rootPane == null) return;
            disposeDialogs();

            var bookmark = view.Bookmark;
            if (bookmark.IsSuspend.Value) return;

            // Captures the current time as the frame time used for shape data when the channel is
            // not in archive state.
            _channelTime = _videoChannel.ChannelTime;
            _dialog = _controlsFactory.CreateBookmarkDialog(bookmark, true);
            _dialog.Caption = StringResources.BookmarkDialog_EditBookmark;
            _dialog.IsPrivacyMaskVisible = true;
            _dialog.IsMultiTimePointSupported = isMultiTimePointSupported();
            _dialog.IsProtectVisible = true;
            // Without edit access the properties are read-only. showDialog also uses this flag to
            // block time-range changes.
            _dialog.IsPropertiesReadonly = !SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.Edit);

            setPreview(view);
            // Marks the bookmark as being edited; disposeControls clears the flag.
            bookmark.IsEdit = true;

            // Overwritten with the channel's camera so the area lookup and BuildArea read this
            // camera's description.
            bookmark.PrimaryCamera = _videoChannel.Camera;
            var areaType = bookmark.GetAreaType(bookmark.PrimaryCamera);
            if (areaType != EAreaType.None)
            {
                // BuildArea returns the static primitive and its geometry. A null geometry means
                // there is no stored shape, and the dialog opens without an editable primitive.
                var primitive = _primitiveBuilder.BuildArea(bookmark.PrimaryCamera, bookmark, out Geometry geometry);
                if (geometry != null)
                {
                    var timePoints = primitive.GetTimePoints();
                    if (timePoints.Any())
                    {
                        // The stored snapshot nearest to the current channel time shapes the
                        // editable primitive. The full geometry list is still passed on, so every
                        // time point stays editable.
                        var closestTimePoint = _videoChannel.ChannelTime.FindClosestDate(timePoints);
                        IEditableBookmarkPrimitive newPrimitive = null;
                        // Branches on the protobuf oneof case. An unhandled case leaves
                        // newPrimitive null, and the dialog opens with no primitive.
                        switch (geometry.ValueCase)
                        {
                            case Geometry.ValueOneofCase.Points:
                                // Stored point coordinates are converted to zoomed absolute
                                // drawing-area coordinates before the editable point is created.
                                var point = primitive.GetPoint(closestTimePoint);
                                newPrimitive = _controlsFactory.BookmarkPrimitiveFactory.CreateEditableBookmarkPointPrimitive(
                                    _editor.DrawingArea.GetZoomedAbsoluteCoord(point, out _), 
                                    _editor.DrawingArea, 
                                    geometry.Points);
                                break;

                            case Geometry.ValueOneofCase.Rectangles:
                                var rec = primitive.GetRectangle(closestTimePoint);
                                // Any area type other than AreaOfInterest is edited as a privacy mask,
                                // which draws through the shared renderer.
                                newPrimitive = areaType != EAreaType.AreaOfInterest ? _controlsFactory.BookmarkPrimitiveFactory.CreateEditableRectangleMaskPrimitive(
                                    GetAbsoluteRectangleByDrawingArea(rec, _editor.DrawingArea), 
                                    _editor.DrawingArea, 
                                    _privacyMaskRendererManager.GetRenderer(),
                                    geometry.Rectangles) : 
                                    _controlsFactory.BookmarkPrimitiveFactory.CreateEditableRectanglePrimitive(
                                    GetAbsoluteRectangleByDrawingArea(rec, _editor.DrawingArea), 
                                    _editor.DrawingArea, 
                                    geometry.Rectangles);
                                break;

                            case Geometry.ValueOneofCase.Ellipses:
                                var ellipse = primitive.GetEllipse(closestTimePoint);
                                newPrimitive = areaType != EAreaType.AreaOfInterest ? _controlsFactory.BookmarkPrimitiveFactory.CreateEditableEllipseMaskBookmarkPrimitive(
                                    GetAbsoluteEllipse(ellipse, _editor.DrawingArea), 
                                    _editor.DrawingArea,
                                    _privacyMaskRendererManager.GetRenderer(),
                                    geometry.Ellipses) :
                                    _controlsFactory.BookmarkPrimitiveFactory.CreateEditableEllipseBookmarkPrimitive(
                                    GetAbsoluteEllipse(ellipse, _editor.DrawingArea), 
                                    _editor.DrawingArea, 
                                    geometry.Ellipses);
                                break;
                        }

                        if (newPrimitive != null)
                        {
                            // Hides and detaches the view's current static primitive and keeps it
                            // in _prevPrimitive, so a cancel in dialog_Closed can restore it.
                            if (_preview.Primitive != null)
                            {
                                _prevPrimitive = _preview.Primitive;
                                _prevPrimitive.IsVisible = false;
                                _preview.Primitive = null;
                                _preview.UpdateControlsState();
                            }
                            setPrimitive(newPrimitive);
                            // Fills the dialog's time point list with every stored time.
                            _dialog.SetPrimitivePoints(timePoints);
                            var track = bookmark.GetTrack(bookmark.PrimaryCamera);
                            // Loads the existing track directly, so it shows without a new render
                            // request.
                            if (track != null) newPrimitive.LoadTrackData(track);
                        }
                    }
                }
            }

            // Shown whether or not an area was loaded.
            showDialog(rootPane, _blProvider.MainConfigurationManager.BookmarkSettings);
        }

        /// <summary>
        /// Opens the add dialog for a new, unsaved bookmark covering range. Camera descriptions
        /// come from cameras, or from the channel's camera alone when cameras is null.
        /// </summary>
        public void Show(TimeRange range, string[] cameras = null)
        {
            var rootPane = _videoChannel.View.GetRootPane();
            if (rootPane == null) return;

            disposeDialogs();

            var settings = _blProvider.MainConfigurationManager.BookmarkSettings;
            var currentUser = _blProvider.MainSecurityManager.CurrentUser;
            // Defaults come from the bookmark settings. For example, a RetentionPeriod of 30 days
            // becomes 30 × 86,400 = 2,592,000 seconds, and MandatoryProtection makes the bookmark
            // protected.
            var bookmark = new Bookmark
            {
                UserId = currentUser.Uid,
                Title = StringResources.BookmarkView_Bookmark_Title,
                LocalTimeRange = range,
                PrimaryCamera = _videoChannel.Camera,
                Protection = settings.MandatoryProtection ? EProtection.Protected : EProtection.NotProtected,
                StoragePeriod = new Duration { Seconds = (long)TimeSpan.FromDays(settings.RetentionPeriod).TotalSeconds },
                CameraDescriptions = new CameraDescriptions()
            };

            (cameras ?? new[] { _videoChannel.Camera.Name }).ForEach((camera) => bookmark.CameraDescriptions.Descriptions.Add(
                new CameraDescription
                {
                    CameraAccessPoint = camera
                }));

            // The view is created here but only handed to the editor in setPreview below.
            var view = _controlsFactory.CreateBookmarkView(bookmark, null, false);
            _dialog = _controlsFactory.CreateBookmarkDialog(bookmark, true);

            // Only a live, unfrozen channel captures the current time, and there the privacy mask
            // is hidden. When the video is frozen, dialog_Closed uses the freeze time if nothing
            // was captured.
            _channelTime = DateTime.MinValue;
            if (_videoChannel.State == VideoChannelStateType.Live && !_videoChannel.IsVideoFrozen)
            {
                _dialog.IsPrivacyMaskVisible = false;
                _channelTime = _videoChannel.ChannelTime;
            }
            else
            {
                _dialog.IsPrivacyMaskVisible = true;
            }

            _dialog.IsMultiTimePointSupported = isMultiTimePointSupported();
            // Protection is offered only outside live state and only with the create-protect
            // permission.
            _dialog.IsProtectVisible = _videoChannel.State != VideoChannelStateType.Live && SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.BookmarkAccessCreateProtect);
            _dialog.Caption = _videoChannel.State == VideoChannelStateType.Live
                ? StringResources.BookmarkDialog_AddQuickBookmark
                : StringResources.BookmarkDialog_AddBookmark;
            _dialog.TimeRange = range;

            setPreview(view);

            // The new preview is centred in the editor and clamped inside its parent before the
            // dialog is placed around it.
            restoreControlsPosition(view);
            showDialog(rootPane, settings);
        }

        /// <summary>
        /// Hands the view to the editor first and then records its location. That location is the
        /// baseline for drag detection and for the restore on cancel.
        /// </summary>
        private void setPreview(IBookmarkView preview)
        {
            _editor.SetPreview(preview);
            _preview = preview;
            _previewInitLocation = _preview.Location;
        }

        /// <summary>
        /// Clears the preview reference and its baseline. The view itself is disposed, or not, by
        /// the caller.
        /// </summary>
        private void resetPreview()
        {
            _previewInitLocation = Point.Empty;
            _preview = null;
        }

        /// <summary>
        /// Applies settings and mirrors the bookmark range onto the archive selection when that
        /// optional service exists. Time-range editing is allowed only in archive state with
        /// editable properties. Overlap is fixed after ShowMiddleCenter because it reads the
        /// dialog's placed bounds. Handlers are subscribed last.
        /// </summary>
        private void showDialog(IBaseRootPane rootPane, IDomainBookmarkSettings settings)
        {
            _dialog.Settings = settings;
            DependencyInjector.ServiceLocator.GetInstanceOrDefault<IArchiveSelectionManager>()?.SetSelection(_dialog.Bookmark.LocalTimeRange);
            _dialog.AllowTimeRangeChanged = isMultiTimePointSupported() && !_dialog.IsPropertiesReadonly;
            _dialog.ShowMiddleCenter(rootPane);

            adjustDialogOverlap(rootPane);
            _dialog.SetFocusOnText();
            subscribeDialog(_dialog);
        }

        /// <summary>
        /// Switches off area editing and mouse capture in the editor before a primitive is replaced
        /// or removed.
        /// </summary>
        private void deactivateEditor()
        {
            _editor.IsAreaActive = false;
            _editor.Capture = false;
        }

        /// <summary>
        /// Сдвигает диалог, если он перекрывает закладку.
        /// </summary>
        private void adjustDialogOverlap(IBaseRootPane rootPane)
        {
            // Converts the preview position to root coordinates. The preview box is widened left
            // by PRIMITIVE_OFFSET, and the dialog box is widened left by its secondary panel, so
            // both include their side parts.
            var viewPos = _preview.Parent.ClientPointToRoot(_preview.Location);
            var viewRect = new Rectangle(viewPos.X - PRIMITIVE_OFFSET, viewPos.Y, _preview.Width + PRIMITIVE_OFFSET, _preview.Height);
            var rootBox = rootPane.Bounds;
            var size = new Size(_dialog.Width + _dialog.SecondaryDialogWidth, _dialog.Height);
            var dialogBox = new Rectangle(_dialog.Bounds.X - _dialog.SecondaryDialogWidth, _dialog.Bounds.Y, size.Width, size.Height);
            
            // When the boxes do not overlap, the centred position from ShowMiddleCenter is kept.
            if (!dialogBox.IntersectsWith(viewRect)) return;

            var verticalMargin = _preview.Style.VerticalMargin;

            // x centres the dialog horizontally for the below-preview attempt; y centres it
            // vertically for the side attempts.
            var x = rootBox.Left + (rootBox.Width - _dialog.Width) / 2;
            var y = rootBox.Top + (rootBox.Height - _dialog.Height) / 2;

            var positionBottom = new Point(x, viewRect.Bottom + verticalMargin);
            // The first choice is directly below the preview, as long as the widened dialog box
            // fits fully inside the root pane.
            if (rootBox.Contains(new Rectangle(positionBottom, size)))
            {
                _dialog.Location = positionBottom;
                return;
            }

            var middleX = rootBox.Left + rootBox.Width / 2;
            var positionLeft = new Point(viewRect.Left - _dialog.Width - verticalMargin, y);
            // Each side is scored by how far the widened dialog's centre lies from the root's
            // horizontal middle. For example, with root 0–1000, dialog 300 wide, no secondary
            // panel, margin 10 and preview 400–600, left gives |90+150−500| = 260 and right gives
            // |610+150−500| = 260.
            var leftDifference = Math.Abs(positionLeft.X - _dialog.SecondaryDialogWidth + size.Width / 2 - middleX);

            var positionRight = new Point(viewRect.Right + _dialog.SecondaryDialogWidth + verticalMargin, y);
            var rightDifference = Math.Abs(positionRight.X - _dialog.SecondaryDialogWidth + size.Width / 2 - middleX);

            // On a tie the left position wins.
            _dialog.Location = leftDifference <= rightDifference ? positionLeft : positionRight;
        }

        /// <summary>
        /// Clamps a control inside its parent. The size is first shrunk to at most the parent's
        /// size, then the position is shifted by the deltas and clamped to [0, parent − size]. For
        /// example, parent 500 wide with x 450 and width 100 gives x 400. Bounds are written and
        /// layout invalidated only if something changed; a control without a parent is left
        /// untouched.
        /// </summary>
        private void adjustControlPosition(IGraphicControl control, int deltaX = 0, int deltaY = 0, Rectangle? setBounds = null)
        {
            var parent = control.Parent;
            if (parent == null) return;

            var bounds = setBounds ?? control.Bounds;
            if (bounds.Width > parent.Width) bounds.Width = parent.Width;
            if (bounds.Height > parent.Height) bounds.Height = parent.Height;

            var pos = new Point(bounds.X - deltaX, bounds.Y - deltaY);

            if (pos.X < 0)
            {
                pos.X = 0;
            }
            else if (pos.X + bounds.Width > parent.Width)
            {
                pos.X = parent.Width - bounds.Width;
            }

            if (pos.Y < 0)
            {
                pos.Y = 0;
            }
            else if (pos.Y + bounds.Height > parent.Height)
            {
                pos.Y = parent.Height - bounds.Height;
            }

            bounds.Location = pos;
            if (bounds.Equals(control.Bounds)) return;

            control.Bounds = bounds;
            control.InvalidateLayout();
        }

        /// <summary>
        /// Centres the preview on the editor client area, then clamps it inside its parent.
        /// </summary>
        private void restoreControlsPosition(IBookmarkView preview)
        {
            var centerPoint = _editor.ClientSize.RelativePointToAbsolute(CONTAINER_CENTER);
            preview.Location = new Point(centerPoint.X - preview.Width / 2, centerPoint.Y - preview.Height / 2);
            adjustControlPosition(preview);
        }

        #endregion

        #region Handlers.

        /// <summary> Bookmark view has gone! (no more). </summary>
        private void videoChannel_StateChanged(object sender, EventArgs e)
        {
            // Closes with the default release, so the preview view is disposed.
            closeBookmarkView();
        }

        /// <summary> Bookmark view has gone! (again). </summary>
        private void videoChannel_VideoDataChanged(object sender, EventArgs e)
        {
            // Same close path as a state change: the preview view is disposed.
            closeBookmarkView();
        }
        
        /// <summary> Monitor 'video frozen' state changes. </summary>
        private void videoChannel_VideoFrozenChanged(object sender, EventArgs e)
        {
            // Only unfreezing closes the session; freezing keeps the dialog open.
            if (!_videoChannel.IsVideoFrozen) closeBookmarkView();
        }

        /// <summary> Monitor '_videoChannel ChannelTime changed'. </summary>
        private void _videoChannel_ChannelTimeChanged(object sender, EventArgs e)
        {
            // Moves the primitive to the data stored for the new channel time. This happens only
            // in archive state, where several time points exist.
            if (!tryGetTimePointsPrimitiveForChange(out var timePointsPrimitive)) return;
            timePointsPrimitive.SelectDataByTime(_videoChannel.ChannelTime);
        }

        /// <summary> The dialog is closed. </summary>
        private void dialog_Closed(object sender, EventArgs e)
        {
            // Guards against Closed arriving after disposeDialogs has already run.
            if (_dialog == null) return;

            var categories = _dialog.Categories;
            if (_dialog.DialogResult == DialogResult.OK)
            {
                var notesSize = _dialog.NotesSize;
                
                var originBookmark = _dialog.Bookmark;

                var currentUser = _blProvider.MainSecurityManager.CurrentUser;
                // A fresh Bookmark is built instead of mutating the dialog's copy. Title takes the
                // user name, and Protection starts as not protected; it is raised below only when
                // permission and license allow.
                var bookmark = new Bookmark
                {
                    Id = originBookmark.Id,
                    UserId = currentUser.Uid,
                    UserName = currentUser.Name,
                    Title = currentUser.Name,
                    Boundary = originBookmark.Boundary,
                    Message = _dialog.Notes.Trim(),
                    Protection = EProtection.NotProtected,
                    Access = _dialog.IsConfidentially ? EAccess.Confidential : EAccess.Public,
                    PrimaryCamera = _videoChannel.Camera,
                    Timestamp = originBookmark.Timestamp,
                    CreationTime = originBookmark.CreationTime,
                    LocalTimeRange = originBookmark.LocalTimeRange
                };

                // The && binds tighter than ||. The boundary is recomputed for a new bookmark, or
                // for a user with edit access who changed the message or moved the preview;
                // otherwise the original Boundary is kept.
                if (_dialog.Bookmark.IsNew || SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.Edit)
                   && (_dialog.Bookmark.Message != _dialog.OriginBookmark.Message || _preview.Location != _previewInitLocation))
                {
                    // Boundary size is the measured notes size with two extra pixels of width and
                    // at least MIN_BOOKMARK_WIDTH. Its origin is the view's centre relative to the
                    // editor.
                    var viewBounds = new SizeF(Math.Max(MIN_BOOKMARK_WIDTH, notesSize.Width + 2), notesSize.Height);
                    var viewRelationCenter = getViewRelationCenter(_preview);
                    var boundaryRect = new RectangleF(viewRelationCenter, viewBounds);
                    bookmark.Boundary = Boundary.ToBoundary(boundaryRect);
                }

                // The dialog's protect choice counts only with the create-protect permission and a
                // license that offers storage-volume protection.
                if (SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.BookmarkAccessCreateProtect)
                    && DependencyInjector.ServiceLocator.GetInstance<ILicenseTypeService>().IsStorageVolumeProtectionAvailable)
                {
                    bookmark.Protection = _dialog.IsProtect ? EProtection.Protected : EProtection.NotProtected;
                }

                // Suspends the bookmark before the events fire, so Remove and Edit ignore it until
                // the flag is cleared elsewhere.
                _preview.Bookmark.IsSuspend.OnNext(true);
                _preview.UpdateControlsState();

                if (categories.Any())
                    bookmark.Categories.Add(categories);
                
                // A storage period is set only for protected bookmarks without indefinite
                // retention. New bookmarks, or those without a period, just take the dialog value.
                // Otherwise the original bookmark receives the difference: 7 days (604,800 s)
                // changed to 10 days (864,000 s) passes +259,200.
                if (bookmark.Protection == EProtection.Protected && !_dialog.IsRetentionIndefinitely)
                {
                    if (originBookmark.IsNew || originBookmark.StoragePeriod == null)
                    {
                        bookmark.StoragePeriod = new Duration {Seconds = (long)TimeSpan.FromDays(_dialog.StorageDays).TotalSeconds};
                    }
                    else
                    {
                        var newStoragePeriod = (long)TimeSpan.FromDays(_dialog.StorageDays).TotalSeconds;
                        var oldStoragePeriod = originBookmark.StoragePeriod?.Seconds ?? 0L;
                        if (bookmark.Protection != originBookmark.Protection || newStoragePeriod != oldStoragePeriod)
                        {
                            originBookmark.ChangeStoragePeriod(newStoragePeriod - oldStoragePeriod);
                            bookmark.StoragePeriod = new Duration { Seconds = newStoragePeriod };
                        }
                    }
                }

                // Result ignored. The out value is null when the primitive has no time points, and
                // later null checks handle that.
                tryGetTimePointsPrimitive(out var timePointsPrimitive);

                var range = _dialog.TimeRange;
                // In live mode the dialog range is replaced. The begin is the captured time, or
                // the freeze time when nothing was captured and the video is frozen. The end is
                // the last rendered frame time when frozen and known, or otherwise the current
                // channel time.
                if (_videoChannel.VideoData.InLiveMode)
                {

                    var timeBegin =
                        _channelTime == DateTime.MinValue && _videoChannel.IsVideoFrozen
                        ? _videoChannel.ChannelFreezeTime
                        : _channelTime;

                    var lastRenderedFrameTime = _videoChannel.VideoData.LastRenderedFrameTime.ToLocalTime();
                    var timeEnd =
                        _videoChannel.IsVideoFrozen && lastRenderedFrameTime != DateTime.MinValue
                        ? lastRenderedFrameTime
                        : _videoChannel.ChannelTime;
                    range = new TimeRange(timeBegin, timeEnd);
                }

                if (_videoChannel.VideoData.InArchiveMode)
                {
                    // In archive mode the range is widened to cover the primitive's points, and
                    // points outside the original range are removed from the primitive first.
                    range = ensureRangeIncludesPoints(range, timePointsPrimitive, true);
                }

                // An empty range or an unchanged range is not applied. The preview's bookmark is
                // updated too, so the visible view shows the new range.
                if (!range.IsEmpty() && bookmark.LocalTimeRange != range)
                {
                    bookmark.LocalTimeRange = range;
                    if (_preview?.Bookmark != null)
                    {
                        _preview.Bookmark.LocalTimeRange = range;
                    }
                }

                var preview = _editablePrimitive?.StaticPrimitive;
                // The area is dropped when the primitive exposes time points but has none. With no
                // time-points primitive at all, the comparison is false and the area is kept.
                if (timePointsPrimitive?.TimePoints?.Any() == false) preview = null;
                var descriptions = new CameraDescriptions();
                
                // The channel's own camera comes first and carries the edited area.
                descriptions.Descriptions.Add(new CameraDescription
                {
                    CameraAccessPoint = _videoChannel.Camera.Name,
                    AreaType = preview?.AreaType ?? EAreaType.None,
                    Area = preview?.Area
                });

                // Adds each other camera chosen in the dialog once, matched by name. An existing
                // description from the preview bookmark is reused so its area survives; otherwise
                // a new one with no area is added.
                _dialog.Cameras.ForEach((camera) =>
                {
                    if (!descriptions.Descriptions.Any(d => d.CameraAccessPoint == camera))
                        descriptions.Descriptions.Add(
                            _preview.Bookmark.CameraDescriptions.Descriptions.FirstOrDefault(d => d.CameraAccessPoint == camera) ??
                            new CameraDescription
                            {
                                CameraAccessPoint = camera,
                                AreaType = EAreaType.None
                            });
                });
        
                bookmark.CameraDescriptions = descriptions;

                // IsNew picks the event: added for unsaved bookmarks, changed for existing ones.
                if (bookmark.IsNew)
                {
                    onBookmarkAdded(bookmark);
                }
                else
                {
                    // Without edit access, range, message, protection, access and storage period
                    // revert to the original values, so only the remaining fields change.
                    if (!SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.Edit))
                    {
                        bookmark.Range = originBookmark.Range;
                        bookmark.Message = originBookmark.Message;
                        bookmark.Protection = originBookmark.Protection;
                        bookmark.Access = originBookmark.Access;
                        bookmark.StoragePeriod = originBookmark.StoragePeriod;
                    }
                    onBookmarkChanged(bookmark);
                }

                var archiveSelection = DependencyInjector.ServiceLocator.GetInstanceOrDefault<IArchiveSelectionManager>();
                // The archive selection is cleared unless the UI option to preserve the timeline
                // range is on.
                if (archiveSelection != null && !DependencyInjector.ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>().MainConfigurationManager.UIOptions.PreserveTimelineRangeAfterActions)
                    archiveSelection.ClearSelection();

                if (preview != null)
                {
                    // The static primitive is laid out in the preview bounds and set to its state
                    // at the current time: live channel time in archive state, the captured time
                    // otherwise.
                    var previewTime = isMultiTimePointSupported() ? _videoChannel.ChannelTime : _channelTime;
                    preview.UpdateElementsLocations(_preview.Bounds);
                    preview.UpdatePrimitiveByCurrentTime(previewTime);
                }

                // Kept so closeBookmarkView can attach the new static primitive to a view that
                // stays alive.
                _prevPrimitive = preview;
            }
            else
            {
                // Cancel path: restores the hidden primitive, the original preview location and
                // the original message and categories.
                if (_prevPrimitive != null)
                {
                    _preview.Primitive = _prevPrimitive;
                    _prevPrimitive.IsVisible = true;
                    _prevPrimitive = null;
                }

                if (_preview != null && !_previewInitLocation.IsEmpty)
                {
                    _preview.Location = _previewInitLocation;
                }

                var originBookmark = _dialog.OriginBookmark;
                _preview.Update(originBookmark.Message, originBookmark.Categories.ToArray());
            }

            // A new bookmark's temporary view is released; an existing bookmark's view is kept
            // unless the channel is live.
            closeBookmarkView(_preview.Bookmark.IsNew);
        }

        private void dialog_AddTimePointRequested(object sender, EventArgs e)
        {
            addTimePoint();
        }

        private void dialog_MaskPointSelected(object sender, DataEventArgs<DateTime> e)
        {
            // Archive only. The primitive is moved to the chosen point, and the owner is asked to
            // move playback to that time.
            if (!tryGetTimePointsPrimitiveForChange(out var timePointsPrimitive)) return;
            timePointsPrimitive.SelectDataByTime(e.Data);
            CallHelper.Call(ChangePositionRequested, this, e.Data);
        }

        private void dialog_PreviewChanged(object sender, EventArgs e)
        {
            // Mirrors the dialog notes and categories onto the preview as they are typed, then
            // clamps both controls inside their parents since their sizes may have changed.
            _preview.Update(_dialog.Notes.Trim(), _dialog.Categories);
            adjustControlPosition(_dialog);
            adjustControlPosition(_preview);
        }

        private void primitiveButton_Click(object sender, DataEventArgs<(EAreaType AreaType, EPrimitiveType PrimitiveType)> e)
        {
            // Any other toggle button is turned off first, so at most one primitive type is
            // active.
            var button = sender as IToggleButton;
            if (button == null) return;

            releaseToggle(button);

            if (button.IsToggleOn)
            {
                // Turning a button on replaces the current primitive with a new one of that type.
                createPrimitive(e.Data.AreaType, e.Data.PrimitiveType);
            }
            else
            {
                // Turning it off removes the primitive and empties the dialog's time point list.
                deactivateEditor();
                tryRemovePrimitive();
                resetPrimitiveButtonsCapture();
                _dialog.SetPrimitivePoints(Array.Empty<DateTime>());
            }
        }

        /// <summary>
        /// Turns off every toggle and drops the editable primitive. Live state always releases the
        /// view. A kept view gets _prevPrimitive back and stays in the editor only if the bookmark
        /// is visible at the current channel time. Then the controls are disposed and DialogClosed
        /// is raised.
        /// </summary>
        private void closeBookmarkView(bool releaseView = true)
        {
            releaseToggle(null);
            tryRemovePrimitive();

            releaseView |= _videoChannel.State == VideoChannelStateType.Live;
            if (!releaseView && _prevPrimitive != null)
            {
                _preview.Primitive = _prevPrimitive;
                _preview.Primitive.IsVisible = true;
            }
            _prevPrimitive = null;

            if (releaseView || !_preview.Bookmark.IsBookmarkVisible(_videoChannel.ChannelTime))
                _editor.SetPreview(null);
            else
                _editor.ResetPreview();

            disposeControls(releaseView);
            onDialogClosed();
        }

        /// <summary>
        /// Every handler added here is removed in disposeDialogs or disposeControls. Channel events
        /// are therefore heard only while a dialog is open.
        /// </summary>
        private void subscribeDialog(IBookmarkEditDialog dialog)
        {
            dialog.PreviewChanged += dialog_PreviewChanged;
            dialog.Closed += dialog_Closed;
            dialog.AddTimePointRequested += dialog_AddTimePointRequested;
            dialog.RemovePrimitivePointRequested += dialog_RemoveMaskPointRequested;
            dialog.RemoveAllPrimitivePointsRequested += dialog_RemoveAllMaskPointsRequested;
            dialog.PrimitivePointSelected += dialog_MaskPointSelected;
            dialog.PrimitiveButtonClick += primitiveButton_Click;
            _videoChannel.VideoFrozenChanged += videoChannel_VideoFrozenChanged;
            _videoChannel.StateController.StateChanged += videoChannel_StateChanged;
            _videoChannel.VideoDataChanged += videoChannel_VideoDataChanged;
            _videoChannel.ChannelTimeChanged += _videoChannel_ChannelTimeChanged;
        }

        #endregion

        #region Primitive

        /// <summary>
        /// Saves the primitive at the frame time, adding a point if none exists. In archive state
        /// it also refreshes the point list and widens the dialog range to cover it. A primitive
        /// without time points does nothing.
        /// </summary>
        private void addTimePoint()
        {
            if (!tryGetTimePointsPrimitive(out var timePointsPrimitive)) return;
            savePrimitiveDataByTime(timePointsPrimitive, true);
            if (isMultiTimePointSupported())
            {
                _dialog.SetPrimitivePoints(timePointsPrimitive.TimePoints);
                _dialog.TimeRange = ensureRangeIncludesPoints(_dialog.TimeRange, timePointsPrimitive);
            }
        }

        /// <summary>
        /// Returns range widened to cover the primitive's time points and never narrows it. For
        /// example, 10:00–10:10 with points 09:58 and 10:05 gives 09:58–10:10. With trimming, 09:58
        /// is first removed from the primitive and 10:00–10:10 is returned unchanged.
        /// </summary>
        private TimeRange ensureRangeIncludesPoints(
            TimeRange range, 
            IEditableBookmarkWithTimePointsPrimitive timePointsPrimitive,
            bool trimPointsOutsideRange = false)
        {
            var points = timePointsPrimitive?.TimePoints?.ToList();
            // With no primitive or no points, the range is returned as is.
            if (points == null || !points.Any()) return range;

            if (trimPointsOutsideRange)
            {
                var trimmedPoints = points.Where(p => p >= range.Begin && p <= range.End).ToList();
                if (trimmedPoints.Count != points.Count)
                    points.Except(trimmedPoints).ToList().ForEach(timePointsPrimitive.RemoveDataByTime);
                // If every point was outside, the range is returned unchanged after the removals.
                if (!trimmedPoints.Any()) return range;
                
                points = trimmedPoints;
            }

            // Including the range bounds in Min and Max keeps the result from ever shrinking the
            // range.
            var begin = points.Concat(new[] { range.Begin }).Min();
            var end = points.Concat(new[] { range.End }).Max();

            if (range.Begin > begin || range.End < end)
                return new TimeRange(begin, end);
            
            return range;
        }

        /// <summary>
        /// Archive only: removes the point at the given time and requests a fresh track.
        /// </summary>
        private void dialog_RemoveMaskPointRequested(object sender, DataEventArgs<DateTime> e)
        {
            if (!tryGetTimePointsPrimitiveForChange(out var timePointsPrimitive)) return;
            timePointsPrimitive.RemoveDataByTime(e.Data);
            renderAndLoadTrackAsync();
        }

        private void dialog_RemoveAllMaskPointsRequested(object sender, EventArgs e)
        {
            // Archive only: clears every stored point of the primitive.
            if (!tryGetTimePointsPrimitiveForChange(out var timePointsPrimitive)) return;
            timePointsPrimitive.ClearData();
        }

        /// <summary>
        /// Turns off every toggle except button; passing null turns all of them off. Does nothing
        /// when no dialog is open.
        /// </summary>
        private void releaseToggle(IToggleButton button)
        {
            _dialog?.PrimitiveButtons.Where(b => b != button).ForEach(b => b.IsToggleOn = false);
        }

        /// <summary>
        /// Replaces the primitive with a default shape near an anchor derived from the preview. For
        /// example, a preview at (300,200) sized 120×40 gives anchor (288,180), and a rectangle at
        /// (268,160) 20×20. Area/type pairs not listed create nothing, and then addTimePoint
        /// returns early.
        /// </summary>
        private void createPrimitive(EAreaType areaType, EPrimitiveType primitiveType)
        {
            deactivateEditor();
            tryRemovePrimitive();

            var location = new Point(_preview.Location.X - _preview.Width / POINT_RADIUS, _preview.Location.Y - _preview.Height / 2);

            switch (areaType)
            {
                case EAreaType.AreaOfInterest:
                    switch (primitiveType)
                    {
                        case EPrimitiveType.PtPoint:
                            createEditablePointPrimitive(new Point(location.X - POINT_RADIUS, location.Y - POINT_RADIUS));
                            break;
                        case EPrimitiveType.PtRectangle:
                            createRectanglePrimitive(new Rectangle(location.X - RECTANGLE_SIDE, location.Y - RECTANGLE_SIDE, RECTANGLE_SIDE, RECTANGLE_SIDE));
                            break;
                        case EPrimitiveType.PtEllipse:
                            createEllipsePrimitive(new Framework.Utility.Ellipse(new Point(location.X - ELLIPSE_X_RADIUS, location.Y - ELLIPSE_Y_RADIUS), ELLIPSE_X_RADIUS, ELLIPSE_Y_RADIUS));
                            break;
                    }
                    break;

                case EAreaType.Mask:
                    switch (primitiveType)
                    {
                        case EPrimitiveType.PtRectangle:
                            createRectangleMaskPrimitive(new Rectangle(location.X - RECTANGLE_SIDE, location.Y - RECTANGLE_SIDE, RECTANGLE_SIDE, RECTANGLE_SIDE));
                            break;
                        case EPrimitiveType.PtEllipse:
                            createEllipseMaskPrimitive(new Framework.Utility.Ellipse(new Point(location.X - ELLIPSE_X_RADIUS, location.Y - ELLIPSE_Y_RADIUS), ELLIPSE_X_RADIUS, ELLIPSE_Y_RADIUS));
                            break;
                    }
                    break;
            }

            // Stores the new shape at the frame time as its first point, then releases capture on
            // the toggle buttons.
            addTimePoint();
            resetPrimitiveButtonsCapture();
        }

        /// <summary>
        /// Clears mouse capture on every primitive button, so the next editor click goes to the
        /// drawing area.
        /// </summary>
        private void resetPrimitiveButtonsCapture()
        {
            _dialog.PrimitiveButtons.ForEach(b => b.Capture = false);
        }

        private void createRectanglePrimitive(Rectangle rec)
        {
            setPrimitive(_controlsFactory.BookmarkPrimitiveFactory.CreateEditableRectanglePrimitive(
                rec, 
                _editor.DrawingArea));
        }
        
        /// <summary>
        /// Mask variants receive the shared privacy-mask renderer; the plain variants do not.
        /// </summary>
        private void createRectangleMaskPrimitive(Rectangle rec)
        {
            setPrimitive(_controlsFactory.BookmarkPrimitiveFactory.CreateEditableRectangleMaskPrimitive(
                rec, 
                _editor.DrawingArea, 
                _privacyMaskRendererManager.GetRenderer()));
        }

        private void createEllipsePrimitive(Framework.Utility.Ellipse ellipse)
        {
            setPrimitive(_controlsFactory.BookmarkPrimitiveFactory.CreateEditableEllipseBookmarkPrimitive(
                ellipse, 
                _editor.DrawingArea));
        }

        private void createEllipseMaskPrimitive(Framework.Utility.Ellipse ellipse)
        {
            setPrimitive(_controlsFactory.BookmarkPrimitiveFactory.CreateEditableEllipseMaskBookmarkPrimitive(
                ellipse, 
                _editor.DrawingArea, 
                _privacyMaskRendererManager.GetRenderer()));
        }

        private void createEditablePointPrimitive(Point point)
        {
            setPrimitive(_controlsFactory.BookmarkPrimitiveFactory.CreateEditableBookmarkPointPrimitive(
                point,
                _editor.DrawingArea));
        }

        /// <summary>
        /// Removes any previous primitive first; a null argument just leaves none. FrameTime is set
        /// before the editor receives the primitive. The dialog then shows its area type and name,
        /// and its changes are routed to savePrimitiveData.
        /// </summary>
        private void setPrimitive(IEditableBookmarkPrimitive primitive)
        {
            tryRemovePrimitive();
            if (primitive == null) return;
            
            primitive.FrameTime = getFrameTime();
            _editor.SetPrimitive(primitive);
            var staticPrimitive = primitive.StaticPrimitive;
            _dialog.AreaType = staticPrimitive.AreaType;
            _dialog.AreaName = staticPrimitive.AreaName;
            _editablePrimitive = primitive;
            _editablePrimitive.PrimitiveChanged += primitive_PrimitiveChanged;
        }

        /// <summary>
        /// Detaches the primitive from the editor and resets the dialog labels when a dialog still
        /// exists. It then unhooks and disposes the primitive and clears the field.
        /// </summary>
        private void tryRemovePrimitive()
        {
            if (_editablePrimitive == null) return;

            _editor.SetPrimitive(null);
            if (_dialog != null)
            {
                _dialog.AreaType = EAreaType.None;
                _dialog.AreaName = StringResources.Bookmark_Geometry_None;
            }

            _editablePrimitive.PrimitiveChanged -= primitive_PrimitiveChanged;
            _editablePrimitive.Dispose();
            _editablePrimitive = null;
        }
        #endregion

        #region Enent Invokation

        /// <summary>
        /// Each on* helper raises its event through CallHelper, with this controller as sender.
        /// </summary>
        private void onBookmarkAdded(Bookmark bookmark)
        {
            CallHelper.Call(BookmarkAdded, this, bookmark);
        }

        private void onBookmarkChanged(Bookmark bookmark)
        {
            CallHelper.Call(BookmarkChanged, this, bookmark);
        }

        private void onBookmarkRemoved(Bookmark bookmark)
        {
            CallHelper.Call(BookmarkRemoved, this, bookmark);
        }
        
        private void onDialogClosed()
        {
            CallHelper.Call(this, DialogClosed);
        }

        #endregion

        #region Primitive methods

        /// <summary>
        /// Every geometry edit saves at the current frame time, updating an existing point only.
        /// </summary>
        private void primitive_PrimitiveChanged(object sender, EventArgs e)
        {
            savePrimitiveData();
        }

        private void savePrimitiveData()
        {
            if (!tryGetTimePointsPrimitive(out var timePointsPrimitive)) return;
            savePrimitiveDataByTime(timePointsPrimitive);
        }

        /// <summary>
        /// Cancels the previous render and clears the track when there are fewer than two points; a
        /// null TimePoints makes the comparison false, so rendering goes on. It then sends a
        /// temporary bookmark with just the range and this camera's area to the domain's bookmark
        /// service and loads the returned track. Cancellations are swallowed and other failures
        /// logged.
        /// </summary>
        private async void renderAndLoadTrackAsync()
        {
            _renderTrackCts?.Dispose();
            _renderTrackCts = null;

            if (!tryGetTimePointsPrimitive(out var timePointsPrimitive)) return;
            if (timePointsPrimitive.TimePoints?.Count() < 2)
            {
                _editablePrimitive?.ClearTrackData();
                return;
            }

            _renderTrackCts = new CancellationDisposable();
            var token = _renderTrackCts.Token;
            try
            {
                var staticPrimitive = _editablePrimitive?.StaticPrimitive;
                if (staticPrimitive == null) return;

                var incident = new Bookmark
                {
                    LocalTimeRange = _dialog?.TimeRange ?? new TimeRange(DateTime.MinValue, DateTime.MaxValue),
                    CameraDescriptions = new CameraDescriptions()
                };
                
                incident.CameraDescriptions.Descriptions.Add(new CameraDescription
                {
                    CameraAccessPoint = _videoChannel.Camera.Name,
                    AreaType = staticPrimitive.AreaType,
                    Area = staticPrimitive.Area
                });
                
                var rootContainer = _blProvider.RootCollection?.GetRoot(_videoChannel.Camera.Domain);
                // Without a root container for the camera's domain no request is made.
                if (rootContainer == null) return;
                var renderedBookmark = await rootContainer.BookmarkService.RenderTrackAsync(incident, token);
                // Checked after the await because a newer call may have cancelled this request
                // meanwhile.
                if (token.IsCancellationRequested) return;

                var track = renderedBookmark?.GetTrack(_videoChannel.Camera);
                // The primitive may have been removed during the await, hence the
                // null-conditional.
                if (track != null) 
                    _editablePrimitive?.LoadTrackData(track);
            }
            catch (OperationCanceledException) { }
            catch (Grpc.Core.RpcException rpc) when (rpc.StatusCode == Grpc.Core.StatusCode.Cancelled) { }
            catch (Exception ex)
            {
                Log.Warn(ex, "Failed to render track");
            } 
        }

        /// <summary>
        /// Writes the shape at the frame time, then requests a track render for the updated points.
        /// </summary>
        private void savePrimitiveDataByTime(IEditableBookmarkWithTimePointsPrimitive timePointsPrimitive, bool addIfNotExist = false)
        {
            timePointsPrimitive.SaveDataByTime(getFrameTime(), addIfNotExist);
            renderAndLoadTrackAsync();
        }

        private DateTime getFrameTime()
        {
            // Archive state uses the live channel time; other states use the captured
            // _channelTime, which may be DateTime.MinValue.
            return !isMultiTimePointSupported() ? _channelTime : _videoChannel.ChannelTime;
        }

        /// <summary>
        /// Changes aimed at a specific time point are allowed only in archive state and with a
        /// time-points primitive.
        /// </summary>
        private bool tryGetTimePointsPrimitiveForChange(out IEditableBookmarkWithTimePointsPrimitive timePointsPrimitive)
        {
            timePointsPrimitive = null;
            return isMultiTimePointSupported() && tryGetTimePointsPrimitive(out timePointsPrimitive);
        }

        /// <summary>
        /// Succeeds only when the current primitive implements the time-points interface; otherwise
        /// the out value is null.
        /// </summary>
        private bool tryGetTimePointsPrimitive(out IEditableBookmarkWithTimePointsPrimitive timePointsPrimitive)
        {
            timePointsPrimitive = null;
            if (!(_editablePrimitive is IEditableBookmarkWithTimePointsPrimitive multiPointsPrimitive)) return false;
            timePointsPrimitive = multiPointsPrimitive;
            return true;
        }

        #endregion

        #region Helpers.

        private PointF getViewRelationCenter(IBookmarkView view)
        {
            // Absolute centre of the view. For example, a view at (100,50) sized 200×40 has centre
            // (200,70), which is then converted to coordinates relative to the editor size.
            var viewAbsoluteCenter = new Point(view.Location.X + (view.Size.Width / 2), view.Location.Y + (view.Size.Height / 2));
            return _editor.Size.AbsolutePointToRelative(viewAbsoluteCenter);
        }

        /// <summary>
        /// Evaluated on every call, so it follows the channel's current state rather than its state
        /// when the dialog opened.
        /// </summary>
        private bool isMultiTimePointSupported()
        {
            // The archive state supports several time points per primitive; live does not.
            return _videoChannel.State == VideoChannelStateType.Archive;
        }

        #endregion
    }
}
