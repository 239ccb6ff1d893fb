/*
 * Turns a press and release on a control into a click or double-click call on that control.
 * ProcessMouseDown records the press point in root coordinates and whether it was a second click.
 * ProcessMouseUp fires only if the release is near that point and the control is still the hit
 * target, then clears the state.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls
{
    public class MouseClickProcessor
    {
        private readonly IMouseSupport _control;
        private bool _doubleClickFired;

        public MouseClickProcessor(IMouseSupport control)
        {
            _control = control;
        }

        private bool IsMousePressed
        {
            get { return !MouseDownPoint.IsEmpty; }
        }

        public Point MouseDownPoint { get; private set; }

        public void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            _doubleClickFired = e.Clicks == 2;
            MouseDownPoint = _control.ClientPointToRoot(e.Location);
        }

        public void ProcessMouseUp(ChainedMouseEventArgs e)
        {
            try
            {
                if (IsPointNearMouseDown(e.Location) && isControlUnderMouse(e.Location))
                {
                    // Fresh args carry Clicks = 2 after a double press, and the handler's Trapped
                    // flag is copied back to the caller's event.
                    ChainedMouseEventArgs args = new ChainedMouseEventArgs(e.Button, _doubleClickFired ? 2 : e.Clicks, e.X, e.Y, 0);
                    if (_doubleClickFired)
                    {
                        _control.ProcessMouseDoubleClick(args);
                    }
                    else
                    {
                        _control.ProcessMouseClick(args);
                    }

                    e.Trapped = args.Trapped;
                }
            }
            finally
            {
                // Reset in finally, so a throwing handler cannot leave a stale press that would
                // turn the next release into a click.
                MouseDownPoint = Point.Empty;
                _doubleClickFired = false;
            }
        }

        private bool isControlUnderMouse(Point point)
        {
            // When the control reports the mouse is not over it, the root pane's hit test decides;
            // with no root pane the answer is false.
            if (!_control.IsUnderMouse && _control is IGraphicControl gc)
            {
                var root = gc.GetRootPane();
                return root?.GetTargetControls(_control.ClientPointToRoot(point)).Contains(_control) == true;
            }

            return true;
        }

        public bool IsPointNearMouseDown(Point p)
        {
            return IsMousePressed && MathHelper.IsPointsNear(MouseDownPoint, _control.ClientPointToRoot(p));
        }
    }
}
