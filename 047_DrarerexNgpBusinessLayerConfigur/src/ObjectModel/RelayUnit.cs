/*
 * Models one relay output of an I/O device as a configurable unit, identified by its own Id
 * together with the Id of its owning device. Its only offer is a relay state control: the
 * identifier combines both ids, and the event supplier is derived from the application's event
 * channel. The normal circuit state is stored as a bool and shown as ECircuitState, and a real
 * change raises a notification and marks the unit dirty.
 */
using System.ComponentModel;

using ConfiguratorInterface;

using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Offers;

using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public class RelayUnit : GenericBaseUnit
    {
        private readonly IoDeviceUnit _ioDeviceUnit;

        #region Private Fields
        private bool _normalState;
        #endregion

        internal RelayUnit(NgpApplicationUnit ngpApplication, IoDeviceUnit ioDeviceUnit, int id, string friendlyNameFromOffer)
            : base(ngpApplication.ArgumentNotNull("ngpApplication"))
        {
            // A non-null friendly name from the offer overrides DisplayName; null keeps the base
            // default. ioDeviceUnit is stored without a check, and IoDeviceId and GetOffers read
            // it.
            if (friendlyNameFromOffer != null)
                DisplayName = friendlyNameFromOffer;
            
            _ioDeviceUnit = ioDeviceUnit;
            Id = id;
        }

        public override OfferBase[] GetOffers()
        {
            // For example, relay 3 on I/O device 2 gives relay2:3.
            var id = string.Format(@"relay{0}:{1}", IoDeviceId, Id);

            // The boolean argument is true only for GroundedCircuit. The supplier name is the
            // application's event channel, parsed as an object name, with its access point
            // replaced by EventSupplier.
            var relayStateControl = new RelayStateControl(id, NormalState == ECircuitState.GroundedCircuit, ObjectName.Parse(NgpApplication.EventChannel).ReplaceAccessPoint("EventSupplier").ToString());
            relayStateControl.friendly_name = DisplayNameLong;

            return new OfferBase[] { relayStateControl };
        }

        #region Public Properties

        [LocalizedCategory(@"Category_ObjectSettings")]
        [LocalizedDisplayName(@"RelayUnit_Id")]
        [LocalizedDescription(@"RelayUnit_IdDescription")]
        public int Id { get; private set; }

        [LocalizedCategory(@"Category_ObjectSettings")]
        [LocalizedDisplayName(@"RelayUnit_IoDeviceId")]
        [LocalizedDescription(@"RelayUnit_IoDeviceIdDescription")]
        public int IoDeviceId
        {
            get { return _ioDeviceUnit.Id; }
        }

        /// <summary>
        /// These overrides only attach localized property-grid attributes; get and set pass
        /// straight through to the base.
        /// </summary>
        [LocalizedCategory(@"Category_BasicSettings")]
        [LocalizedDisplayName(@"RelayUnit_DisplayName")]
        [LocalizedDescription(@"RelayUnit_DisplayNameDescription")]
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

        [LocalizedCategory(@"Category_ObjectSettings")]
        [LocalizedDisplayName(@"RelayUnit_NormalState")]
        [LocalizedDescription(@"RelayUnit_NormalStateDescription")]
        public ECircuitState NormalState
        {
            // true maps to GroundedCircuit and false to OpenCircuit. Any other enum value given to
            // the setter is stored as false and reads back as OpenCircuit.
            get { return _normalState ? ECircuitState.GroundedCircuit : ECircuitState.OpenCircuit; }
            set
            {
                bool alarmWhenGround = value == ECircuitState.GroundedCircuit;
                // The change notification and the dirty mark fire only when the stored bool
                // actually changes.
                if (_normalState != alarmWhenGround)
                {
                    _normalState = alarmWhenGround;
                    OnPropertyChanged("NormalState");
                    SetDirty();
                }
            }
        }

        [LocalizedCategory(@"Category_BasicSettings")]
        [LocalizedDisplayName(@"RelayUnit_Enabled")]
        [LocalizedDescription(@"RelayUnit_EnabledDescription")]
        public override bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        #endregion
    }
}
