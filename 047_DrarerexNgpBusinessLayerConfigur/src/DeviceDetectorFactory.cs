/*
 * Produces detector units for one video channel: it registers the detector unit type and class
 * with the base collection-item factory and keeps the parent channel. Each CreateInstance call
 * then builds a new detector bound to that channel and type.
 */
using garvito.ngp.Common;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    public class DeviceDetectorFactory : UnitCollectionItemFactory
    {
        private VideoChannelUnit _parentVideoChannel;

        public DeviceDetectorFactory(VideoChannelUnit parent, Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo.DetectorType unitType)
            : base(parent.NgpApplication, unitType, typeof (DeviceDetectorUnit))
        {
            _parentVideoChannel = GuardBl.ArgumentNotNull(parent, "parent");
        }

        /// <summary>
        /// Each call returns a new unit; the parent channel is the one captured at construction.
        /// </summary>
        public override IUnit CreateInstance()
        {
            return new DeviceDetectorUnit(this._parentVideoChannel, this._unitType);
        }

        public Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo.DetectorType DetectorUnitType
        {
            get { return (Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo.DetectorType) this._unitType; }
        }
    }
}
