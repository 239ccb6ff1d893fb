/*
 * A unit type that also holds child unit types, bucketed by each child's GroupName in insertion
 * order. Children are added through AddUnitType and read back by group and index, by group and id,
 * or as a whole group list.
 */
using System.Collections.Generic;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    public class RootUnitType : UnitType
    {
        Dictionary<string, List<UnitType>> _children = new Dictionary<string, List<UnitType>>();
        
        public RootUnitType(Driver driver, string groupName, string id, string displayName)
            : base (driver, groupName, id, displayName)
        {
        }

        public void AddUnitType(UnitType unitType)
        {
            GuardBl.ArgumentNotNull(unitType, "unitType");

            // GetGroupList creates the bucket on first use, so a new group name needs no setup; an
            // empty GroupName fails its guard.
            var list = GetGroupList(unitType.GroupName);
            list.Add(unitType);
        }

        public UnitType GetUnitType(string groupName, int index)
        {
            GuardBl.ArgumentNotNullOrEmpty(groupName, "groupName");

            // Indexes directly, so an unknown group throws KeyNotFoundException and a bad index
            // throws ArgumentOutOfRangeException.
            return _children[groupName][index];
        }

        public UnitType FindUnitType(string groupName, string id)
        {
            GuardBl.ArgumentNotNullOrEmpty(groupName, "groupName");

            // An unknown group throws here as well. A known group with no matching id yields null;
            // ids are compared by ordinal string equality.
            var group = _children[groupName];
            foreach (UnitType unitType in group)
            {
                if (string.Equals(unitType.Id, id))
                    return unitType;
            }
            return null;
        }

        protected List<UnitType> GetGroupList(string name)
        {
            GuardBl.ArgumentNotNullOrEmpty(name, "name");

            List<UnitType> list;
            if (false == _children.TryGetValue(name, out list))
            {
                list = new List<UnitType>();
                _children.Add(name, list);
            }
            return list;
        }

        public IEnumerable<string> GetGroups
        {
            get
            {
                return _children.Keys;
            }
        }

        public List<UnitType> GetGroup(string name)
        {
            GuardBl.ArgumentNotNullOrEmpty(name, "name");

            List<UnitType> list;
            _children.TryGetValue(name, out list);
            // An unknown group gets a fresh empty list that is not stored, so adding to it
            // registers nothing.
            if (list == null)
            {
                list = new List<UnitType>();
            }
            return list;
        }
    }
}
