using System.Runtime.InteropServices;

namespace WellaVan
{
    /// <summary>
    /// COM view of HIDInterfaceDetails: one getter for each of its fields.
    /// </summary>
    [ComVisible(true)]
    public interface IHIDInterfaceDetailsClass
    {
        string getManufacturer();
        string getProduct();
        string getSerialNumber();
        ushort getVID();
        ushort getPID();
        string getDevicePath();
        int getIN_ReportByteLength();
        int getOUT_ReportByteLength();
        ushort getVersionNumber();
        int getDevice_EP_Count();
        string[] getInterfacePaths();
        string ToString();
    }
}
