/*
 * Represents a speaker sink endpoint of an application as a related unit, with its index taken
 * from the unit type at construction. It publishes no offers. Its uid is the application uid plus
 * that index: an index of 2 gives the application uid followed by /SinkEndpoint.2. The display
 * overrides only add grid attributes; DisplayNameShort and Enabled are hidden from the grid but
 * still pass through to the base.
 */
using System;
using System.ComponentModel;

using ConfiguratorInterface;

using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Offers;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public class SpeakerUnit : RelatedBaseUnit
    {
        #region Private Fields

        private int _id;

        #endregion

        internal SpeakerUnit(NgpApplicationUnit ngpApplication, UnitType unitType)
            : base(ngpApplication.ArgumentNotNull("ngpApplication"), unitType)
        {
            _id = unitType.Index;
        }

        public override OfferBase[] GetOffers()
        {
            // Returns an empty array rather than null, so callers can iterate the result without a
            // check.
            return new OfferBase[0];
        }

        public override string GetUid()
        {
            return string.Format("{0}/SinkEndpoint.{1}", NgpApplication.GetUid(), _id);
        }

        #region Public Properties

        [Browsable(false)]
        public int Id
        {
            get { return _id; }
        }

        [LocalizedCategory(@"Category_BasicSettings")]
        [LocalizedDisplayName(@"SpeakerUnit_DisplayName")]
        [LocalizedDescription(@"SpeakerUnit_DisplayNameDescription")]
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

        [Browsable(false)]
        public override bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        #endregion
    }
}
