/*
 * A string-keyed change set of unit descriptors, tagged with the parent unit they belong to.
 */
using DynamicData;
using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.BusinessLayer.Contracts
{
    public interface IUnitsChangeSet : IChangeSet<IUnitTypeDescriptor, string>
    {
        IUnitTypeDescriptor Parent { get; }
    }
}
