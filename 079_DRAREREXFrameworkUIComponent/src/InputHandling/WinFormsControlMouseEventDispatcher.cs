/*
 * Reports mouse activity on ordinary WinForms controls to the shared input-device observer,
 * converting control-relative positions to screen coordinates. Down, up, move and vertical wheel
 * each reset idle tracking and raise the matching global notification, while leave and horizontal
 * wheel are ignored. Move events are filtered against the last location seen.
 */
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.Component.InputHandling
{
    internal class WinFormsControlMouseEventDispatcher : IMouseEventDispatcher
    {
        private readonly IInputDeviceObserver _inputDeviceObserver;

        /// <summary>
        /// Last location passed through by a move, in the coordinates of whichever control sent it;
        /// starts as Point.Empty.
        /// </summary>
        private Point _lastMousePosition;

        public WinFormsControlMouseEventDispatcher(IInputDeviceObserver inputDeviceObserver)
        {
            _inputDeviceObserver = Guard.ArgumentNotNull(inputDeviceObserver, nameof(inputDeviceObserver));
        }

        public void ProcessMouseDown(Control eventSource, MouseEventArgs mouseEventArgs)
        {
            _inputDeviceObserver.ResetIdleTracking();

            GlobalMouseEventArgs globalMouseEventArgs = getGlobalMouseEventArgs(eventSource, mouseEventArgs);
            _inputDeviceObserver.NotifyMouseDown(globalMouseEventArgs);
        }

        public void ProcessMouseUp(Control eventSource, MouseEventArgs mouseEventArgs)
        {
            _inputDeviceObserver.ResetIdleTracking();

            GlobalMouseEventArgs globalMouseEventArgs = getGlobalMouseEventArgs(eventSource, mouseEventArgs);
            _inputDeviceObserver.NotifyMouseUp(globalMouseEventArgs);
        }

        public void ProcessMouseMove(Control eventSource, MouseEventArgs mouseEventArgs)
        {
            // Moves at an unchanged location are dropped before idle tracking is touched, e.g.
            // (10,20) followed by (10,20) notifies once. The comparison uses control-relative
            // coordinates, so equal points from different controls also count as unchanged.
            if (_lastMousePosition == mouseEventArgs.Location) return;
            _lastMousePosition = mouseEventArgs.Location;
            _inputDeviceObserver.ResetIdleTracking();

            GlobalMouseEventArgs globalMouseEventArgs = getGlobalMouseEventArgs(eventSource, mouseEventArgs);
            _inputDeviceObserver.NotifyMouseMove(globalMouseEventArgs);
        }

        public void ProcessMouseLeave(Control eventSource)
        {
        }

        public void ProcessMouseWheel(Control eventSource, MouseEventArgs mouseEventArgs, bool horizontal)
        {
            // Horizontal wheel input is discarded entirely and does not count as activity.
            if (horizontal) return;

            _inputDeviceObserver.ResetIdleTracking();

            GlobalMouseEventArgs globalMouseEventArgs = getGlobalMouseEventArgs(eventSource, mouseEventArgs);
            _inputDeviceObserver.NotifyMouseWheel(globalMouseEventArgs);
        }

        private GlobalMouseEventArgs getGlobalMouseEventArgs(Control eventSource, MouseEventArgs mouseEventArgs)
        {
            // Example: a control whose client origin sits at screen (100,50) turns a point at
            // (10,20) into screen (110,70).
            Point screenPoint = eventSource.PointToScreen(new Point(mouseEventArgs.X, mouseEventArgs.Y));
            // No IMouseSupport target is passed; the source control and the screen coordinates
            // carry the event's location.
            return new GlobalMouseEventArgs((IMouseSupport)null, 
                                            eventSource, 
                                            mouseEventArgs.Button, 
                                            mouseEventArgs.Clicks,
                                            screenPoint.X, 
                                            screenPoint.Y, 
                                            mouseEventArgs.Delta);
        }
    }
}
