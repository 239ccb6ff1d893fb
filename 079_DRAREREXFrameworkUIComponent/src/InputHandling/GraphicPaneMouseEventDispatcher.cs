using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Component.InputHandling
{
    /// <summary>
    /// Hands mouse messages of a graphic pane to the graphic controls of its root pane: the controls under the point,
    /// the topmost first, each in its own coordinates, until one traps the event (only the capturing control while
    /// one holds the capture); a press focuses the topmost; keeps the control under the mouse (enter/leave, cursor) and
    /// reports to the observer.
    /// </summary>
    public class GraphicPaneMouseEventDispatcher : IMouseEventDispatcher
    {
        private readonly IInputDeviceObserver _inputDeviceObserver;
        private IMouseSupport _controlUnderMouse;

        public GraphicPaneMouseEventDispatcher(IInputDeviceObserver inputDeviceObserver)
        {
            _inputDeviceObserver = Guard.ArgumentNotNull(inputDeviceObserver, nameof(inputDeviceObserver));
        }

        public void ProcessMouseDown(Control eventSource, MouseEventArgs mouseEventArgs)
        {
            _inputDeviceObserver.ResetIdleTracking();
            var top = dispatch(eventSource, mouseEventArgs, (control, e) => control.ProcessMouseDown(e));
            // A press gives the focus to the control under it (or the nearest parent that can take it): a channel
            // is selected so.
            if (top is IGraphicControl control && control.CanKeepFocus)
                control.RequestFocus();
            _inputDeviceObserver.NotifyMouseDown(getGlobalMouseEventArgs(top, eventSource, mouseEventArgs));
        }

        public void ProcessMouseUp(Control eventSource, MouseEventArgs mouseEventArgs)
        {
            _inputDeviceObserver.ResetIdleTracking();
            var top = dispatch(eventSource, mouseEventArgs, (control, e) => control.ProcessMouseUp(e));
            _inputDeviceObserver.NotifyMouseUp(getGlobalMouseEventArgs(top, eventSource, mouseEventArgs));
        }

        public void ProcessMouseMove(Control eventSource, MouseEventArgs mouseEventArgs)
        {
            var rootPane = getRootPane(eventSource);
            if (rootPane != null)
            {
                if (rootPane.MousePosition == mouseEventArgs.Location)
                    return;
                rootPane.MousePosition = mouseEventArgs.Location;
                var top = rootPane.GetTargetControl(mouseEventArgs.Location);
                setControlUnderMouse(top);
                rootPane.InvalidateCursor();
                rootPane.UpdateCursor(top);
            }
            _inputDeviceObserver.ResetIdleTracking();
            var target = dispatch(eventSource, mouseEventArgs, (control, e) => control.ProcessMouseMove(e));
            _inputDeviceObserver.NotifyMouseMove(getGlobalMouseEventArgs(target, eventSource, mouseEventArgs));
        }

        public void ProcessMouseWheel(Control eventSource, MouseEventArgs mouseEventArgs, bool horizontal)
        {
            _inputDeviceObserver.ResetIdleTracking();
            var top = horizontal
                ? dispatch(eventSource, mouseEventArgs, (control, e) => control.ProcessMouseHorizontalWheel(e))
                : dispatch(eventSource, mouseEventArgs, (control, e) => control.ProcessMouseWheel(e));
            if (!horizontal)
                _inputDeviceObserver.NotifyMouseWheel(getGlobalMouseEventArgs(top, eventSource, mouseEventArgs));
        }

        public void ProcessMouseLeave(Control eventSource)
        {
            setControlUnderMouse(null);
            _inputDeviceObserver.NotifyMouseLeave();
        }

        private static IBaseRootPane getRootPane(Control eventSource)
        {
            return (eventSource as IGraphicPane)?.RootPane;
        }

        /// <summary>
        /// Returns the topmost control the event went to (null when the pane has no root pane or nothing is under
        /// the point).
        /// </summary>
        private static IMouseSupport dispatch(Control eventSource, MouseEventArgs mouseEventArgs, Action<IMouseSupport, ChainedMouseEventArgs> process)
        {
            var rootPane = getRootPane(eventSource);
            if (rootPane == null)
                return null;

            var point = mouseEventArgs.Location;
            var capture = rootPane.FocusManager?.CurrentCapture;
            var targets = capture != null ? new[] { capture } : rootPane.GetTargetControls(point).ToArray();
            foreach (var target in targets)
            {
                var clientPoint = target.RootPointToClient(point);
                var e = new ChainedMouseEventArgs(mouseEventArgs.Button, mouseEventArgs.Clicks, clientPoint.X, clientPoint.Y, mouseEventArgs.Delta);
                process(target, e);
                if (e.Trapped)
                    break;
            }
            return targets.FirstOrDefault();
        }

        private void setControlUnderMouse(IMouseSupport control)
        {
            if (_controlUnderMouse == control)
                return;
            var previous = _controlUnderMouse;
            _controlUnderMouse = control;
            if (previous != null)
            {
                previous.IsUnderMouse = false;
                previous.ProcessMouseLeave();
            }
            if (control != null)
            {
                control.IsUnderMouse = true;
                control.ProcessMouseEnter();
            }
        }

        private static GlobalMouseEventArgs getGlobalMouseEventArgs(IMouseSupport controlWithMouse, Control eventSource, MouseEventArgs mouseEventArgs)
        {
            Point screenPoint = eventSource.PointToScreen(mouseEventArgs.Location);
            return new GlobalMouseEventArgs(controlWithMouse, eventSource, mouseEventArgs.Button, mouseEventArgs.Clicks,
                screenPoint.X, screenPoint.Y, mouseEventArgs.Delta);
        }
    }
}
