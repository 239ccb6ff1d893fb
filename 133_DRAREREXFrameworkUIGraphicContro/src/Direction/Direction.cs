/*
 * A compass-like widget that stacks a set of direction sectors over its whole area, passes each
 * mouse down, move, up and leave to every sector, and stores its orientation as the bit-flag union
 * of the selected sectors. Writing Orientation selects each sector whose flag bits are all present
 * in the value. Reading it combines the flags of the selected sectors. Mouse clicks on the widget
 * raise Click.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Direction;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.BaseUtils;
using Orientation = DRAREREX.Framework.UI.Contracts.GraphicControls.Direction.Orientation;

namespace DRAREREX.Framework.UI.GraphicControls.Direction {
    /// <summary>
    /// Represents a control for determining direction
    /// </summary>
    public class Direction : Widget.Widget, IDirection {
        #region Fields

        /// <summary>
        /// Direction with all selected sectors
        /// </summary>
        private readonly IEnumerable<IDirectionSector> _sectors;
        /// <summary>
        /// Layout for put sectors on the control
        /// </summary>
        private readonly SpringLayout _layout;

        #endregion

        #region Events

        /// <summary>
        /// Generates when the user clicks on the GraphicControl
        /// </summary>
        public event EventHandler Click;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Direction"/> class
        /// </summary>
        /// <param name="skinId">Skin identifier</param>
        /// <param name="renderer">Renderer for control</param>
        /// <param name="layerFactory">Layer factory for creating layers for control</param>
        /// <param name="sectors">Sectors representing directions</param>
        public Direction(string skinId, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory,
                         IEnumerable<IDirectionSector> sectors)
            : base(skinId, renderer, layerFactory) {
            // The sequence is enumerated again on every mouse event and every Orientation access,
            // so it must yield the same sectors each time.
            _sectors = Guard.ArgumentNotNull(sectors, "sectors");
            _layout = new SpringLayout();
            // The layout is installed before addControls so that the sector constraints are
            // registered on the layout this control actually uses.
            Layout = _layout;
            addControls();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets <see cref="Orientation"/>
        /// </summary>
        public Orientation Orientation {
            get { return getOrientation(); }
            set { setOrientation(value); }
        }

        #endregion

        #region Private Methods

        private void setMouseDownLocation(Point point) {
            foreach (IDirectionSector sector in _sectors)
                sector.MouseDownProcess(point);
        }

        private void setMouseUpLocation(Point point) {
            foreach (IDirectionSector sector in _sectors)
                sector.MouseUpProcess(point);
        }

        private void mouseLeaveControl() {
            foreach (IDirectionSector sector in _sectors)
                sector.MouseLeaveProcess();
        }

        private void setMouseMoveLocation(Point point) {
            foreach (IDirectionSector sector in _sectors)
                sector.MouseMoveProcess(point);
        }

        private void setOrientation(Orientation orientation) {
            // A sector is selected only when all bits of its own flag are set in the value. For
            // value 0b0101, a sector flagged 0b0001 is selected, one flagged 0b0010 is deselected,
            // and one flagged 0b0011 is deselected because bit 0b0010 is missing. A sector flagged
            // None always ends up selected.
            foreach (IDirectionSector sector in _sectors)
                sector.Selected = (orientation & sector.Orientation) == sector.Orientation;
        }

        private Orientation getOrientation() {
            // Starting from None makes an empty sector list, or one with nothing selected, read
            // back as None.
            Orientation orientation = Orientation.None;
            foreach (IDirectionSector sector in _sectors) {
                if (sector.Selected)
                    orientation |= sector.Orientation;
            }
            return orientation;
        }

        private void addControls() {
            foreach (IDirectionSector sector in _sectors) {
                Controls.Add(sector);
                sector.IsEnabled = false;
                // All four edges are pinned to this control with zero offset, so every sector
                // covers the whole widget and they overlap. Telling sectors apart therefore
                // depends on each sector's own handling of the point it receives.
                _layout.SetConstraint(Edge.Top, sector, 0, Edge.Top, this);
                _layout.SetConstraint(Edge.Right, sector, 0, Edge.Right, this);
                _layout.SetConstraint(Edge.Bottom, sector, 0, Edge.Bottom, this);
                _layout.SetConstraint(Edge.Left, sector, 0, Edge.Left, this);
            }
        }

        private void onClick() {
            if (Click != null)
                Click(this, EventArgs.Empty);
        }

        #endregion

        #region Overridden Events

        protected override void OnMouseDown(ChainedMouseEventArgs e) {
            // The same location goes unchanged to every sector, and each sector decides for itself
            // whether the point concerns it.
            setMouseDownLocation(e.Location);
            e.Trapped = true;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(ChainedMouseEventArgs e) {
            setMouseMoveLocation(e.Location);
            e.Trapped = true;
            base.OnMouseMove(e);
        }

        public override void ProcessMouseLeave() {
            mouseLeaveControl();
            base.ProcessMouseLeave();
        }

        protected override void OnMouseUp(ChainedMouseEventArgs e) {
            setMouseUpLocation(e.Location);
            e.Trapped = true;
            base.OnMouseUp(e);
        }

        protected override void OnMouseClick(ChainedMouseEventArgs e) {
            // Subscribers run before the base class processes the click.
            onClick();
            e.Trapped = true;
            base.OnMouseClick(e);
        }
        #endregion
    }
}
