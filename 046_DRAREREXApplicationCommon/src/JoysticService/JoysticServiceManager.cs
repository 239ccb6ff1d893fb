/*
 * Builds a joystick command executor over the monitor, archive, telemetry and layout-selector
 * parts and starts a joystick service with it while the root pane holds focus. The service arrives
 * later through Initialize. Until then, focus changes do nothing. After it, every focus change
 * repeats the focus check and starts the service when the pane contains focus.
 */
using System;
using DRAREREX.Application.Common.FormExtenders;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.Application.Common.JoysticService
{
    public class JoysticServiceManager: IDisposable
    {
        private IWidget _rootPane;
        private IJoysticCommandExecutor _joysticCommandExecutor;
        private IJoystickService _joystickService;

        public JoysticServiceManager(IWidget rootPane, ITelemetryServiceProxy telemetryServiceProxy, IVideoMonitorView view, IArchiveController archiveController, IMonitorController monitorController, FormExtenders.TopPanelExtender topPanelExtender, IBusinessLayerProvider businessLayerProvider)
        {
            _rootPane = Guard.ArgumentNotNull(rootPane, "rootPane");
            _rootPane.ContainsFocusChanged += rootPane_ContainsFocusChanged;
            // Without a top panel extender, the executor receives a null layout selector view.
            ILayoutSelectorView layoutSelectorView = null;
            if (topPanelExtender != null)
            {
                layoutSelectorView = topPanelExtender.LayoutPanel.LayoutSelectorView;
            }
            _joysticCommandExecutor = new JoysticCommandExecutor(telemetryServiceProxy, view, archiveController, layoutSelectorView, businessLayerProvider, monitorController);
        }

        public void Initialize(IJoystickService joystickService)
        {
            _joystickService = joystickService;
            initializeService();
        }

        private void initializeService()
        {
            // Covers focus changes that arrive before Initialize has supplied a service.
            if(_joystickService == null)
                return;

            if (_rootPane.ContainsFocus)
                _joystickService.Start(_joysticCommandExecutor);
        }

        void rootPane_ContainsFocusChanged(object sender, EventArgs e)
        {
            initializeService();
        }

        /// <summary>
        /// Dispose only removes the focus subscription; the executor and service are not released
        /// here.
        /// </summary>
        public void Dispose()
        {
            _rootPane.ContainsFocusChanged -= rootPane_ContainsFocusChanged;
        }
    }
}
