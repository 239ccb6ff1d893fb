/*
 * Tracks whether layout editing and map editing are on, and raises EditingModeChanged after each
 * switch call, even when a flag keeps its value. Layout switching asks the monitor controller to
 * change mode only when the view's layout-or-immersion editing state differs from the one
 * requested. Turning everything off clears both flags. Map editing changes only its flag and never
 * touches the controller or the view.
 */
using System;
using garvito.ngp.BusinessLayer;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;


namespace DRAREREX.Application.Common
{
    public class MonitorEditingModeSwitcher : IMonitorEditingModeSwitcher
    {
        #region Fields

        readonly IVideoMonitorView _videoMonitorView;

        public event EventHandler EditingModeChanged;

        #endregion Fields
                
        public MonitorEditingModeSwitcher(IMonitorController monitorController, IVideoMonitorView videoMonitorView)
        {
            MonitorController = Guard.ArgumentNotNull(monitorController,"monitorController");
            _videoMonitorView = Guard.ArgumentNotNull(videoMonitorView, "videoMonitorView");
        }

        public bool IsLayoutEditing
        {
            get;
            private set;
        }

        public bool IsMapEditing
        {
            get;
            private set;
        }

        public IMonitorController MonitorController
        {
            get;
            private set;
        }

        public void SwitchOffEditingMode()
        {
            // The controller is asked to switch off only when the view reports editing, but both
            // flags are cleared either way.
            if (_videoMonitorView.IsLayoutOrImmersionEditingMode)
                MonitorController.SwitchOffEditingMode(false);
            IsLayoutEditing = false;
            IsMapEditing = false;
            onEditingModeChanged();
        }

        public void SwitchOnLayoutEditingMode(ILayout lastSavedLayout)
        {
            // Skipped when the view already reports layout or immersion editing, so
            // lastSavedLayout is then unused.
            if (!_videoMonitorView.IsLayoutOrImmersionEditingMode)
                MonitorController.SwitchOnEditingModeIfNeed(lastSavedLayout, false, true, true);
            IsLayoutEditing = true;
            onEditingModeChanged();
        }

        public void SwitchOnMapEditingMode()
        {
            // Only the flag changes; nothing is sent to the controller or the view.
            IsMapEditing = true;
            onEditingModeChanged();
        }

        public void SwitchOffLayoutEditingMode()
        {
            // Unlike SwitchOffEditingMode, this leaves IsMapEditing as it is.
            if (_videoMonitorView.IsLayoutOrImmersionEditingMode)
                MonitorController.SwitchOffEditingMode(false);
            IsLayoutEditing = false;
            onEditingModeChanged();
        }

        public void SwitchOffMapEditingMode()
        {
            IsMapEditing = false;
            onEditingModeChanged();
        }

        private void onEditingModeChanged()
        {
            // With no subscribers nothing is raised.
            if (EditingModeChanged != null)
                EditingModeChanged(this, EventArgs.Empty);
        }
    }
}
