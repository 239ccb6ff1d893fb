/*
 * Contract for switching a monitor between layout editing, map editing and normal mode, exposing
 * both mode flags, the monitor controller and a mode change event.
 */
using System;
using BusinessLayerContract = DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.System.Video.Contracts.Controllers.Monitor
{
    public interface IMonitorEditingModeSwitcher
    {
        bool IsLayoutEditing { get; }
        bool IsMapEditing { get; }

        event EventHandler EditingModeChanged;
        IMonitorController MonitorController { get; }

        /// <summary>
        /// Only layout editing is given a layout, the last saved one.
        /// </summary>
        void SwitchOnLayoutEditingMode(BusinessLayerContract.LogicalObjects.ILayout lastSavedLayout);
        void SwitchOnMapEditingMode();

        void SwitchOffLayoutEditingMode();
        void SwitchOffMapEditingMode();
        void SwitchOffEditingMode();
    }
}
