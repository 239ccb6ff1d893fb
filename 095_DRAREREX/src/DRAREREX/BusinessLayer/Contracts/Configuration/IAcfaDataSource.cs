namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Filtered, paged stream of the access-control and fire-alarm components of the domain, beside ICameraDataSource.
    /// </summary>
    public interface IAcfaDataSource : IComponentDataSource
    {
    }
}
