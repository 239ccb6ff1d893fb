using DRAREREX.BusinessLayer.Contracts.Domain;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A component of the domain (camera, host, device, archive, ...) as the business layer
    /// shows it: named, numbered and switchable.
    /// </summary>
    public interface IComponent : IFriendlyNamedComponent, IActivatedComponent
    {
    }
}
