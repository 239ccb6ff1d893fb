namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Filtered, paged stream of the common devices of the domain, beside ICameraDataSource.
    /// </summary>
    public interface ICommonDeviceDataSource : IComponentDataSource
    {
    }
}
