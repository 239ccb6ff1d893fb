using Norvivio.Bl.Domain;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Component
{
    /// <summary>
    /// A device of the domain that is no camera (relays, rays, speakers, telemetry, text sources, microphones),
    /// wrapping the server's CommonDevice.
    /// </summary>
    public interface ICommonDevice : IBaseComponent, IFriendlyNamedComponent
    {
        CommonDevice Component { get; }

        IEquipmentHolder Equipment { get; }

        /// <summary>
        /// The type of the device's equipment with this access point; NotSpecified when none has it.
        /// </summary>
        ComponentType GetComponentType(string accessPoint);
    }
}
