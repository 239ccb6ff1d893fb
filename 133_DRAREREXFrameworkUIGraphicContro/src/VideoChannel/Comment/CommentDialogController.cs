/*
 * Runs the comment dialog shown over a video channel. The dialog is created on the first Show and
 * torn down when it closes. The user adds one shape to a comment in one of two ways: drag from a
 * shape button onto the picture, or click a button to arm the editor and then press and drag
 * inside the editor. The dialog, the current editable shape and the last mouse point are fields
 * shared by the editor, header and button handlers. Shapes that carry time points are saved
 * against the channel time on each change. Saving either raises CommentAdded with a new Comment or
 * raises RemoveIntervalRequested for the selected range, and then the dialog closes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.EditablePrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using CommentPrimitiveType = DRAREREX.BusinessLayer.Contracts.LogicalObjects.CommentPrimitiveType;


namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment
{
    /// <summary>
    /// Holds at most one dialog and one editable shape at a time. Show must run before any dialog
    /// handler can fire, because the dialog handlers are only hooked up when the dialog is created.
    /// </summary>
    public class CommentDialogController : IDisposable
    {
        private readonly IVideoChannel _videoChannel;
        public const string COMMENT_DIALOG_SKIN_ID = "{77D06E95-4F8C-41DA-9348-9CC3F336E137}";
        /// <summary>
        /// Null while no dialog exists. Show creates it and disposeDialog sets it back to null, so
        /// handlers that can run without a dialog check for null first.
        /// </summary>
        private ICommentDialog _dialog;
        private readonly ICommentPrimitiveEditor _editor;
        private readonly IGraphicControlsFactory _controlsFactory;

        /// <summary>
        /// The single shape attached to the editor. setPrimitive replaces it and tryRemovePrimitive
        /// disposes it and sets it to null.
        /// </summary>
        private IEditableCommentPrimitive _primitive;
        /// <summary>
        /// Shared by three gestures: the last editor point while resizing, the header press point
        /// in root coordinates, and the button press point in button coordinates.
        /// resetPrimitiveButtonsCapture sets it back to Point.Empty.
        /// </summary>
        private Point _mouseLocation;
        /// <summary>
        /// Dialog bounds captured when the header is pressed. Each drag offset is applied to these
        /// starting bounds, so offsets do not add up from move to move.
        /// </summary>
        private Rectangle _mouseBounds;
        private readonly IBusinessLayerProvider _blProvider;
        /// <summary>
        /// Set by a click on a shape button and read by the next press inside the armed editor
        /// area.
        /// </summary>
        private CommentPrimitiveType _primitiveTypeToCreate;
        /// <summary>
        /// Centre of the dialog as a point relative to the editor client size. Show resets it to
        /// (0.5, 0.5) and header drags update it.
        /// </summary>
        private PointF _currentDialogPosition;
        
        private IMosaicRenderer _mosaicRenderer;
        /// <summary>
        /// Created on first use from the channel's video frame, and only the mask shapes use it.
        /// Dispose releases it only if it was created.
        /// </summary>
        private IMosaicRenderer MosaicRenderer => _mosaicRenderer ?? (_mosaicRenderer = new MosaicRenderer((IVideoFrame)_videoChannel.View.VideoFrame));

        /// <summary>
        /// A drag from a button must move at least this many pixels on one axis before a shape is
        /// created. From a press at (10,10), a move to (11,11) does nothing, while a move to
        /// (12,10) creates the shape.
        /// </summary>
        private const int DELTA_MOUSE_LOCATION = 2;
        /// <summary>
        /// Default radii for new ellipses, in pixels.
        /// </summary>
        private const int ELLIPS_X_RADIUS = 30;
        private const int ELLIPS_Y_RADIUS = 20;
        /// <summary>
        /// Side of each new square rectangle shape, in pixels.
        /// </summary>
        private const int RECTANGLE_SIDE = 20;
        /// <summary>
        /// Lower limit on the saved width of the text area. A 120 px area is saved as 122, and a 50
        /// px area is saved as 75.
        /// </summary>
        private const int MIN_COMMENT_WIDTH = 75;

        /// <summary>
        /// Stores time, where "live" mode dialog should be shown
        /// </summary>
        private DateTime _liveModeShowTime = DateTime.MinValue;

        /// <summary>
        /// Checks the arguments, gets the business layer provider from the service locator and
        /// hooks the editor mouse events at once. No dialog exists until Show is called.
        /// </summary>
        public CommentDialogController(IVideoChannel videoChannel, IGraphicControlsFactory factory, ICommentPrimitiveEditor editor)
        {
            _editor = editor.ArgumentNotNull("editor");
            _videoChannel = videoChannel.ArgumentNotNull("videoChannel");
            _controlsFactory = factory.ArgumentNotNull("factory");
            // An IBusinessLayerProvider must be registered before this controller is built.
            _blProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();

            subscribeToEditor();
        }

        /// <summary>
        /// Disposes the dialog first, which also unhooks the channel events, then unhooks and
        /// disposes the editor. The controller owns the editor.
        /// </summary>
        public void Dispose()
        {
            disposeDialog();
            _editor.MouseDown -= editor_MouseDown;
            _editor.MouseMove -= editor_MouseMove;
            _editor.MouseUp -= editor_MouseUp;
            ((IDisposable) _editor).Dispose();
            ((IDisposable) _mosaicRenderer)?.Dispose();
        }

        /// <summary>
        /// Returns at once when there is no dialog, so calling it again does nothing. Every handler
        /// added in createDialog is removed here, so a closed dialog stops reacting to channel
        /// changes.
        /// </summary>
        private void disposeDialog()
        {
            if (_dialog == null)
                return;

            // Resets the dialog before its handlers are removed.
            _dialog.Reset();
            _videoChannel.SelectedRangeChanged -= videoChannel_SelectedRangeChanged;
            _videoChannel.VideoFrozenChanged -= videoChannel_VideoFrozenChanged;
            _videoChannel.StateController.StateChanged -= videoChannel_StateChanged;
            _videoChannel.VideoDataChanged -= videoChannel_VideoDataChanged;
            _videoChannel.ChannelTimeChanged -= _videoChannel_ChannelTimeChanged;
            _dialog.CloseRequested -= dialog_CloseRequested;
            _dialog.SaveRequested -= dialog_SaveRequested;
            _dialog.AddTimePointRequested -= dialog_AddTimePointRequested;
            _dialog.RemovePrimitivePointRequested -= dialog_RemoveMaskPointRequested;
            _dialog.BoundsChangeRequested -= dialog_BoundsChangeRequested;
            _dialog.PrimitivePointSelected -= dialog_MaskPointSelected;
            _dialog.PointPrimitiveButton.MouseDown -= primitiveButton_MouseDown;
            _dialog.RectanglePrimitiveButton.MouseDown -= primitiveButton_MouseDown;
            _dialog.EllipsPrimitiveButton.MouseDown -= primitiveButton_MouseDown;
            _dialog.EllipsMaskPrimitiveButton.MouseDown -= primitiveButton_MouseDown;
            _dialog.RectangleMaskPrimitiveButton.MouseDown -= primitiveButton_MouseDown;
            _dialog.PointPrimitiveButton.MouseMove -= primitiveButton_MouseMove;
            _dialog.RectanglePrimitiveButton.MouseMove -= primitiveButton_MouseMove;
            _dialog.EllipsPrimitiveButton.MouseMove -= primitiveButton_MouseMove;
            _dialog.RectangleMaskPrimitiveButton.MouseMove -= primitiveButton_MouseMove;
            _dialog.EllipsMaskPrimitiveButton.MouseMove -= primitiveButton_MouseMove;
            _dialog.PointPrimitiveButton.MouseUp -= primitiveButton_MouseUp;
            _dialog.RectanglePrimitiveButton.MouseUp -= primitiveButton_MouseUp;
            _dialog.EllipsPrimitiveButton.MouseUp -= primitiveButton_MouseUp;
            _dialog.RectangleMaskPrimitiveButton.MouseUp -= primitiveButton_MouseUp;
            _dialog.EllipsMaskPrimitiveButton.MouseUp -= primitiveButton_MouseUp;
            _dialog.PointPrimitiveButton.Click -= primitiveButton_Click;
            _dialog.EllipsPrimitiveButton.Click -= primitiveButton_Click;
            _dialog.RectanglePrimitiveButton.Click -= primitiveButton_Click;
            _dialog.EllipsMaskPrimitiveButton.Click -= primitiveButton_Click;
            _dialog.RectangleMaskPrimitiveButton.Click -= primitiveButton_Click;
            _dialog.RemovePrimitiveButton.Click -= primitiveButton_Click;
            _dialog.Header.MouseDown -= header_MouseDown;
            _dialog.Header.MouseUp -= header_MouseUp;
            _dialog.Header.MouseMove -= header_MouseMove;
            ((IDisposable) _dialog).Dispose();
            // With the field null, IsDialogVisible reports false and the next Show builds a new
            // dialog.
            _dialog = null;
        }

        #region Methods

        /// <summary>
        /// Raised on save with the built comment, before the dialog closes.
        /// </summary>
        public event DataEventHandler<IComment> CommentAdded;
        /// <summary>
        /// Raised by hide after the dialog has been disposed.
        /// </summary>
        public event EventHandler DialogClosed;
        /// <summary>
        /// Raised with the time of a time point picked in the dialog's list, archive only.
        /// </summary>
        public event DataEventHandler<DateTime> ChangePositionRequested;

        /// <summary>
        /// True only when a dialog exists, has a parent and is visible. The field is copied to a
        /// local before the checks.
        /// </summary>
        public bool IsDialogVisible
        {
            get
            {
                var owner = _dialog;
                return owner != null && owner.Parent != null && owner.IsVisible;
            }
        }

        /// <summary>
        /// Raised on save while the remove toggle is on. The scope is this channel, or null when
        /// the dialog's IsAll is set.
        /// </summary>
        public event DataEventHandler<(TimeRange range, IVideoChannel scope)> RemoveIntervalRequested;


        /// <summary>
        /// Execute comment dialog
        /// </summary>
        public void Show(bool escalate = false)
        {
            // Creates the dialog lazily. A Show call while the dialog already has a parent only
            // reaches this step and changes nothing else.
            if (_dialog == null)
                _dialog = createDialog(_controlsFactory, _videoChannel.Camera.Domain);

            // Setup runs only while the dialog has no parent, so repeated Show calls keep any
            // shape and text already entered.
            if (_dialog.Parent == null)
            {
                // On live, unfrozen video the mask buttons are disabled and the current channel
                // time is stored. Saving and time point saving later use that time. The reset to
                // MinValue keeps a time from an earlier show from carrying over.
                _liveModeShowTime = DateTime.MinValue;
                if (_videoChannel.State == VideoChannelStateType.Live && !_videoChannel.IsVideoFrozen)
                {
                    _dialog.RectangleMaskPrimitiveButton.IsEnabled =
                        _dialog.EllipsMaskPrimitiveButton.IsEnabled = false;
                    _liveModeShowTime = _videoChannel.ChannelTime;
                }
                else
                {
                    _dialog.RectangleMaskPrimitiveButton.IsEnabled =
                        _dialog.EllipsMaskPrimitiveButton.IsEnabled = true;
                }

                // Time points are offered only outside live mode.
                _dialog.TimePointsActive = _videoChannel.State != VideoChannelStateType.Live;

                // Escalate mode loads the security manager of the camera's domain root with Info
                // priority. It skips the protect and remove settings, so the remove button keeps
                // the role-based visibility set in createDialog.
                if (escalate)
                {
                    var securityManager = _blProvider.RootCollection.GetRoot(_videoChannel.Camera.Domain).SecurityManager;
                    _dialog.InitializeEscalate(securityManager, Norvivio.Bl.Events.EAlertPriority.Info);
                }
                else
                {
                    // Protect is offered only outside live mode and with protection access. The
                    // remove button also needs a non-empty selected range, and this replaces the
                    // role-based value set in createDialog.
                    _dialog.IsProtectVisible = _videoChannel.State != VideoChannelStateType.Live &&
                                               _videoChannel.CheckControlAccess(VideoChannelControlAccess.ProtectionOnOffMenuItem);
                    _dialog.RemovePrimitiveButton.IsVisible =
                        _videoChannel.State != VideoChannelStateType.Live &&
                        _videoChannel.CheckControlAccess(VideoChannelControlAccess.ProtectionOnOffMenuItem) &&
                        _videoChannel.SelectedRange.Begin != _videoChannel.SelectedRange.End;
                }

                // Each show starts centred again instead of keeping the last drag position. The
                // dialog is attached to the editor before it is positioned, layered and focused.
                _currentDialogPosition = new PointF(0.5F, 0.5F);
                _editor.SetDialog(_dialog);
                restoreDialogPosition();
                _dialog.Layer = _editor.Layer;
                _dialog.SetFocusOnText();
            }
        }

        #endregion

        #region UIPart

        /// <summary>
        /// UpEvetnt for editor
        /// </summary>
        /// <param name="sender">EditorPanel</param>
        /// <param name="e">MouseEventArgs</param>
        private void editor_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            // When an armed press created a shape, the final shape is saved at the current time
            // without adding a point. The editor is always disarmed afterwards, so each shape
            // needs a new button click.
            if (_editor.IsAreaActive && _primitive != null)
            {
                e.Trapped = true;
                savePrimitiveData();
            }

            deactivateEditor();

            resetPrimitiveButtonsCapture();
        }

        /// <summary>
        /// Disarms the click-to-create mode and releases the editor's mouse capture.
        /// </summary>
        private void deactivateEditor()
        {
            _editor.IsAreaActive = false;
            _editor.Capture = false;
        }

        /// <summary>
        /// MouseMove for editor
        /// </summary>
        /// <param name="sender">EditorPanel</param>
        /// <param name="e">MouseEventArgs</param>
        private void editor_MouseMove(object sender, ChainedMouseEventArgs e)
        {
            // Resizes the shape from the previous point to the current one, then stores the
            // current point, so each move applies only its own small change.
            if (_editor.IsAreaActive && _primitive != null)
            {
                e.Trapped = true;
                _primitive.ChangeSize(_mouseLocation, e.Location);
                _mouseLocation = e.Location;
            }
        }

        /// <summary>
        /// Acts only when the editor is armed and no shape exists yet. Otherwise it returns without
        /// trapping the event.
        /// </summary>
        private void editor_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            if (!_editor.IsAreaActive || _primitive != null)
                return;

            _editor.Capture = true;
            _mouseLocation = e.Location;
            e.Trapped = true;

            var primitiveX = e.Location.X;
            var primitiveY = e.Location.Y;

            // Ellipses are built from the press point. Rectangles put their top-left corner at the
            // press point, so a press at (50,40) gives (50,40,20,20). The Remove type matches no
            // case, so nothing is created.
            switch (_primitiveTypeToCreate)
            {
                case CommentPrimitiveType.Point:
                    createEditablePointPrimitive(e.Location);
                    break;
                case CommentPrimitiveType.Ellipse:
                    createEllipsPrimitive(new Ellipse(e.Location, ELLIPS_X_RADIUS, ELLIPS_Y_RADIUS));
                    break;
                case CommentPrimitiveType.EllipseMask:
                    createEllipsMaskPrimitive(new Ellipse(e.Location, ELLIPS_X_RADIUS, ELLIPS_Y_RADIUS));
                    break;
                case CommentPrimitiveType.Rectangle:
                    createRectanglePrimitive(new Rectangle(primitiveX, primitiveY, RECTANGLE_SIDE, RECTANGLE_SIDE));
                    break;
                case CommentPrimitiveType.RectangleMask:
                    createRectangleMaskPrimitive(new Rectangle(primitiveX, primitiveY, RECTANGLE_SIDE, RECTANGLE_SIDE));
                    break;
            }

            // Records the first time point for the new shape. This does nothing when the shape has
            // no time points.
            addTimePoint();
        }

        /// <summary>
        /// Works only while the header holds capture. A press at root (200,100) followed by a move
        /// to (230,90) gives deltas of -30 and 10, so the dialog moves 30 right and 10 up from its
        /// starting bounds.
        /// </summary>
        private void header_MouseMove(object sender, ChainedMouseEventArgs e)
        {
            if (_dialog.Header.Capture)
            {
                e.Trapped = true;

                var point = _dialog.Header.ClientPointToRoot(e.Location);
                var deltaX = _mouseLocation.X - point.X;
                var deltaY = _mouseLocation.Y - point.Y;
                adjustDialogPosition(deltaX, deltaY, _mouseBounds);
                // Stores the new centre so a later restore keeps the dragged position.
                saveCurrentDialogPosition();
            }
        }

        /// <summary>
        /// Releases header capture whichever button was let go.
        /// </summary>
        private void header_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            e.Trapped = true;
            _dialog.Header.Capture = false;
        }

        /// <summary>
        /// Only the left button starts a drag. It stores the press point in root coordinates and
        /// the starting bounds.
        /// </summary>
        private void header_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                e.Trapped = true;
                _dialog.Header.Capture = true;
                _mouseLocation = _dialog.Header.ClientPointToRoot(e.Location);
                _mouseBounds = _dialog.Bounds;
            }
        }


        /// <summary>
        /// Set dialog position and correct (if dialog out of parent borders)
        /// </summary>
        /// <param name="deltaX">delta on X</param>
        /// <param name="deltaY">delta on Y</param>
        /// <param name="setBounds">Optional bounds parameter to adjust</param>
        private void adjustDialogPosition(int deltaX = 0, int deltaY = 0, Rectangle? setBounds = null)
        {
            //adjust dialog size if needed
            var rec = !setBounds.HasValue ? _dialog.Bounds : setBounds.Value;
            // Size is clamped before position, so the position check can always fit the dialog. A
            // dialog larger than the editor is shrunk to the editor size.
            if (rec.Width > _editor.Width)
                rec.Width = _editor.Width;

            if (rec.Height > _editor.Height)
                rec.Height = _editor.Height;

            //adjust dialog position if needed
            var newPosition = new Point(rec.X - deltaX, rec.Y - deltaY);
            // Keeps the dialog inside the editor. With an editor 400 px wide and bounds
            // (350,10,100,50) with no delta, 350+100 is more than 400, so X becomes 300.
            if (newPosition.X < 0)
                newPosition.X = 0;
            else if (newPosition.X + rec.Width > _editor.Width)
                newPosition.X = _editor.Width - rec.Width;

            if (newPosition.Y < 0)
                newPosition.Y = 0;
            else if (newPosition.Y + rec.Height > _editor.Height)
                newPosition.Y = _editor.Height - rec.Height;

            rec.Location = newPosition;

            // Bounds are assigned once, after both clamps.
            _dialog.Bounds = rec;
        }

        private void saveCurrentDialogPosition()
        {
            // A zero-sized editor keeps the last saved relative position.
            if (_editor.ClientSize.IsEmpty)
                return;

            // Converts the centre of the dialog bounds into a point relative to the editor client
            // size.
            var dialogCenter = VideoHelper.GetCenterPointOfRectangle(_dialog.Bounds);
            _currentDialogPosition =
                MathHelper.AbsolutePointToRelative(_editor.ClientSize, dialogCenter, true);
        }

        private void restoreDialogPosition()
        {
            // Converts the stored relative centre back to editor pixels and centres the dialog
            // there. If the result is (400,300) and the dialog is 200x100, the dialog is placed at
            // (300,250). It is then clamped and the text box size is checked.
            var newCenter = MathHelper.RelativePointToAbsolute(_editor.ClientSize, _currentDialogPosition, true);
            _dialog.Location = new Point(newCenter.X - (_dialog.Width / 2), newCenter.Y - (_dialog.Height / 2));
            adjustDialogPosition();
            _dialog.CheckSizeOfTextBox();
        }

        /// <summary>
        /// Any change of channel state closes the dialog and discards its unsaved shape.
        /// </summary>
        private void videoChannel_StateChanged(object sender, EventArgs e)
        {
            hide();
        }

        /// <summary>
        /// New video data also closes the dialog without saving.
        /// </summary>
        private void videoChannel_VideoDataChanged(object sender, EventArgs e)
        {
            hide();
        }

        private void videoChannel_VideoFrozenChanged(object sender, EventArgs e)
        {
            // Only unfreezing closes the dialog. Freezing keeps it open.
            if (!_videoChannel.IsVideoFrozen)
                hide();
        }

        private void videoChannel_SelectedRangeChanged(object sender, EventArgs e)
        {
            // Applies the same visibility rule as Show whenever the selected range changes,
            // including in escalate mode.
            _dialog.RemovePrimitiveButton.IsVisible = _videoChannel.State != VideoChannelStateType.Live
                                                      && _videoChannel.CheckControlAccess(VideoChannelControlAccess.ProtectionOnOffMenuItem)
                                                      && _videoChannel.SelectedRange.Begin != _videoChannel.SelectedRange.End;
        }

        private void _videoChannel_ChannelTimeChanged(object sender, EventArgs e)
        {
            // In archive mode, shows the shape stored for the new channel time.
            if (!tryGetTimePointsPrimitiveForChange(out var timePointsPrimitive))
                return;

            timePointsPrimitive.SelectDataByTime(_videoChannel.ChannelTime);
        }

        /// <summary>
        /// Order matters. Toggles are turned off, then the shape is removed while the dialog still
        /// exists so its point list can be cleared. The dialog is then detached and disposed, and
        /// DialogClosed is raised last.
        /// </summary>
        private void hide()
        {
            releaseToggle(null);
            tryRemovePrimitive();
            _editor.SetDialog(null);
            disposeDialog();
            onDialogClosed();
        }

        /// <summary>
        /// Builds the dialog with the fixed skin id and hooks all dialog, button and channel
        /// handlers. The channel handlers therefore live exactly as long as the dialog.
        /// </summary>
        private ICommentDialog createDialog(IGraphicControlsFactory factory, string domain)
        {
            var dialog = factory.CreateCommentDialog(COMMENT_DIALOG_SKIN_ID, domain, true);
            _currentDialogPosition = new PointF(0.5F, 0.5F);

            // First visibility of the remove button: shown when any role of the current user is
            // unrestricted. Show may override this.
            dialog.RemovePrimitiveButton.IsVisible = _blProvider.MainSecurityManager.CurrentUser.Roles.Any(r => r.IsUnrestricted);
            // Button handlers read the shape type from the button's Tag by casting it, so each
            // shape button gets its type here.
            dialog.PointPrimitiveButton.Tag = CommentPrimitiveType.Point;
            dialog.RectanglePrimitiveButton.Tag = CommentPrimitiveType.Rectangle;
            dialog.EllipsPrimitiveButton.Tag = CommentPrimitiveType.Ellipse;
            dialog.EllipsMaskPrimitiveButton.Tag = CommentPrimitiveType.EllipseMask;
            dialog.EllipsMaskPrimitiveButton.Tag = CommentPrimitiveType.EllipseMask;
            dialog.RectangleMaskPrimitiveButton.Tag = CommentPrimitiveType.RectangleMask;
            dialog.RemovePrimitiveButton.Tag = CommentPrimitiveType.Remove;
            dialog.CloseRequested += dialog_CloseRequested;
            dialog.SaveRequested += dialog_SaveRequested;
            dialog.BoundsChangeRequested += dialog_BoundsChangeRequested;
            dialog.AddTimePointRequested += dialog_AddTimePointRequested;
            dialog.RemovePrimitivePointRequested += dialog_RemoveMaskPointRequested;
            dialog.PrimitivePointSelected += dialog_MaskPointSelected;
            dialog.PointPrimitiveButton.MouseDown += primitiveButton_MouseDown;
            dialog.RectanglePrimitiveButton.MouseDown += primitiveButton_MouseDown;
            dialog.EllipsPrimitiveButton.MouseDown += primitiveButton_MouseDown;
            dialog.RectangleMaskPrimitiveButton.MouseDown += primitiveButton_MouseDown;
            dialog.EllipsMaskPrimitiveButton.MouseDown += primitiveButton_MouseDown;
            dialog.PointPrimitiveButton.MouseMove += primitiveButton_MouseMove;
            dialog.RectanglePrimitiveButton.MouseMove += primitiveButton_MouseMove;
            dialog.EllipsPrimitiveButton.MouseMove += primitiveButton_MouseMove;
            dialog.RectangleMaskPrimitiveButton.MouseMove += primitiveButton_MouseMove;
            dialog.EllipsMaskPrimitiveButton.MouseMove += primitiveButton_MouseMove;
            dialog.PointPrimitiveButton.MouseUp += primitiveButton_MouseUp;
            dialog.RectanglePrimitiveButton.MouseUp += primitiveButton_MouseUp;
            dialog.EllipsPrimitiveButton.MouseUp += primitiveButton_MouseUp;
            dialog.RectangleMaskPrimitiveButton.MouseUp += primitiveButton_MouseUp;
            dialog.EllipsMaskPrimitiveButton.MouseUp += primitiveButton_MouseUp;
            dialog.PointPrimitiveButton.Click += primitiveButton_Click;
            dialog.EllipsPrimitiveButton.Click += primitiveButton_Click;
            dialog.RectanglePrimitiveButton.Click += primitiveButton_Click;
            dialog.EllipsMaskPrimitiveButton.Click += primitiveButton_Click;
            dialog.RectangleMaskPrimitiveButton.Click += primitiveButton_Click;
            dialog.RemovePrimitiveButton.Click += primitiveButton_Click;
            dialog.Header.MouseDown += header_MouseDown;
            dialog.Header.MouseUp += header_MouseUp;
            dialog.Header.MouseMove += header_MouseMove;
            // Channel subscriptions are tied to this dialog and removed in disposeDialog.
            _videoChannel.VideoFrozenChanged += videoChannel_VideoFrozenChanged;
            _videoChannel.StateController.StateChanged += videoChannel_StateChanged;
            _videoChannel.VideoDataChanged += videoChannel_VideoDataChanged;
            _videoChannel.ChannelTimeChanged += _videoChannel_ChannelTimeChanged;
            _videoChannel.SelectedRangeChanged += videoChannel_SelectedRangeChanged;
            return dialog;
        }

        private void dialog_SaveRequested(object sender, EventArgs e)
        {
            // In remove mode no comment is built. The handler raises the removal, collapses the
            // archive selection to its end point and closes the dialog.
            if (_dialog.RemovePrimitiveButton.IsToggleOn)
            {
                CallHelper.Call(this, RemoveIntervalRequested, (_videoChannel.SelectedRange, !_dialog.IsAll ? _videoChannel : null));
                (_videoChannel.ArchiveWatcher as ArchiveEventsWatcher).SelectionManager.SetSelection(new TimeRange(_videoChannel.SelectedRange.End, _videoChannel.SelectedRange.End));
                hide();
                return;
            }

            // Saving is ignored, and the dialog stays open, when a plain comment has no text or an
            // escalated comment has no role.
            if ((!_dialog.IsEscalate && _dialog.Text == string.Empty)
                || (_dialog.IsEscalate && _dialog.Role == Guid.Empty))
                return;

            // The shape is optional, so a comment may have none.
            var primitive = _primitive?.StaticPrimitive;

            var textAreaRectangle = _dialog.TextArea;
            // The text area location is stored relative to the editor size. Its width gets 2 extra
            // pixels and a floor of MIN_COMMENT_WIDTH, and its height is kept as is.
            var loc = MathHelper.AbsolutePointToRelative(_editor.Size, textAreaRectangle.Location, true);
            var size = new SizeF(Math.Max(MIN_COMMENT_WIDTH, textAreaRectangle.Width + 2), textAreaRectangle.Height);
            var textAreaLocation = new RectangleF(loc, size);
            // The author is the current user's name.
            var comment = new Comment(textAreaLocation, _dialog.Text, primitive,
                _dialog.Alpha, _blProvider.MainSecurityManager.CurrentUser.Name);

            //Set time if can
            if (tryGetTimePointsPrimitive(out var timePointsPrimitive))
            {
                // A shape with time points gives the comment's time span. Otherwise a dialog
                // opened on live, unfrozen video sets both ends to the show time, and in other
                // cases Begin and End stay as the constructor set them.
                comment.Begin = timePointsPrimitive.BeginTime;
                comment.End = timePointsPrimitive.EndTime;
            }
            else if (_liveModeShowTime != DateTime.MinValue)
                comment.Begin = comment.End = _liveModeShowTime;

            comment.IsProtect = _dialog.IsProtect;
            comment.IsAll = _dialog.IsAll;
            comment.IsConfidentional = _dialog.IsConfidentional;
            comment.IsEscalate = _dialog.IsEscalate;
            comment.Role = _dialog.Role;
            comment.Priority = _dialog.Priority;
            // The static shape was read earlier, so the comment keeps it after hide disposes the
            // editable shape.
            onCommentAdded(comment);
            hide();
        }

        private void dialog_CloseRequested(object sender, EventArgs e)
        {
            hide();
        }

        private void dialog_BoundsChangeRequested(object sender, DataEventArgs<Rectangle> e)
        {
            // Dialog resize requests go through the same clamping as drags, with zero offset.
            adjustDialogPosition(0, 0, e.Data);
        }

        private void dialog_AddTimePointRequested(object sender, EventArgs e)
        {
            addTimePoint();
        }

        /// <summary>
        /// Saves the current shape at the current time and adds a point if none exists there. In
        /// archive mode the dialog's point list is then refreshed.
        /// </summary>
        private void addTimePoint()
        {
            if (!tryGetTimePointsPrimitive(out var timePointsPrimitive))
                return;

            savePrimitiveDataByTime(timePointsPrimitive, true);
            if (_videoChannel.State == VideoChannelStateType.Archive)
                _dialog.SetPrimitivePoints(timePointsPrimitive.TimePoints);
        }

        private void dialog_RemoveMaskPointRequested(object sender, DataEventArgs<DateTime> e)
        {
            // Removing a point is allowed only in archive mode and only for shapes with time
            // points.
            if (!tryGetTimePointsPrimitiveForChange(out var timePointsPrimitive))
                return;

            timePointsPrimitive.RemoveDataByTime(e.Data);
        }

        private void dialog_MaskPointSelected(object sender, DataEventArgs<DateTime> e)
        {
            if (!tryGetTimePointsPrimitiveForChange(out var timePointsPrimitive))
                return;

            // Shows the shape for the picked time, then asks the host to move playback to that
            // time.
            timePointsPrimitive.SelectDataByTime(e.Data);
            CallHelper.Call(ChangePositionRequested, this, e.Data);
        }

        /// <summary>
        /// Starts a drag from a button. The editor is disarmed even for senders that are not
        /// toggles. For a toggle, any existing shape is discarded, the button takes capture, the
        /// press point is stored and the other toggles are turned off.
        /// </summary>
        private void primitiveButton_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            deactivateEditor();
            
            if (!(sender is IToggleButton toggleButton))
                return;

            e.Trapped = true;
            tryRemovePrimitive();
            toggleButton.Capture = true;
            _mouseLocation = e.Location;
            releaseToggle(toggleButton);
        }

        /// <summary>
        /// Turns off every toggle except the given one, so a null argument turns them all off.
        /// Without a dialog it does nothing.
        /// </summary>
        private void releaseToggle(IToggleButton button)
        {
            if (_dialog == null)
                return;

            if (_dialog.EllipsPrimitiveButton != button)
                _dialog.EllipsPrimitiveButton.IsToggleOn = false;

            if (_dialog.PointPrimitiveButton != button)
                _dialog.PointPrimitiveButton.IsToggleOn = false;

            if (_dialog.RectanglePrimitiveButton != button)
                _dialog.RectanglePrimitiveButton.IsToggleOn = false;

            if (_dialog.RectangleMaskPrimitiveButton != button)
                _dialog.RectangleMaskPrimitiveButton.IsToggleOn = false;

            if (_dialog.EllipsMaskPrimitiveButton != button)
                _dialog.EllipsMaskPrimitiveButton.IsToggleOn = false;

            if (_dialog.RemovePrimitiveButton != button)
                _dialog.RemovePrimitiveButton.IsToggleOn = false;
        }

        private void primitiveButton_MouseMove(object sender, ChainedMouseEventArgs e)
        {
            // Acts only for the toggle that holds capture after a button press.
            if (!(sender is IToggleButton toggleButton) || !toggleButton.Capture)
                return;

            var primitiveType = (CommentPrimitiveType)toggleButton.Tag;

            e.Trapped = true;

            // The first move past the threshold creates the shape at the pointer, switches the
            // toggle on and records a first time point. Later moves only reposition the shape.
            if (_primitive == null && (Math.Abs(_mouseLocation.X - e.Location.X) >= DELTA_MOUSE_LOCATION
                                   || Math.Abs(_mouseLocation.Y - e.Location.Y) >= DELTA_MOUSE_LOCATION))
            {
                switch (primitiveType)
                {
                    case CommentPrimitiveType.Rectangle:
                        createRectanglePrimitive(getRectangle(e.Location));
                        break;
                    case CommentPrimitiveType.RectangleMask:
                        createRectangleMaskPrimitive(getRectangle(e.Location));
                        break;
                    case CommentPrimitiveType.Ellipse:
                        createEllipsPrimitive(getEllips(e.Location));
                        break;
                    case CommentPrimitiveType.EllipseMask:
                        createEllipsMaskPrimitive(getEllips(e.Location));
                        break;
                    case CommentPrimitiveType.Point:
                        createEditablePointPrimitive(getPoint(e.Location));
                        break;
                }

                toggleButton.IsToggleOn = true;
                addTimePoint();
            }
            else if (_primitive != null)
            {
                // Repositioning replaces the shape with a new default-sized shape at the pointer.
                // It does not resize it.
                switch (primitiveType)
                {
                    case CommentPrimitiveType.Rectangle:
                    case CommentPrimitiveType.RectangleMask:
                        (_primitive as IEditableCommentRectanglePrimitive).RectangleToDraw = getRectangle(e.Location);
                        break;
                    case CommentPrimitiveType.Ellipse:
                    case CommentPrimitiveType.EllipseMask:
                        (_primitive as IEditableEllipseCommentPrimitive).EllipsToDraw = getEllips(e.Location);
                        break;
                    case CommentPrimitiveType.Point:
                        (_primitive as IEditableCommentPointPrimitive).PointToDraw = getPoint(e.Location);
                        break;
                }

                // Asks the editor to redraw the moved shape.
                _editor.InvalidateLayout();
            }
        }

        /// <summary>
        /// Ends a button drag, then saves the shape at the current time without adding a point.
        /// </summary>
        private void primitiveButton_MouseUp(object sender, MouseEventArgs e)
        {
            resetPrimitiveButtonsCapture();
            savePrimitiveData();
        }

        private void resetPrimitiveButtonsCapture()
        {
            // Cleared even when there is no dialog.
            _mouseLocation = Point.Empty;

            if (_dialog == null)
                return;

            _dialog.PointPrimitiveButton.Capture = false;
            _dialog.EllipsPrimitiveButton.Capture = false;
            _dialog.RectanglePrimitiveButton.Capture = false;
            _dialog.RectangleMaskPrimitiveButton.Capture = false;
            _dialog.EllipsMaskPrimitiveButton.Capture = false;
            _dialog.RemovePrimitiveButton.Capture = false;
        }

        private void primitiveButton_Click(object sender, EventArgs e)
        {
            deactivateEditor();
            // Click mode starts only when no shape exists. The editor is armed only if the clicked
            // toggle now reports on, and the button's type is stored for the next press. With a
            // shape present, a click only disarms the editor.
            if (_primitive == null && sender is IToggleButton toggleButton)
            {
                _editor.IsAreaActive = toggleButton.IsToggleOn;
                _primitiveTypeToCreate = (CommentPrimitiveType) toggleButton.Tag;
                releaseToggle(toggleButton);
            }
            resetPrimitiveButtonsCapture();
        }

        #endregion

        #region CreatePrimitive

        private void createRectanglePrimitive(Rectangle rec)
        {
            // Each create helper builds an editable shape in the editor's drawing area and
            // installs it through setPrimitive. The mask variants also get the shared mosaic
            // renderer.
            setPrimitive(_controlsFactory.CommentPrimitiveFactory.CreateEditableRectanglePrimitive(rec, _editor.DrawingArea));
        }

        private void createRectangleMaskPrimitive(Rectangle rec)
        {
            setPrimitive(_controlsFactory.CommentPrimitiveFactory.CreateEditableRectangleMaskPrimitive(rec, _editor.DrawingArea, MosaicRenderer));
        }

        private void createEllipsPrimitive(Ellipse ellips)
        {
            setPrimitive(_controlsFactory.CommentPrimitiveFactory.CreateEditableEllipseCommentPrimitive(ellips, _editor.DrawingArea));
        }

        private void createEllipsMaskPrimitive(Ellipse ellips)
        {
            setPrimitive(_controlsFactory.CommentPrimitiveFactory.CreateEditableEllipseMaskCommentPrimitive(ellips, _editor.DrawingArea, MosaicRenderer));
        }

        private void createEditablePointPrimitive(Point point)
        {
            setPrimitive(_controlsFactory.CommentPrimitiveFactory.CreateEditableCommentPointPrimitive(point, _editor.DrawingArea));
        }

        private Point getPoint(Point primitiveMouseLocation)
        {
            // Maps a point from the button's coordinates into the dialog's parent coordinates,
            // going through the button and then the dialog.
            return _dialog.ClientPointToParent(_dialog.PointPrimitiveButton.ClientPointToParent(primitiveMouseLocation));
        }

        private Ellipse getEllips(Point primitiveMouseLocation)
        {
            // Uses the point from the ellipse button as the ellipse's position with the default
            // radii.
            return new Ellipse(
                _dialog.ClientPointToParent(_dialog.EllipsPrimitiveButton.ClientPointToParent(primitiveMouseLocation)),
                ELLIPS_X_RADIUS, ELLIPS_Y_RADIUS);
        }

        private Rectangle getRectangle(Point primitiveMouseLocation)
        {
            var center =
                _dialog.ClientPointToParent(
                    _dialog.RectanglePrimitiveButton.ClientPointToParent(primitiveMouseLocation));

            // Centres the square on the mapped point. A centre at (110,60) gives the rectangle
            // (100,50,20,20).
            var x = center.X - RECTANGLE_SIDE / 2;
            var y = center.Y - RECTANGLE_SIDE / 2;
            return new Rectangle(x, y, RECTANGLE_SIDE, RECTANGLE_SIDE);
        }

        private void setPrimitive(IEditableCommentPrimitive primitive)
        {
            // The old shape is removed first, so only one shape is ever attached. A null argument
            // leaves no shape.
            tryRemovePrimitive();
            if (primitive != null)
            {
                _editor.SetCommentPrimitive(primitive);
                _primitive = primitive;
                _primitive.PrimitiveChanged += primitive_PrimitiveChanged;
            }
        }

        private void tryRemovePrimitive()
        {
            // The dialog's point list is cleared even when there is no shape. The shape is then
            // detached from the editor, unhooked and disposed.
            _dialog?.ClearPrimitivePoints();

            if (_primitive != null)
            {
                _editor.SetCommentPrimitive(null);
                _primitive.PrimitiveChanged -= primitive_PrimitiveChanged;
                ((IDisposable) _primitive).Dispose();
                _primitive = null;
            }
        }

        #endregion

        #region Events

        private void onCommentAdded(IComment comment)
        {
            CallHelper.Call(CommentAdded, this, comment);
        }

        private void onDialogClosed()
        {
            CallHelper.Call(DialogClosed, this);
        }

        #endregion

        private void subscribeToEditor()
        {
            // Editor handlers stay hooked for the life of the controller and are removed in
            // Dispose.
            _editor.MouseDown += editor_MouseDown;
            _editor.MouseMove += editor_MouseMove;
            _editor.MouseUp += editor_MouseUp;
        }

        #region Primitive save data

        private void primitive_PrimitiveChanged(object sender, EventArgs e)
        {
            // Every change to the shape is saved at the current time.
            savePrimitiveData();
        }

        private void savePrimitiveData()
        {
            // Does nothing for shapes without time points and never adds a new point.
            if (!tryGetTimePointsPrimitive(out var timePointsPrimitive))
                return;

            savePrimitiveDataByTime(timePointsPrimitive, false);
        }

        private void savePrimitiveDataByTime(IEditableCommentWithTimePointsPrimitive timePointsPrimitive,
            bool addIfNotExist)
        {
            // Archive mode uses the channel time. Otherwise the live show time is used, which is
            // MinValue unless the dialog was opened on live, unfrozen video.
            var channelTime = _videoChannel.State == VideoChannelStateType.Archive
                ? _videoChannel.ChannelTime
                : _liveModeShowTime;

            timePointsPrimitive.SaveDataByTime(channelTime, addIfNotExist);
        }

        private bool tryGetTimePointsPrimitiveForChange(
            out IEditableCommentWithTimePointsPrimitive timePointsPrimitive)
        {
            // The out value is set first because the && skips the inner call outside archive mode.
            timePointsPrimitive = null;
            return _videoChannel.State == VideoChannelStateType.Archive &&
                   tryGetTimePointsPrimitive(out timePointsPrimitive);
        }

        private bool tryGetTimePointsPrimitive(
            out IEditableCommentWithTimePointsPrimitive timePointsPrimitive)
        {
            timePointsPrimitive = null;
            // Only shapes that carry time points qualify. Any other shape, or no shape, gives
            // false and null.
            if (_primitive is IEditableCommentWithTimePointsPrimitive)
            {
                timePointsPrimitive = (IEditableCommentWithTimePointsPrimitive)_primitive;
                return true;
            }

            return false;
        }

        #endregion

    }
}
