/*
 * Security entity for a configured unit whose display id and name are fixed when it is built. The
 * overriding DisplayId and DisplayName setters are empty, so later assignments are silently
 * ignored, while NodeName stays freely settable.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Security
{
    public sealed class UnitEntity : BaseSecuredEntity
    {
        public UnitEntity(string accessPoint, DeviceType type, IUnitTypeDescriptor unit)
            : this(accessPoint, type, (string)unit.DisplayId, unit.DisplayName, unit.DisplayIdWithName)
        {
        }

        public UnitEntity(string accessPoint, DeviceType type, string displayId, string displayName, string displayIdWithName)
            : base(accessPoint, type)
        {
            // Writes go through base because the overriding setters in this class discard values.
            base.DisplayId = (DisplayId)displayId;
            base.DisplayName = displayName;
            DisplayIdWithName = displayIdWithName;
        }

        public override DisplayId DisplayId
        {
            get
            {
                return base.DisplayId;
            }
            set
            {
            }
        }

        public override string DisplayName
        {
            get
            {
                return base.DisplayName;
            }
            set
            {
            }
        }

        public string NodeName { get; set; }
    }
}
