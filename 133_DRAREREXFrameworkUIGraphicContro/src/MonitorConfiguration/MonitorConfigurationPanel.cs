using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MonitorConfiguration;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using Monitor = DRAREREX.Framework.UI.Contracts.Monitor;

namespace DRAREREX.Framework.UI.GraphicControls.MonitorConfiguration
{
    /// <summary>
    /// Represents a monitors setting panel
    /// </summary>
    public class MonitorConfigurationPanel : Widget.Widget, IMonitorConfigurationPanel
    {
        #region Constants

        /// <summary>
        /// Skin id for a empty monitor button
        /// </summary>
        public const string EMPTY_MONITOR_BUTTON_SKIN_ID = "{C3FC94B4-C567-4EC0-90E2-6238D204A096}";

        /// <summary>
        /// Skin id for a Main monitor button
        /// </summary>
        public const string MAIN_MONITOR_BUTTON_SKIN_ID = "{4AD320C2-E19D-4B6D-B438-1B1890943548}";

        /// <summary>
        /// Skin id for a monitor button with active or inactive layout
        /// </summary>
        public const string ACTIVE_MONITOR_BUTTON_SKIN_ID = "{A58CAF83-5D32-446A-AEA1-94FBF594DF7D}";

        /// <summary>
        /// Skin id for a monitor button with active or inactive layout
        /// </summary>
        public const string INACTIVE_MONITOR_BUTTON_SKIN_ID = "{97DC5616-6423-4FF2-8C5D-FF1F9606AB32}";

        /// <summary>
        /// Skin id for a monitor close button
        /// </summary>
        public const string MONITOR_CLOSE_BUTTON_SKIN_ID = "{17DC5616-6423-4FF2-8C5D-FF1F9606AB32}";

        /// <summary>
        /// Inset applied to each monitor button so neighbouring buttons do not touch.
        /// </summary>
        private const int BUTTON_PADDING = 2;

        #endregion
        
        #region Private members
        
        private readonly IGraphicControlsFactory _controlsFactory;
        
        #endregion

        #region Public events

        public event DataEventHandler<Monitor> MonitorClicked;

        public event DataEventHandler<Monitor> MonitorCloseRequested;

        #endregion

        /// <summary>
        /// Creates instance of <see cref="MonitorConfigurationPanel"/> class
        /// </summary>
        /// <param name="renderer">Object that is used for render Monitor Configuration graphic control</param>
        /// <param name="controlsFactory">Graphic controls factory</param>
        public MonitorConfigurationPanel(IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory)
            : base(renderer, controlsFactory.LayerFactory)
        {
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
            Layer = controlsFactory.LayerFactory.GetTopLayer();
        }

        #region IMonitorConfigurationPanel Members

        /// <summary>
        /// Monitors are laid out in a centred rectangle matching the given aspect ratio inside the
        /// panel.
        /// </summary>
        public void SetMonitorConfiguration(IList<Monitor> configuration, float aspectRation)
        {
            var baseSize = ClientSize;
            var correctSize = VideoHelper.CorrectVideoSize(ClientSize.Width, ClientSize.Height, aspectRation);
            // Centres the corrected size. Example: panel 400x300 with corrected 400x225 gives
            // bounds 0, 37, 400, 225.
            var bounds = new Rectangle((int)(baseSize.Width / 2 - correctSize.Width / 2f),
                                       (int)(ClientSize.Height / 2 - correctSize.Height / 2f),
                                       (int)(correctSize.Width),
                                       (int)(correctSize.Height));

            createConfigurationArea(bounds, configuration);
        }

        #endregion

        #region Private members

        /// <summary>
        /// Creates area that describes the location of the configured monitors
        /// </summary>
        private void createConfigurationArea(Rectangle viewAreaBounds, IList<Monitor> configuration)
        {
            // Every child from an earlier call is disposed before the new buttons are added, so
            // repeated calls do not accumulate controls.
            removeOldConfiguration();

            foreach (var monitor in configuration)
            {
                // Monitor bounds are fractions of the view area scaled to pixels. Example: Left
                // 0.5 in a 400 wide area starting at 0 gives x 200.
                var controlLeft = ((monitor.Bounds.Left * viewAreaBounds.Width) + viewAreaBounds.Left);
                var controlTop = (monitor.Bounds.Top * viewAreaBounds.Height) + viewAreaBounds.Top;
                var controlRight = (monitor.Bounds.Right * viewAreaBounds.Width) + viewAreaBounds.Left;
                var controlBottom = (monitor.Bounds.Bottom * viewAreaBounds.Height) + viewAreaBounds.Top;
                var controlWidth = controlRight - controlLeft;
                var controlHeigth = controlBottom - controlTop;

                var monitorControl = createMonitorControl(monitor);
                if (monitorControl != null)
                {
                    // Left and top are moved by the padding while width and height shrink by the
                    // same amount, leaving a gap only on the left and top sides.
                    monitorControl.SetBounds(
                        (int)controlLeft + BUTTON_PADDING, 
                        (int)controlTop + BUTTON_PADDING, 
                        (int)controlWidth - BUTTON_PADDING,
                        (int)controlHeigth - BUTTON_PADDING);

                    // The monitor is kept in Tag so the click handler can recover it from the
                    // sender.
                    monitorControl.Tag = monitor;
                    monitorControl.Click += control_Click;
                    monitorControl.Layer = LayerFactory.GetTopLayer();
                    Controls.Add(monitorControl); 
                }
            }
        }

