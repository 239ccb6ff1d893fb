using System;

namespace DRAREREX.System.Configuration.Contracts.Devices
{
    /// <summary>
    /// A node of an IP device that keeps the device's current firmware: it asks the device while the watcher runs.
    /// </summary>
    public interface IActualFirmwareSupported
    {
        event EventHandler ActualFirmwareUpdated;

        void StartActualFirmwareWatcher();

        void StopActualFirmwareWatcher();
    }
}
