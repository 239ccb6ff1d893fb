/*
 * Describes a detector engine as a root unit type in the "DetectorEngine" group. Array properties
 * go into a name-keyed set of visual elements, and all other properties go to the base store.
 * Detector types are read back from the base's "detector" group, which is the group name
 * DetectorType passes to its base.
 */
using System.Collections.Generic;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    public class DetectorEngineType : RootUnitType
    {
        private readonly Dictionary<string, UnitProperty> _visualElements = new Dictionary<string, UnitProperty>();

        public DetectorEngineType(Driver driver, string id, string name) : base(driver, "DetectorEngine", id, name)
        {
        }

        public override void AddProperty(UnitProperty property)
        {
            GuardBl.ArgumentNotNull(property, "property");

            if (property.IsArray)
            {
                // Visual element names must be unique, so a second array property with the same
                // name fails this check.
                GuardBl.Verify(!_visualElements.ContainsKey(property.Name), "!_properties.ContainsKey({0})", property.Name);
                _visualElements.Add(property.Name, property);
                return;
            }

            base.AddProperty(property);
        }

        public IEnumerable<UnitType> DetectorTypes
        {
            get { return GetGroupList("detector"); }
        }

        public UnitType FindDetector(string id)
        {
            return FindUnitType("detector", id);
        }

        public IEnumerable<UnitProperty> VisualElements
        {
            get { return _visualElements.Values; }
        }
    }
}
