/*
 * Map marker for a tracked object. Its title and tooltip show the marker number, and its billboard
 * is a control hosting a TrackingObjectWidget. Deletion and the context menu are turned off, and
 * each Update refreshes the widget before the base update, doing nothing once the entity is
 * disposed.
 */
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities;

internal sealed class TrackingObjectMarkerEntity : BillboardMarkerEntity, ITrackingObjectMarkerEntity
{
    private readonly TrackingObjectWidget _widget;
    private readonly ITrackingObjectMarker _marker;

    public TrackingObjectMarkerEntity(MapScene scene, ITrackingObjectMarker marker) : base(scene, marker, null!)
    {
        _marker = marker;
        _widget = new TrackingObjectWidget(this);

        ToolTipInfo.Title = Title = _marker.Num.ToString();
        // Replaces the billboard that the base constructor created with no style.
        Link.SetBillboard(new ControlBillboard(Scene, _widget));
    }

    public string ObjectId => _marker.ObjectId;

    protected override void SetDeleteButtonVisibility()
    {
        DeleteButton.IsVisible = false;
    }

    public override void Update()
    {
        if (IsDisposed)
        {
            return;
        }

        _widget.Update();

        base.Update();
    }

    protected override void OnRequestToShowContextMenu(global::System.Drawing.Point location) { }
}
