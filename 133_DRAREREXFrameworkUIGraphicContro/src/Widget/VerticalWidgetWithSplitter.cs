/*
 * Arranges three children side by side with a SpringLayout: the splitter is centred in the widget,
 * the control passed as top fills from the widget's left edge to the splitter, and the control
 * passed as bottom fills from the splitter to the right edge, both at full height. The splitter's
 * width follows the wider of the two. Width tracking by rightmost edge comes from
 * ResizeableWidget, and after a skin is applied the width is set to the sum of the children's
 * widths. AddControls must run before the constraints or the size handler have controls to work
 * on.
 */
using System;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.Widget
{
    public class VerticalWidgetWithSplitter : ResizeableWidget, IVerticalWidgetWithSplitter
    {
        #region Fields

        /// <summary>
        /// Kept alongside Layout so constraints can be set and discarded.
        /// </summary>
        private readonly SpringLayout _layout;
        private IGraphicControl _topControl;
        private IGraphicControl _bottomControl;
        private IGraphicControl _splitterControl;

        #endregion Fields

        #region Cstr

        public VerticalWidgetWithSplitter(IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory) : this(string.Empty, renderer, layerFactory)
        {
        }

        public VerticalWidgetWithSplitter(string skinId, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory) : base(skinId, renderer, layerFactory)
        {
            _layout = new SpringLayout();
            Layout = _layout;
        }

        #endregion Cstr

        #region Methods

        public void AddControls(IGraphicControl top, IGraphicControl bottom, IGraphicControl vertSplitter)
        {
            _topControl = top;
            _bottomControl = bottom;
            _splitterControl = vertSplitter;

            // Top and bottom are added first; the splitter is added after them and is not watched
            // for size changes.
            Controls.Add(top);
            Controls.Add(bottom);
            top.SizeChanged += topOrBottom_SizeChanged;
            bottom.SizeChanged += topOrBottom_SizeChanged;
            
            Controls.Add(vertSplitter);

            // Constraints are set only once all three fields are assigned, because they refer to
            // each of them.
            setConstraints();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            // The base also detaches its move and size handlers from the removed control.
            base.OnControlRemoved(e);
            e.Control.SizeChanged -= topOrBottom_SizeChanged;
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            // Counts every child, splitter included: 200 + 10 + 200 gives a width of 410.
            int width = Controls.Sum(control => control.Width);
            if (width != Width)
                Size = new Size(width, Height);
        }

        private void topOrBottom_SizeChanged(object sender, EventArgs e)
        {
            // Top at 150 and bottom at 200 give a splitter 200 wide; its height is kept.
            _splitterControl.Size = new Size(Math.Max(_topControl.Width, _bottomControl.Width), _splitterControl.Height);
        }

        private void setConstraints()
        {
            // Old constraints are cleared so a second AddControls call does not stack onto the
            // first.
            _layout.DiscardConstraints();

            // Centred both ways, the splitter fixes the point the other two controls attach to.
            _layout.SetConstraint(Edge.VerticalCenter, _splitterControl, 0, Edge.VerticalCenter, this);
            _layout.SetConstraint(Edge.HorizontalCenter, _splitterControl, 0, Edge.HorizontalCenter, this);

            _layout.SetConstraint(Edge.Left, _topControl, 0, Edge.Left, this);
            // The top control's right edge meets the splitter's left edge.
            _layout.SetConstraint(Edge.Right, _topControl, 0, Edge.Left, _splitterControl);
            _layout.SetConstraint(Edge.Top, _topControl, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Bottom, _topControl, 0, Edge.Bottom, this);

            // The bottom control's left edge meets the splitter's right edge.
            _layout.SetConstraint(Edge.Left, _bottomControl, 0, Edge.Right, _splitterControl);
            _layout.SetConstraint(Edge.Right, _bottomControl, 0, Edge.Right, this);
            _layout.SetConstraint(Edge.Top, _bottomControl, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Bottom, _bottomControl, 0, Edge.Bottom, this);
        }

        #endregion Methods
    }
}
