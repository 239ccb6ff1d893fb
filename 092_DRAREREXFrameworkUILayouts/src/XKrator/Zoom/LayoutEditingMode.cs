/*
 * Layout-editing zoom mode: a zoom-step modifier produces a modified layout together with a size
 * ratio. Changing the zoom index rebuilds that layout and replaces the zoomed cell's rectangle. It
 * can always move on to cell fixing, and it disposes its modifier on Dispose.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Zoom;

namespace DRAREREX.Framework.UI.Layouts.XKrator.Zoom
{
    public class LayoutEditingMode : AbstractMode
    {
        public override RectangleF[] StartModifiedLayout
        {
            get
            {
                // Each read recomputes the layout and overwrites the stored modification ratio
                // through the out argument.
                return _layoutModifier.GetModifiedLayout(StartLayout, ZoomInIndex, out _layoutModificationRatio);
            }
        }

        public LayoutEditingMode(RectangleF[] startLayout, int zoomInIndex,
            ILayoutModifierBuilder layoutModifierBuilder)
            : base(startLayout, zoomInIndex, layoutModifierBuilder)
        {
            _layoutModifier = layoutModifierBuilder.CreateLayoutEditingZoomStepLayoutModifier();
            EndLayout = _layoutModifier.GetModifiedLayout(startLayout, zoomInIndex, out _layoutModificationRatio);
            OnEndLayoutChanged();
        }

        public override SizeF LayoutModificationRatio
        {
            get
            {
                return _layoutModificationRatio;
            }
        }

        /// <summary>
        /// Releases the modifier before the base disposal.
        /// </summary>
        public override void Dispose()
        {
            _layoutModifier.Dispose();
            base.Dispose();
        }

        protected override void OnZoomIndexChanged()
        {
            // Reading StartModifiedLayout here also refreshes LayoutModificationRatio.
            EndLayout = StartModifiedLayout;

            // An index of -1, or one past the end, leaves the layout without a zoomed cell.
            if ((ZoomInIndex >= 0) && (ZoomInIndex < EndLayout.Length))
            {
                // Zoom in cell
                EndLayout[ZoomInIndex] = _layoutModifier.GetZoomedCellRectangle(EndLayout, ZoomInIndex);
            }

            OnEndLayoutChanged();
        }
        
        public override bool ProceedToCellFixing(CellFixingDirection direction, out CellFixingMode state)
        {
            // Always succeeds; the new CellFixingMode starts from the original StartLayout, not
            // the modified one.
            state = new CellFixingMode(direction, StartLayout, ZoomInIndex, LayoutModifierBuilder);
            return true;
        }

        private readonly ILayoutEditingZoomStepLayoutModifier _layoutModifier;
        private SizeF _layoutModificationRatio;
    }
}
