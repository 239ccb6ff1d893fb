/*
 * Holds the settings of an e-mail notification module for a property-grid editor, stored in one
 * EMailModuleConfig. Mode chooses between sending through a cloud service and through a configured
 * SMTP server. IsCloudMode feeds the VariableReadOnly attributes, so the SMTP fields and the
 * sender become read-only while cloud mode is selected. Setters write into the config, raise a
 * property change, mark a restart as needed and flag the unit dirty. Loading replaces the config
 * with the loaded object, saving hands that object back, and getOffers builds notification offers
 * from it.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using ConfiguratorInterface;
using garvito.ngp.Common;
using garvito.ngp.Common.Config;
using garvito.ru.InfraServer._New;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Offers;
using NotificationConfigurators;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    /// <summary>
    /// Конфигурация модуля отправки оповещений по Email
    /// </summary>
    [NgpApplication("EMailModule", "APP_HOST.Notification", typeof(EMailModuleConfig))]
    public sealed class MailNotifierUnit : NotifierUnitBase
    {
        /// <summary>
        /// Existing units are loaded, while new ones keep the EMailModuleConfig defaults.
        /// </summary>
        public MailNotifierUnit(GuiClient.AdminClientHelper adminHelper, string accessPoint, bool isCreation = false)
            : base(adminHelper, accessPoint, isCreation)
        {
            if (!isCreation)
            {
                Load();
            }
        }

        [Browsable(false)]
        public bool IsCloudModeAvailable
        {
            // Returns true, so Mode is shown in the editor and reflects the stored value.
            get
            {
                return true;
            }
        }

        [LocalizedDisplayName("MailNotifierUnit_Mode")]
        [LocalizedDescription("MailNotifierUnit_ModeDescription")]
        [LocalizedCategory("Category_BasicSettings")]
        [VariableBrowsable("IsCloudModeAvailable")]
        [DefaultValue(EmailerModeEnum.SendMailByCloud)]
        public EmailerModeEnum Mode
        {
            get
            {
                // A stored 1 maps to SendMailByCloud, and any other stored number reads as
                // SendMailBySmtp. The enum's own values are the reverse: SendMailByCloud is 0 and
                // SendMailBySmtp is 1. So the stored number and the enum value must never be cast
                // into each other.
                if (!IsCloudModeAvailable)
                    return EmailerModeEnum.SendMailBySmtp;
                return (_config.Mode == 1) 
                    ? EmailerModeEnum.SendMailByCloud
                    : EmailerModeEnum.SendMailBySmtp;
            }
            set
            {
                // SMTP = 0, ZOOBLA= 1
                if (value == EmailerModeEnum.SendMailByCloud)
                    _config.Mode = 1;
                else
                    _config.Mode = 0;
                // The restart and dirty flags are set even when the mode is unchanged.
                IsRestartRequired = true;
                OnPropertyChanged("Mode");
                SetDirty();
            }
        }

        [Browsable(false)]
        public bool IsCloudMode
        {
            get
            {
                // Read by the VariableReadOnly attributes below. It goes through Mode, so it
                // honours IsCloudModeAvailable.
                return (Mode == EmailerModeEnum.SendMailByCloud);
            }
        }

        [VariableReadOnly("IsCloudMode")]
        [LocalizedDisplayName("MailNotifierUnit_Host")]
        [LocalizedDescription("MailNotifierUnit_HostDescription")]
        [LocalizedCategory("Category_SMTP")]
        public string Host
        {
            get
            {
                return _config.Host;
            }
            set
            {
                if (_config.Host != value)
                {
                    _config.Host = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("Host");
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// The setter itself does not check the 1 to 65534 range named in ValueRange; it stores any
        /// UInt16 it receives.
        /// </summary>
        [VariableReadOnly("IsCloudMode")]
        [LocalizedDisplayName("MailNotifierUnit_Port")]
        [LocalizedDescription("MailNotifierUnit_PortDescription")]
        [LocalizedCategory("Category_SMTP")]
        [ValueRange(1, 65534)]
        public UInt16 Port
        {
            get
            {
                return _config.Port;
            }
            set
            {
                if (_config.Port != value)
                {
                    _config.Port = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("Port");
                    SetDirty();
                }
            }
        }

        [VariableReadOnly("IsCloudMode")]
        [LocalizedDisplayName("MailNotifierUnit_Login")]
        [LocalizedDescription("MailNotifierUnit_LoginDescription")]
        [LocalizedCategory("Category_SMTP")]
        public string Login
        {
            get
            {
                return _config.Login;
            }
            set
            {
                if (_config.Login != value)
                {
                    _config.Login = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("Login");
                    SetDirty();
                }
            }
        }

        [VariableReadOnly("IsCloudMode")]
        [LocalizedDisplayName("MailNotifierUnit_Password")]
        [LocalizedDescription("MailNotifierUnit_PasswordDescription")]
        [LocalizedCategory("Category_SMTP")]
        [PasswordPropertyText(true)]
        public string Password
        {
            get
            {
                return _config.Password;
            }
            set
            {
                if (_config.Password != value)
                {
                    _config.Password = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("Password");
                    SetDirty();
                }
            }
        }

        [VariableReadOnly("IsCloudMode")]
        [LocalizedDisplayName("MailNotifierUnit_UseSSL")]
        [LocalizedDescription("MailNotifierUnit_UseSSLDescription")]
        [LocalizedCategory("Category_SMTP")]
        [DefaultValue(true)]
        public bool Ssl
        {
            get
            {
                // Stored as an int flag: 0 reads as false and any other number as true, while the
                // setter writes only 0 or 1.
                return (_config.Ssl != 0);
            }
            set
            {
                int newValue = value ? 1 : 0;
                if (_config.Ssl != newValue)
                {
                    _config.Ssl = newValue;
                    IsRestartRequired = true;
                    OnPropertyChanged("Ssl");
                    SetDirty();
                }
            }
        }
        
        [VariableReadOnly("IsCloudMode")]
        [LocalizedDisplayName("MailNotifierUnit_Sertificate")]
        [LocalizedDescription("MailNotifierUnit_SertificateDescription")]
        [LocalizedCategory("Category_SMTP")]
        [DefaultValue("")]
        public string Sertificate
        {
            get
            {
                return _config.Sertificate;
            }
            set
            {
                if (_config.Sertificate != value)
                {
                    _config.Sertificate = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("Sertificate");
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Sender is read-only in cloud mode like the SMTP fields, while Recipients stays editable
        /// in both modes.
        /// </summary>
        [VariableReadOnly("IsCloudMode")]
        [LocalizedDisplayName("MailNotifierUnit_From")]
        [LocalizedDescription("MailNotifierUnit_FromDescription")]
        [LocalizedCategory("Category_Notification")]
        public string Sender
        {
            get
            {
                return _config.Sender;
            }
            set
            {
                if (_config.Sender != value)
                {
                    _config.Sender = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("Sender");
                    SetDirty();
                }
            }
        }

        [LocalizedDisplayName("MailNotifierUnit_Recipients")]
        [LocalizedDescription("MailNotifierUnit_RecipientsDescription")]
        [LocalizedCategory("Category_Notification")]
        public string Recipients
        {
            get
            {
                return _config.Recipients;
            }
            set
            {
                if (_config.Recipients != value)
                {
                    _config.Recipients = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("Recipients");
                    SetDirty();
                }
            }
        }

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("MailNotifierUnit_Activated")]
        [LocalizedDescription("MailNotifierUnit_ActivatedDescription")]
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

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("MailNotifierUnit_DisplayName")]
        [LocalizedDescription("MailNotifierUnit_DisplayNameDescription")]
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

        public override string GetLauncherID()
        {
            // Matches the launcher ID in the NgpApplication attribute on the class.
            return "APP_HOST.Notification";
        }

        protected override string GetEventChannel()
        {
            return string.Empty;
        }

        protected override IEnumerable<SOffer> getOffers()
        {
            // Lets the config fill the offer list, labelled with DisplayNameLong, then converts it
            // using the object name with its access point replaced by an empty string.
            var offers = new List<OfferBase>();
            var certificateFiles = new List<string>();
            _config.FillOffers(offers, certificateFiles, DisplayNameLong);
            
            return OfferBase.ConvertToOffers(offers, _objectName.ReplaceAccessPoint(string.Empty));
        }

        internal override void SavingStarted(ref BoostConfig data)
        {
            // Forces SMTP through the Mode setter, which also flags a restart and a dirty state.
            // The live config object is then handed to the caller.
            if (!IsCloudModeAvailable)
                Mode = EmailerModeEnum.SendMailBySmtp;

            data = _config;
        }

        internal override void LoadFinished(BoostConfig data, SMetaConfig metaConfig, IEnumerable<SOffer> metaOffers)
        {
            // Unlike the GSM unit, this replaces the config wholesale with the loaded object, so
            // later setters write into the object passed in. The cast throws InvalidCastException
            // if data is not an EMailModuleConfig.
            var config = (EMailModuleConfig) data;
            _config = config;
        }

        /// <summary>
        /// Display values only; the Mode setter chooses the stored number, not these member values.
        /// </summary>
        public enum EmailerModeEnum
        {
            [LocalizedDisplayName("MailNotifierUnit_SendMailByCloud", "Zoobla Cloud")]
            SendMailByCloud,
            [LocalizedDisplayName("MailNotifierUnit_SendMailBySmtp")]
            SendMailBySmtp
        };

        /// <summary>
        /// Not readonly because LoadFinished replaces it; the initializer supplies defaults for
        /// newly created units.
        /// </summary>
        private EMailModuleConfig _config = new EMailModuleConfig();
    }
}
