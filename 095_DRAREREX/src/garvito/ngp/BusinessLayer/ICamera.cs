using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A video camera of the domain.
    /// </summary>
    public interface ICamera : IComponent
    {
        IComponentIdentity Identity { get; }
    }
}
