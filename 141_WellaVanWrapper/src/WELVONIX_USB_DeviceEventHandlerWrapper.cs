using System;
using System.Runtime.InteropServices;

namespace WellaVanWrapper
{
    internal partial class WELVONIX_USB_DeviceEventHandlerWrapper : IDisposable
    {
        /// <summary>
        /// Starts empty here and cannot be replaced, since the field is readonly.
        /// </summary>
        private readonly System.Collections.Generic.List<IntPtr> OnDataReceivedCallbacks;

        private WellaVan.Welvonix_USB_Device _sender;

        private object lockReceiverList = new object();

        public WELVONIX_USB_DeviceEventHandlerWrapper(WellaVan.Welvonix_USB_Device usbDeviceAPI)
        {
            _sender = usbDeviceAPI;
            OnDataReceivedCallbacks = new System.Collections.Generic.List<IntPtr>();
            // The subscription starts at construction, so from then on the device holds a
            // reference to this wrapper.
            usbDeviceAPI.OnDataReceived += OnOnDataReceived;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Runs only when disposing is true, as on the public Dispose path.
                fw();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime that this instance needs no finalizer run after disposal.
            GC.SuppressFinalize(this);
        }
    }
}
