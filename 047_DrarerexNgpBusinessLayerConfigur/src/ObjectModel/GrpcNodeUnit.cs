/*
 * Node variant used for the "ACFA" driver, which addresses each node by a dotted Uuid and builds
 * its access point as a path of Uuids under the application uid. Its CreateDefault builds the same
 * recursive default tree as the base class but stores nodes in the GrpcNodeUnit collection. Offers
 * are gathered in pre-order, like the base class, through this class's own getOffer.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ConfiguratorInterface;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Offers;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public class GrpcNodeUnit : DeviceNodeUnit
    {
        /// <summary>
        /// A separate copy of the parent, because the base class keeps its own parent field
        /// private.
        /// </summary>
        private readonly BaseUnit _parent;

        public GrpcNodeUnit(DeviceUnit deviceUnit, BaseUnit parentUnit, DeviceNodeType unitType, uint id)
            : base(deviceUnit, parentUnit, unitType, id)
        {
            _parent = parentUnit;
        }

        public GrpcNodeUnit(DeviceUnit deviceUnit, BaseUnit parentUnit, DeviceNodeType unitType)
            : this(deviceUnit.ArgumentNotNull("deviceUnit"), parentUnit, unitType.ArgumentNotNull("unitType"),
                deviceUnit.GetFreeDeviceNodeId(unitType.Id))
        {
        }

        public static void CreateDefault(DeviceUnit deviceUnit, BaseUnit parentUnit,
            IEnumerable<DeviceNodeType> unitTypes)
        {
            foreach (var unitType in unitTypes)
            {
                for (int i = 0; i < unitType.DefaultCount; i++)
                {
                    var unit = new GrpcNodeUnit(deviceUnit, parentUnit, unitType);
                    parentUnit.Children.GetUnitCollection<GrpcNodeUnit>().Add(unit.Uid, unit);
                    CreateDefault(deviceUnit, unit, unitType.Children);
                }
            }
        }

        public override OfferBase[] GetOffers()
        {
            var result = new List<OfferBase>();
            result.Add(getOffer());
            result.AddRange(ChildNodes.SelectMany(n => n.GetOffers()));
            return result.ToArray();
        }

        private OfferBase getOffer()
        {
            var so = new DeviceNode();
            // Falls back to the Uuid when no display name is set.
            so.friendly_name = string.IsNullOrEmpty(DisplayName) ? Uuid : DisplayName;
            var parentDeviceNodeUnit = _parent as GrpcNodeUnit;
            so.parent_access_point =
                parentDeviceNodeUnit != null ? parentDeviceNodeUnit.getOffer().access_point : string.Empty;
            so.id = Uuid;
            // Prefixes the parent's access point, or the application uid at the top level. For
            // example, app uid "A" with parent Uuid "p.1" and node Uuid "c.2" gives "A/p.1/c.2".
            so.access_point = (parentDeviceNodeUnit != null ? parentDeviceNodeUnit.getOffer().access_point : NgpApplication.GetUid()) + "/" + Uuid;
            return so;
        }

        [Browsable(false)]
        public string Uuid => string.Join(".", TypeId, Id);
    }
}