        /// <summary>
        /// Creates graphic control that describes Monitor
        /// </summary>
        /// <param name="monitor">Monitor model that could be: active, inactive, empty, main</param>
        /// <returns>Graphic control that describes Monitor with some lykeness</returns>
        private ISimpleButton createMonitorControl(Monitor monitor)
        {
            ISimpleButton monitorControl;

            // The main monitor is checked first, so it never gets a close button even when active
            // or holding a layout.
            if (monitor.IsMainForm)
            {
                monitorControl = createExistMonitorControl(MAIN_MONITOR_BUTTON_SKIN_ID, StringResources.MonitorConfigurationPanel_MainMonitor_TooltipTitle, monitor.Layout, false);
            }
            else if (monitor.IsActive || (monitor.Layout != null))
            {
                if (monitor.IsActive)
                {
                    monitorControl = createExistMonitorControl(ACTIVE_MONITOR_BUTTON_SKIN_ID, StringResources.MonitorConfigurationPanel_ActiveMonitor_TooltipTitle, monitor.Layout, true);
                }
                else
                {
                    monitorControl = createExistMonitorControl(INACTIVE_MONITOR_BUTTON_SKIN_ID, StringResources.MonitorConfigurationPanel_InactiveMonitor_TooltipTitle, monitor.Layout, false);
                }

                addCloseButtonToMonitorControl(monitorControl, monitor);
            }
            else
            {
                monitorControl = _controlsFactory.CreateImageButton(EMPTY_MONITOR_BUTTON_SKIN_ID);
                monitorControl.ToolTipInfo.Title = StringResources.MonitorConfigurationPanel_EmptyMonitor_TooltipTitle;
            }

            return monitorControl;
        }

        /// <summary>
        /// Creates monitorControl for existed monitor
        /// </summary>
        /// <param name="skinId">Unique identifier of monitor control skin</param>
        /// <param name="toolTip">Tool tip for monitor control</param>
        /// <param name="layout">Current monitor layout</param>
        /// <param name="isActive">True if it is an active monitor, otherwise false</param>
        /// <returns></returns>
        private ISimpleButton createExistMonitorControl(string skinId, string toolTip, ILayout layout, bool isActive)
        {
            var control = _controlsFactory.CreateLayoutButton(skinId);
            control.ToolTipInfo.Title = toolTip;
            control.SetLayout(layout, isActive);

            return control;
        }

        /// <summary>
        /// Adds close button on monitorControl that describes existed monitor
        /// </summary>
        /// <param name="monitorControl">Controls that describes existed monitor</param>
        /// <param name="monitor">Monitor model</param>
        private void addCloseButtonToMonitorControl(ISimpleButton monitorControl, Monitor monitor)
        {
            var closeButton = _controlsFactory.CreateSimpleButton(MONITOR_CLOSE_BUTTON_SKIN_ID);
            closeButton.AutoSize = true;
            closeButton.ToolTipInfo.Title = StringResources.MonitorConfigurationPanel_CloseMonitorButton_TooltipTitle;
            // The lambda captures this monitor, so each close button reports its own monitor.
            closeButton.Click += (s, e) => onMonitorCloseRequested(monitor);
            closeButton.Layer = LayerFactory.GetTopLayer();

            // Pins the close button to the monitor button's top-right corner.
            var layout = new SpringLayout();
            layout.SetConstraint(Edge.Top, closeButton, 0, Edge.Top, monitorControl);
            layout.SetConstraint(Edge.Right, closeButton, 0, Edge.Right, monitorControl);

            monitorControl.Layout = layout;
            monitorControl.Controls.Add(closeButton);
        }
        
        /// <summary>
        /// Called when monitor control was clicked
        /// </summary>
        private void control_Click(object sender, EventArgs e)
        {
            var control = sender as ISimpleButton;
            // Only controls carrying a Monitor tag raise MonitorClicked.
            if ((control != null) && (control.Tag is Monitor))
            {
                var monitor = (Monitor)control.Tag;

                onMonitorClicked(monitor);
            }
        }

        /// <summary>
        /// Removes old configuration
        /// </summary>
        private void removeOldConfiguration()
        {
            foreach (var ctrl in Controls)
            {
                ctrl.Dispose();
            }
            
            Controls.Clear();
        }
        
        /// <summary>
        /// Called when monitor was clicked on the MonitorConfigurationPanel
        /// </summary>
        private void onMonitorClicked(Monitor monitor)
        {
            // The handler is copied to a local so it cannot become null between the check and the
            // call.
            var eventHandler = MonitorClicked;
            if (eventHandler != null)
            {
                eventHandler(this, new DataEventArgs<Monitor>(monitor));
            }
        }

        /// <summary>
        /// Called when monitor was closed on the MonitorConfigurationPanel
        /// </summary>
        private void onMonitorCloseRequested(Monitor monitor)
        {
            var eventHandler = MonitorCloseRequested;
            if (eventHandler != null)
            {
                eventHandler(this, new DataEventArgs<Monitor>(monitor));
            }
        }

        #endregion
    }
}
