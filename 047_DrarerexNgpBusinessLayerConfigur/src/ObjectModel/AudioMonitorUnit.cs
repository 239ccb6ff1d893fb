using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ConfiguratorInterface;
using MMSS_CONF_GUI;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using omg.org.CosTrading;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;
using garvito.ru.InfraServer._New;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{

    /// <summary>
    /// Unit wrapping an AudioMonitor object and its parameters.
    /// </summary>
    [NgpApplicationAttribute("AudioMonitor", "APP_HOST.MiscMMSS", typeof(AudioMonitorConfig))]
    public sealed class AudioMonitorUnit : NotifierUnitBase
    {
        private readonly AudioMonitorConfig _config = new AudioMonitorConfig();

        /// <summary>
        /// Sent in the monitor offer. The default "No" matches the Disabled string of PlayMode, and
        /// it is replaced from the server offer on update.
        /// </summary>
        public String playMode = "No";
                

        /// <summary>
        /// Initializes a new instance of the AudioMonitorUnit class
        /// for an existing AudioMonitor object and loads its parameters.
        /// </summary>
        /// <param name="adminHelper">Configurator Interface IAdminHelper object.
        /// All new objects depending from this one will be created for host specified in adminHelper.
        /// </param>
        /// <param name="accessPoint">Full AudioMonitor name.</param>
        public AudioMonitorUnit(GuiClient.AdminClientHelper adminHelper, string accessPoint)
            : base(adminHelper, accessPoint, false)
        {
            // This constructor attaches to an existing object, so its parameters are loaded at
            // once.
            Load();
        }

        /// <summary>
        /// Creates AudioMonitor object.
        /// </summary>
        /// <param name="adminHelper">Configurator Interface IAdminHelper object.
        /// All new objects depending from this one will be created for host specified in adminHelper.
        /// </param>
        /// <param name="accessPoint">Full AudioMonitor name.</param>
        /// <param name="source">Audio source.</param>
        /// <param name="playMode">Play mode.</param>
        public AudioMonitorUnit(GuiClient.AdminClientHelper adminHelper, string accessPoint, string source, string playMode)
            : base(adminHelper, accessPoint, true)
        {
            // A newly created monitor starts at full volume, 100, at the top of the allowed 0-100
            // range.
            _config.sSource = source;
            _config.Volume = 100;
            this.playMode = playMode;
        }

        /// <summary>
        /// Gets or sets volume level of audio monitor
        /// </summary>
        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("AudioMonitorUnit_Volume")]
        [LocalizedDescription("AudioMonitorUnit_VolumeDescription")]
        [DefaultValue(100)]
        [ValueRange(0, 100)]
        public int Volume
        {
            get { return _config.Volume; }
            set
            {
                if (_config.Volume != value)
                {
                    _config.Volume = value;
                    // A volume change needs a restart of the object before it takes effect.
                    this.IsRestartRequired = true;
                    OnPropertyChanged("Volume");
                    SetDirty();
                }
            }
        }


        /// <summary>
        /// Gets a value indicating whether a unit (and configured objects) is enabled or disabled.
        /// </summary>
        [Browsable(false)]
        public override bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        public void SilentEnable(bool state)
        {
            if (state == Enabled)
            {
                return;
            }

            // Sets the state through base.Enabled and marks the unit dirty without a change
            // notification, so the activator's handler is not triggered again.
            base.Enabled = state;
            SetDirty();
        }

        /// <summary>
        /// Gets or sets full object name.
        /// </summary>
        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("AudioMonitorUnit_DisplayName")]
        [LocalizedDescription("AudioMonitorUnit_DisplayNameDescription")]
        public override string DisplayName
        {
            get { return base.DisplayName; }
            set { base.DisplayName = value; }
        }

        /// <summary>
        /// Gets or sets object name, included into operator messages. Not displayed in the UI.
        /// </summary>
        [Browsable(false)]
        public override string DisplayNameShort
        {
            get { return base.DisplayNameShort; }
            set { base.DisplayNameShort = value; }
        }

        protected override string GetEventChannel()
        {
            // The monitor uses no event channel of its own.
            return String.Empty;
        }

        /// <summary>
        /// Enforces unit to try and do it's job - configure released objects or allocate a new one.
        /// </summary>
        internal override void SavingStarted(ref garvito.ngp.Common.Config.BoostConfig data)
        {
            data = _config;
        }

        /// <summary>
        /// Sets unit properties according to data from server and reads the play mode from the first offer.
        /// </summary>
        /// <param name="data"></param>
        internal override void UpdateParams(garvito.ngp.Common.Config.BoostConfig data, SMetaConfig metaConfig, IEnumerable<SOffer> metaOffers, IEnumerable<SOffer> offers)
        {
            base.UpdateParams(data, metaConfig, metaOffers, offers);

            // Only the first offer is read, and only its "playMode" property. If there is no offer
            // or no such property, the current value stays.
            var offs = offers.ToList();
            if (offs.Count > 0)
            {
                var offer = offs[0];
                foreach (var prop in offer.Properties)
                {
                    switch (prop.name)
                    {
                        case "playMode":
                            playMode = prop.value.ToString();
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Sets property values accordingly to returned object data.
        /// </summary>
        /// <param name="data">Data to be updated.</param>
        internal override void LoadFinished(garvito.ngp.Common.Config.BoostConfig data, SMetaConfig metaConfig, IEnumerable<SOffer> metaOffers)
        {
            // The cast assumes the server data is an AudioMonitorConfig; any other type throws
            // here.
            _config.Volume = ((AudioMonitorConfig)data).Volume;
            _config.sSource = ((AudioMonitorConfig)data).sSource;
        }



        protected override IEnumerable<SOffer> getOffers()
        {
            // A single offer is published under the object name with its access point removed,
            // carrying the enabled state, source, play mode and volume as text.
            return new[]{
                OfferBase.ConvertToOffer(
                    new Offers.AudioMonitor(
                        Enabled, 
                        _config.sSource, playMode, _config.Volume.ToString()), ObjectName.Parse(GetUid()).ReplaceAccessPoint(string.Empty))
            };
        }
    }
}
