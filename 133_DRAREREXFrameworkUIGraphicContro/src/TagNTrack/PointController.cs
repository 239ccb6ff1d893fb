/*
 * Keeps one calibration point's marker hotspot and its remove hotspot positioned over their parent
 * control, and turns clicks on them into events that carry the point. The constructor subscribes
 * to both clicks. UpdatePointLocation converts the point's fractional DecartPoint into pixels,
 * then places the remove hotspot relative to the marker. Dispose detaches both hotspots from the
 * parent and disposes them, so the owner must not reuse them afterwards.
 */
using System;
using System.Windows.Forms;
using Norvivio.Bl.Primitive;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.TagNTrack;

public class PointController
{
    #region Constructors

    /// <summary>
    /// Both hotspots are checked by Guard before use, while the point is stored as given. The
    /// initial remove-hotspot placement has no effect until the hotspot has a parent of non-zero
    /// size.
    /// </summary>
    public PointController(CalibrationPoint point, IHotspot pointButton, IHotspot removeButton)
    {
        _pointButton = Guard.ArgumentNotNull(pointButton, nameof(pointButton));
        _removeButton = Guard.ArgumentNotNull(removeButton, nameof(removeButton));
        Point = point;

        _pointButton.Click += pointButton_Click;
        _removeButton.Click += removeButton_Click;
        updateRemoveButtonLocation();
    }

    #endregion

    public CalibrationPoint Point { get; set; }

    public event DataEventHandler<CalibrationPoint>? PointSelected;

    public event DataEventHandler<CalibrationPoint>? PointRemoveRequested;

    /// <summary>
    /// Removes both hotspots from their parent's control collection before disposing them. Nothing
    /// happens when the marker hotspot has no parent.
    /// </summary>
    public void Dispose()
    {
        if (_pointButton.Parent != null)
        {
            _pointButton.Parent.Controls.Remove(_pointButton);
            _removeButton.Parent.Controls.Remove(_removeButton);
            _pointButton.Dispose();
            _removeButton.Dispose();
        }
    }

    /// <summary>
    /// Positions are fractions of the parent size and are recomputed here. For example, a 200x100
    /// parent, DecartPoint (0.5, 0.25) and a 16x16 marker give x = 100 - 8 = 92 and y = 25 - 8 =
    /// 17. The method returns early while there is no parent or the parent has zero size.
    /// </summary>
    public void UpdatePointLocation()
    {
        if (_pointButton.Parent == null || _removeButton.Parent.Width == 0 || _removeButton.Parent.Height == 0)
        {
            return;
        }

        var x = (int) (_pointButton.Parent.Width * Point.DecartPoint.X);
        // A coordinate that truncates to 0 is left uncentered, so a marker on the left or top edge
        // stays at 0 instead of going to a negative position.
        if (x != 0)
        {
            x -= _pointButton.Width / 2;
        }

        var y = (int) (_pointButton.Parent.Height * Point.DecartPoint.Y);
        if (y != 0)
        {
            y -= _pointButton.Height / 2;
        }

        _pointButton.Location = new global::System.Drawing.Point(x, y);

        // The remove hotspot follows the marker, so it must be moved after the marker's new
        // Location is set.
        updateRemoveButtonLocation();
    }

    public void SetRemoveButtonVisibility(bool isVisible)
    {
        _removeButton.IsVisible = isVisible;
    }

    /// <summary>
    /// Puts the remove hotspot 10 px right of and 10 px above the marker's top-left corner, clamped
    /// into [0, size - 1] of the parent. For example, a marker at (5, 3) gives (15, -7), which is
    /// clamped to (15, 0).
    /// </summary>
    private void updateRemoveButtonLocation()
    {
        if (_removeButton.Parent != null && _removeButton.Parent.Width > 0 && _removeButton.Parent.Height > 0)
        {
            int removeButtonX = _pointButton.Location.X + X_OFFSET_FOR_DELETE_HOTSPOT;
            int removeButtonY = _pointButton.Location.Y - Y_OFFSET_FOR_DELETE_HOTSPOT;
            removeButtonX = MathHelper.FitToInterval(removeButtonX, 0, _removeButton.Parent.Width - 1);
            removeButtonY = MathHelper.FitToInterval(removeButtonY, 0, _removeButton.Parent.Height - 1);
            _removeButton.Location = new global::System.Drawing.Point(removeButtonX, removeButtonY);
        }
    }

    private void onPointRemoveRequested(CalibrationPoint point)
    {
        CallHelper.Call(PointRemoveRequested, this, point);
    }

    private void onPointSelected(CalibrationPoint point)
    {
        CallHelper.Call(PointSelected, this, point);
    }

    /// <summary>
    /// Reports whatever Point currently holds, so a later reassignment of the property is reflected
    /// in clicks.
    /// </summary>
    private void removeButton_Click(object? sender, EventArgs e)
    {
        onPointRemoveRequested(Point);
    }

    private void pointButton_Click(object? sender, EventArgs e)
    {
        onPointSelected(Point);
    }
    private const int X_OFFSET_FOR_DELETE_HOTSPOT = 10;
    private const int Y_OFFSET_FOR_DELETE_HOTSPOT = 10;
    private readonly IHotspot _pointButton;
    private readonly IHotspot _removeButton;
}
