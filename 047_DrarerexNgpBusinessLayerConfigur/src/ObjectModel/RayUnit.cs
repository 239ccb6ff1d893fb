/*
 * Represents one numbered ray belonging to an I/O device inside an application. It exposes its id,
 * the owning device id, display name, enabled flag and normal circuit state for editing. It
 * publishes a single event-supplier offer whose id combines the device id and the ray id. The
 * normal state is stored as a bool and mapped to ECircuitState by its property.
 */
using garvito.ngp.Common;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Offers;
using ConfiguratorInterface;
using garvito.ru.InfraServer._New;
using System.ComponentModel;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public class RayUnit : GenericBaseUnit
    {
        private readonly IoDeviceUnit _ioDeviceUnit;
        private bool _normalState;

        internal RayUnit(NgpApplicationUnit ngpApplication, IoDeviceUnit ioDeviceUnit, int id, string friendlyNameFromOffer)
            : base(GuardBl.ArgumentNotNull(ngpApplication, @"ngpApplication"))
        {
            // A null name keeps whatever display name the base class provides.
            if (friendlyNameFromOffer != null)
            {
                DisplayName = friendlyNameFromOffer;
            }

            _ioDeviceUnit = ioDeviceUnit;
            Id = id;
        }

        public override OfferBase[] GetOffers()
        {
            // For example, device 3 and ray 5 give "ray3:5".
            var id = $"ray{IoDeviceId}:{Id}";

            var offer = new RayEventSupplier(id);

            // The offer takes the long display name, not DisplayName.
            offer.friendly_name = DisplayNameLong;

            return new OfferBase[]
            {
                offer
            };
        }


        /// <summary>
        /// Set only by the constructor, so the id cannot change after creation.
        /// </summary>
        [LocalizedCategory("Category_ObjectSettings"),
         LocalizedDisplayName("RayUnit_Id"),
         LocalizedDescription("RayUnit_IdDescription")]
        public int Id { get; private set; }


        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("RayUnit_IoDeviceId")]
        [LocalizedDescription("RayUnit_IoDeviceIdDescription")]
        public int IoDeviceId => _ioDeviceUnit.Id;

        [LocalizedCategory("Category_BasicSettings"),
         LocalizedDisplayName("RayUnit_DisplayName"),
         LocalizedDescription("RayUnit_DisplayNameDescription")]
        public override string DisplayName
        {
            get { return base.DisplayName; }
            set { base.DisplayName = value; }
        }

        [Browsable(false)]
        public override string DisplayNameShort
        {
            get { return base.DisplayNameShort; }
            set { base.DisplayNameShort = value; }
        }

        [LocalizedCategory("Category_BasicSettings"),
         LocalizedDisplayName("RayUnit_Enabled"),
         LocalizedDescription("RayUnit_EnabledDescription")]
        public override bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }


        [LocalizedCategory("Category_ObjectSettings"),
        LocalizedDisplayName("RayUnit_NormalState"),
        LocalizedDescription("RayUnit_NormalStateDescription")]
        public ECircuitState NormalState
        {
            get
            {
                // true means GroundedCircuit and false means OpenCircuit.
                return _normalState ? ECircuitState.GroundedCircuit : ECircuitState.OpenCircuit;
            }
            set
            {
                // Any value other than OpenCircuit is stored as true and reads back as
                // GroundedCircuit.
                bool val = value != ECircuitState.OpenCircuit;

                // Notifies and marks the unit dirty only when the stored bool actually changes.
                if (_normalState != val)
                {
                    this._normalState = val;
                    OnPropertyChanged("NormalState");
                    SetDirty();
                }
            }
        }
    }
}
