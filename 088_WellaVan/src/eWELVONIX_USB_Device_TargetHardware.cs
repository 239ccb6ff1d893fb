namespace WellaVan
{
    /// <summary>
    /// The controller found behind an opened endpoint; Unknown until a path has been chosen.
    /// </summary>
    public enum eWELVONIX_USB_Device_TargetHardware
    {
        Unknown,
        ATMEL_ATMega,
        STM32
    }
}
