using System;

namespace WellaVanWrapper
{
    internal partial class WELVONIX_USB_DeviceEventHandlerWrapper
    {
        /// <summary>
        /// Hands the report to every native receiver in OnDataReceivedCallbacks in turn, as (report ID, address of
        /// the payload, payload length). The payload stays pinned only for these calls, so a receiver must copy
        /// what it keeps.
        /// </summary>
        private unsafe void OnOnDataReceived(object sender, WellaVan.DataEventArgs e)
        {
            lock (lockReceiverList)
            {
                fixed (byte* data = e.Data)
                {
                    foreach (IntPtr callback in OnDataReceivedCallbacks)
                    {
                        var receiver = (delegate* unmanaged[Cdecl]<byte, byte*, int, void>)callback;
                        receiver(e.ReportID, data, e.Data.Length);
                    }
                }
            }
        }

        /// <summary>
        /// The destructor's body: stops listening to the device and drops every native receiver.
        /// </summary>
        private void fw()
        {
            _sender.OnDataReceived -= OnOnDataReceived;
            lock (lockReceiverList)
            {
                OnDataReceivedCallbacks.Clear();
            }
        }
    }
}
