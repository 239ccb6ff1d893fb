/*
 * Keeps the widget's width equal to the rightmost edge of its children, recomputing it whenever a
 * child moves or resizes. Handlers are attached as each child is added and detached when it is
 * removed, and size handlers are detached from remaining children on Dispose. Height is never
 * changed here.
 */
using System;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Widget
{
    public class ResizeableWidget : Widget
    {
        public ResizeableWidget(IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory) : this(string.Empty, renderer, layerFactory)
        {
        }

        public ResizeableWidget(string skinId, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory) : base(skinId, renderer, layerFactory)
        {
        }

        public override void Dispose()
        {
            // Repeated Dispose calls return early.
            if (IsDisposed)
                return;

            // Children are cast to ILayoutableControl to reach their SizeChanged event.
            foreach (ILayoutableControl child in Controls)
                child.SizeChanged -= child_SizeChanged;

            base.Dispose();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            // The base handling runs first, then the child's move and resize events are watched.
            base.OnControlAdded(e);

            e.Control.SizeChanged += child_SizeChanged;
            e.Control.LocationChanged += child_LocationChanged;
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);

            e.Control.SizeChanged -= child_SizeChanged;
            e.Control.LocationChanged -= child_LocationChanged;
        }

        private void child_SizeChanged(object sender, EventArgs e)
        {
            recalcWidth();
        }

        private void child_LocationChanged(object sender, EventArgs e)
        {
            recalcWidth();
        }

        private void recalcWidth()
        {
            // Width becomes the largest right edge: children ending at 120 and 300 give 300. Size
            // is assigned only when the width differs.
            int width = Controls.Max(child => child.Bounds.Right);
            if (width != Size.Width)
                Size = new Size(width, Height);
        }
    }
}
