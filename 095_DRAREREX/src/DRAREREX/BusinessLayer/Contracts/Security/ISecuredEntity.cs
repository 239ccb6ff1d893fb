/*
 * An entity that permissions are set on, described by device type, access point and parent, and
 * equatable with other secured entities.
 */
using DRAREREX.BusinessLayer.Contracts.Domain;
using System;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface ISecuredEntity : IFriendlyNamedObject, IEquatable<ISecuredEntity>
    {
        DeviceType Type { get; }

        string AccessPoint { get; }

        string Parent { get; }
    }
}
