/*
 * Keeps the current layout's alert-panel settings in step with the alert panel, but only while the
 * monitor is in layout-editing mode. The constructor subscribes to the container's StateChanged
 * event and Dispose removes that subscription. On each change during editing, the layout's
 * AlertPanelViewState is replaced with a new configuration read from the container.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AlertView;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using System;

namespace DRAREREX.Application.Common.Alert
{
    public class AlertPanelConfigurationSaver : IDisposable
    {
        private readonly IAlertPanelContainer _alertPanelContainer;
        private readonly IVideoMonitorView _videoMonitorView;
        private readonly IMonitorController _monitorController;

        public AlertPanelConfigurationSaver(IAlertPanelContainer alertPanelContainer, IVideoMonitorView videoMonitorView, IMonitorController monitorController)
        {
            _alertPanelContainer = Guard.ArgumentNotNull(alertPanelContainer, nameof(alertPanelContainer));
            _videoMonitorView = Guard.ArgumentNotNull(videoMonitorView, nameof(videoMonitorView));
            _monitorController = Guard.ArgumentNotNull(monitorController, nameof(monitorController));
            // The container holds a reference to this object through the handler until Dispose
            // runs, so Dispose must be called when the saver is no longer needed.
            _alertPanelContainer.StateChanged += view_AlertViewContainerStateChanged;
        }

        public void Dispose()
        {
            _alertPanelContainer.StateChanged -= view_AlertViewContainerStateChanged;
        }

        private void view_AlertViewContainerStateChanged(object sender, EventArgs e)
        {
            // Panel changes made outside layout editing are ignored, so the stored layout keeps
            // its previous alert-panel state.
            if (_videoMonitorView.MonitoringMode.IsLayoutEditing)
            {
                // A new object is assigned rather than the existing one being edited, so the
                // layout always receives a complete snapshot of opening state, split percent and
                // controls per line.
                _monitorController.CurrentLayout.AlertPanelViewState = new AlertPanelViewConfiguration
                {
                    OpeningState = _alertPanelContainer.OpeningState,
                    MiddlePercent = _alertPanelContainer.MiddlePercent,
                    ControlCountInLine = _alertPanelContainer.SizeControl.DiscreteValue,
                };
            }
        }
    }
}
