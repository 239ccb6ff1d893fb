/*
 * Extends BoostConfig with one device's description: names, identity, network address,
 * credentials, and lists of device parameters and attached video, audio, telemetry, I/O and
 * speaker configs. Each value lives in a public field whose XmlElement attribute fixes its XML
 * tag. The public properties hide from XML serialization and wrap those fields, sending every
 * string through BoostConfigHelper.SmartGet and SmartSet. String fields start as "-" and the port
 * starts at 80. The authentication flag is kept as an int in the document and exposed as a bool.
 */
using System;
using garvito.ngp.Common.Config;
using DETECTOR_CONFIGURATOR;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    public class BoostDeviceConfig : BoostConfig
    {

        /// <summary>
        /// XmlIgnore on every wrapper property means the serializer writes each value once, through
        /// its field below, instead of twice under two names.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string DisplayName
        {
            get
            {
                // The field is passed by ref, so the helper can read the backing field and may
                // also assign it. Every string property in this class follows this same
                // SmartGet/SmartSet pattern.
                return BoostConfigHelper.SmartGet(ref displayName);
            }
            set
            {
                BoostConfigHelper.SmartSet(ref displayName, value);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string DriverName
		{
            get
            {
                return BoostConfigHelper.SmartGet(ref driverName);
            }
            set
            {
                BoostConfigHelper.SmartSet(ref driverName, value);
            }
		}

        [System.Xml.Serialization.XmlIgnore]
        public string EventChannel
		{
            get
            {
                return BoostConfigHelper.SmartGet(ref eventChannel);
            }
            set
            {
                BoostConfigHelper.SmartSet(ref eventChannel, value);
            }
		}

        [System.Xml.Serialization.XmlIgnore]
        public string Version
        {
            get
            {
                return BoostConfigHelper.SmartGet(ref ver);
            }
            set
            {
                BoostConfigHelper.SmartSet(ref ver, value);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string Vendor
		{
            get
            {
                return BoostConfigHelper.SmartGet(ref vendor);
            }
            set
            {
                BoostConfigHelper.SmartSet(ref vendor, value);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string Model
        {
            get
            {
                return BoostConfigHelper.SmartGet(ref model);
            }
            set
            {
                BoostConfigHelper.SmartSet(ref model, value);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string Firmware
        {
            get
            {
                return BoostConfigHelper.SmartGet(ref firmware);
            }
            set
            {
                BoostConfigHelper.SmartSet(ref firmware, value);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string IPAddress
        {
            get
            {
                return BoostConfigHelper.SmartGet(ref ip_address);
            }
            set
            {
                BoostConfigHelper.SmartSet(ref ip_address, value);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public int IPPort
        {
            get
            {
                // The port is read and written straight through, with no helper call and no range
                // check.
                return ip_port;
            }
            set
            {
                ip_port = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string MACAddress
        {
            get
            {
                return BoostConfigHelper.SmartGet(ref mac_address);
            }
            set
            {
                BoostConfigHelper.SmartSet(ref mac_address, value);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool UseDefaultAuthentication
        {
            get
			{
                // Only a stored 1 reads as true, so a document holding 2 or -1 gives false. The
                // setter only ever writes 0 or 1.
                return useDefaultAuthentication == 1;
			}
            set
			{
                useDefaultAuthentication = value ? 1 : 0;
			}
        }

        [System.Xml.Serialization.XmlIgnore]
        public string Login
        {
            get
            {
                return BoostConfigHelper.SmartGet(ref login);
            }
            set
            {
                BoostConfigHelper.SmartSet(ref login, value);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string Password
        {
            get
            {
                return BoostConfigHelper.SmartGet(ref password);
            }
            set
            {
                BoostConfigHelper.SmartSet(ref password, value);
            }
        }

		/// <summary>
		/// XmlSerializer binds these public fields, and the XmlElement string, not the field name,
		/// fixes the tag. A field can be renamed without changing saved documents, but changing the
		/// attribute string makes existing documents stop loading into that field.
		/// </summary>
		[System.Xml.Serialization.XmlElement("displayName")]
		public string displayName = "-";
		[System.Xml.Serialization.XmlElement("eventChannel")]
		public string eventChannel = "-";
		[System.Xml.Serialization.XmlElement("driverName")]
		public string driverName = "-";
		[System.Xml.Serialization.XmlElement("version")]
		public string ver = "-"; // не version, чтобы не путать с BoostConfig.version
		[System.Xml.Serialization.XmlElement("vendor")]
		public string vendor = "-";
		[System.Xml.Serialization.XmlElement("model")]
		public string model = "-";
		[System.Xml.Serialization.XmlElement("firmware")]
		public string firmware = "-";
		[System.Xml.Serialization.XmlElement("ipAddress")]
		public string ip_address = "-";
		/// <summary>
		/// Port defaults to 80 when the document has no port element.
		/// </summary>
		[System.Xml.Serialization.XmlElement("port")]
        public int ip_port = 80;
		[System.Xml.Serialization.XmlElement("macAddress")]
		public string mac_address = "-";
		/// <summary>
		/// displayId has no wrapper property in this class and defaults to 0.
		/// </summary>
		[System.Xml.Serialization.XmlElement("displayId")]
        public uint displayId;
		/// <summary>
		/// Defaults to 0, which reads as false through UseDefaultAuthentication.
		/// </summary>
		[System.Xml.Serialization.XmlElement("useDefaultAuthentication")]
        public int useDefaultAuthentication;
		[System.Xml.Serialization.XmlElement("login")]
		public string login = "-";
		[System.Xml.Serialization.XmlElement("password")]
		public string password = "-";
		/// <summary>
		/// The lists are created up front, so a new object never holds null lists. If a document
		/// has no matching element, the empty list stays.
		/// </summary>
		[System.Xml.Serialization.XmlElement("deviceParams")]
		public BoostVector<DetectorParams> deviceParams = new BoostVector<DetectorParams>();
		[System.Xml.Serialization.XmlElement("videoChannels")]
		public BoostVector<VideoChannelConfig> videoChannels = new BoostVector<VideoChannelConfig>();
		[System.Xml.Serialization.XmlElement("microphones")]
		public BoostVector<MicrophoneConfig> microphones = new BoostVector<MicrophoneConfig>();
		/// <summary>
		/// The field is named telemetries but is written under the singular tag "telemetry".
		/// </summary>
		[System.Xml.Serialization.XmlElement("telemetry")]
		public BoostVector<TelemetryConfig> telemetries = new BoostVector<TelemetryConfig>();
		[System.Xml.Serialization.XmlElement("ioDevices")]
		public BoostVector<IoDeviceConfig> ioDevices = new BoostVector<IoDeviceConfig>();
		[System.Xml.Serialization.XmlElement("speakers")]
		public BoostVector<SpeakerConfig> speakers = new BoostVector<SpeakerConfig>();
    }
}
