/*
 * Holds the settings of a GSM notification module for a property-grid editor, all stored in one
 * GSMModuleConfig: serial link parameters, the recipient, and the shared enable and display-name
 * fields. The user sees the serial port by modem name. Two dictionaries map between port names and
 * modem names. The constructor and UpdateGsmPorts rebuild them, and a static lock guards them that
 * the PortName accessors also take. Each setter writes into the config, raises a property change,
 * marks a restart as needed and flags the unit dirty. Loading copies fields into the existing
 * config, saving hands that same config object to the caller, and getOffers builds notification
 * offers from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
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
    /// Конфигурация GSM-модуля
    /// </summary>
    [NgpApplication("GSMModule", "APP_HOST.Notification", typeof (GSMModuleConfig))]
    public sealed class GsmNotifierUnit : NotifierUnitBase
    {
        /// <summary>
        /// Choices offered for BaudRate through BaudRateEnum; the BaudRate setter accepts any
        /// integer, not only these.
        /// </summary>
        private static readonly int[] _baudRates = new[] { 9600, 19200, 38400, 57600, 115200 };
        /// <summary>
        /// Static, so every instance of this class shares one lock: rebuilding the port maps of one
        /// unit briefly blocks PortName reads on all of them.
        /// </summary>
        private static readonly object _lock = new object();
        private readonly GSMModuleConfig _config = new GSMModuleConfig();

        /// <summary>
        /// Maps a port name to the text shown to the user: the modem name for known GSM ports, or
        /// the port name itself for plain serial ports. _portFromModem is its exact inverse.
        /// </summary>
        private Dictionary<string, string> _modemFromPort = new Dictionary<string, string>();
        private Dictionary<string, string> _portFromModem = new Dictionary<string, string>();
        private delegate void AsyncDiscoverModems(GuiClient.AdminClientHelper admin);

        /// <summary>
        /// Existing units are loaded from the stored configuration, while new ones keep the
        /// defaults of GSMModuleConfig. The port maps are built in both cases, so PortName can
        /// resolve the stored port name.
        /// </summary>
        public GsmNotifierUnit(Dictionary<string, string> gsmPorts, List<string> serialPorts, GuiClient.AdminClientHelper adminHelper, string accessPoint, bool isCreation = false)
			: base(adminHelper, accessPoint, isCreation)
        {
            if (!isCreation)
            {
                Load();
            }
            fillGsmPorts(gsmPorts, serialPorts);
		}

        /// <summary>
        /// Rebuilds both maps from scratch; UpdateGsmPorts calls it under the lock. Example:
        /// gsmPorts {COM3: "Modem A"} and serialPorts [COM1, COM3] give COM3 to "Modem A" and COM1
        /// to COM1. COM3 is skipped in the second loop because it already has a modem name. Modem
        /// names must differ from each other and from unmapped port names. Otherwise Dictionary.Add
        /// throws ArgumentException and the maps stay partly filled.
        /// </summary>
        private void fillGsmPorts(Dictionary<string, string> gsmPorts, List<string> serialPorts)
        {
            _modemFromPort.Clear();
            _portFromModem.Clear();
            foreach (var pair in gsmPorts)
            {
                _portFromModem.Add(pair.Value, pair.Key);
                _modemFromPort.Add(pair.Key, pair.Value);
            }

            foreach (var port in serialPorts)
            {
                // Only ports without a modem get an identity entry, so a GSM port is never listed
                // twice.
                if (!_modemFromPort.ContainsKey(port))
                {
                    _portFromModem.Add(port, port);
                    _modemFromPort.Add(port, port);
                }
            }
        }

        public void UpdateGsmPorts(Dictionary<string, string> gsmPorts, List<string> serialPorts)
        {
            // Taken so that PortName and PortNameEnum, which take the same lock, never see the
            // maps half rebuilt.
            lock (_lock)
            {
                fillGsmPorts(gsmPorts, serialPorts);
            }
        }
        #region Свойства
        #region Serial

        [VariableValueEnum("PortNameEnum")]
        [LocalizedDisplayName("GsmNotifierUnit_PortName")]
        [LocalizedDescription("GsmNotifierUnit_PortNameDescription")]
        [LocalizedCategory("Category_SerialPort")]
        public string PortName
        {
            get
            {
                lock (_lock)
                {
                    // Translates the stored port name into its display name. A null name or a port
                    // missing from the current maps yields an empty string, for example after a
                    // port drops out of the lists passed to UpdateGsmPorts.
                    return _config.Serial.PortName != null && _modemFromPort.ContainsKey(_config.Serial.PortName) 
                        ? _modemFromPort[_config.Serial.PortName] 
                        : string.Empty;
                }
            }
            set
            {
                lock (_lock)
                {
                    // Maps the chosen display name back to a port name. An unknown name makes
                    // TryGetValue write null into the config, which the getter then shows as an
                    // empty string. A null value makes TryGetValue throw ArgumentNullException.
                    _portFromModem.TryGetValue(value, out _config.Serial.PortName);
                    OnPropertyChanged("PortName");
                }
                // Unlike the other setters, this one sets the restart and dirty flags even when
                // the port does not change, and outside the lock.
                IsRestartRequired = true;
                SetDirty();
            }
        }
        
        [Browsable(false)]
        public string[] PortNameEnum
        {
            get
            {
                lock (_lock)
                {
                    // Copies the values into a fresh array under the lock, so the caller gets a
                    // snapshot that later map rebuilds do not alter.
                    var count = _modemFromPort.Values.Count;
                    var values = new string[count];
                    _modemFromPort.Values.CopyTo(values, 0);
                    return values;
                }
            }
        }

        [Browsable(false)]
        public int[] BaudRateEnum
        {
            get
            {
                return _baudRates;
            }
        }

        [VariableValueEnum("BaudRateEnum")]
        [LocalizedDisplayName("GsmNotifierUnit_BaudRate")]
        [LocalizedDescription("GsmNotifierUnit_BaudRateDescription")]
        [LocalizedCategory("Category_SerialPort")]
        public string BaudRate
        {
            get
            {
                return _config.Serial.BaudRate.ToString();
            }
            set
            {
                // int.Parse throws FormatException for non-numeric text, and then nothing is
                // stored or flagged.
                var baud = int.Parse(value);
                if (_config.Serial.BaudRate != baud)
                {
                    _config.Serial.BaudRate = baud;
                    IsRestartRequired = true;
                    OnPropertyChanged("BaudRate");
                    SetDirty();
                }
            }
        }
        
        [LocalizedDisplayName("GsmNotifierUnit_DataBits")]
        [LocalizedDescription("GsmNotifierUnit_DataBitsDescription")]
        [LocalizedCategory("Category_SerialPort")]
        [VariableValueEnum("DataBitsEnum")]
        public int DataBits
        {
            get
            {
                return _config.Serial.DataBits;
            }
            set
            {
                // Values outside DataBitsEnum (7 or 8) are ignored without error, leaving the
                // property unchanged.
                if (_config.Serial.DataBits != value
                    && DataBitsEnum.Contains(value))
                {
                    _config.Serial.DataBits = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("DataBits");
                    SetDirty();
                }
            }
        }

        [Browsable(false)]
        public int[] DataBitsEnum
        {
            get
            {
                // Builds a new array per call, so callers cannot alter the allowed set.
                return new[]
                {
                    7,
                    8
                };
            }
        }

        [LocalizedDisplayName("GsmNotifierUnit_StopBits")]
        [LocalizedDescription("GsmNotifierUnit_StopBitsDescription")]
        [LocalizedCategory("Category_SerialPort")]
        public NvrStopBits StopBits
        {
            get
            {
                // NvrStopBits and System.IO.Ports.StopBits are converted by integer value in both
                // directions, so NvrStopBits must keep StopBits' values: None 0, One 1, Two 2,
                // OnePointFive 3.
                return (NvrStopBits) _config.Serial.StopBits;
            }
            set
            {
                var stopBits = (StopBits) value;
                if (_config.Serial.StopBits != stopBits)
                {
                    _config.Serial.StopBits = stopBits;
                    IsRestartRequired = true;
                    OnPropertyChanged("StopBits");
                    SetDirty();
                }
            }
        }

        [LocalizedDisplayName("GsmNotifierUnit_Parity")]
        [LocalizedDescription("GsmNotifierUnit_ParityDescription")]
        [LocalizedCategory("Category_SerialPort")]
        public NvrParity Parity
        {
            get
            {
                // Uses the same integer cast as StopBits, so NvrParity must keep
                // System.IO.Ports.Parity's values: None 0, Odd 1, Even 2, Mark 3, Space 4.
                return (NvrParity) _config.Serial.Parity;
            }
            set
            {
                var parity = (Parity) value;
                if (_config.Serial.Parity != parity)
                {
                    _config.Serial.Parity = parity;
                    IsRestartRequired = true;
                    OnPropertyChanged("Parity");
                    SetDirty();
                }
            }
        }

        [LocalizedDisplayName("GsmNotifierUnit_Handshake")]
        [LocalizedDescription("GsmNotifierUnit_HandshakeDescription")]
        [LocalizedCategory("Category_SerialPort")]
        public NvrHandshake Handshake
        {
            get
            {
                // Cast by integer value, so NvrHandshake mirrors System.IO.Ports.Handshake: None
                // 0, XOnXOff 1, RequestToSend 2, RequestToSendXOnXOff 3.
                return (NvrHandshake) _config.Serial.Handshake;
            }
            set
            {
                var handshake = (Handshake) value;
                if (_config.Serial.Handshake != handshake)
                {
                    _config.Serial.Handshake = handshake;
                    IsRestartRequired = true;
                    OnPropertyChanged("Handshake");
                    SetDirty();
                }
            }
        }

        [LocalizedDisplayName("GsmNotifierUnit_DtrEnable")]
        [LocalizedDescription("GsmNotifierUnit_DtrEnableDescription")]
        [LocalizedCategory("Category_SerialPort")]
        public bool DtrEnable
        {
            get
            {
                return _config.Serial.DtrEnable;
            }
            set
            {
                if (_config.Serial.DtrEnable != value)
                {
                    _config.Serial.DtrEnable = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("DtrEnable");
                    SetDirty();
                }
            }
        }

        [LocalizedDisplayName("GsmNotifierUnit_RtsEnable")]
        [LocalizedDescription("GsmNotifierUnit_RtsEnableDescription")]
        [LocalizedCategory("Category_SerialPort")]
        public bool RtsEnable
        {
            get
            {
                return _config.Serial.RtsEnable;
            }
            set
            {
                if (_config.Serial.RtsEnable != value)
                {
                    _config.Serial.RtsEnable = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("RtsEnable");
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// A copy of the serial StopBits enum that carries localized display names for the editor.
        /// Reordering its members would change which serial setting each stored value means.
        /// </summary>
        public enum NvrStopBits
        {
            [LocalizedDisplayName("GsmNotifierUnit_StopBits_None")]
            None,
            [LocalizedDisplayName("GsmNotifierUnit_StopBits_One")]
            One,
            [LocalizedDisplayName("GsmNotifierUnit_StopBits_Two")]
            Two,
            [LocalizedDisplayName("GsmNotifierUnit_StopBits_OnePointFive")]
            OnePointFive
        }

        public enum NvrParity
        {
            [LocalizedDisplayName("GsmNotifierUnit_Parity_None")]
            None,
            [LocalizedDisplayName("GsmNotifierUnit_Parity_Odd")]
            Odd,
            [LocalizedDisplayName("GsmNotifierUnit_Parity_Even")]
            Even,
            [LocalizedDisplayName("GsmNotifierUnit_Parity_Mark")]
            Mark,
            [LocalizedDisplayName("GsmNotifierUnit_Parity_Space")]
            Space
        }

        public enum NvrHandshake
        {
            [LocalizedDisplayName("GsmNotifierUnit_Handshake_None")]
            None,
            [LocalizedDisplayName("GsmNotifierUnit_Handshake_XOnXOff")]
            XOnXOff,
            [LocalizedDisplayName("GsmNotifierUnit_Handshake_RequestToSend")]
            RequestToSend,
            [LocalizedDisplayName("GsmNotifierUnit_Handshake_RequestToSendXOnXOff")]
            RequestToSendXOnXOff
        }
        #endregion

        [LocalizedDisplayName("GsmNotifierUnit_To")]
        [LocalizedDescription("GsmNotifierUnit_ToDescription")]
        [LocalizedCategory("Category_Notification")]
        public string To
        {
            get
            {
                return _config.To;
            }
            set
            {
                if (_config.To != value)
                {
                    _config.To = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("To");
                    SetDirty();
                }
            }
        }
        
        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("GsmNotifierUnit_Activated")]
        [LocalizedDescription("GsmNotifierUnit_ActivatedDescription")]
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
        [LocalizedDisplayName("GsmNotifierUnit_DisplayName")]
        [LocalizedDescription("GsmNotifierUnit_DisplayNameDescription")]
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
        #endregion

        public override string GetLauncherID()
        {
            // Same launcher ID as the one given in the NgpApplication attribute on the class.
            return "APP_HOST.Notification";
        }

        protected override string GetEventChannel()
        {
            return string.Empty;
        }

        /// <summary>
        /// Lets the config fill the offer list, labelled with DisplayNameLong. It then converts the
        /// list using the object name with its access point replaced by an empty string.
        /// </summary>
        protected override IEnumerable<SOffer> getOffers()
        {
            var offers = new List<OfferBase>();
            var certificateFiles = new List<string>();
            _config.FillOffers(offers, certificateFiles, DisplayNameLong);

            return OfferBase.ConvertToOffers(offers, _objectName.ReplaceAccessPoint(string.Empty));
        }

        /// <summary>
        /// Hands the live config object to the caller rather than a copy, so it reflects every
        /// setter call made so far.
        /// </summary>
        internal override void SavingStarted(ref BoostConfig data)
        {
            data = _config;
        }

        /// <summary>
        /// Copies fields into the existing readonly config instead of replacing it. InitStrings
        /// data is cloned so the loaded object's array is not shared. When the loaded InitStrings
        /// is null, the current init strings are kept.
        /// </summary>
        internal override void LoadFinished(BoostConfig data, SMetaConfig metaConfig, IEnumerable<SOffer> metaOffers)
        {
            var config = (GSMModuleConfig) data;
            if (config.InitStrings != null)
            {
                _config.InitStrings.Data = (string[]) config.InitStrings.Data.Clone();
            }
            _config.Serial = config.Serial;
            _config.signature = config.signature;
            _config.To = config.To;
        }
    }
}
