/*
 * Holds the description of one USB HID device: manufacturer, product, serial number, VID, PID,
 * report lengths and the paths of its separate interfaces. It exposes these to COM under a fixed
 * GUID through explicit IHIDInterfaceDetailsClass getters. Each getter returns its field directly,
 * except getInterfacePaths, which returns a new array copied from the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace WellaVan
{
    [Guid("69F0AF4D-7A92-40B3-A159-A49C1F8C8792")]
    [ComVisible(true)]
    public class HIDInterfaceDetails : IHIDInterfaceDetailsClass
    {

        public string manufacturer;
        public string product;
        public string serialNumber;
        public ushort VID;
        public ushort PID;
        public string devicePath;
        public int IN_reportByteLength;
        public int OUT_reportByteLength;
        public UInt16 versionNumber;
        public int Device_EP_Count;
        /// <summary>
        /// Welvonix_USB_Device searches these paths to choose one interface of the device by its
        /// HID capabilities or interface number.
        /// </summary>
        public List<string> interfacePaths;

        /// <summary>
        /// Builds a one-line label from the manufacturer, the VID and PID as four hex digits, and
        /// the serial number. A manufacturer of 8 characters or fewer gets two tabs instead of one
        /// so the columns line up. For example, manufacturer "ABC", VID 0x2225, PID 0x1 and serial
        /// "S1" give "ABC\t\t[2225 - 0001] - S1". manufacturer must not be null.
        /// </summary>
        public override string ToString()
        {
            string n = "";
            if (manufacturer.Length > 8)
                n = manufacturer + "\t[" + VID.ToString("X4") + " - " + PID.ToString("X4") + "] - " + serialNumber;
            else
                n = manufacturer + "\t\t[" + VID.ToString("X4") + " - " + PID.ToString("X4") + "] - " + serialNumber;

            return n;
        }

        string IHIDInterfaceDetailsClass.getDevicePath()
        {
            return devicePath;
        }

        int IHIDInterfaceDetailsClass.getDevice_EP_Count()
        {
            return Device_EP_Count;
        }

        string[] IHIDInterfaceDetailsClass.getInterfacePaths()
        {
            return interfacePaths.ToArray();
        }

        int IHIDInterfaceDetailsClass.getIN_ReportByteLength()
        {
            return IN_reportByteLength;
        }

        string IHIDInterfaceDetailsClass.getManufacturer()
        {
            return manufacturer;
        }

        int IHIDInterfaceDetailsClass.getOUT_ReportByteLength()
        {
            return OUT_reportByteLength;
        }

        ushort IHIDInterfaceDetailsClass.getPID()
        {
            return PID;
        }

        string IHIDInterfaceDetailsClass.getProduct()
        {
            return product;
        }

        string IHIDInterfaceDetailsClass.getSerialNumber()
        {
            return serialNumber;
        }

        ushort IHIDInterfaceDetailsClass.getVersionNumber()
        {
            return versionNumber;
        }

        ushort IHIDInterfaceDetailsClass.getVID()
        {
            return VID;
        }

        /// <summary>
        /// Produces the same text as the public override, so COM callers see the same label.
        /// </summary>
        string IHIDInterfaceDetailsClass.ToString()
        {
            string n = "";
            if ((manufacturer.Length > 8))
                n = manufacturer + "\t[" + VID.ToString("X4") + " - " + PID.ToString("X4") + "] - " + serialNumber;
            else
                n = manufacturer + "\t\t[" + VID.ToString("X4") + " - " + PID.ToString("X4") + "] - " + serialNumber;

            return n;
        }
    }
}
