/*
 * String constants naming XML nodes in driver and device configuration, grouped in Node, plus
 * property names in Properties. Because they are const, code such as VideoSourceType can use them
 * as switch labels. That switch compares exactly and case-sensitively, so a value must match the
 * configuration's spelling letter for letter.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.Terms
{
    /// <summary>
    /// Some entries share their string with literals used elsewhere, as noted below; changing one
    /// side alone breaks the match.
    /// </summary>
    public static class Node
    {
        /// <summary>
        /// тег описания (rf)
        /// </summary>
        public const string audioRedirection = "audioRedirection";

        /// <summary>
        /// ссылка
        /// </summary>
        public const string audioRedirectionRef = "audioRedirectionRef";

        /// <summary>
        /// expected "xml" node tag in configuration file
        /// </summary>
        public const string xml = "xml";

        /// <summary>
        /// Корневой узел конфигурации драйвера устройств
        /// </summary>
        public const string repository = "repository";

        /// <summary>
        /// Секция драйвера
        /// </summary>
        public const string driver = "driver";

        /// <summary>
        /// Many element names here have a counterpart with a "Ref" suffix, such as videoCodec and
        /// videoCodecRef, listed separately.
        /// </summary>
        public const string videoCodec = "videoCodec";

        public const string audioCodec = "audioCodec";

        public const string audioCodecRef = "audioCodecRef";

        public const string videoCodecRef = "videoCodecRef";

        /// <summary>
        /// VideoSourceType routes a property with this name, or with the detector or detectorRef
        /// name, into its own fields instead of the property dictionary.
        /// </summary>
        public const string videoStreaming = "videoStreaming";

        public const string audioSource = "audioSource";

        public const string audioDestination = "audioDestination";

        public const string telemetry = "telemetry";

        public const string ioDevice = "ioDevice";

        public const string serialPort = "serialPort";

        public const string videoSource = "videoSource";

        /// <summary>
        /// TV Standard
        /// </summary>
        public const string TVStandard = "tvStandard";

        /// <summary>
        /// Свойство, захардкоженное в коде драйвера
        /// </summary>
        public const string property = "property";

        /// <summary>
        /// Свойство яркости, характерное для аналоговых камер.
        /// Хардкодится в конфигурации драйвера устройства.
        /// </summary>
        public const string calibrationProperty = "calibrationProperty";

        public const string credentials = "credentials";

        public const string device = "device";

        public const string model = "model";
        public const string brand = "brand";
        public const string name = "name";
        public const string firmware = "firmware";


        /// <summary>
        /// These Ref names pair with the element names above; adding a new element kind usually
        /// means adding both forms.
        /// </summary>
        public const string credentialsRef = "credentialsRef";

        public const  string videoSourceRef = "videoSourceRef";

        public const  string videoStreamingRef = "videoStreamingRef";

        public const  string telemetryRef = "telemetryRef";

        public const string audioSourceRef = "audioSourceRef";

        public const string audioDestinationRef = "audioDestinationRef";

        public const string ioDeviceRef = "ioDeviceRef";

        public const string serialPortRef = "serialPortRef";

        public const string embeddedStorageRef = "embeddedStorageRef";

        public const string value = "value";
        public const string fps = "fps";
        public const string fpsRange = "fpsRange";
        public const string resolution = "resolution";
        public const string min = "min";
        public const string max = "max";

        /// <summary>
        /// Узел описания типа детектора
        /// </summary>
        public const string detector = "detector";

        /// <summary>
        /// Узел ссылки на драйвер детектора
        /// </summary>
        public const string detectorRef = "detectorRef";

        /// <summary>
        /// The constant's name and its string differ: code refers to detectorEventObsolete while
        /// configuration contains "detectorEvent".
        /// </summary>
        public const string detectorEventObsolete = "detectorEvent";

        /// <summary>
        /// Узел, содержащий свойства контура
        /// </summary>
        public const string detectorContour = "detectorContour";

        /// <summary>
        /// Узел, содержащий свойства входа
        /// </summary>
        public const string detectorInput = "input";

        /// <summary>
        /// Equals the literal "event" that UnitProperty.CreateEventUnitProperty uses as the
        /// property name, so both refer to the same token.
        /// </summary>
        public const string objectEvent = "event";

        /// <summary>
        /// Equals the literal "operation" that UnitProperty.CreateOperationUnitProperty uses as the
        /// property name.
        /// </summary>
        public const string operation = "operation";

        public const string visualElement = "visualElement";

        public const string visualElementOld = "visualElementOld";
        
        /// <summary>
        /// Определяет наличие текстового входа в детекторе
        /// </summary>
        public const string textEventSource = "textEventSource";

        /// <summary>
        /// Ссылка на текстовый вход детектора
        /// </summary>
        public const string textEventSourceRef = "textEventSourceRef";

        /// <summary>
        /// EmbeddedStorage
        /// </summary>
        public const string embeddedStorage = "embeddedStorage";

        public const string hsvColorRange = "hsvColorRange";
        public const string hue = "hue";
        public const string saturation = "saturation";
        public const string detectorModule = "detectorModule"; 
		/// <summary>
		/// The constant names differ from their values: deviceNode is "unit" and deviceNodeRef is
		/// "unitRef".
		/// </summary>
		public const string deviceNode = "unit";
        public const string deviceNodeRef = "unitRef";
        public const string visualisation = "visualisation";
        public const string visualisationRef = "visualisationRef";
        public const string defaultVisualisation = "defaultVisualisation";
        public const string eventVisualisation = "eventVisualisation";
        /// <summary>
        /// The trailing underscore is there because default is a C# keyword; the string itself is
        /// "default".
        /// </summary>
        public const string default_ = "default";
        public const string localization = "localization";
        public const string translate = "translate";
        public const string description = "description";
        public const string rectangles = "rectangles";
        public const string polylines = "polylines";
        public const string mask = "mask";
        public const string relatedzones = "relatedzones";
        public const string type = "type";
        public const string height = "height";
        public const string width = "width";
        public const string embedded = "embedded";
    }

    /// <summary>
    /// Property names, kept apart from the node names above; like them they are const and compared
    /// as exact strings.
    /// </summary>
    public static class Properties
    {
        public const string login = "login";
        public const string password = "password";
        public const string port = "port";
    }
}
