using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using garvito.ngp.Common.Config;
using System.Xml.Serialization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    /// <summary>
    /// PTZ control of one channel. The string constants are parameter names for the param vectors,
    /// not serialized fields.
    /// </summary>
    public class TelemetryConfig
    {
        [XmlElement("displayId")]
        public uint displayId;

        [XmlElement("id")]
        public int id;

        [XmlIgnore]
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        [XmlElement("enabled")]
        public int enabled;

        [XmlIgnore]
        public bool Enabled
        {
            get { return enabled != 0; }
            set { enabled = (value ? 1 : 0); }
        }

        [XmlElement("publicParams")]
        public BoostVector<DetectorParams> publicParams = new BoostVector<DetectorParams>();

        [XmlElement("readOnlyParams")]
        public BoostVector<DetectorParams> readOnlyParams = new BoostVector<DetectorParams>();

        [XmlElement("metaParams")]
        public BoostVector<DetectorParams> metaParams = new BoostVector<DetectorParams>();

        [XmlElement("defaultEnablePatrol")]
        public int defaultEnablePatrol;

        /// <summary>
        /// Has no XmlElement attribute, so the serializer uses the field name "presets" as the
        /// element name.
        /// </summary>
        public BoostMap<int, PresetInfo> presets = new BoostMap<int, PresetInfo>();

        [XmlElement("savePresetsOnDevice")]
        public int savePresetsOnDevice = 1;

        [XmlElement("patrolTimeout")]
        public int patrolTimeout;

        /// <summary>
        /// Stays null when the XML has no observer element; callers must check for that.
        /// </summary>
        [XmlElement("observer")]
        public SObserverConfig observer;

        /// <summary>
        /// Максимальная скорость поворота по горизонтали (в процентах)
        /// </summary>
        public const string PAN_SPEED = "panSpeed";

        /// <summary>
        /// Максимальная скорость поворота по вертикали (в процентах)
        /// </summary>
        public const string TILT_SPEED = "tiltSpeed";

        /// <summary>
        /// Максимальная скорость изменения зума (в процентах)
        /// </summary>
        public const string ZOOM_SPEED = "zoomSpeed";

        /// <summary>
        /// Максимальная скорость изменения действия диафрагмы (в процентах)
        /// </summary>
        public const string IRIS_SPEED = "irisSpeed";

        /// <summary>
        /// Максимальная скорость изменения действия фокусировки (в процентах)
        /// </summary>
        public const string FOCUS_SPEED = "focusSpeed";

        /// <summary>
        /// Количество пресетов
        /// </summary>
        public const string PRESET_COUNT = "presetCount";

        /// <summary>
        /// Максимальная скорость перехода между пресетами
        /// </summary>
        public const string PRESET_SPEED = "presetSpeed";
    }
}
