/*
 * Carries a DynamicData change set of unit type descriptors keyed by string, together with the
 * parent descriptor supplied when the set is built.
 */
using System.Collections.Generic;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class UnitsChangeSet : ChangeSet<IUnitTypeDescriptor, string>, IUnitsChangeSet
    {
        public UnitsChangeSet(IEnumerable<Change<IUnitTypeDescriptor, string>> items, IUnitTypeDescriptor parent) : base(items)
        {
            Parent = parent;
        }

        public IUnitTypeDescriptor Parent { get; }
    }
}
