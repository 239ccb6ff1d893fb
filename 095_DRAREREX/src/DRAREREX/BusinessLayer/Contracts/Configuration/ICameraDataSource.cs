using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Filtered, paged stream of the cameras of the domain, as the camera pickers read it.
    /// </summary>
    public interface ICameraDataSource : IComponentDataSource<ICamera>
    {
    }
}
