using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using WellaVan;
using NUnit.Framework;

namespace Devices.Tests
{
    public class WellaVanWrapperTests
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void NativeReceiver(byte reportID, IntPtr data, int length);

        [Test]
        public void EachReportReachesTheNativeReceiversUntilDisposed()
        {
            var device = new Welvonix_USB_Device(WellaVanTests.Details("WV-00000001", 0));
            // Native code reaches the wrapper; here the test stands in for it.
            Type wrapperType = Type.GetType("WellaVanWrapper.WELVONIX_USB_DeviceEventHandlerWrapper, WellaVanWrapper");
            var wrapper = (IDisposable)Activator.CreateInstance(wrapperType, device);
            var receivers = (List<IntPtr>)wrapperType.GetField("OnDataReceivedCallbacks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wrapper);
            byte[] received = null;
            NativeReceiver receiver = (reportID, data, length) =>
            {
                received = new byte[length];
                Marshal.Copy(data, received, 0, length);
            };
            receivers.Add(Marshal.GetFunctionPointerForDelegate(receiver));

            device.Connect();
            device.Write(new byte[] { 0x10, 0x20 });
            Assert.AreEqual(new byte[] { 0x10, 0x20 }, new[] { received[0], received[1] });

            wrapper.Dispose();
            received = null;
            device.Write(new byte[] { 0x30 });
            Assert.IsNull(received);
            GC.KeepAlive(receiver);
        }
    }
}
