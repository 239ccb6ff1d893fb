namespace DRAREREX.BusinessLayer.Contracts;

public partial interface IBusinessLayerProvider
{
    /// <summary>
    /// The older domain's time zone manager (111 TimeZoneConverter).
    /// </summary>
    ITimezoneManager TimezoneManager { get; }
}
