using System;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The answer of an IP device to a request for its current firmware (older business layer): how the request went
    /// and, when it succeeded, the firmware the device reports.
    /// </summary>
    public class RequestActualFirmwareEventArgs : EventArgs
    {
        public RequestActualFirmwareEventArgs(ERequestFirmwareOperationState operationState, string deviceFirmware)
        {
            OperationState = operationState;
            DeviceFirmware = deviceFirmware;
        }

        public ERequestFirmwareOperationState OperationState { get; }

        public string DeviceFirmware { get; }
    }

    public enum ERequestFirmwareOperationState
    {
        Success,
        /// <summary>The device is busy; the request may be sent again later.</summary>
        Busy,
        /// <summary>The business layer cannot ask the device for its firmware.</summary>
        NotSupported
    }
}
