using System;
using System.Collections.Generic;
using WellaVan;
using NUnit.Framework;

namespace Devices.Tests
{
    public class WellaVanTests
    {
        internal static HIDInterfaceDetails Details(string serialNumber, params int[] interfaces)
        {
            var paths = new List<string>();
            foreach (int i in interfaces)
                paths.Add($@"\\?\hid#vid_2225&pid_0001&mi_{i:D2}#7&1a2b&0&0000");
            return new HIDInterfaceDetails { VID = 0x2225, serialNumber = serialNumber, interfacePaths = paths };
        }

        [Test]
        public void WrittenReportComesBackAsAReceivedOne()
        {
            using (var device = new Welvonix_USB_Device(Details("WV-00000001", 0, 1, 2, 3)))
            {
                DataEventArgs reply = null;
                device.OnDataReceived += (sender, e) => reply = e;
                Assert.IsTrue(device.Connect());
                device.Write(new byte[] { 0x10, 0x20 });

                Assert.AreEqual(0, reply.ReportID);
                Assert.AreEqual(64, reply.Data.Length);
                Assert.AreEqual(new byte[] { 0x10, 0x20, 0x00 }, new[] { reply.Data[0], reply.Data[1], reply.Data[63] });
            }
        }

        [Test]
        public void EndpointIsChosenBySerialNumberAndCapabilities()
        {
            var stm32 = new Welvonix_USB_Device(Details("WV-00000001", 0, 1, 2, 3), eWELVONIX_USB_Device_TargetInterface.IF_IO_Control);
            Assert.AreEqual(eWELVONIX_USB_Device_TargetHardware.STM32, stm32.Target_Hardware);
            StringAssert.Contains("mi_02", stm32.DeviceInfo.devicePath);

            var atmega = new Welvonix_USB_Device(Details("WV-01", 0, 2));
            Assert.AreEqual(eWELVONIX_USB_Device_TargetHardware.ATMEL_ATMega, atmega.Target_Hardware);
            StringAssert.Contains("mi_02", atmega.DeviceInfo.devicePath);

            Assert.IsFalse(new Welvonix_USB_Device(Details("WV-00000001", 0), eWELVONIX_USB_Device_TargetInterface.IF_GameControl).Connect());
            Assert.IsTrue(Welvonix_USB_Device.isInterfaceAvailable(Details("WV-00000001", 3), eWELVONIX_USB_Device_TargetInterface.IF_Generic_Report));
            Assert.IsFalse(Welvonix_USB_Device.isInterfaceAvailable(Details("WV-00000001", 3), eWELVONIX_USB_Device_TargetInterface.IF_IO_Control));

            var otherVendor = Details("WV-00000001", 0);
            otherVendor.VID = 0x0483;
            Assert.Throws<Exception>(() => new Welvonix_USB_Device(otherVendor));
        }
    }
}
