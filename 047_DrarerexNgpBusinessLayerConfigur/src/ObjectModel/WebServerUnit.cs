/*
 * Configuration unit for the HTTP server application run under the APP_HOST.MMSS launcher. It
 * exposes the fields of an HttpServerConfig as localized property grid settings. LoadFinished
 * replaces the held config with the loaded object, and SavingStarted hands that same config back,
 * so unlike VmdaDatabaseUnit no fields are copied in between. The unit publishes no offers and no
 * event channel, and each save marks it as requiring a restart.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using ConfiguratorInterface;
using garvito.ngp.Common;
using garvito.ngp.Common.Config;
using garvito.ru.InfraServer._New;
using MMSS_CONF_GUI;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    /// <summary>
    /// Declares a single config type, HttpServerConfig, which is the type LoadFinished casts the
    /// stored data to.
    /// </summary>
    [NgpApplication("HttpServer", "APP_HOST.MMSS", typeof(HttpServerConfig))]
    public sealed class WebServerUnit : NgpApplicationUnit
    {
        private readonly TradingHelper _tradingHelper;
        /// <summary>
        /// Starts as a new HttpServerConfig. That instance stays in use when the unit is created
        /// with isCreating true, because Load() is then skipped.
        /// </summary>
        private HttpServerConfig _config = new HttpServerConfig();

        public WebServerUnit(string accessPoint, TradingHelper tradingHelper, GuiClient.AdminClientHelper adminHelper, bool isCreating = false)
            : base(isCreating, accessPoint, adminHelper)
        {
            _tradingHelper = tradingHelper;

            if (!isCreating) Load();
        }

		#region Свойства

        /// <summary>
        /// Each setter writes into _config and calls OnPropertyChanged and SetDirty only when the
        /// value differs. None of these properties has a LocalizedCategory attribute.
        /// </summary>
        [LocalizedDisplayName("WebServerUnit_EnableCORS")]
		[LocalizedDescription("WebServerUnit_EnableCORSDescription")]
		public bool EnableCORS
		{
			get { return _config.EnableCORS; }
			set
			{
				if (_config.EnableCORS != value)
				{
					_config.EnableCORS = value;
					OnPropertyChanged("EnableCORS");
					SetDirty();
				}
			}
		}

        /// <summary>
        /// The range 0 to 65534 is only declared by the attribute, as it is for RtspPort and
        /// SSLPort; the setter accepts any int.
        /// </summary>
        [LocalizedDisplayName("WebServerUnit_Port")]
		[LocalizedDescription("WebServerUnit_PortDescription")]
		[ValueRange(0, ushort.MaxValue - 1)]
		public int Port
		{
			get { return _config.Port; }
			set
			{
				if (_config.Port != value)
				{
					_config.Port = value;
					OnPropertyChanged("Port");
					SetDirty();
				}
			}
		}

        [LocalizedDisplayName("WebServerUnit_RtspPort")]
		[LocalizedDescription("WebServerUnit_RtspPortDescription")]
		[ValueRange(0, ushort.MaxValue - 1)]
		public int RtspPort
		{
			get { return _config.RtspPort; }
			set
			{
				if (_config.RtspPort != value)
				{
					_config.RtspPort = value;
					OnPropertyChanged("RtspPort");
					SetDirty();
				}
			}
		}

        [LocalizedDisplayName("WebServerUnit_Prefix")]
		[LocalizedDescription("WebServerUnit_PrefixDescription")]
		public string Prefix
		{
			get { return _config.Prefix; }
			set
			{
				if (_config.Prefix != value)
				{
					_config.Prefix = value;
					OnPropertyChanged("Prefix");
					SetDirty();
				}
			}
		}

        [LocalizedDisplayName("WebServerUnit_SSLPort")]
		[LocalizedDescription("WebServerUnit_SSLPortDescription")]
		[ValueRange(0, ushort.MaxValue - 1)]
		public int SSLPort
		{
			get { return _config.SSLPort; }
			set
			{
				if (_config.SSLPort != value)
				{
					_config.SSLPort = value;
					OnPropertyChanged("SSLPort");
					SetDirty();
				}
			}
		}

        /// <summary>
        /// Marked with ValueFilePath, as PrivateKeyFile is; the setter stores the string without
        /// checking the file.
        /// </summary>
        [LocalizedDisplayName("WebServerUnit_CertificateFile")]
		[LocalizedDescription("WebServerUnit_CertificateFileDescription")]
		[ValueFilePath]
		public string CertificateFile
		{
			get { return _config.CertificateFile; }
			set
			{
				if (_config.CertificateFile != value)
				{
					_config.CertificateFile = value;
					OnPropertyChanged("CertificateFile");
					SetDirty();
				}
			}
		}

        [LocalizedDisplayName("WebServerUnit_PrivateKeyFile")]
		[LocalizedDescription("WebServerUnit_PrivateKeyFileDescription")]
		[ValueFilePath]
		public string PrivateKeyFile
		{
			get { return _config.PrivateKeyFile; }
			set
			{
				if (_config.PrivateKeyFile != value)
				{
					_config.PrivateKeyFile = value;
					OnPropertyChanged("PrivateKeyFile");
					SetDirty();
				}
			}
		}

        [LocalizedDisplayName("WebServerUnit_Activated")]
		[LocalizedDescription("WebServerUnit_ActivatedDescription")]
		public override bool Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		/// <summary>
		/// Both display names are hidden here, whereas VmdaDatabaseUnit shows DisplayName in the
		/// grid.
		/// </summary>
		[Browsable(false)]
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

        #endregion Свойства

        #region Переопределения

        public override string GetLauncherID()
        {
            return "APP_HOST.MMSS";
        }

        protected override string GetEventChannel()
        {
            return string.Empty;
        }

        protected override IEnumerable<SOffer> getOffers()
        {
            // No trading offers are published for this unit.
            return Enumerable.Empty<SOffer>();
        }

        #endregion Переопределения

        #region Перегрузки

        internal override void SavingStarted(ref BoostConfig data)
        {
            // Set before the config is handed out, and nothing in this class clears it again.
            IsRestartRequired = true;
            data = _config;
        }

        internal override void LoadFinished(BoostConfig data, SMetaConfig metaConfig, IEnumerable<SOffer> metaOffers)
        {
            HttpServerConfig config = (HttpServerConfig)data;
            // The loaded object itself becomes the edited config. The cast throws if the stored
            // data is not an HttpServerConfig.
            _config = config;
        }

        protected override void getApplicationWeightPerLauncher(out int num, out int den)
        {
            // Same 1/1 weight as VmdaDatabaseUnit.
            num = 1;
            den = 1;
        }

        protected override void dispose(bool disposing)
        {
            base.dispose(disposing);
        }

        #endregion Перегрузки
    }
}
