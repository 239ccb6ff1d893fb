using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// A component that is a piece of equipment, with a type and a parent component.
    /// </summary>
    public interface IEquipmentComponent : IBaseComponent, IActivatedComponent
    { 
        /// <summary>
        /// Gets the type of the component.
        /// </summary>
        Norvivio.Bl.Domain.EComponentType ComponentType { get; }

        /// <summary>
        /// Gets the name of parent component.
        /// </summary>
        string ParentComponentName { get; }
    }
}
