/*
 * Dictionary key identifying a unit type by its group name and id. Both must be non-empty and are
 * trimmed on construction, so " video "/"cam1" and "video"/"cam1" are equal keys.
 */
using System;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    internal class UnitTypeKey
    {
        private readonly string _groupName;
        private readonly string _id;

        public UnitTypeKey(UnitType unitType)
            : this(unitType.GroupName, unitType.Id)
        {
        }

        public UnitTypeKey(string groupName, string id)
        {
            _groupName = GuardBl.ArgumentNotNullOrEmpty(groupName, "groupName").Trim();
            _id = GuardBl.ArgumentNotNullOrEmpty(id, "id").Trim();
        }

        public override bool Equals(object obj)
        {
            UnitTypeKey unitTypeKey = obj as UnitTypeKey;
            if (unitTypeKey == null)
                return false;

            // The same instance short-circuits; otherwise the trimmed fields are compared
            // ordinally and case-sensitively.
            if (base.Equals(obj))
                return true;

            return (_groupName == unitTypeKey._groupName && _id == unitTypeKey._id);
        }

        public override int GetHashCode()
        {
            // The hash combines the same two fields that Equals compares, which keeps equal keys
            // in the same dictionary bucket.
            int hashCode = HashCodeUtilityBl.SEED;

            hashCode = HashCodeUtilityBl.Hash<String>(hashCode, _groupName);
            hashCode = HashCodeUtilityBl.Hash<String>(hashCode, _id);

            return hashCode;
        }

        public override string ToString()
        {
            return string.Format("[UnitTypeKey]: _groupName={0}, _id={1}", _groupName, _id);
        }
    }
}
