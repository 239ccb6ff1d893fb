/*
 * Zoom mode that applies no modification: its end layout is a copy of the start layout, rebuilt at
 * construction and on each zoom index change.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.Layouts.XKrator.Zoom
{
    public class NormalMode : AbstractMode
    {
        public NormalMode(RectangleF[] startLayout, int zoomInIndex, ILayoutModifierBuilder layoutModifierBuilderBuilder) 
            : base(startLayout, zoomInIndex, layoutModifierBuilderBuilder)
        {
            recountParameters();
        }

        protected override void OnZoomIndexChanged()
        {
            recountParameters();
        }

        private void recountParameters()
        {
            EndLayout = getModifiedLayout(StartLayout);
            OnEndLayoutChanged();
        }

        private static RectangleF[] getModifiedLayout(RectangleF[] startLayout)
        {
            // A new array, so later writes into EndLayout do not reach StartLayout; RectangleF is
            // a struct, so each element is copied by value.
            var modifiedLayout = new RectangleF[startLayout.Length];
            for (int i = 0; i < startLayout.Length; i++)
            {
                modifiedLayout[i] = startLayout[i];
            }
            return modifiedLayout;
        }
    }
}
