/*
 * Describes a node type in a device tree: ordered child nodes, visualisations with an optional
 * default, an icon, and lists of event and operation properties. AddNode and AddVisualisation
 * stamp each item with its list position, so the third child added gets index 2. AddProperty sorts
 * each property into events, operations or the base store.
 */
using System.Collections.Generic;
using System.Linq;
using garvito.ngp.Common;


namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    public class DeviceNodeType : UnitType
    {
        private uint _defaultCount;

        private VisualisationType _defaultVisualisation;

        public uint DefaultCount 
        { 
			// Never reports less than MinCount. With MinCount 2 and a stored count of 0, the
			// getter returns 2, while a stored 5 is returned unchanged.
			get => _defaultCount >= MinCount ? _defaultCount : MinCount; 
			
			internal set => _defaultCount = value; 
        }

		public bool HasAddress
		{
			get => Address is not null;
		}

		public UnitProperty Address
		{
			get => FindProperty("address");
		}

		public List<DeviceNodeType> Children { get; private set; }

		public List<VisualisationType> Visualisations { get; private set; }

		public VisualisationType DefaultVisualisation
        {
			// Falls back to the first visualisation when none was marked default, and to null when
			// the list is empty.
			get => _defaultVisualisation ?? Visualisations.FirstOrDefault();
        }

		public string Icon { get; private set; }

		public List<UnitProperty> Events { get; private set; }

		public List<UnitProperty> Operations { get; private set; }

		public DeviceNodeType(Driver driver, string groupName, string id, string localizationKey, string icon)
			: base(driver, groupName, id, localizationKey)
		{
			Children = new List<DeviceNodeType>();
			Events = new List<UnitProperty>();
			Operations = new List<UnitProperty>();
			Visualisations = new List<VisualisationType>();
			Icon = icon;
		}

        public DeviceNodeType(Driver driver, string groupName, string id, string localizationKey, IEnumerable<UnitProperty> properties, string image)
            : this(driver, groupName, id, localizationKey, image)
        {
            // These properties go straight to base.AddProperty, so any events and operations among
            // them are not split into Events or Operations.
            if(properties is not null)
                foreach (UnitProperty property in properties)
                    base.AddProperty(property);
        }

        public void AddNode(DeviceNodeType node)
        {
            GuardBl.ArgumentNotNull(node, "node");

            node.Index = Children.Count;
            Children.Add(node);
        }

        public void AddVisualisation(VisualisationType visualisation, bool isDefault)
        {
            GuardBl.ArgumentNotNull(visualisation, "visualisation");

            visualisation.Index = Visualisations.Count;
            Visualisations.Add(visualisation);
            if (isDefault)
                _defaultVisualisation = visualisation;
        }

        public override void AddProperty(UnitProperty property)
        {
            GuardBl.ArgumentNotNull(property, "property");

            if (property.IsEvent)
                Events.Add(property);
            else if (property.IsOperation)
                Operations.Add(property);
            else
                base.AddProperty(property);
        }

        public DeviceNodeType Clone()
        {
            DeviceNodeType node = (DeviceNodeType)base.Clone();
            // The copy gets its own list, but that list holds the same child node objects as the
            // original.
            node.Children = new List<DeviceNodeType>(Children);
            return node;
        }
    }
}
