/*
 * Models one configurable node in a device's tree of nodes and turns the tree into offers. A node
 * is built from a DeviceNodeType under a parent unit; on construction it takes an id and, where
 * its type has an address, the first address that no sibling of the same type uses. CreateDefault
 * builds the default subtree recursively, handing the whole build to GrpcNodeUnit for the "ACFA"
 * driver. The node's address lives in its dynamic detector parameters, not in a field. Operation,
 * event and visualisation names are localized lazily through the driver's dynamic localization.
 * Offers and node lists are collected by walking ChildNodes recursively.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Offers;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization;
using garvito.ngp.Common;
using ConfiguratorInterface;
using NGPConfiguration = Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public class DeviceNodeUnit : GenericBaseUnit
    {
        private const string ADDRESS_PROPERTY = "address";
        /// <summary>
        /// Kept so getOffer can reach the parent's offer; only a DeviceNodeUnit parent gives a
        /// parent access point.
        /// </summary>
        private readonly BaseUnit _parent;

        /// <summary>
        /// These three caches stay null until their property is first read and are not rebuilt
        /// afterwards.
        /// </summary>
        private IDictionary<VisualisationType, string> _visualisations;
        private Dictionary<string, string> _operations;
        private IDictionary<string, string> _events;

        public DeviceNodeUnit(DeviceUnit deviceUnit, BaseUnit parentUnit, DeviceNodeType unitType,
            uint id)
            : base(deviceUnit.ArgumentNotNull("deviceUnit"), unitType)
        {
            Id = id;
            _parent = parentUnit;
            TypeId = unitType.Id;
            Icon = unitType.Icon;

            // Only siblings of the same node type count, so nodes of other types may share an
            // address with this one.
            var addresses = parentUnit.Children.GetUnitCollection<DeviceNodeUnit>()
                .Where(u => u.BaseUnitType.Id == unitType.Id)
                .Select(u => u.Address).ToList();

            // With no sibling of this type yet, the node keeps whatever address its dynamic
            // properties already hold.
            if (unitType.HasAddress && addresses.Any())
            {
                if (unitType.Address.HasRange)
                {
                    updateAddress(unitType.Address.Range, addresses);
                }
                else if (unitType.Address.HasValueEnum)
                {
                    updateAddress(unitType.Address.ValueEnum.Values, addresses);
                }
            }
        }

        /// <summary>
        /// Takes the next id the device reports free for this type id, so ids stay distinct per
        /// type within the device.
        /// </summary>
        public DeviceNodeUnit(DeviceUnit deviceUnit, BaseUnit parentUnit, DeviceNodeType unitType)
            : this(deviceUnit.ArgumentNotNull("deviceUnit"), parentUnit, unitType.ArgumentNotNull("unitType"),
                deviceUnit.GetFreeDeviceNodeId(unitType.Id))
        {
        }

        public static void CreateDefault(DeviceUnit deviceUnit, BaseUnit parentUnit,
            IEnumerable<DeviceNodeType> unitTypes)
        {
            if (deviceUnit.DriverName == "ACFA")
            {
                GrpcNodeUnit.CreateDefault(deviceUnit, parentUnit, unitTypes);
                return;
            }
            // Each type is built DefaultCount times, and each built node gets its own default
            // children from unitType.Children. For example, a type with DefaultCount 2 whose child
            // type has DefaultCount 3 yields 2 nodes and 6 grandchildren.
            foreach (var unitType in unitTypes)
            {
                for (int i = 0; i < unitType.DefaultCount; i++)
                {
                    var unit = new DeviceNodeUnit(deviceUnit, parentUnit, unitType);
                    // The node is keyed by its Uid, so the type-and-id pair must be unique within
                    // the parent's collection.
                    parentUnit.Children.GetUnitCollection<DeviceNodeUnit>().Add(unit.Uid, unit);
                    CreateDefault(deviceUnit, unit, unitType.Children);
                }
            }
        }

        private void updateAddress(Range range, IEnumerable<string> used)
        {
            var min = (int) range.Minimum;
            var max = (int) range.Maximum;
            // Numbers are tried upward from the minimum and the loop stops before the maximum.
            // With minimum 0, maximum 3 and used "0" and "1", the address becomes "2". If every
            // number is taken, Address is left unchanged.
            for (var i = min; i < max; ++i)
            {
                if (used.Contains(i.ToString()))
                {
                    continue;
                }
                Address = i.ToString();
                break;
            }
        }

        private void updateAddress(IEnumerable<object> values, IEnumerable<string> used)
        {
            // Picks the first enumerated value, in enumeration order, whose text no sibling uses.
            // If every value is taken, the address is not touched.
            var freeAddress = values.Select(v => v.ToString()).Except(used).FirstOrDefault();
            if (freeAddress != null)
            {
                Address = freeAddress;
            }
        }

        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("DeviceNodeUnit_Id")]
        [LocalizedDescription("DeviceNodeUnit_IdDescription")]
        public uint Id { get; private set; }

        [Browsable(false)]
        public string Uid
        {
            // Joins the type id and the numeric id, e.g. type "zone" with id 3 gives "zone:3".
            get { return string.Join(":", TypeId, Id); }
        }

        protected string Address
        {
            get
            {
                var addressParam = DynamicPropertiesSerializeHelper.GetDetectorParams(this, BrowsableAttribute.Yes)
                    .FirstOrDefault(p => p.Name == ADDRESS_PROPERTY);
                // A node whose dynamic properties lack an "address" parameter reads as an empty
                // address rather than null.
                if (addressParam == null)
                {
                    return string.Empty;
                }
                return addressParam.Value;
            }
            set
            {
                var addressParam = DynamicPropertiesSerializeHelper.GetDetectorParams(this, BrowsableAttribute.Yes)
                    .FirstOrDefault(p => p.Name == ADDRESS_PROPERTY);
                var pd = SafeTypeDescriptor.Find(DynamicPropertiesTypeDescription.GetDynamicProperties(this), ADDRESS_PROPERTY);
                // The write only happens when both the parameter and its property descriptor
                // exist; otherwise the assignment is silently dropped. The type and generic flag
                // of the existing parameter are kept, and only the value is replaced.
                if (addressParam != null && pd != null)
                {
                    DynamicPropertiesSerializeHelper.SetValue(this, pd,
                        new NGPConfiguration.DetectorParams(addressParam.Name, addressParam.Type, value,
                            addressParam.IsGeneric));
                }
            }
        }

        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("DeviceNodeUnit_TypeId")]
        [LocalizedDescription("DeviceNodeUnit_TypeIdDescription")]
        public string TypeId { get; private set; }

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("DeviceNodeUnit_DisplayName")]
        [LocalizedDescription("DeviceNodeUnit_DisplayNameDescription")]
        public override string DisplayName
        {
            get { return base.DisplayName; }
            set { base.DisplayName = value; }
        }

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("DeviceNodeUnit_Enabled")]
        [LocalizedDescription("DeviceNodeUnit_EnabledDescription")]
        public override bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        [Browsable(false)]
        public string Icon { get; private set; }

        [Browsable(false)]
        public IDictionary<VisualisationType, string> Visualisations
        {
            get
            {
                if (_visualisations == null)
                {
                    // Relies on BaseUnitType being the DeviceNodeType that the constructor passed
                    // to the base. Each visualisation type is its own key.
                    _visualisations = (BaseUnitType as DeviceNodeType).Visualisations
                        .ToDictionary(k => k, v => getLocalizationName(v.LocalizationKey));
                }
                return _visualisations;
            }
        }

        [Browsable(false)]
        public Dictionary<string, string> Operations
        {
            get
            {
                if (_operations == null)
                {
                    // ToDictionary throws if two operations share an OperationId; the same holds
                    // for EventId below.
                    _operations = (BaseUnitType as DeviceNodeType).Operations.ToDictionary(k => k.OperationId,
                        v => getLocalizationName(v.LocalizationKey));
                }
                return _operations;
            }
        }

        [Browsable(false)]
        public IDictionary<string, string> Events
        {
            get
            {
                if (_events == null)
                {
                    _events = (BaseUnitType as DeviceNodeType).Events.ToDictionary(k => k.EventId,
                        v => getLocalizationName(v.LocalizationKey));
                }
                return _events;
            }
        }

        private string getLocalizationName(string key)
        {
            var dlm = DynamicLocalizationManager.Instance;
            // Returns null, not the key, when the key is blank or no localization manager exists.
            // It falls back to the key only when the manager has no text for it.
            if (string.IsNullOrWhiteSpace(key) || dlm == null)
            {
                return null;
            }

            var result = dlm.GetLocalizationText(BaseUnitType.Driver, key);
            return string.IsNullOrWhiteSpace(result) ? key : result;
        }

        [Browsable(false)]
        public IUnitCollection<DeviceNodeUnit> ChildNodes
        {
            get { return Children.GetUnitCollection<DeviceNodeUnit>(); }
        }

        public override void BeginInit()
        {
            // The base is initialised before the children, and FinishInit undoes this in reverse:
            // children first, base last.
            base.BeginInit();
            foreach (DeviceNodeUnit unit in ChildNodes)
            {
                unit.BeginInit();
            }
        }

        public override void FinishInit()
        {
            foreach (DeviceNodeUnit unit in ChildNodes)
            {
                unit.FinishInit();
            }
            base.FinishInit();
        }

        public override OfferBase[] GetOffers()
        {
            var result = new List<OfferBase>();
            result.Add(getOffer());
            // Pre-order: this node's offer comes first, then each child's whole subtree in turn.
            result.AddRange(ChildNodes.SelectMany(n => n.GetOffers()));
            return result.ToArray();
        }

        private OfferBase getOffer()
        {
            var so = new DeviceNode();
            so.friendly_name = DisplayName;
            var parentDeviceNodeUnit = _parent as DeviceNodeUnit;
            // Builds the parent's offer only to read its access point, which in turn rebuilds the
            // grandparent's, and so on up the chain.
            so.parent_access_point =
                parentDeviceNodeUnit != null ? parentDeviceNodeUnit.getOffer().access_point : string.Empty;
            // For example, Uid "zone:3" gives the id "deviceNode.zone:3".
            so.id = string.Format("deviceNode.{0}", Uid);
            so.access_point = OfferBase.ConstructAccessPoint(so, NgpApplication.GetUid());
            return so;
        }

        public IEnumerable<DeviceNodeUnit> GetAllDeviceNodes()
        {
            // Post-order: all descendants come first and this node comes last.
            var result = ChildNodes.SelectMany(u => u.GetAllDeviceNodes())
                .ToList();
            result.Add(this);
            return result;
        }
    }

    /// <summary>
    /// Carries a JSON payload as a string, for use as event data.
    /// </summary>
    public class JsonStringEventArgs : System.EventArgs
    {
        public string jsonString { get; set; }
    }
}
