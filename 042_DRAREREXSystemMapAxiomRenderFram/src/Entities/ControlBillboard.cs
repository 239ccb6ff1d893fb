using System.Drawing;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    /// <summary>
    /// A billboard that shows a widget: sized by the widget, anchored at the given location offset (the
    /// billboard's own bottom-centre when none is given). isPlaceholder marks the billboard an entity shows
    /// until it can be drawn (a device node not connected yet).
    /// </summary>
    internal partial class ControlBillboard : Billboard
    {
        public ControlBillboard(MapScene scene, UniversalWidget widget = null, PointF? locationOffset = null,
            bool isPlaceholder = false)
            : base(scene, 1d)
        {
            Widget = widget;
            if (locationOffset.HasValue)
            {
                LocationOffset = locationOffset.Value;
            }
            // The billboard's own mesh, sized by the widget and resized as the widget changes, is what the pointer hits.
            CreateEntity("TransparentBackground");
            if (widget != null)
            {
                widget.Invalidated += (sender, args) => UpdateSize();
            }
        }

        public UniversalWidget Widget { get; private set; }

        protected override SizeF GetPreferredSize(SizeF proposedSize)
        {
            if (Widget == null)
            {
                return base.GetPreferredSize(proposedSize);
            }
            Widget.ValidateLayout();
            return ApplySizeConstraints(Widget.Size);
        }
    }
}
