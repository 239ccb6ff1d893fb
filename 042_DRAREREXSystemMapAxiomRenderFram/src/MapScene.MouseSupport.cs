using global::System;
using global::System.Collections.Generic;
using global::System.Drawing;
using global::System.Linq;
using global::System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;
using UIMouseSupport = DRAREREX.Framework.UI.Contracts.GraphicControls.IMouseSupport;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// The scene in the UI's mouse routing: the map view offers it beside its own children, and the scene covers the
    /// view, so its points are the view's points.
    /// </summary>
    public partial class MapScene
    {
        public MouseEventArgs MouseEventArgs { get; set; }

        public bool IsUnderMouse { get; set; }

        public Cursor Cursor { get; set; } = Cursors.Default;

        public ToolTipInfo ToolTipInfo { get; } = new ToolTipInfo();

        /// <summary>
        /// The map view the scene is drawn in (the map view controller sets it).
        /// </summary>
        public UIMouseSupport ParentObject { get; set; }

        public UIMouseSupport CoordinateParent => ParentObject;

        public void ProcessMouseDoubleClick(ChainedMouseEventArgs e)
        {
        }

        public void ProcessMouseHorizontalWheel(ChainedMouseEventArgs e)
        {
        }

        public void ProcessLostCapture() => ProcessLostMouseCapture();

        /// <summary>
        /// The scene's entities take their mouse input from the scene itself, so it has no children in the UI's routing.
        /// </summary>
        public IEnumerable<UIMouseSupport> GetDirectChildren(Point point) => Enumerable.Empty<UIMouseSupport>();

        public IEnumerable<UIMouseSupport> GetDirectChildren(Point point, Func<IGraphicControl, bool> predicate) => Enumerable.Empty<UIMouseSupport>();

        public Point ParentPointToClient(Point parentPoint) => parentPoint;

        public Point ClientPointToParent(Point clientPoint) => clientPoint;
    }
}
