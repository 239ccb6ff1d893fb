/*
 * Base for securable entities whose identity is the access point. Two entities are equal when
 * their AccessPoint values match ignoring case, and the hash uses the same case-insensitive
 * comparer, so equal entities get equal hashes when they key caches or dictionaries. AccessPoint
 * and Type are fixed at construction, and the display members can be overridden.
 */
using DRAREREX.BusinessLayer.Contracts.Security;
using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Security
{
    public abstract class BaseSecuredEntity : ISecuredEntity
    {
        protected BaseSecuredEntity(string accessPoint, DeviceType type)
        {
            AccessPoint = accessPoint;
            Type = type;
        }

        public string AccessPoint { get; }

        public DeviceType Type { get; }

        public virtual string DisplayIdWithName { get; protected set; }

        public virtual DisplayId DisplayId { get; set; }

        public virtual string DisplayName { get; set; }
        
        public virtual string Parent { get; set; }

        public virtual bool Equals(ISecuredEntity other)
        {
            // A null other gives false; "Cam1" and "CAM1" compare equal.
            return ReferenceEquals(null, other) == false && string.Equals(AccessPoint, other.AccessPoint, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ISecuredEntity);
        }

        public override int GetHashCode()
        {
            // A null AccessPoint hashes to 0, matching how two null access points compare equal.
            return AccessPoint == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(AccessPoint);
        }
    }
}
