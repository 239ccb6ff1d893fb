/*
 * Shows calibration points as hotspots over a video widget, with one PointController per point
 * kept in _controllers, and interprets mouse-up clicks. In editing mode a click creates a new
 * point and raises PointCreated. Otherwise it raises TrackPointRequested with the click position
 * as fractions of the client size. PointCoordsLoadStarted and PointCoordsLoadCompleted bracket a
 * load: they disable the widget and show a waiting image, and on failure they drop the most
 * recently added point. BeforeMouseEvent subscribers can cancel mouse-up handling entirely.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Norvivio.Bl.Primitive;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TagNTrack;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using MouseEventArgs = DRAREREX.Framework.Utility.ChainedMouseEventArgs;

namespace DRAREREX.Framework.UI.GraphicControls.TagNTrack;

public class TagNTrackCalibrationView : Widget.Widget, ITagNTrackCalibrationView
{
    #region Constructors

    public TagNTrackCalibrationView(IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory)
        : base(renderer, controlsFactory.LayerFactory)
    {
        _controlsFactory = controlsFactory;

        Layout = new SpringLayout();
        createWaitingImage();
    }

    #endregion

    #region Implementation of ITagNtrackView

    public IVideoFrameDrawingArea? DrawingArea { get; set; }

    public event DataEventHandler<CalibrationPoint>? PointSelected;

    public event DataEventHandler<CalibrationPoint>? PointCreated;

    public event DataEventHandler<CalibrationPoint>? PointRemoved;

    public event DataEventHandler<Norvivio.Bl.Primitive.Point>? TrackPointRequested;

    public event EventHandler<CancelDataEventArgs<MouseEventArgs>>? BeforeMouseEvent;

    /// <summary>
    /// Only a real change touches the controllers. Toggling shows or hides the remove hotspot of
    /// every existing point, and points added later take the current value when created.
    /// </summary>
    public bool CalibrationEditing
    {
        get => _calibrationEditing;
        set
        {
            if (_calibrationEditing != value)
            {
                _calibrationEditing = value;
                _controllers.ForEach(c => c.SetRemoveButtonVisibility(value));
            }
        }
    }

    /// <summary>
    /// The list is copied with ToList because removeController removes from _controllers during the
    /// loop. Neither PointRemoved nor PointCreated is raised here. The last point added becomes
    /// _lastAddedPointController.
    /// </summary>
    public void SetPoints(IEnumerable<CalibrationPoint> points)
    {
        //remove old points
        foreach (var c in _controllers.ToList())
        {
            removeController(c);
        }

        foreach (var point in points)
        {
            addPointController(point);
        }
    }

    public void PointCoordsLoadStarted()
    {
        IsEnabled = false;
        _waitingImage.IsVisible = true;
    }

    /// <summary>
    /// On failure, the most recently added point is removed without raising PointRemoved. On
    /// success, the controller is kept.
    /// </summary>
    public void PointCoordsLoadCompleted(bool success)
    {
        _waitingImage.IsVisible = false;
        IsEnabled = true;

        if (success == false && _lastAddedPointController != null)
        {
            removeController(_lastAddedPointController);
            _lastAddedPointController = null;
        }
    }

    #endregion

    /// <summary>
    /// If a BeforeMouseEvent subscriber cancels, even the base handling is skipped. Otherwise the
    /// position is normalized, so a click at (320, 120) in a 640x480 client gives (0.5, 0.25).
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
        if (isMouseEventCanceled(e))
        {
            return;
        }

        base.OnMouseUp(e);

        var point = new Norvivio.Bl.Primitive.Point
        {
            X = (float) e.X / ClientSize.Width,
            Y = (float) e.Y / ClientSize.Height
        };

        if (CalibrationEditing)
        {
            // The new point gets a fresh PtzPoint. Its controller is added before PointCreated is
            // raised, so handlers find the marker already shown and it becomes the point a failed
            // load removes.
            var calibrationPoint = new CalibrationPoint
            {
                DecartPoint = point,
                PtzPoint = new PtzPoint()
            };
            addPointController(calibrationPoint);
            onPointCreated(calibrationPoint);
        }
        else
        {
            CallHelper.Call(this, TrackPointRequested, point);
        }
    }

    /// <summary>
    /// Wraps the arguments so that subscribers can set Cancel, and then reads that flag back.
    /// </summary>
    private bool isMouseEventCanceled(MouseEventArgs e)
    {
        var chainedMouseEventArgs = new CancelDataEventArgs<MouseEventArgs>(e);
        CallHelper.Call(BeforeMouseEvent, this, chainedMouseEventArgs);
        return chainedMouseEventArgs.Cancel;
    }

    /// <summary>
    /// Both hotspots are added to Controls before the controller is built, because
    /// UpdatePointLocation does nothing without a parent. The waiting image is then moved onto the
    /// new marker, and the controller is remembered as the last added one.
    /// </summary>
    private void addPointController(CalibrationPoint newPoint)
    {
        var pointButton = _controlsFactory.PrimitiveFactory.CreateHotspot(
            POINT_BUTTON_SKIN_ID,
            StringResources.Primitive_Hotspot_Calibration_Point_Tooltip_Title,
            "");
        pointButton.Layer = LayerFactory.GetVideoLayer();

        var removeButton = _controlsFactory.PrimitiveFactory.CreateHotspot(
            "{2B5D29F7-5CB8-464b-9A95-5D6E88560660}",
            StringResources.Primitive_Hotspot_Remove_Tooltip_Title,
            "");
        removeButton.Layer = LayerFactory.GetVideoLayer();
        removeButton.IsVisible = CalibrationEditing;

        Controls.Add(pointButton);
        Controls.Add(removeButton);

        var controller = new PointController(newPoint, pointButton, removeButton);
        controller.UpdatePointLocation();

        _waitingImage.Location = pointButton.Location;
        _controllers.Add(controller);
        controller.PointSelected += controller_PointSelected;
        controller.PointRemoveRequested += controller_PointRemoveRequested;
        _lastAddedPointController = controller;
    }

    /// <summary>
    /// Point positions are stored as fractions, so every marker is re-laid out whenever the client
    /// size changes.
    /// </summary>
    protected override void OnClientSizeChanged()
    {
        base.OnClientSizeChanged();

        foreach (var controller in _controllers)
        {
            controller.UpdatePointLocation();
        }
    }

    /// <summary>
    /// Removes the point's controller and hotspots first and then raises PointRemoved with the
    /// point from the event data.
    /// </summary>
    private void controller_PointRemoveRequested(object? sender, DataEventArgs<CalibrationPoint> e)
    {
        var controller = sender as PointController;
        if (controller != null)
        {
            removeController(controller);
            onPointRemoved(e.Data);
        }
    }

    /// <summary>
    /// Handlers are detached before Dispose so that the view keeps no subscriptions to a disposed
    /// controller.
    /// </summary>
    private void removeController(PointController controller)
    {
        controller.PointSelected -= controller_PointSelected;
        controller.PointRemoveRequested -= controller_PointRemoveRequested;
        controller.Dispose();
        _controllers.Remove(controller);
    }

    private void controller_PointSelected(object? sender, DataEventArgs<CalibrationPoint> e)
    {
        onPointSelected(e.Data);
    }

    private void onPointSelected(CalibrationPoint point)
    {
        CallHelper.Call(PointSelected, this, point);
    }

    private void onPointCreated(CalibrationPoint point)
    {
        CallHelper.Call(PointCreated, this, point);
    }

    private void onPointRemoved(CalibrationPoint point)
    {
        CallHelper.Call(PointRemoved, this, point);
    }

    /// <summary>
    /// The waiting image starts hidden and disabled on the video elements layer and is brought to
    /// the front. It is shown only between PointCoordsLoadStarted and PointCoordsLoadCompleted.
    /// </summary>
    private void createWaitingImage()
    {
        _waitingImage = _controlsFactory.CreateAnimatedImageBox("{577D901A-BD74-4241-820A-D0B4A8E48968}");
        _waitingImage.IsEnabled = false;
        _waitingImage.IsVisible = false;
        _waitingImage.Layer = _controlsFactory.LayerFactory.GetVideoElementsLayer();
        Controls.Add(_waitingImage);
        Controls.BringToFront(_waitingImage);
    }

    private readonly IGraphicControlsFactory _controlsFactory;
    public const string POINT_BUTTON_SKIN_ID = "{7D4DDBDE-7EE6-4573-8456-ABBABD88F333}";
    private IImageBox _waitingImage;
    /// <summary>
    /// The controller that a failed PointCoordsLoadCompleted removes. It is set by every
    /// addPointController call.
    /// </summary>
    private PointController _lastAddedPointController;

    private readonly IList<PointController> _controllers = new List<PointController>();

    #region Private fields

    private bool _calibrationEditing;

    #endregion
}
