/*
 * Draws a desktop as a panel of scaled monitor buttons, either for a video-wall virtual desktop or
 * for a single desktop layout, and forwards user actions on those buttons as events that carry the
 * button's Monitor. Each public setter records which mode is active and then calls
 * arrangeMonitorsOnWorkingArea, which sizes the panel, disposes the old buttons and builds new
 * ones. createMonitorControl picks one of four button kinds from the monitor's state and attaches
 * close, copy or plus sub-buttons with their own SpringLayout. Hot-key commands move a focus index
 * through _monitorControls, so that list must stay in step with the buttons on screen.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DragEventArgs = DRAREREX.Framework.UI.Contracts.GraphicControls.DragEventArgs;

namespace DRAREREX.Framework.UI.GraphicControls.DesktopLayout
{
    /// <summary>
    /// Панель, отображающая дриупп, используется
    /// для визуального представления врутуального рабочего стола,
    /// каждый монитор виден в отдельной кнопке
    /// </summary>
    public class DesktopLayoutPanel : Widget.Widget, IDesktopLayoutPanel
    {
        /// <summary>
        /// Skin identifiers passed to the controls factory; createMonitorControl and its helpers
        /// choose which one each monitor button or sub-button gets.
        /// </summary>
        public const string EMPTY_MONITOR_BUTTON_PLUS_BUTTON_SKIN_ID = "{BBDA45B2-BDEA-4110-82FB-2CC286F77F02}";
        public const string EMPTY_MONITOR_BUTTON_PLUS_SKIN_ID = "{C3FC94B4-C567-4EC0-90E2-6238D204A096}";
        public const string EMPTY_MONITOR_BUTTON_COPY_SKIN_ID = "{6269A77C-9C22-47E0-B87E-08C6E05DA6A4}";
        public const string MAIN_MONITOR_BUTTON_SKIN_ID = "{4AD320C2-E19D-4B6D-B438-1B1890943548}";
        public const string ACTIVE_MONITOR_BUTTON_SKIN_ID = "{A58CAF83-5D32-446A-AEA1-94FBF594DF7D}";
        public const string INACTIVE_MONITOR_BUTTON_SKIN_ID = "{97DC5616-6423-4FF2-8C5D-FF1F9606AB32}";
        public const string UNAVAILABLE_MONITOR_SKIN_ID = "{1D4C1700-CC52-4E1E-B5A1-CAE7B90AB713}";
        public const string MONITOR_NUMBER_TEXT_SKIN_ID = "{E53BB74F-D1B2-4793-8BD3-C5D8970C2289}";
        /// <summary>
        /// Each monitor button is shrunk by this many units on every side after scaling, which
        /// leaves gaps between neighbouring monitors.
        /// </summary>
        private const int BUTTON_PADDING = 2;

        private readonly IGraphicControlsFactory _controlsFactory;
        /// <summary>
        /// One panel unit for every 12 desktop pixels on each axis; this is the only scale used to
        /// turn desktop coordinates into panel coordinates.
        /// </summary>
        private readonly SizeF _scale = new SizeF(1.0f / 12, 1.0f / 12);
        /// <summary>
        /// Shift that moves the scaled desktop's top-left corner to the panel origin; it must be
        /// set before any button bounds are computed.
        /// </summary>
        private PointF _offset;
        /// <summary>
        /// Index into _monitorControls of the keyboard-focused button, or UndefinedSelectedButtonId
        /// when the panel has no hot-key focus.
        /// </summary>
        private int _focusedButtonId = UndefinedSelectedButtonId;
        private ICollection<IDesktopLayout> _desktopLayouts;
        private IVideoWallVirtualDesktop _videoWallDesktop;

        private readonly SpringLayout _springLayout = new SpringLayout();
        /// <summary>
        /// Monitor buttons in the order the monitors were enumerated; hot-key navigation moves
        /// through this order.
        /// </summary>
        private List<ISimpleButton> _monitorControls = new List<ISimpleButton>();

        public DesktopLayoutPanel(IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory) : base(renderer, controlsFactory.LayerFactory)
        {
            _controlsFactory = controlsFactory.ArgumentNotNull(nameof(controlsFactory));
            Layer = controlsFactory.LayerFactory.GetTopLayer();
            Layout = _springLayout;
            // This padding is added to the scaled desktop size when the panel's bounds are set.
            Padding = new Padding(5, 3, 5, 5);

            subscribeToGlobalEvents();
        }

        /// <summary>
        /// Non-null only after SetSingleDesktopLayout; SetVirtualDesktop sets it back to null.
        /// </summary>
        public IDesktopLayout SingleDesktopLayout { get; private set; }

        public bool IsSingleDesktopLayoutViewing => SingleDesktopLayout != null;

        /// <summary>
        /// Each setter clears the other mode's state, so after either call only one of
        /// _videoWallDesktop and SingleDesktopLayout is set, and arrangeMonitorsOnWorkingArea uses
        /// that to choose how buttons are built.
        /// </summary>
        public void SetVirtualDesktop(IVideoWallVirtualDesktop desktop,
            ICollection<IDesktopLayout> desktopLayouts)
        {
            _videoWallDesktop = desktop;
            _desktopLayouts = desktopLayouts;
            SingleDesktopLayout = null;
            arrangeMonitorsOnWorkingArea(desktop.TotalBounds);
        }

        public void SetSingleDesktopLayout(IDesktopLayout desktopLayout)
        {
            _videoWallDesktop = null;
            _desktopLayouts = null;
            SingleDesktopLayout = desktopLayout;
            arrangeMonitorsOnWorkingArea(desktopLayout.TotalBounds);
        }

        /// <summary>
        /// Only changes the index: true starts at the first button, false clears it. It does not
        /// set IsFocused on any button.
        /// </summary>
        public void SetFocus(bool isFocused)
        {
            _focusedButtonId = isFocused ? 0 : UndefinedSelectedButtonId;
        }

        private void arrangeMonitorsOnWorkingArea(Rectangle totalBounds)
        {
            // Works in scaled panel units from here on; for example, a desktop starting at x =
            // -1920 scales to -160, so _offset.X becomes +160.
            RectangleF bounds = scaleBounds(totalBounds);
            _offset = new PointF(-bounds.X, -bounds.Y);
            // The minimum size is cleared before the bounds change and then set to the new size,
            // so the minimum left by the previous desktop does not carry over.
            MinimumSize = Size.Empty;
            // The panel sits at the origin and is sized to the scaled desktop plus Padding.Size
            // (10 wide, 8 high with the padding above).
            BoundsF = new RectangleF(new PointF(), bounds.Size + Padding.Size);
            MinimumSize = Bounds.Size;
            clearWorkingArea();
            // Keeps whether the panel was focused but restarts the index at 0. This runs before
            // the new buttons exist, so no button is marked focused yet.
            SetFocus(_focusedButtonId != UndefinedSelectedButtonId);
            if (_videoWallDesktop != null)
            {
                createVideoWallDesktopMonitorControls();
                return;
            }
            createSingleDesktopMonitorControls();
        }

        private void createVideoWallDesktopMonitorControls()
        {
            // One button per video-wall monitor, replacing the list cleared in clearWorkingArea.
            _monitorControls = _videoWallDesktop.Monitors.Select(monitor =>
            {
                if (monitor.Layout != null)
                {
                    // The restore call's result is not used, so building the button does not wait
                    // for it.
                    ServiceLocator.GetInstance<ILayoutManager>().RestoreCameraAdaptersForLayoutAsync(monitor.Layout);

                }
                
                // Finds the first desktop layout whose host name matches the monitor's, ignoring
                // case.
                IDesktopLayout desktopLayout = _desktopLayouts
                    .FirstOrDefault(d => string.Equals(d.HostName, monitor.HostName,
                        StringComparison.OrdinalIgnoreCase));
                // A monitor counts as absent when its host has no layout, or when that host's
                // layout lists no monitor that Same reports as this one.
                bool absent = desktopLayout == null ||
                              !desktopLayout.Monitors
                                  .Any(available => available.Same(monitor));

                // Video-wall buttons use the wall assignment number and wall bounds, and their
                // tooltips are prefixed with the host name.
                return createMonitorControl(monitor, monitor.VideoWallAssignment.Number, monitor.VideoWallBounds, absent,
                    true);
            }).ToList();
        }

        private void createSingleDesktopMonitorControls()
        {
            // In single-layout mode no monitor is absent, buttons are numbered by Index, and
            // ScreenBounds gives their position.
            _monitorControls = SingleDesktopLayout.Monitors
                .Select(m => createMonitorControl(m, m.Index, m.ScreenBounds, false, false)).ToList();
        }

        /// <summary>
        /// Multiplies the rectangle by a box at the origin whose size is _scale, giving the
        /// rectangle in panel units.
        /// </summary>
        private RectangleF scaleBounds(Rectangle bounds)
        {
            var matrix = Box.FromPointAndSize(new Vertex(), _scale);
            return (Box)(RectangleF) bounds * matrix;
        }

        /// <summary>
        /// After scaling, Inflate(-2, -2) moves each edge in by BUTTON_PADDING, so a 160x90
        /// rectangle becomes 156x86 with its corner moved by (2, 2). Offset then applies _offset.
        /// </summary>
        private RectangleF fromMonitorBoundsToControlBounds(Rectangle monitorBounds)
        {
            var rectangleF = scaleBounds(monitorBounds);
            rectangleF.Inflate(-BUTTON_PADDING, -BUTTON_PADDING);
            rectangleF.Offset(_offset);
            return rectangleF;
        }

        /// <summary>
        /// The checks run in a fixed order: absence comes first, then ShowSelectedCamera, then an
        /// active monitor or one with a layout, and otherwise the monitor is treated as empty.
        /// Every kind then gets the same bounds, tag, number text and click handler.
        /// </summary>
        private ISimpleButton createMonitorControl(Monitor monitor, int number, Rectangle controlBounds, bool absent, bool isVideoWallMonitor)
        {
            ISimpleButton button;

            if (absent)
            {
                button = _controlsFactory.CreateCompositeBackgroundButton(UNAVAILABLE_MONITOR_SKIN_ID, MONITOR_NUMBER_TEXT_SKIN_ID);
                // An absent monitor gets a disabled button with no tooltip title and no
                // sub-buttons.
                button.IsEnabled = false;
            }
            else
            {
                if (monitor.ShowSelectedCamera)
                {
                    //Show the existing video
                    button = _controlsFactory.CreateImageButton(EMPTY_MONITOR_BUTTON_COPY_SKIN_ID, MONITOR_NUMBER_TEXT_SKIN_ID);

                    button.ToolTipInfo.Title = isVideoWallMonitor
                        ? monitor.HostName + " " + StringResources.DesktopLayoutPanel_EmptyMonitor_TooltipTitle
                        : StringResources.DesktopLayoutPanel_EmptyMonitor_TooltipTitle;
                    // Installs a new SpringLayout on the button holding only the close button;
                    // this kind gets no plus button.
                    addCloseButtonToMonitorControl(button, monitor); // as video is shown, close button must be added
                }
                else if (monitor.IsActive || monitor.Layout != null)
                {
                    //Show an existing layout (active or not)
                    string activeTipHeader = isVideoWallMonitor
                        ? monitor.HostName + " " + StringResources.DesktopLayoutPanel_ActiveMonitor_TooltipTitle
                        : StringResources.DesktopLayoutPanel_ActiveMonitor_TooltipTitle;
                    string inactiveTipHeader = isVideoWallMonitor
                        ? monitor.HostName + " " + StringResources.DesktopLayoutPanel_InactiveMonitor_TooltipTitle
                        : StringResources.DesktopLayoutPanel_InactiveMonitor_TooltipTitle;

                    // Only this kind is a layout button, and only layout buttons raise
                    // DragDropMonitor.
                    button = monitor.IsActive
                        ? createExistMonitorControl(ACTIVE_MONITOR_BUTTON_SKIN_ID, activeTipHeader,
                            monitor.Layout, true)
                        : createExistMonitorControl(INACTIVE_MONITOR_BUTTON_SKIN_ID, inactiveTipHeader,
                            monitor.Layout, false);
                    // Must run before addPlusButtonToMonitorControl, which adds its constraints to
                    // the SpringLayout installed here.
                    addCloseButtonToMonitorControl(button, monitor);
                    addPlusButtonToMonitorControl(button, monitor);
                }
                else
                {
                    //The monitor is empty
                    
                    button =
                        _controlsFactory.CreateImageButton(EMPTY_MONITOR_BUTTON_PLUS_SKIN_ID, MONITOR_NUMBER_TEXT_SKIN_ID);

                    button.ToolTipInfo.Title = isVideoWallMonitor
                        ? monitor.HostName + " " + StringResources.DesktopLayoutPanel_EmptyMonitor_TooltipTitle
                        : StringResources.DesktopLayoutPanel_EmptyMonitor_TooltipTitle;
                    // An empty monitor gets only the copy button, which raises ShowSelectedCamera.
                    addCopyButtonToMonitorControl(button, monitor);
                    
                }
            }

            Controls.Add(button);
            button.ToolTipInfo.InitialDelay = 100;
            button.AutoSize = false;
            // Relies on _offset having been set by arrangeMonitorsOnWorkingArea for the current
            // desktop.
            button.BoundsF = fromMonitorBoundsToControlBounds(controlBounds);
            // The click, drag-drop and hot-key handlers recover the monitor from this tag.
            button.Tag = monitor;

            button.Text = number.ToString();

            button.Layer = LayerFactory.GetTopLayer();
            button.Click += control_Click;
            return button;
        }

        /// <summary>
        /// isActive is passed to SetLayout and selects between the active and inactive presentation
        /// of the layout.
        /// </summary>
        private ILayoutButton createExistMonitorControl(string skinId, String toolTip, ILayout layout, bool isActive)
        {
            var button = _controlsFactory.CreateLayoutButton(skinId, MONITOR_NUMBER_TEXT_SKIN_ID);
            button.ToolTipInfo.Title = toolTip;
            button.SetLayout(layout, isActive);
            button.DragDrop += button_DragDrop;
            return button;
        }

        public event DataEventHandler<Pair<DragEventArgs, Monitor>> DragDropMonitor;
        /// <summary>
        /// Raises DragDropMonitor with the drag arguments paired with the monitor taken from the
        /// button's tag; a sender without a Monitor tag is ignored.
        /// </summary>
        private void button_DragDrop(object sender, DragEventArgs e)
        {
            if (sender is ISimpleButton button && button.Tag is Monitor monitor)
            {
                sender.Call(DragDropMonitor, new Pair<DragEventArgs, Monitor>(e, monitor));
            }
        }

        /// <summary>
        /// The close button is constrained 3 units inside the left edge and 3 units inside the
        /// right edge of the monitor button; no vertical constraint is set.
        /// </summary>
        private void addCloseButtonToMonitorControl(IWidget monitorControl, Monitor monitor)
        {
            var closeButton = createCloseButton(monitor);
            closeButton.AutoSize = true;
            closeButton.Layer = LayerFactory.GetTopLayer();
            var layout = new SpringLayout();

            //Place close-monitor button onto a monitor control
            layout.SetConstraint(Edge.Left, closeButton, 3, Edge.Left, monitorControl);
            layout.SetConstraint(Edge.Right, closeButton, -3, Edge.Right, monitorControl);

            // Replaces the monitor button's layout with a fresh SpringLayout per button.
            monitorControl.Layout = layout;
            monitorControl.Controls.Add(closeButton);
        }

        private ISimpleButton createCloseButton(Monitor monitor)
        {
            ISimpleButton closeButton;
            // The main-form monitor's button gets no click handler or tooltip, so it never raises
            // CloseMonitor; every other monitor's button does.
            if (monitor.IsMainForm)
            {
                closeButton = _controlsFactory.CreateSimpleButton(MAIN_MONITOR_BUTTON_SKIN_ID);
            }
            else
            {
                var noneExistMonitorCloseButton = _controlsFactory.CreateSimpleButton("{E0EB6D1A-7778-4560-81B3-F144414E2F97}");

                noneExistMonitorCloseButton.ToolTipInfo.Title = StringResources.DesktopLayoutPanel_CloseMonitorButton_TooltipTitle;

                // The lambda captures this monitor, so each close button raises CloseMonitor for
                // its own monitor.
                noneExistMonitorCloseButton.Click += (s, e) => { onMonitorCloseRequested(monitor); };

                closeButton = noneExistMonitorCloseButton;
            }

            return closeButton;
        }

        /// <summary>
        /// The copy button is inset 3 units horizontally and sits inside the monitor button's top
        /// and bottom edges.
        /// </summary>
        private void addCopyButtonToMonitorControl(ISimpleButton monitorControl, Monitor monitor)
        {
            var copyButton = _controlsFactory.CreateImageButton(EMPTY_MONITOR_BUTTON_COPY_SKIN_ID);
            copyButton.ToolTipInfo.Title = StringResources.DesktopLayoutPanel_CopyMonitorButton_TooltipTitle;

            // Clicking the copy button raises ShowSelectedCamera with this monitor.
            copyButton.Click += (s, e) => { ShowSelectedCamera.Call(this, monitor); }; 
            
            copyButton.AutoSize = true;
            copyButton.Layer = LayerFactory.GetTopLayer();
            var layout = new SpringLayout();

            //Place Copy button onto a monitor control
            layout.SetConstraint(Edge.Left, copyButton, 3, Edge.Left, monitorControl);
            layout.SetConstraint(Edge.Right, copyButton, -3, Edge.Right, monitorControl);
            // The vertical constraints are measured against the monitor's Top and Bottom edges.
            layout.SetConstraint(Edge.Top, copyButton, 30, Edge.Top, monitorControl);
            layout.SetConstraint(Edge.Bottom, copyButton, -30, Edge.Bottom, monitorControl);

            monitorControl.Layout = layout;
            monitorControl.Controls.Add(copyButton);
        }

        /// <summary>
        /// Pins the plus button 3 units in from the right edge and 3 units above the top edge of
        /// the monitor button; clicking it raises ChangeLayout with the monitor.
        /// </summary>
        private void addPlusButtonToMonitorControl(ISimpleButton monitorControl, Monitor monitor)
        {
            var plusButton = _controlsFactory.CreateSimpleButton(EMPTY_MONITOR_BUTTON_PLUS_BUTTON_SKIN_ID);
            plusButton.ToolTipInfo.Title = StringResources.HotKeyCommand_ShowLayoutOnMonitor;

            plusButton.Click += (s, e) => { ChangeLayout.Call(this, monitor); };
            
            plusButton.AutoSize = true;
            plusButton.Layer = LayerFactory.GetTopLayer();
            // Requires the SpringLayout that addCloseButtonToMonitorControl installed on this
            // button.
            var layout = monitorControl.Layout as SpringLayout;

            //Place plus-button onto a monitor control
            layout.SetConstraint(Edge.Right, plusButton, -3, Edge.Right, monitorControl);
            layout.SetConstraint(Edge.Top, plusButton, -3, Edge.Top, monitorControl);

            monitorControl.Controls.Add(plusButton);
        }

        /// <summary>
        /// Mouse clicks and the hot-key select both land here; processSelectGlobal passes null
        /// event arguments, which are not read.
        /// </summary>
        private void control_Click(object sender, EventArgs e)
        {
            if (sender is ISimpleButton button)
            {
                if (button.Tag is Monitor monitor)
                {
                    onMonitorClicked(monitor);
                }
            }
        }

        /// <summary>
        /// Disposes every child before clearing the list, and empties _monitorControls too, so the
        /// focus index cannot point at a disposed button.
        /// </summary>
        private void clearWorkingArea()
        {
            foreach (IGraphicControl item in Controls)
            {
                item.Dispose();
            }
            Controls.Clear();
            _monitorControls.Clear();
        }

        /// <summary>
        /// Raised by resetFocusedItem after hot-key select or cancel.
        /// </summary>
        public event EventHandler HidePanel;

        public event DataEventHandler<Monitor> SelectMonitor;
        public event DataEventHandler<Monitor> CloseMonitor;
        public event DataEventHandler<Monitor> ShowSelectedCamera;
        public event DataEventHandler<Monitor> ChangeLayout;

        private void onMonitorClicked(Monitor monitor)
        {
            SelectMonitor.Call(this, monitor);
        }

        private void onMonitorCloseRequested(Monitor monitor)
        {
            CloseMonitor.Call(this, monitor);
        }

        #region ForHotKeysOnly

        /// <summary>
        /// Sentinel meaning no hot-key focus; hot-key commands are ignored while the index holds
        /// it.
        /// </summary>
        private static readonly int UndefinedSelectedButtonId = -1;

        private ISimpleButton getFocusedButton()
        {
            // Throws if the index is past the end of the list, for example when focus is set while
            // there are no buttons; a rebuild moves the focus back to the first button.
            return _focusedButtonId != UndefinedSelectedButtonId ? _monitorControls[_focusedButtonId] : null;
        }

        /// <summary>
        /// Same indexing as getFocusedButton; a negative index does nothing.
        /// </summary>
        private void setButtonFocus(bool isFocused)
        {
            if (_focusedButtonId < 0)
                return;
            var buttons = _monitorControls[_focusedButtonId];
            if (buttons != null) buttons.IsFocused = isFocused;
        }

        private void subscribeToGlobalEvents()
        {
            // Subscribes once, in the constructor, to the shared hot-key manager.
            ServiceLocator.GetInstance<IHotKeysInputManager>().CommandExecuteRequest += hotKeys_CommandExecuteRequest;
        }

        private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
        {
            // Commands are ignored while the panel is hidden or unfocused. The first matching
            // command is handled, and select runs only if no earlier listener marked the command
            // as handled.
            if (!IsVisible || _focusedButtonId == UndefinedSelectedButtonId)
                return;
            if (dataEventArgs.Command is NavigateLeft)
            {
                processNavigateLeft();
                return;
            }
            if (dataEventArgs.Command is NavigateRight)
            {
                processNavigateRight();
                return;
            }
            if (dataEventArgs.Command is Framework.Joystick.HotKeyComands.GlobalCommands.Common.CancelGlobal)
            {
                processCancelGlobal();
                return;
            }
            if (dataEventArgs.Command is SelectGlobal && !dataEventArgs.IsHandled)
            {
                processSelectGlobal();
                return;
            }
            if (dataEventArgs.Command is DeleteGlobal)
            {
                processDeleteGlobal();
            }
        }

        /// <summary>
        /// Acts like a mouse click on the focused button (raising SelectMonitor), then drops focus
        /// and hides the panel.
        /// </summary>
        private void processSelectGlobal()
        {
            if (_focusedButtonId == UndefinedSelectedButtonId) return;
            var button = getFocusedButton();
            if (button == null) return;
            control_Click(button, null);
            resetFocusedItem();
        }

        private void processCancelGlobal()
        {
            resetFocusedItem();
        }

        /// <summary>
        /// Raises CloseMonitor for the focused monitor; unlike the close button, this path does not
        /// check IsMainForm.
        /// </summary>
        private void processDeleteGlobal()
        {
            if (_focusedButtonId == UndefinedSelectedButtonId) return;
            if (getFocusedButton()?.Tag is Monitor monitor)
                onMonitorCloseRequested(monitor);
        }

        private void resetFocusedItem()
        {
            // Must run before SetFocus(false), because afterwards the index is -1 and the old
            // button could no longer be reached.
            setButtonFocus(false);
            SetFocus(false);
            this.Call(HidePanel);
        }

        /// <summary>
        /// Clears the old button's focus first so only one button shows focus, then wraps past the
        /// last button; with 3 buttons, 2 goes to 0 and 0 goes to 1.
        /// </summary>
        private void processNavigateRight()
        {
            setButtonFocus(false);
            if (_focusedButtonId == _monitorControls.Count - 1
                || _focusedButtonId == UndefinedSelectedButtonId)
                _focusedButtonId = 0;
            else
                _focusedButtonId++;
            setButtonFocus(true);
        }

        /// <summary>
        /// Wraps below the first button; with 3 buttons, 0 goes to 2 and 2 goes to 1.
        /// </summary>
        private void processNavigateLeft()
        {
            setButtonFocus(false);
            if (_focusedButtonId == 0 || _focusedButtonId == UndefinedSelectedButtonId)
                _focusedButtonId = _monitorControls.Count - 1;
            else
                _focusedButtonId--;
            setButtonFocus(true);
        }

        #endregion
    }
}
