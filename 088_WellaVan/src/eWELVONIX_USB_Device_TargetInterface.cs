namespace WellaVan
{
    /// <summary>
    /// The endpoint of a device that Welvonix_USB_Device opens; IF_Command is the default.
    /// </summary>
    public enum eWELVONIX_USB_Device_TargetInterface
    {
        IF_Command,
        IF_GameControl,
        IF_IO_Control,
        IF_Generic_Report
    }
}
