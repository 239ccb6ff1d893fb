/*
 * Builds the single device-node offer for a discovered device, choosing its id and access point by
 * whether the owning application unit is a GrpcDeviceUnit.
 */
using ConfiguratorInterface;
using garvito.ngp.Common.Config;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public class DiscoveredDeviceNodeUnit : BaseUnit
    {
        private int _id;
        /// <summary>
        /// Fixed at construction from the owner's type and read only when the offer is built.
        /// </summary>
        private bool _isAcfa;

        public DiscoveredDeviceNodeUnit(
            NgpApplicationUnit ngpApplicationUnit,
            int id = 0)
            : base(ngpApplicationUnit)
        {
            _isAcfa = ngpApplicationUnit is GrpcDeviceUnit;
            _id = id;
        }

        public override OfferBase[] GetOffers()
        {
            return new[] { getOffer() };
        }

        private OfferBase getOffer()
        {
            var deviceNode = new Offers.DeviceNode();
            deviceNode.friendly_name = DisplayName;
            deviceNode.parent_access_point = string.Empty;
            // A GrpcDeviceUnit owner's uid becomes both id and access point. Otherwise the id is
            // numbered, e.g. "discovered.3" for _id 3, and the access point is built from that
            // offer and the owner's uid.
            deviceNode.id = _isAcfa ? NgpApplication.GetUid() : $"discovered.{_id}";
            deviceNode.access_point = _isAcfa ? NgpApplication.GetUid() : OfferBase.ConstructAccessPoint(deviceNode, NgpApplication.GetUid());
            return deviceNode;
        }
    }
}
