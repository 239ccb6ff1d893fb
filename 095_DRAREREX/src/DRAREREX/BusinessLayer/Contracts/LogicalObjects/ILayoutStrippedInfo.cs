/*
 * A layout reduced to its Guid plus the members of a friendly-named object.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    public interface ILayoutStrippedInfo : IFriendlyNamedObject
    {
        Guid LayoutGuid { get; }
    }
}
