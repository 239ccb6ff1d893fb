/*
 * Obsolete contract that links a layout Guid to an owner Guid and is equatable and serializable.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    [Obsolete]
    public interface ILayoutDescription : IEquatable<ILayoutDescription>, System.Runtime.Serialization.ISerializable
    {
        Guid Owner { get; set; }
        Guid LayoutGuid { get; set; }
    }
}
