namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using ConfiguratorInterface;
    using MMSS_CONF_GUI;
    using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
    using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
    using omg.org.CosTrading;
    using garvito.ngp.Common;
    using garvito.ngp.Common.Config;
    using garvito.ru.InfraServer._New;

    /// <summary>
    /// Wraps NGP AviFile player functional unit.
    /// </summary>
    [NgpApplicationAttribute("AVIFilePlayer", "APP_HOST.MiscMMSS", typeof(AviPlayerConfig))]
    public sealed class AVIFilePlayerUnit : NgpApplicationUnit
    {
        /// <summary>
        /// URI of StateControl to be configured.
        /// </summary>
        private readonly string _stateControl;

        /// <summary>
        /// URI of Endpoint resource to be configured.
        /// </summary>
        private readonly string _mediaEndpoint;
        /// <summary>
        /// Displayed NGP object name.
        /// </summary>
        private readonly string _linkedComponent;

        /// <summary>
        /// Event channel.
        /// </summary>
        private string _eventChannel;

        /// <summary>
        /// Player configuration.
        /// </summary>
        private readonly AviPlayerConfig _config = new AviPlayerConfig();

        /// <summary>
        /// Initializes a new instance of AviPlayerUnit
        /// </summary>
        /// <param name="adminHelper">IP/IPPC Administration Item.</param>
        /// <param name="stateControl">Full object name of a referenced state control resource.</param>
        /// <param name="linkedComponent">Name of a component (e.g. network interface) linked to - used
        /// in offer announcements.</param>
        /// <param name="eventChannel">Event channel of the notifier.</param>
        /// <param name="isCreation">True if the object is being created; otherwise it is loaded.</param>
        public AVIFilePlayerUnit(GuiClient.AdminClientHelper adminHelper, string stateControl, string linkedComponent,
                                 string eventChannel, bool isCreation = false)
            : base(isCreation, ObjectName.Parse(stateControl).ReplaceAccessPoint(string.Empty).ToString(), adminHelper)
        {
            // The linked component is required; it is parsed for the offers and the host path.
            GuardBl.ArgumentNotNullOrEmpty(linkedComponent, "linkedComponent");

            this._stateControl = stateControl;
            // The media endpoint is the state-control name with its access point replaced by
            // "SourceEndpoint.audio".
            this._mediaEndpoint = ObjectName.Parse(stateControl).ReplaceAccessPoint("SourceEndpoint.audio").ToString();
            _eventChannel = eventChannel;
            _linkedComponent = NamesConverter.Unqualify(linkedComponent);

            // Only existing objects are loaded. New ones start from an empty config until
            // AudioFile is set.
            if (!isCreation)
            {
                Load();
            }
        }

        /// <summary>
        /// Gets or sets object- specific audio file name (full path).
        /// </summary>
        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("AVIFilePlayerUnit_AudioFile")]
        [LocalizedDescription("AVIFilePlayerUnit_AudioFileDescription")]
        [DefaultValue("")]
        public string AudioFile
        {
            get { return _config.Path; }

            set
            {
                if (_config.Path != value)
                {
                    _config.Path = value;
                    // A new file path needs a restart of the object before it takes effect.
                    this.IsRestartRequired = true;
                    OnPropertyChanged("AudioFile");
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets media endpoint name (utilized by audio device).
        /// </summary>
        [Browsable(false)]
        public string MediaEndpoint
        {
            get { return _mediaEndpoint; }
        }

        /// <summary>
        /// Gets state control of player.
        /// </summary>
        [Browsable(false)]
        public string StateControl
        {
            get { return _stateControl; }
        }

        [Browsable(false)]
        public override string DisplayName
        {
            get
            {
                return base.DisplayName;
            }

            set
            {
                base.DisplayName = value;
            }
        }

        [Browsable(false)]
        public override string DisplayNameShort
        {
            get
            {
                return base.DisplayNameShort;
            }

            set
            {
                base.DisplayNameShort = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a component is enabled.
        /// </summary>
        [Browsable(false)]
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }

            set
            {
                base.Enabled = value;
            }
        }

        public void SilentEnable(bool state)
        {
            if (state == Enabled)
            {
                return;
            }

            // Sets the state through base.Enabled and marks the unit dirty without raising a
            // change notification.
            base.Enabled = state;
            SetDirty();
        }

        /// <summary>
        /// Gets event channel to use
        /// </summary>
        /// <returns>event channel</returns>
        protected override string GetEventChannel()
        {
            return _eventChannel;
        }

        /// <summary>
        /// Gets offers - store traits, clients use to communicate with managed object.
        /// </summary>
        /// <returns>List of offers visible in object directory (Omg Trader service).</returns>
        protected override IEnumerable<SOffer> getOffers()
        {
            var thisObjectName = ObjectName.Parse(GetUid()).ReplaceAccessPoint(string.Empty);

            OfferBase endpointSrcOffer;
            // Any decode mode other than NotDecode advertises WAV output; NotDecode advertises
            // MPEG.
            if (_config.Decode != DecodeEnum.NotDecode)
            {
                endpointSrcOffer = new Offers.AudioSource("audio/x-wav", string.Empty);
            }
            else
            {
                endpointSrcOffer = new Offers.AudioSource("audio/mpeg", string.Empty);
            }

            OfferBase stateControlNotifierOffer = new Offers.AudioNotifierStateControl(string.Empty, false) { connector = ObjectName.Parse(GetEventChannel()).ReplaceAccessPoint("EventSupplier").ToString() };

            return new[]
                   {
                           OfferBase.ConvertToOffer(endpointSrcOffer, thisObjectName), 
                           OfferBase.ConvertToOffer(stateControlNotifierOffer, thisObjectName) 
                   };
        }

        /// <summary>
        /// Collects all data from object properties, to be passed down to server for storage/processing.
        /// </summary>
        /// <param name="data">Object- specific, typed parameters (exchangeable).</param>
        internal override void SavingStarted(ref BoostConfig data)
        {
            data = _config;
        }

        /// <summary>
        /// Sets property values accordingly to returned object data.
        /// </summary>
        /// <param name="data">Data to be updated.</param>
        /// <param name="metaConfig">В старой версии конфигуратора не используется</param>
        /// <param name="metaOffers">В старой версии конфигуратора не используется</param>
        internal override void LoadFinished(BoostConfig data, SMetaConfig metaConfig, IEnumerable<SOffer> metaOffers)
        {
            // The path and the decode mode are taken from the server.
            _config.Path = ((AviPlayerConfig)data).Path;
            _config.Decode = ((AviPlayerConfig)data).Decode;
        }
    }
}
