/*
 * Drives one shared tooltip control for a root pane. Mouse moves pick the control under the
 * pointer, subscribe to its leave event and start a cancellable task that shows the tooltip after
 * a delay and hides it again after a timed wait. Each new move inside the control restarts that
 * task by swapping the cancellation source. Hiding cancels pending work, makes the tooltip
 * invisible and drops the current control along with its event subscriptions. SetRootPane must be
 * called before anything can be shown, since content updates and placement both read the root
 * pane.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ToolTipControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ToolTipProcessor;
using DRAREREX.Framework.UI.Contracts.TopPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.Framework.UI.Component.ToolTipProcessor
{
    public class ToolTipProcessor : IToolTipProcessor, IDisposable
    {
        /// <summary>
        /// Passed to the controls factory to create the single tooltip control that is reused for
        /// every control.
        /// </summary>
        public const string TOOLTIP_CONTROL_SKIN_ID = "D567EE17-1831-413f-92F8-5D76082747FF";

        private readonly IToolTipControl _toolTipControl;
        /// <summary>
        /// The control whose tooltip is pending or shown; while it is set, the processor listens to
        /// its MouseLeave event, and to its ToolTipChanged event once the tooltip has been shown.
        /// </summary>
        private IMouseSupport _currentControl;
        private bool _isEnabled;
        /// <summary>
        /// Compared against bounds from ClientPointToRoot, so the code treats it as root pane
        /// coordinates; content and placement both use it.
        /// </summary>
        private Point _lastMouseLocation;
        private IBaseRootPane _rootPane;
        /// <summary>
        /// Cancels the pending delayed show or hide; it is replaced on every move that restarts the
        /// delay.
        /// </summary>
        private CancellationTokenSource _processToken;

        public ToolTipProcessor(IGraphicControlsFactory controlsFactory)
        {
            _isEnabled = true;

            _toolTipControl = controlsFactory.CreateToolTipControl(TOOLTIP_CONTROL_SKIN_ID);
            // The tooltip stays hidden until a control with enabled tooltip info supplies a
            // non-empty title.
            _toolTipControl.IsVisible = false;
        }

        public void ProcessMouseMove(IMouseSupport sender, MouseEventArgs e)
        {
            _lastMouseLocation = e.Location;

            // A new sender, or a pointer outside the current control, hides the tooltip and also
            // releases the old control, so the switch below only subscribes to the new one.
            if (!ReferenceEquals(_currentControl, sender) || isMousePositionOutOfCurrentControlBounds(_lastMouseLocation))
            {
                hideToolTip();
            }

            // A null sender means the pointer is over no control, so hiding is all that happens.
            if (sender == null)
            {
                return;
            }

            if (_isEnabled && isTooltipEnableForControl(sender))
            {
                if (!ReferenceEquals(_currentControl, sender))
                {
                    releaseCurrentControl();

                    _currentControl = sender;
                    _currentControl.MouseLeave += currentControl_MouseLeave;
                }

                if (!isMousePositionOutOfCurrentControlBounds(e.Location))
                {
                    // Every move inside the bounds restarts the delay: the field takes the fresh
                    // source first, then the old pending show is cancelled and its source
                    // disposed.
                    var oldToken = _processToken;
                    _processToken = new CancellationTokenSource();
                    oldToken?.Cancel();
                    oldToken?.Dispose();

                    // The task is not awaited; it ends quietly when a later move or hide cancels
                    // it.
                    showToolTipWithDelayAsync(sender, _processToken.Token);
                }
            }
        }

        public void ProcessMouseDown(IMouseSupport sender, MouseEventArgs e) => hideToolTip();

        /// <summary>
        /// Hides only when the visible tooltip belongs to this sender and the button was released
        /// outside it, for example after dragging out of the control.
        /// </summary>
        public void ProcessMouseUp(IMouseSupport sender, MouseEventArgs e)
        {
            if (_toolTipControl.IsVisible 
                && ReferenceEquals(_currentControl, sender) 
                && isMousePositionOutOfCurrentControlBounds(e.Location))
            {
                hideToolTip();
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            // Disabling hides the tooltip at once; enabling shows nothing until the next
            // qualifying move.
            set
            {
                _isEnabled = value;
                if (!_isEnabled)
                {
                    hideToolTip();
                }
            }
        }

        public void SetRootPane(IBaseRootPane rootPane)
        {
            // Detaches from the previous pane by removing the size handler and taking the tooltip
            // out of that pane's controls.
            if (!ReferenceEquals(_rootPane, rootPane) && _rootPane != null)
            {
                _rootPane.SizeChanged -= rootPane_SizeChanged;
                _rootPane.Controls.Remove(_toolTipControl);
            }

            _rootPane = rootPane;

            // A null pane simply leaves the processor without a pane.
            if (_rootPane != null && _toolTipControl != null)
            {
                _rootPane.SizeChanged += rootPane_SizeChanged;
                _toolTipControl.SetRootPaneSize(_rootPane.Size);
                _rootPane.Controls.Add(_toolTipControl);
            }
        }

        /// <summary>
        /// Shows the tooltip for rootControl immediately at the last mouse location, without the
        /// initial delay. Any pending task is cancelled, and the IsEnabled flag is restored
        /// afterwards.
        /// </summary>
        public void ForceShow(IGraphicControl rootControl)
        {
            var wasEnabled = _isEnabled;
            if (rootControl != null)
            {
                _processToken?.Cancel();

                _isEnabled = true;

                _currentControl = rootControl;
                showToolTip();

                _isEnabled = wasEnabled;
            }
        }

        /// <summary>
        /// Puts the tooltip half a cursor size past the pointer and flips it to the other side if
        /// it would overflow. If it still doesn't fit, it is pinned to the far edge, then clamped
        /// into the area. Example with a 32 px cursor, a 200 px wide tooltip and a 300 px area: a
        /// pointer at x=150 gives 166, and 366 &gt; 300; flipping gives 150-200-16=-66, which is
        /// below 0, so x=300-200=100.
        /// </summary>
        private static Point GetToolTipLocation(IBaseRootPane rootPane, IGraphicControl control, Point lastMouseLocation)
        {
            var width = control.Width;
            var height = control.Height;

            var x = lastMouseLocation.X + SystemInformation.CursorSize.Width / 2;
            var y = lastMouseLocation.Y + SystemInformation.CursorSize.Height / 2;

            var controlUnderCursor = getControlUnderCursor(rootPane, lastMouseLocation);
            var availableDisplayArea = getAvailableDisplayArea(rootPane, controlUnderCursor, lastMouseLocation);

            if (x + width > availableDisplayArea.Right)
            {
                x = lastMouseLocation.X - width - SystemInformation.CursorSize.Width / 2;

                if (x < availableDisplayArea.Left)
                {
                    x = availableDisplayArea.Right - width;
                }
            }

            if (y + height > availableDisplayArea.Bottom)
            {
                y = lastMouseLocation.Y - height - SystemInformation.CursorSize.Height / 2;

                if (y < availableDisplayArea.Top)
                {
                    y = availableDisplayArea.Bottom - height;
                }
            }

            // Max is applied last, so a tooltip wider than the area sticks to its left or top
            // edge.
            x = Math.Max(availableDisplayArea.Left, Math.Min(x, availableDisplayArea.Right - width));
            y = Math.Max(availableDisplayArea.Top, Math.Min(y, availableDisplayArea.Bottom - height));

            return new Point(x, y);
        }

        private static IMouseSupport getControlUnderCursor(IBaseRootPane rootPane, Point mouseLocation)
        {
            if (rootPane == null)
            {
                return null;
            }
            return rootPane.GetTargetControl(mouseLocation);
        }

        /// <summary>
        /// The area is normally the whole client area of the pane. When a configuration dialog is
        /// visible and the pointer lies inside an ancestor top panel, the area is cut off at the
        /// bottom of that panel.
        /// </summary>
        private static Rectangle getAvailableDisplayArea(IBaseRootPane rootPane, IMouseSupport controlUnderCursor, Point mouseLocation)
        {
            var rootPaneSize = rootPane.ClientSize;
            var displayArea = new Rectangle(0, 0, rootPaneSize.Width, rootPaneSize.Height);

            var topPanel = controlUnderCursor?.FindAncestor<ITopPanel>(false);
            if (topPanel != null)
            {
                try
                {
                    if (isConfigurationDialogVisible(rootPane))
                    {
                        if (topPanel is IGraphicControl topPanelControl)
                        {
                            var clientPointToRoot = topPanelControl.ClientPointToRoot(Point.Empty);
                            var topPanelBounds = new Rectangle(clientPointToRoot, topPanelControl.Size);

                            if (topPanelBounds.Contains(mouseLocation))
                            {
                                displayArea = new Rectangle(0, 0, rootPaneSize.Width, topPanelBounds.Bottom);
                            }
                        }
                    }
                }
                catch
                {
                    // Any failure while measuring the top panel falls back to the full pane.
                    displayArea = new Rectangle(0, 0, rootPaneSize.Width, rootPaneSize.Height);
                }
            }

            return displayArea;
        }

        /// <summary>
        /// A missing peer container, or any exception during the search, counts as no dialog.
        /// </summary>
        private static bool isConfigurationDialogVisible(IBaseRootPane rootPane)
        {
            if (rootPane?.PeerContainer == null)
            {
                return false;
            }

            try
            {
                return findConfigurationDialog(rootPane.PeerContainer);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Breadth-first walk of the WinForms control tree that stops at the first
        /// IConfigurationDialog whose control is visible.
        /// </summary>
        private static bool findConfigurationDialog(Control rootControl)
        {
            var nodes = new Queue<Control>();
            nodes.Enqueue(rootControl);

            while (nodes.Count > 0)
            {
                var node = nodes.Dequeue();
                if (node is IConfigurationDialog configurationDialog
                    && configurationDialog.Control.Visible)
                {
                    return true;
                }

                foreach (Control child in node.Controls)
                {
                    nodes.Enqueue(child);
                }
            }
            return false;
        }

        /// <summary>
        /// Runs show and then hide in sequence; a cancellation during either Task.Delay throws
        /// TaskCanceledException, which ends the sequence silently.
        /// </summary>
        private async Task showToolTipWithDelayAsync(IMouseSupport control, CancellationToken token)
        {
            try
            {
                var isSucceed = await tryShowToolTip(control, token);

                if (!isSucceed)
                {
                    return;
                }

                await tryHideToolTip(control, token);
            }
            catch (TaskCanceledException)
            {
            }
        }

        /// <summary>
        /// Returns false only when the task was cancelled before it started; an InitialDelay of
        /// zero or less shows the tooltip at once.
        /// </summary>
        private async Task<bool> tryShowToolTip(IMouseSupport control, CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                return false;
            }

            if (control.ToolTipInfo.InitialDelay > 0)
            {
                await Task.Delay(control.ToolTipInfo.InitialDelay, token);
            }

            _currentControl = control;
            showToolTip();

            return true;
        }

        private async Task tryHideToolTip(IMouseSupport control, CancellationToken token)
        {
            // With a HideDelay of zero the tooltip stays up, but the leave and change
            // subscriptions are dropped, so the control's leave event no longer hides it.
            if (token.IsCancellationRequested || control.ToolTipInfo.HideDelay == 0)
            {
                unsubscribeFromCurrentControlEvents();
                return;
            }

            // The wait counts from the moment the tooltip appears; for example, a ShowTime of 5000
            // and a HideDelay of 500 hide it after 5500 ms.
            await Task.Delay(control.ToolTipInfo.ShowTime + control.ToolTipInfo.HideDelay, token);
            hideToolTip();
        }

        private void rootPane_SizeChanged(object sender, EventArgs e)
        {
            if (_rootPane != null)
            {
                _toolTipControl?.SetRootPaneSize(_rootPane.Size);
            }
        }

        private void hideToolTip()
        {
            // Cancelling first stops a pending show from making the tooltip visible again after
            // this hide.
            _processToken?.Cancel();
            _toolTipControl.IsVisible = false;
            releaseCurrentControl();
        }

        private void releaseCurrentControl()
        {
            unsubscribeFromCurrentControlEvents();
            _currentControl = null;
        }

        private void showToolTip()
        {
            // Removing the handler before adding it keeps repeated shows from stacking duplicate
            // ToolTipChanged handlers.
            _currentControl.ToolTipInfo.ToolTipChanged -= currentControl_ToolTipChanged;
            _currentControl.ToolTipInfo.ToolTipChanged += currentControl_ToolTipChanged;
            updateContent();
            // Placement runs after updateContent, so it uses the tooltip's size after the new
            // title and text are set.
            _toolTipControl.Location = GetToolTipLocation(_rootPane, _toolTipControl, _lastMouseLocation);
        }

        private void currentControl_ToolTipChanged(object sender, EventArgs args)
        {
            updateContent();
        }

        /// <summary>
        /// Content is fetched for the last mouse location, so a control can vary its text by
        /// position. A disabled tooltip or an empty title hides the tooltip, which also releases
        /// the current control.
        /// </summary>
        private void updateContent()
        {
            if (isTooltipEnableForControl(_currentControl))
            {
                var items = _currentControl.ToolTipInfo.GetTitleAndText(_lastMouseLocation);
                if (!string.IsNullOrEmpty(items.Item1))
                {
                    // Adds the tooltip back if it has been removed from the pane, and bringing it
                    // to the front keeps it above the pane's other children.
                    if (!_rootPane.Controls.Contains(_toolTipControl))
                    {
                        _rootPane.Controls.Add(_toolTipControl);
                    }

                    _toolTipControl.IsVisible = true;
                    _toolTipControl.Title = items.Item1;
                    _toolTipControl.Text = items.Item2;

                    _rootPane.Controls.BringToFront(_toolTipControl);
                    return;
                }
            }

            hideToolTip();
        }

        private void currentControl_MouseLeave(object sender, EventArgs e)
        {
            hideToolTip();
        }

        private bool isTooltipEnableForControl(IMouseSupport control)
        {
            // A null control or null tooltip info counts as disabled.
            return control?.ToolTipInfo?.IsEnabled == true;
        }

        private bool isMousePositionOutOfCurrentControlBounds(Point mousePosition)
        {
            // A control that isn't an IGraphicControl has no bounds to check, so the pointer is
            // treated as inside it.
            if (!(_currentControl is IGraphicControl currentGraphicControl))
            {
                return false;
            }

            var clientPoint = currentGraphicControl.ClientPointToRoot(Point.Empty);
            var topPanelBounds = new Rectangle(clientPoint, currentGraphicControl.Size);

            return !topPanelBounds.Contains(mousePosition);
        }

        private void unsubscribeFromCurrentControlEvents()
        {
            if (_currentControl == null)
            {
                return;
            }

            _currentControl.MouseLeave -= currentControl_MouseLeave;
            _currentControl.ToolTipInfo.ToolTipChanged -= currentControl_ToolTipChanged;
        }

        public void Dispose()
        {
            // Only the last cancellation source is disposed; event subscriptions and the tooltip's
            // place in the pane are left as they are.
            _processToken?.Dispose();
        }
    }
}
