/*
 * Marker entity drawn through a billboard. The constructor wraps the entity in an
 * EntityWithBillboard, and the entity's size, local offset and child placement all come from that
 * billboard. The title label and delete button are children of the billboard through
 * ChildrenHolder, with offsets built from its Width and Height. When the map asks for the entity's
 * top edge on screen, the label top is what gets projected.
 */
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities;

internal class BillboardMarkerEntity : MarkerEntity, IEntityWithBillboard
{
    protected BillboardMarkerEntity(MapScene scene, IMarker marker, IMarkerEntityStyle style = null) : base(scene, marker)
    {
        Link = new EntityWithBillboard(this, style);
    }

    public EntityWithBillboard Link { get; }

    /// <summary>
    /// Shifts the billboard (with its title and buttons) from the marker's place, as a marker pinned to a cluster is
    /// drawn beside it.
    /// </summary>
    public Vector3 LocalOffset
    {
        get => Link.Billboard.LocalPosition;
        set => Link.Billboard.LocalPosition = value;
    }

    public virtual double Width => Link.Billboard.Width;

    public virtual double Height => Link.Billboard.Height;

    public override double GetTopEdgeViewportPosition(Axiom.Core.Frustum camera)
    {
        if (IsVisible)
        {
            // The projected label top is used only when the billboard has a node and the marker's
            // own position is in view; otherwise the base result applies.
            if ((ChildrenHolder?.Node != null) && camera.IsPointVisible(Node.DerivedPosition))
            {
                return camera.ProjectPointToViewport(LabelPosition()).Y;
            }
        }
        return base.GetTopEdgeViewportPosition(camera);
    }

    protected override Vector3 LabelPosition()
    {
        // Example with Height 40 and a label 10 high: TitleLabelOffset is 5 + 5 + 40 = 50, so y is
        // 55 (the label's top) when the label is shown and 45 when it is hidden; with no label, y
        // is just 40.
        var y = TitleLabel != null ?
            TitleLabelOffset + TitleLabel.Height / 2f * (TitleLabel.IsVisible ? 1 : -1) :
            Height;

        return ChildrenHolder.ToAbsolutePosition(Vector3.UnitY * (Real)y);
    }

    protected override double TitleLabelOffset => 5d + TitleLabel.Height / 2f + Height;

    protected override Vector3 DeleteButtonOffset => base.DeleteButtonOffset +
                                                     new Vector3(Width / 2, Height, 0);

    protected override SceneEntityBase ChildrenHolder => Link.Billboard;

    public override HelpText HelpText
    {
        get
        {
            HelpText helpText = base.HelpText;
            helpText.AddValue("Width", Width);
            helpText.AddValue("Height", Height);
            return helpText;
        }
    }
}
