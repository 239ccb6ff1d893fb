/*
 * Zoom mode whose end layout comes from an immersion layout modifier made by the builder.
 * Construction and every index change rebuild the initial layout. Zoom and SetCollapse replace it
 * with the modifier's result, each time raising EndLayoutChanged.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Zoom;

namespace DRAREREX.Framework.UI.Layouts.XKrator.Zoom
{
    public class ImmersionMode : AbstractMode
    {
        public ImmersionMode(RectangleF[] startLayout, int zoomInIndex, ILayoutModifierBuilder layoutModifierBuilder)
            : base(startLayout, zoomInIndex, layoutModifierBuilder)
        {
            // Must be assigned before setLayouts, which uses it.
            _layoutModifier = layoutModifierBuilder.CreateImmersionLayoutModifier();
            setLayouts();
        }

        public override bool IsNextZoomPossible(ZoomType type)
        {
            return _layoutModifier.IsNextZoomPossible(type);
        }

        public override void SetCollapse()
        {
            EndLayout = _layoutModifier.SetCollapse(StartLayout, ZoomInIndex);
            OnEndLayoutChanged();
        }

        public override void Zoom(ZoomType type)
        {
            // A zoom the modifier rejects leaves EndLayout unchanged and raises no event.
            if (_layoutModifier.IsNextZoomPossible(type))
            {
                EndLayout = _layoutModifier.GetModifiedLayout(StartLayout, ZoomInIndex, type);
                OnEndLayoutChanged();
            }
        }

        protected override void OnZoomIndexChanged()
        {
            setLayouts();
        }

        private void setLayouts()
        {
            // With no zoomed cell (-1), the start layout array itself becomes EndLayout.
            EndLayout = ZoomInIndex != -1 ? _layoutModifier.GetInitLayout(StartLayout, ZoomInIndex) : StartLayout;
            OnEndLayoutChanged();
        }

        private readonly IImmersionLayoutModifier _layoutModifier;
    }
}
