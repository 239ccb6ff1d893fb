/*
 * XML record for one I/O device. It holds the device's rays and relays as RayConfig and
 * RelayConfig lists, next to public and meta parameter lists. The string constants are parameter
 * keys only: being const, they are never written to XML, and nothing in this class reads them.
 */
using System.Xml.Serialization;
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    #region Using Directives

    using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
    using garvito.ngp.Common.Config;

    #endregion Using Directives

    public class IoDeviceConfig
    {
        /// <summary>
        /// Written under the element "id", whereas the rays and relays inside this device write
        /// their own ids under "contact".
        /// </summary>
        [XmlElement("id")]
        public int id;

        [XmlElement("enabled")]
        public int enabled;

        /// <summary>
        /// Any non-zero stored value reads as true. The setter only ever writes 1 or 0.
        /// </summary>
        [XmlIgnore]
        public bool Enabled
        {
            get { return enabled != 0; }
            set { enabled = (value ? 1 : 0); }
        }

        [XmlElement("publicParams")]
        public BoostVector<DetectorParams> publicParams = new BoostVector<DetectorParams>();

        [XmlElement("metaParams")]
        public BoostVector<DetectorParams> metaParams = new BoostVector<DetectorParams>();

        /// <summary>
        /// Количество кнопок устройства
        /// </summary>
        public const string RAY_COUNT = "rayCount";
        /// <summary>
        /// Starts as a new vector rather than null, as relays does.
        /// </summary>
        [XmlElement("rays")]
        public BoostVector<RayConfig> rays = new BoostVector<RayConfig>();

        /// <summary>
        /// Количество ключей устройства
        /// </summary>
        public const string RELAY_COUNT = "relayCount";
        [XmlElement("relays")]
        public BoostVector<RelayConfig> relays = new BoostVector<RelayConfig>();

        /// <summary>
        /// Пользовательские названия кнопок устройства
        /// </summary>
        public const string RAY_CUSTOM_NAMES = "rayCustomNames";

        /// <summary>
        /// Пользовательские названия ключей устройства
        /// </summary>
        public const string RELAY_CUSTOM_NAMES = "relayCustomNames";

        /// <summary>
        /// Пользовательское название канала
        /// </summary>
        public const string CHANNEL_CUSTOM_NAME = "channelCustomName";
    }
}
