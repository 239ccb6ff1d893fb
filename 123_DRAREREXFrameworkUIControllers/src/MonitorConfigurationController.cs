/*
 * Runs a multi-monitor picker: a toggle button opens a floating panel that shows the monitor
 * arrangement, and clicking a monitor there makes that screen's layout controller the active one.
 * If the chosen monitor has no layout yet, an additional form is created for it first. Start
 * resolves collaborators from the service locator and subscribes to button, panel, global mouse,
 * layout and map events, and Stop removes the same handlers, so Start must come first. The main
 * form's controller arrives once through SetMonitorController. While another screen is active,
 * _lastLayout holds a cloned main-screen layout to restore on return.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MonitorConfiguration;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using Monitor = DRAREREX.Framework.UI.Contracts.Monitor;
using IAdditionalFormCreator = DRAREREX.Framework.UI.Controllers.MultiMonitor.IAdditionalFormCreator;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.Controllers
{
    public class MonitorConfigurationController
    {
        /// <summary>
        /// Base panel size; showPanel passes it with the total aspect ratio of all monitors through
        /// VideoHelper.CorrectVideoSize before setting the panel bounds.
        /// </summary>
        const int PANEL_WIDTH = 400;
        const int PANEL_HEIGHT = 300;
        IAdditionalFormCreator _formCreator;
        IGlobalEvents _globalEvents;
        readonly IMonitorConfigurationButton _button;
        readonly IMonitorConfigurationPanel _panel;
        /// <summary>
        /// Null until a monitor is chosen or SetActiveMainMonitor runs; it is compared by reference
        /// with _mainFormMonitorController to tell whether an additional screen is active.
        /// </summary>
        ILayoutMonitorController _activeLayoutMonitorController;
        /// <summary>
        /// Main-screen layout cloned when switching from the main screen to another one; it stays
        /// null until the first such switch.
        /// </summary>
        ILayout _lastLayout;
        IMonitorController _mainFormMonitorController;
        readonly ILayoutManager _layoutManager;
        readonly ILayoutSelectorController _layoutSelectorController;
        IMapManager _mapManager;

        /// <summary>
        /// The layout manager is resolved here, while the other services are resolved in Start.
        /// </summary>
        public MonitorConfigurationController(IMonitorConfigurationButton button,
            IMonitorConfigurationPanel panel,
            LayoutSelectorController layoutSelectorController)
        {
            _button = Guard.ArgumentNotNull(button, "button");
            _panel = Guard.ArgumentNotNull(panel, "panel");
            _layoutManager = ServiceLocator.GetInstance<ILayoutManager>();
            _layoutSelectorController = layoutSelectorController;
        }

        /// <summary>
        /// _formCreator is resolved before any handler can run, and the final
        /// updateMonitorConfiguration call sets the button's visibility and the button and panel
        /// contents from the current configuration.
        /// </summary>
        public void Start()
        {
            _formCreator = ServiceLocator.GetInstance<IAdditionalFormCreator>();
            _formCreator.MonitorConfigurationChanged += formCreator_MonitorConfigurationChanged;
            _button.Click += button_Click;
            _panel.MonitorClicked += panel_MonitorClicked;
            _panel.MonitorCloseRequested += panel_MonitorCloseRequested;
            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
            _globalEvents.GlobalMouseUp += globalEvents_GlobalMouseUp;
            _layoutManager.CurrentLayoutChanged += layoutManager_CurrentLayoutChanged;
            _layoutSelectorController.LayoutSaved += layoutManager_LayoutSaved;
            _mapManager = ServiceLocator.GetInstance<IMapManager>();
            _mapManager.ChangesApplied += mapManager_ChangesApplied;
            _mapManager.CurrentMapChanged += mapManager_CurrentMapChanged;
            updateMonitorConfiguration();
        }

        /// <summary>
        /// Once a controller is stored, later calls are ignored, so the main form's controller
        /// cannot be replaced.
        /// </summary>
        public void SetMonitorController(IMonitorController monitorController)
        {
            if (_mainFormMonitorController != null) return;
            _mainFormMonitorController = Guard.ArgumentNotNull(monitorController, "monitorController");
        }

        /// <summary>
        /// Uses _formCreator, _globalEvents and _mapManager, which are assigned in Start, so it
        /// must follow Start.
        /// </summary>
        public void Stop()
        {
            _layoutManager.CurrentLayoutChanged -= layoutManager_CurrentLayoutChanged;
            _layoutSelectorController.LayoutSaved -= layoutManager_LayoutSaved;
            _formCreator.MonitorConfigurationChanged -= formCreator_MonitorConfigurationChanged;
            _button.Click -= button_Click;
            _panel.MonitorClicked -= panel_MonitorClicked;
            _panel.MonitorCloseRequested -= panel_MonitorCloseRequested;
            _globalEvents.GlobalMouseUp -= globalEvents_GlobalMouseUp;
            _mapManager.ChangesApplied -= mapManager_ChangesApplied;
            _mapManager.CurrentMapChanged -= mapManager_CurrentMapChanged;
        }

        /// <summary>
        /// Does nothing when the main controller is already active; otherwise it becomes active and
        /// the saved main layout, if any, is reapplied through the form creator.
        /// </summary>
        public void SetActiveMainMonitor()
        {
            if (_activeLayoutMonitorController != _mainFormMonitorController)
            {
                _activeLayoutMonitorController = _mainFormMonitorController;

                if (_lastLayout != null)
                {
                    _formCreator.SetCurrentLayout(_lastLayout);
                }
            }
        }

        /// <summary>
        /// A null active controller means no screen was chosen yet and counts as the main screen,
        /// so this returns false.
        /// </summary>
        private bool isAdditionalMonitorActive()
        {
            return _activeLayoutMonitorController != null && _activeLayoutMonitorController != _mainFormMonitorController;
        }

        /// <summary>
        /// Copies the main form's last applied layout onto the active additional screen, then asks
        /// that screen to refresh its map.
        /// </summary>
        private void layoutManager_CurrentLayoutChanged(object sender, EventArgs e)
        {
            if (isAdditionalMonitorActive())
            {
                _activeLayoutMonitorController.ApplyLayout(_mainFormMonitorController.GetLastAppliedLayout());
                _activeLayoutMonitorController.SendRequestToUpdateMap(updateWithoutCallbackErrors: true);
            }
        }

        /// <summary>
        /// Same layout copy as on a layout change, but without a map refresh.
        /// </summary>
        private void layoutManager_LayoutSaved(object sender, EventArgs e)
        {
            if (isAdditionalMonitorActive())
            {
                _activeLayoutMonitorController.ApplyLayout(_mainFormMonitorController.GetLastAppliedLayout());
            }
        }

        /// <summary>
        /// When the main screen is active, the form creator updates the maps of the inactive
        /// monitor controllers instead.
        /// </summary>
        private void mapManager_ChangesApplied(object sender, EventArgs eventArgs)
        {
            if (isAdditionalMonitorActive())
            {
                _activeLayoutMonitorController.SendRequestToUpdateMap(updateWithoutCallbackErrors: true);
            }
            else
            {
                _formCreator.UpdateMapForInactiveMonitorControllers();
            }
        }

        /// <summary>
        /// The refresh is skipped while the map manager is in edit mode.
        /// </summary>
        private void mapManager_CurrentMapChanged(object sender, EventArgs eventArgs)
        {
            if (isAdditionalMonitorActive() && !_mapManager.IsEditMode)
            {
                _activeLayoutMonitorController.SendRequestToUpdateMap(updateWithoutCallbackErrors: true);
            }
        }

        private void formCreator_MonitorConfigurationChanged(object sender, EventArgs e)
        {
            updateMonitorConfiguration();
        }

        /// <summary>
        /// Toggles the panel by checking whether it is already in the root pane; nothing happens if
        /// the button has no root pane.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        {
            IRootPane rootPane = _button.GetRootPane() as IRootPane;
            if (rootPane != null)
            {
                if (rootPane.Controls.Contains(_panel))
                {
                    hidePanel(rootPane);
                }
                else
                {
                    showPanel(rootPane);
                }
            }
        }

        /// <summary>
        /// With a layout, the screen's existing controller is activated, and choosing the already
        /// active one returns early after hiding the panel. Without a layout, a form is created
        /// first. Editing mode is stopped before the switch and started again afterwards.
        /// </summary>
        private void panel_MonitorClicked(object sender, DataEventArgs<Monitor> e)
        {
            IRootPane rootPane = _button.GetRootPane() as IRootPane;
            if (rootPane == null || _mainFormMonitorController == null) return;
            hidePanel(rootPane);
            // A null layout means no form exists for that screen yet.
            bool isEmptyLayout = e.Data.Layout == null;
            ILayoutMonitorController layoutController = null;
            if (isEmptyLayout == false)
            {
                layoutController = _formCreator.SetActiveMonitorController(e.Data.Screen);
                if (_activeLayoutMonitorController == layoutController) return;
            }

            bool wasEditingModeActive = _mainFormMonitorController.IsEditingMode;
            if (wasEditingModeActive)
            {
                _layoutSelectorController.StopEditing();
            }
            // Read before _activeLayoutMonitorController changes, so it describes the screen being
            // left.
            bool wasMainActive = !isAdditionalMonitorActive();
            if (!isEmptyLayout)
            {
                _activeLayoutMonitorController = layoutController;
                // Returning to the main screen restores the saved main layout instead of the
                // controller's own last layout.
                if (layoutController == _mainFormMonitorController && _lastLayout != null)
                {
                    _formCreator.SetCurrentLayout(_lastLayout);
                }
                else
                {
                    // Save the main screen's layout when switching away from it, so selecting the
                    // main screen again restores it through _lastLayout. Cloning keeps later edits
                    // on the main form out of the saved copy.
                    if (wasMainActive)
                    {
                        _lastLayout = _mainFormMonitorController.GetLastAppliedLayout().Clone();
                    }
                    _formCreator.SetCurrentLayout(layoutController.GetLastAppliedLayout());
                }
            }
            else
            {
                // The form must exist before SetActiveMonitorController can return a controller
                // for this screen.
                _formCreator.CreateAdditionalForm(e.Data.Screen);
                _activeLayoutMonitorController = _formCreator.SetActiveMonitorController(e.Data.Screen);
                // The main layout is saved only when leaving the main screen, so moving between
                // two additional screens keeps the earlier saved copy.
                if (wasMainActive)
                {
                    _lastLayout = _mainFormMonitorController.GetLastAppliedLayout().Clone();
                }
                _formCreator.SetCurrentLayout(_activeLayoutMonitorController.GetLastAppliedLayout());
            }

            if (wasEditingModeActive)
            {
                _layoutSelectorController.StartEditing();
            }
            
            // Refreshes the button and panel so they show the new active screen.
            updateMonitorConfiguration();
        }

        /// <summary>
        /// Control returns to the main screen before the additional monitor is closed, so the
        /// closed screen's controller is not left active.
        /// </summary>
        private void panel_MonitorCloseRequested(object sender, DataEventArgs<Monitor> e)
        {
            IRootPane rootPane = _button.GetRootPane() as IRootPane;
            // Proceeds when the monitor has a layout or the main controller is set, and only if
            // the button is attached to a root pane.
            if (rootPane != null && (e.Data.Layout != null || _mainFormMonitorController != null))
            {
                SetActiveMainMonitor();
                _formCreator.CloseAdditionalMonitor(e.Data.Screen);
                updateMonitorConfiguration();
            }
        }

        private void hidePanel(IRootPane rootPane)
        {
            rootPane.Controls.Remove(_panel);
            // Clears only the Checked flag and keeps any other state bits of the button.
            _button.State &= ~ButtonState.Checked;
        }

        private void showPanel(IRootPane rootPane)
        {
            float totalAspect = _formCreator.GetTotalAspectRatio();
            // Anchors the panel at the button's bottom-left corner, converted to root coordinates.
            Point clientPoint = _button.ClientPointToRoot(new Point(0, _button.Height));
            SizeF correctVideoSize = VideoHelper.CorrectVideoSize(PANEL_WIDTH, PANEL_HEIGHT, totalAspect);
            _panel.SetBounds(clientPoint.X, clientPoint.Y, (int)(correctVideoSize.Width), (int)(correctVideoSize.Height));
            rootPane.Controls.Add(_panel);
            rootPane.Controls.BringToFront(_panel);
            _button.State |= ButtonState.Checked;
            // Content is set after the panel is added, using the same configuration and aspect
            // ratio as the sizing step.
            _panel.SetMonitorConfiguration(_formCreator.GetMonitorConfiguration(), _formCreator.GetTotalAspectRatio());
        }
        
        private void updateMonitorConfiguration()
        {
            IList<Monitor> monitorConfiguration = _formCreator.GetMonitorConfiguration();
            // The picker is hidden when there are zero or one monitors; for example, with two
            // monitors Count is 2 and the button shows.
            _button.IsVisible = monitorConfiguration.Count > 1;
            float totalAspect = _formCreator.GetTotalAspectRatio();
            _button.SetMonitorConfiguration(monitorConfiguration, totalAspect);
            _panel.SetMonitorConfiguration(monitorConfiguration, totalAspect);
        }

        /// <summary>
        /// Hides the open panel when the mouse is released on any other control. The panel, the
        /// button and their descendants are excluded, so the button's Click handler alone toggles
        /// it. A null ControlWithMouse leaves the panel open.
        /// </summary>
        private void globalEvents_GlobalMouseUp(object sender, GlobalMouseEventArgs e)
        {
            IRootPane rootPane = _button.GetRootPane() as IRootPane;
            if (rootPane != null &&
                rootPane.Controls.Contains(_panel) &&
                e.ControlWithMouse != null &&
                e.ControlWithMouse != _panel &&
                !e.ControlWithMouse.IsAncestor(_panel) &&
                e.ControlWithMouse != _button &&
                !e.ControlWithMouse.IsAncestor(_button))
            {
                hidePanel(rootPane);
            }
        }
    }
}
