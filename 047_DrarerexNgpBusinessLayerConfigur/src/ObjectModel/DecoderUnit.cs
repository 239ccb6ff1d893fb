/*
 * Models a decoder application unit that keeps a decoder config record and an origin name, and
 * leaves it to a derived video or audio class to build the source endpoint offer from them. Source
 * and Origin store unqualified names and return qualified ones. They raise a change notification
 * and mark the unit dirty only when the stored value really changes. LoadFinished replaces _data
 * with the loaded record and SavingStarted hands that same object back, so edits made through
 * Source in between reach the saved data. Offers, the source endpoint access point and the
 * dependency list are all derived from SourceEndpointOffer and the source name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ConfiguratorInterface;
using garvito.ngp.Common;
using garvito.ngp.Common.Config;
using garvito.ru.InfraServer._New;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using MMSS_CONF_GUI;
using omg.org.CosNaming;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public abstract class DecoderUnit : NgpApplicationUnit
    {
        /// <summary>
        /// Derived classes build a new offer on every read from the current _origin and _data, so
        /// offers and endpoints reflect the latest edits.
        /// </summary>
        protected abstract OfferBase SourceEndpointOffer { get; }

        /// <summary>
        /// Replaced entirely by LoadFinished and returned by reference from SavingStarted.
        /// </summary>
        protected MMSS_CONF_GUI.DecoderConfig _data = new MMSS_CONF_GUI.DecoderConfig();
        /// <summary>
        /// Starts empty rather than null so the Origin guard passes before any value is set.
        /// </summary>
        protected string _origin = String.Empty;

        protected DecoderUnit(GuiClient.AdminClientHelper adminHelper, string accessPoint, bool isCreation = false)
            : base(isCreation, accessPoint, adminHelper)
        {
        }

        #region Properties

        [Browsable(true)]
        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("VideoDecoderUnit_DisplayName")]
        [LocalizedDescription("VideoDecoderUnit_DisplayNameDescription")]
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

        [ReadOnly(true)]
        [LocalizedCategory("Category_Misc")]
        [LocalizedDisplayName("VideoDecoderUnit_Source")]
        [LocalizedDescription("VideoDecoderUnit_SourceDescription")]
        public string Source
        {
            get
            {
                GuardBl.Verify(_data != null, "_data != null");
                // Stored unqualified and qualified only for display.
                return NamesConverter.Qualify(_data.sSource);
            } 
            set
            {
                // The value is unqualified before the comparison, so it is checked against the
                // stored form and only a real change notifies and dirties the unit.
                value = NamesConverter.Unqualify(value);
                GuardBl.Verify(_data != null, "_data != null");
                if (_data.sSource != value)
                {
                    _data.sSource = value;
                    OnPropertyChanged("Source");
                    SetDirty();
                }
            }
        }

        [ReadOnly(true)]
        [LocalizedCategory("Category_Misc")]
        [LocalizedDisplayName("VideoDecoderUnit_Origin")]
        [LocalizedDescription("VideoDecoderUnit_OriginDescription")]
        public string Origin
        {
            get
            {
                GuardBl.Verify(_origin != null, "_origin != null");
                return NamesConverter.Qualify(_origin);
            }
            set
            {
                // Same pattern as Source: unqualify first, then compare, notify and mark dirty
                // only on change.
                value = NamesConverter.Unqualify(value);
                GuardBl.Verify(_origin != null, "_origin != null");
                if (value != _origin)
                {
                    _origin = value;
                    OnPropertyChanged("Origin");
                    SetDirty();
                }
            }
        }

        #endregion

        #region Overrided members

        protected override IEnumerable<SOffer> getOffers()
        {
            // Each unit publishes exactly one offer, its source endpoint under this unit's object
            // name.
            return new[] { OfferBase.ConvertToOffer(SourceEndpointOffer, _objectName) };
        }

        [Browsable(false)]
        public string SourceEndpoint
        {
            get
            {
                return OfferBase.ConstructAccessPoint(SourceEndpointOffer, _objectName.ToString());
            }
        }

        protected override string GetEventChannel()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        protected override void getApplicationWeightPerLauncher(out int num, out int den)
        {
            // The weight is given as the fraction num/den, here 1/32.
            num = 1;
            den = 32;
        }

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("VideoDecoderUnit_Activated")]
        [LocalizedDescription("VideoDecoderUnit_ActivatedDescription")]
        public override bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        internal override void LoadFinished(BoostConfig data, SMetaConfig metaConfig, IEnumerable<SOffer> metaOffers)
        {
            // A null record becomes a fresh config. Any other BoostConfig type makes the cast
            // throw InvalidCastException.
            _data = (MMSS_CONF_GUI.DecoderConfig)(data ?? new MMSS_CONF_GUI.DecoderConfig());
        }

        internal override void SavingStarted(ref BoostConfig data)
        {
            // The same object is handed back, not a copy, so changes made since loading are
            // included.
            data = _data;
        }

        protected override NameComponent[][] getDependencies()
        {
            // The single dependency is the Source name parsed back into an ObjectName, with its
            // access point replaced by an empty string, converted to a naming path.
            return new[] { ObjectName.Parse(Source).ReplaceAccessPoint(String.Empty).ToCosName() };
        }

        #endregion        
    }


    [NgpApplication("VideoDecoder", "APP_HOST.Decoder", typeof(MMSS_CONF_GUI.DecoderConfig))]
    public sealed class VideoDecoderUnit : DecoderUnit
    {
        public VideoDecoderUnit(GuiClient.AdminClientHelper adminHelper, string accessPoint, bool load = false)
            : base(adminHelper, accessPoint, !load)
        {
            // With load true, the base is told this is not a creation and the existing
            // configuration is read at once.
            if (load) { Load(); }
        }

        protected override OfferBase SourceEndpointOffer
        {
            // The video offer carries the source name from _data as well as the origin, while the
            // audio offer below uses only the origin.
            get { return new Offers.VideoSource("video/raw", false, _origin, _data.sSource); }
        }
    }

    [NgpApplication("AudioDecoder", "APP_HOST.Decoder", typeof(MMSS_CONF_GUI.DecoderConfig))]
    public sealed class AudioDecoderUnit : DecoderUnit
    {
        public AudioDecoderUnit(GuiClient.AdminClientHelper adminHelper, string accessPoint, bool load = false)
            : base(adminHelper, accessPoint, !load)
        {
            if (load) { Load(); }
        }

        protected override OfferBase SourceEndpointOffer
        {
            get { return new Offers.AudioSource("audio/x-wav", false, _origin); }
        }
    }
}
