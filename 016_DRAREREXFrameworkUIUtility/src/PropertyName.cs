/*
 * Gives settings and properties a string-backed key that compares and hashes without regard to
 * case, along with a fixed table of named keys. Text becomes a key only through the implicit
 * string conversion. That conversion runs the private constructor, which stores the text as given
 * and caches its ordinal case-insensitive hash. The == and != operators, both Equals overloads and
 * GetHashCode all rest on that one rule. So a key stored under "Host" is also found under "HOST",
 * while ToString and the string conversion hand back the text with its stored casing.
 */
using System;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Case-insensitive key for a setting or property. Equality and the hash both ignore case
    /// ordinally, so "Host" and "host" are the same key in dictionaries and
    /// in comparisons with == or Equals. Null text becomes an empty name, so a
    /// default(PropertyName) holds a null _value and is not the same as one built from null.
    /// </summary>
    public readonly struct PropertyName : IEquatable<PropertyName>
    {
        #region Constants
        /// <summary>
        /// Each key below is built once, when the type is first used, through the implicit
        /// conversion, so its hash is computed then and not on every lookup. A struct value can't
        /// be const, which is why these are static readonly and can't serve as constant case labels
        /// in a switch.
        /// </summary>
        public static readonly PropertyName Name = (PropertyName)"name";
        /// <summary>
        /// Matching ignores case but not separators: (PropertyName)"DISPLAY_NAME" equals
        /// DisplayName, while "displayName" does not, because the underscore is compared as a
        /// character like any other.
        /// </summary>
        public static readonly PropertyName DisplayId = (PropertyName)"display_id";
        public static readonly PropertyName DisplayName = (PropertyName)"display_name";
        public static readonly PropertyName Description = (PropertyName)"description";
        public static readonly PropertyName Enabled = (PropertyName)"enabled";
        public static readonly PropertyName Port = (PropertyName)"port";
        public static readonly PropertyName User = (PropertyName)"user";
        /// <summary>
        /// Password, like the other keys, is only the name; nothing in this type holds or checks
        /// the value stored under it.
        /// </summary>
        public static readonly PropertyName Password = (PropertyName)"password";
        public static readonly PropertyName StreamingId = (PropertyName)"streaming_id";
        public static readonly PropertyName StreamingIndex = (PropertyName)"streaming_index";
        public static readonly PropertyName ChannelId = (PropertyName)"channel_id";
        public static readonly PropertyName Vendor = (PropertyName)"vendor";
        public static readonly PropertyName Model = (PropertyName)"model";
        public static readonly PropertyName ModelDisplayName = (PropertyName)"model_display_name";
        /// <summary>
        /// The field name and the stored text differ here: the key is "address", and that text is
        /// what ToString or the string conversion returns.
        /// </summary>
        public static readonly PropertyName IpAddress = (PropertyName)"address";
        public static readonly PropertyName Firmware = (PropertyName)"firmware";
        /// <summary>
        /// Casing styles are mixed across these texts (camelCase, PascalCase, snake_case); since
        /// case is ignored, only the characters and separators have to match.
        /// </summary>
        public static readonly PropertyName DeviceSerialNumber = (PropertyName)"deviceSerialNumber";
        public static readonly PropertyName IpServerComponent = (PropertyName)"IpServerComponent";
        public static readonly PropertyName DriverName = (PropertyName)"driverName";
        public static readonly PropertyName DriverVersion = (PropertyName)"driverVersion";
        public static readonly PropertyName UseDefaultAuthentication = (PropertyName)"useDefaultAuthentication";
        public static readonly PropertyName BlockingConfiguration = (PropertyName)"blockingConfiguration";
        /// <summary>
        /// AudioMonitorMode is stored as the bare "mode", so it equals any other key made from
        /// "mode" in any casing.
        /// </summary>
        public static readonly PropertyName AudioMonitorMode = (PropertyName)"mode";
        /// <summary>
        /// AudioMonitorSource and Source, further down, are both built from "source"; they are
        /// equal, hash alike and land on the same dictionary entry.
        /// </summary>
        public static readonly PropertyName AudioMonitorSource = (PropertyName)"source";
        public static readonly PropertyName AudioFiles = (PropertyName)"audio_files";
        public static readonly PropertyName Folder = (PropertyName)"folder";
        public static readonly PropertyName ImageDirectory = (PropertyName)"image_directory";
        public static readonly PropertyName VideoDirectory = (PropertyName)"video_directory";
        public static readonly PropertyName WatermarkImage = (PropertyName)"watermark_image";
        public static readonly PropertyName BeginWords = (PropertyName)"beginWords";
        public static readonly PropertyName EndWords = (PropertyName)"endWords";
        public static readonly PropertyName KeyWords = (PropertyName)"keyWords";
        public static readonly PropertyName PosTemplateFileName = (PropertyName)"templateFileName";
        public static readonly PropertyName Color = (PropertyName)"color";
        public static readonly PropertyName BindDetectorStoryboards = (PropertyName)"bind_detector_storyboards";
        public static readonly PropertyName CameraRef = (PropertyName)"camera_ref";
        public static readonly PropertyName ArchiveRef = (PropertyName)"archive_ref";
        /// <summary>
        /// InputType stores "input"; code keyed by this field matches that text, not the field
        /// name.
        /// </summary>
        public static readonly PropertyName InputType = (PropertyName)"input";
        public static readonly PropertyName EventTypes = (PropertyName)"event_types";
        public static readonly PropertyName EnableRecordingObjectsTracking = (PropertyName)"EnableRecordingObjectsTracking";
        public static readonly PropertyName PolyLine = (PropertyName)"polyline";
        public static readonly PropertyName SectoredRectangle = (PropertyName)"sectored_rectangle";
        public static readonly PropertyName Rectangle = (PropertyName)"rectangle";
        public static readonly PropertyName Mask = (PropertyName)"mask";
        /// <summary>
        /// DetectorTypeName stores "detector", while EmbeddedDetectorTypeName two lines down stores
        /// "detector_name"; whole texts are compared, so these are two separate keys.
        /// </summary>
        public static readonly PropertyName DetectorTypeName = (PropertyName)"detector";
        public static readonly PropertyName DetectorsVisualGroup = (PropertyName)"detectorsVisualGroup";
        public static readonly PropertyName EmbeddedDetectorTypeName = (PropertyName)"detector_name";
        public static readonly PropertyName ElementType = (PropertyName)"element_type";
        /// <summary>
        /// Type ("type") is distinct from the longer keys that end in type, such as "sourceType",
        /// "FileType" or "element_type", because only whole texts are compared.
        /// </summary>
        public static readonly PropertyName Type = (PropertyName)"type";
        public static readonly PropertyName InternalType = (PropertyName)"internal_type";
        public static readonly PropertyName MacAddress = (PropertyName)"mac_address";
        public static readonly PropertyName Recipients = (PropertyName)"Recipients";
        /// <summary>
        /// The capital in "Volume" doesn't matter for matching, so "volume" would be the same key,
        /// but "volume_size" and the other volume_ keys below are not.
        /// </summary>
        public static readonly PropertyName Volume = (PropertyName)"Volume";
        public static readonly PropertyName ModuleName = (PropertyName)"module_name";
        public static readonly PropertyName SourceType = (PropertyName)"sourceType";
        public static readonly PropertyName Body = (PropertyName)"body";
        /// <summary>
        /// Host and Login are stored capitalised; equality ignores that, yet the string conversion
        /// returns "Host" and "Login" exactly as written.
        /// </summary>
        public static readonly PropertyName Host = (PropertyName)"Host";
        public static readonly PropertyName Login = (PropertyName)"Login";
        public static readonly PropertyName GeoLocationLatitude = (PropertyName)"geoLocationLatitude";
        public static readonly PropertyName GeoLocationLongitude = (PropertyName)"geoLocationLongitude";
        public static readonly PropertyName GeoLocationAzimuth = (PropertyName)"geoLocationAzimuth";
        public static readonly PropertyName ConstantRecording = (PropertyName)"constant_recording";
        /// <summary>
        /// BufferingTime stores "prerecord_sec", so the stored text bears no relation to the field
        /// name.
        /// </summary>
        public static readonly PropertyName BufferingTime = (PropertyName)"prerecord_sec";
        public static readonly PropertyName PanomorphCameraLens = (PropertyName)"panomorphCameraLens";
        /// <summary>
        /// PanomorphActivate stores "isPanomorphOn", unlike the neighbouring keys whose text begins
        /// with "panomorph".
        /// </summary>
        public static readonly PropertyName PanomorphActivate = (PropertyName)"isPanomorphOn";
        public static readonly PropertyName PanomorphFitToFrame = (PropertyName)"panomorphFitToFrame";
        public static readonly PropertyName PanomorphCameraPosition = (PropertyName)"panomorphCameraPosition";
        public static readonly PropertyName PanomorphViewType = (PropertyName)"panomorphViewType";
        public static readonly PropertyName FisheyeCircleCalibration = (PropertyName)"fisheyeCircleCalibration";
        /// <summary>
        /// LdapLogin ("LdapLogin") and Login ("Login") differ in more than case, so they are
        /// separate keys.
        /// </summary>
        public static readonly PropertyName LdapLogin = (PropertyName)"LdapLogin";
        public static readonly PropertyName Ldap = (PropertyName)"Ldap";
        public static readonly PropertyName TimeZone = (PropertyName)"TimeZone";
        public static readonly PropertyName MustChangePassword = (PropertyName)"MustChangePassword";
        public static readonly PropertyName ServerName = (PropertyName)"ServerName";
        public static readonly PropertyName BaseDn = (PropertyName)"BaseDn";
        public static readonly PropertyName UseSsl = (PropertyName)"UseSsl";
        public static readonly PropertyName SearchMode = (PropertyName)"SearchMode";
        public static readonly PropertyName SearchFilter = (PropertyName)"SearchFilter";
        public static readonly PropertyName GroupSearchFilter = (PropertyName)"GroupSearchFilter";
        public static readonly PropertyName UserNameAttribute = (PropertyName)"UserNameAttribute";
        public static readonly PropertyName DnAttribute = (PropertyName)"DnAttribute";
        public static readonly PropertyName Parent = (PropertyName)"Parent";
        public static readonly PropertyName MapAccess = (PropertyName)"MapAccess";
        public static readonly PropertyName AlertAccess = (PropertyName)"AlertAccess";
        public static readonly PropertyName BookmarkAccess = (PropertyName)"BookmarkAccess";
        public static readonly PropertyName UserRightsSetupAccess = (PropertyName)"UserRightsSetupAccess";
        public static readonly PropertyName DefaultCameraAccess = (PropertyName)"DefaultCameraAccess";
        public static readonly PropertyName DefaultAcfaAccess = (PropertyName)"DefaultAcfaAccess";
        public static readonly PropertyName DefaultMicrophoneAccess = (PropertyName)"DefaultMicrophoneAccess";
        public static readonly PropertyName DefaultTelemetryPriority = (PropertyName)"DefaultTelemetryPriority";
        public static readonly PropertyName DefaultPluginAccess = (PropertyName)"DefaultPluginAccess";
        public static readonly PropertyName DefaultArchiveAccess = (PropertyName)"DefaultArchiveAccess";
        /// <summary>
        /// The field name says VideoWall but the text is "DefaultVideowallAccess"; since only case
        /// differs, a key built from "DefaultVideoWallAccess" still equals it.
        /// </summary>
        public static readonly PropertyName DefaultVideoWallAccess = (PropertyName)"DefaultVideowallAccess";
        public static readonly PropertyName DefaultMacroAccess = (PropertyName)"DefaultMacroAccess";
        public static readonly PropertyName RolesAssignmentsForNewUsers = (PropertyName)"RolesAssignmentsForNewUsers";
        public static readonly PropertyName Groups = (PropertyName)"Groups";
        public static readonly PropertyName DefaultArchive = (PropertyName)"default_archive";
        public static readonly PropertyName FileType = (PropertyName)"FileType";
        public static readonly PropertyName VolumeSize = (PropertyName)"volume_size";
        public static readonly PropertyName VolumeState = (PropertyName)"volume_state";
        public static readonly PropertyName VolumeId = (PropertyName)"volume_id";
        public static readonly PropertyName ReplicationArchive = (PropertyName)"replication_archive";
        /// <summary>
        /// ContinuousReplication stores "constant_replication", next to "constant_recording" above;
        /// the two texts differ, so they are different keys.
        /// </summary>
        public static readonly PropertyName ContinuousReplication = (PropertyName)"constant_replication";
        public static readonly PropertyName DayDepth = (PropertyName)"day_depth";
        /// <summary>
        /// SpecificFps ("specific_fps") and Fps ("fps") are separate keys.
        /// </summary>
        public static readonly PropertyName SpecificFps = (PropertyName)"specific_fps";
        public static readonly PropertyName Fps = (PropertyName)"fps";
        /// <summary>
        /// RemoveVolumeFile stores "remove_file".
        /// </summary>
        public static readonly PropertyName RemoveVolumeFile = (PropertyName)"remove_file";
        public static readonly PropertyName EraseVolumeData = (PropertyName)"erase_volume_data";
        public static readonly PropertyName VolumeType = (PropertyName)"volume_type";
        public static readonly PropertyName Format = (PropertyName)"format";
        /// <summary>
        /// ReadOnly stores "readonly": "ReadOnly" or "READONLY" match it, but "read_only" does not.
        /// </summary>
        public static readonly PropertyName ReadOnly = (PropertyName)"readonly";
        public static readonly PropertyName Resolution = (PropertyName)"resolution";
        public static readonly PropertyName ArchiveBinding = (PropertyName)"archiveBinding";
        public static readonly PropertyName RecordingMode = (PropertyName)"recordingMode";
        public static readonly PropertyName MinimumCount = (PropertyName)"minimum_count";
        public static readonly PropertyName MaximumCount = (PropertyName)"maximum_count";
        public static readonly PropertyName MinimumPointsCount = (PropertyName)"minimum_points_count";
        public static readonly PropertyName MaximumPointsCount = (PropertyName)"maximum_points_count";
        public static readonly PropertyName AesKeyHex = (PropertyName)"aes_key_hex";
        public static readonly PropertyName VideoBufferSize = (PropertyName)"videoBufferSize";
        public static readonly PropertyName IsVideoBufferOn = (PropertyName)"isVideoBufferOn";
        public static readonly PropertyName AlternativeCameraName = (PropertyName)"alternativeCameraName";
        public static readonly PropertyName SecondAlternativeCameraName = (PropertyName)"secondAlternativeCameraName";
        /// <summary>
        /// "relatedzones" is all lower case with no separator, so "RelatedZones" matches it and
        /// "related_zones" does not.
        /// </summary>
        public static readonly PropertyName RelatedZones = (PropertyName)"relatedzones";
        public static readonly PropertyName StorageType = (PropertyName)"storage_type";
        public static readonly PropertyName Label = (PropertyName)"label";
        public static readonly PropertyName Schema = (PropertyName)"schema";
        public static readonly PropertyName Path = (PropertyName)"path";
        public static readonly PropertyName SmbShare = (PropertyName)"smb_share";
        public static readonly PropertyName SmbDomain = (PropertyName)"smb_domain";
        /// <summary>
        /// AccessKey, AccessKeyId and SecretAccessKey are three distinct texts, and so three
        /// distinct keys.
        /// </summary>
        public static readonly PropertyName AccessKey = (PropertyName)"access_key";
        public static readonly PropertyName AccessKeyId = (PropertyName)"access_key_id";
        public static readonly PropertyName SecretAccessKey = (PropertyName)"secret_access_key";
        public static readonly PropertyName ConnectionParams = (PropertyName)"connection_params";
        public static readonly PropertyName ApiKey = (PropertyName)"ApiKey";
        public static readonly PropertyName MinZoom = (PropertyName)"MinZoom";
        public static readonly PropertyName MaxZoom = (PropertyName)"MaxZoom";
        public static readonly PropertyName DefaultZoom = (PropertyName)"DefaultZoom";
        public static readonly PropertyName DefaultCenter = (PropertyName)"DefaultCenter";
        public static readonly PropertyName Opacity = (PropertyName)"opacity";
        public static readonly PropertyName Font = (PropertyName)"font";
        public static readonly PropertyName Position = (PropertyName)"position";
        public static readonly PropertyName IsFilled = (PropertyName)"is_filled";
        /// <summary>
        /// "humansize" has no separator, so "HumanSize" matches it and "human_size" does not.
        /// </summary>
        public static readonly PropertyName HumanSize = (PropertyName)"humansize";
        public static readonly PropertyName MaxObjWidth = (PropertyName)"MaxObjWidth";
        public static readonly PropertyName MaxObjHeight = (PropertyName)"MaxObjHeight";
        public static readonly PropertyName MinObjHeight = (PropertyName)"MinObjHeight";
        public static readonly PropertyName MinObjWidth = (PropertyName)"MinObjWidth";
        /// <summary>
        /// LevelRodPoints stores "LevellingRodPoints".
        /// </summary>
        public static readonly PropertyName LevelRodPoints = (PropertyName)"LevellingRodPoints";
        public static readonly PropertyName DataSource = (PropertyName)"data_source";
        public static readonly PropertyName PredictionTime = (PropertyName)"prediction_time";
        public static readonly PropertyName TimeBetweenPtzCommands = (PropertyName)"time_between_ptz_commands";
        public static readonly PropertyName CalibrationInfo = (PropertyName)"calibration_info";
        public static readonly PropertyName OnlyKeyFrames = (PropertyName)"onlyKeyFrames";
        public static readonly PropertyName ArchiveViewRestrictions = (PropertyName)"ArchiveViewRestrictions";
        /// <summary>
        /// UserName ("Username") and User ("user") differ in more than case, so they stay two
        /// separate keys.
        /// </summary>
        public static readonly PropertyName UserName = (PropertyName)"Username";
        public static readonly PropertyName ListName = (PropertyName)"listName";
        public static readonly PropertyName GlobalRestrictions = (PropertyName)"GlobalRestrictions";
        public static readonly PropertyName AllowPasswordChangeByUser = (PropertyName)"AllowPasswordChangeByUser";
        public static readonly PropertyName TileUrl = (PropertyName)"tile_url";
        public static readonly PropertyName Geocoding = (PropertyName)"geocoding";
        public static readonly PropertyName Token = (PropertyName)"token";
        public static readonly PropertyName Secret = (PropertyName)"secret";
        public static readonly PropertyName GeocodingBaseUrl = (PropertyName)"geocoding_base_url";
        public static readonly PropertyName SuggestionsBaseUrl = (PropertyName)"suggestions_base_url";
        public static readonly PropertyName CustomData = (PropertyName)"customData";
        /// <summary>
        /// Key ("key") is an entry of its own; "geocoding_key", "suggest_key" and "access_key" are
        /// separate keys, not variants of it.
        /// </summary>
        public static readonly PropertyName Key = (PropertyName)"key";
        public static readonly PropertyName GeocodingKey = (PropertyName)"geocoding_key";
        public static readonly PropertyName SuggestKey = (PropertyName)"suggest_key";
        public static readonly PropertyName CompanyUrl = (PropertyName)"companyUrl";
        public static readonly PropertyName ElementName = (PropertyName)"elementName";
        public static readonly PropertyName HasEditableName = (PropertyName)"hasEditableName";
        public static readonly PropertyName PolyLineType = (PropertyName)"polylineType";
        public static readonly PropertyName AreaType = (PropertyName)"areaType";
        public static readonly PropertyName FrontEdgeNumber = (PropertyName)"frontEdgeNumber";
        /// <summary>
        /// PrimaryColor stores "customPrimaryColor", which is distinct from Color ("color").
        /// </summary>
        public static readonly PropertyName PrimaryColor = (PropertyName)"customPrimaryColor";
        public static readonly PropertyName CalibrationPolygon = (PropertyName)"calibrationPolygon";
        public static readonly PropertyName SpeedCalcCalibArea = (PropertyName)"speedCalcCalibArea";
        public static readonly PropertyName Liveness = (PropertyName)"Liveness";
        public static readonly PropertyName Age = (PropertyName)"Age";
        public static readonly PropertyName Gender = (PropertyName)"Gender";
        public static readonly PropertyName Clothes = (PropertyName)"clothes";
        public static readonly PropertyName Orientation = (PropertyName)"orientation";
        public static readonly PropertyName DetectUnattendedObjects = (PropertyName)"DetectUnattendedObjects";
        public static readonly PropertyName FaceAttributes = (PropertyName)"FaceAttributes";
        public static readonly PropertyName HairType = (PropertyName)"HairType";
        public static readonly PropertyName Glasses = (PropertyName)"Glasses";
        public static readonly PropertyName Headwear = (PropertyName)"Headwear";
        public static readonly PropertyName HairColor = (PropertyName)"HairColor";
        public static readonly PropertyName FacialHair = (PropertyName)"FacialHair";
        public static readonly PropertyName ClassType = (PropertyName)"ClassType";
        public static readonly PropertyName Actions = (PropertyName)"Actions";
        /// <summary>
        /// PlateColor stores "PlateColorStr".
        /// </summary>
        public static readonly PropertyName PlateColor = (PropertyName)"PlateColorStr";
        public static readonly PropertyName Hypotheses = (PropertyName)"Hypotheses";
        public static readonly PropertyName QueryText = (PropertyName)"QueryText";
        public static readonly PropertyName QueryId = (PropertyName)"QueryId";
        public static readonly PropertyName Confidence = (PropertyName)"Confidence";
        public static readonly PropertyName MapIds = (PropertyName)"mapIds";
        public static readonly PropertyName RecognitionEnable = (PropertyName)"recognitionEnable";
        /// <summary>
        /// Same text as AudioMonitorSource, so Source == AudioMonitorSource is true.
        /// </summary>
        public static readonly PropertyName Source = (PropertyName)"source";
        public static readonly PropertyName SubtitleCast = (PropertyName)"subtitle_cast";
        public static readonly PropertyName Countries = (PropertyName)"countries";
        public static readonly PropertyName BeginTime = (PropertyName)"begin_time";
        public static readonly PropertyName ObjectId = (PropertyName)"ObjectId";
        /// <summary>
        /// TargetLifetime stores "TargetLifeTime"; the casing difference between the field name and
        /// the text has no effect on matching.
        /// </summary>
        public static readonly PropertyName TargetLifetime = (PropertyName)"TargetLifeTime";
        public static readonly PropertyName Collapse = (PropertyName)"collapse";
        public static readonly PropertyName PassCode = (PropertyName)"passcode";
        public static readonly PropertyName PrivacyMask = (PropertyName)"privacy_mask";
        public static readonly PropertyName PrivacyMaskType = (PropertyName)"privacy_mask_type";
        public static readonly PropertyName GroupFolderCamera = (PropertyName)"group_folder_camera";
        public static readonly PropertyName GroupFolderAcfa = (PropertyName)"group_folder_acfa";
        public static readonly PropertyName GroupFolderMicrophone = (PropertyName)"group_folder_microphone";
        public static readonly PropertyName GroupFolderTelemetry = (PropertyName)"group_folder_telemetry";
        public static readonly PropertyName Prefix = (PropertyName)"prefix";
        // The names the archive replica descriptor (111) raises its changes under, read by 053's ArchiveReplicaEditor
        public static readonly PropertyName IsBound = (PropertyName)"IsBound";
        public static readonly PropertyName ReplicationMode = (PropertyName)"ReplicationMode";
        #endregion
        #region Fields
        /// <summary>
        /// Never null for a value made through the constructor; only default(PropertyName) leaves
        /// it null, and then ToLower throws.
        /// </summary>
        private readonly string _value;
        /// <summary>
        /// Set once at construction and never recomputed; for default(PropertyName) the constructor
        /// never ran, so it is 0 while _value is null.
        /// </summary>
        private readonly int _hashCode;
        #endregion
        #region Constructors
        /// <summary>
        /// Private, so text becomes a key only through the implicit conversion from string.
        /// </summary>
        private PropertyName(string value)
        {
            // Coalescing to empty means a key built from null equals one built from "", and
            // Equals, the hash and ToLower all work on it.
            _value = value ?? string.Empty;
            // Hashed with the same ordinal case-insensitive rule that Equals uses, so equal names
            // always get the same hash.
            _hashCode = StringComparer.OrdinalIgnoreCase.GetHashCode(_value);
        }
        #endregion
        #region Operators
        /// <summary>
        /// Lets a plain string be passed wherever a key is expected, for example a dictionary
        /// indexer typed by PropertyName; each conversion builds a new value and hashes the whole
        /// text.
        /// </summary>
        public static implicit operator PropertyName(string value)
        {
            return new PropertyName(value);
        }

        /// <summary>
        /// Returns the stored text with its case unchanged, so (string)Host is "Host"; a default
        /// value converts to null.
        /// </summary>
        public static implicit operator string(PropertyName value)
        {
            return value._value;
        }

        /// <summary>
        /// Both operators defer to Equals, so they ignore case in the same way; != is its exact
        /// negation.
        /// </summary>
        public static bool operator ==(PropertyName left, PropertyName right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(PropertyName left, PropertyName right)
        {
            return !left.Equals(right);
        }
        #endregion
        #region IEquatable
        public bool Equals(PropertyName other)
        {
            // Ordinal, case-insensitive compare: "Host" against "HOST" gives true, "display_name"
            // against "displayName" gives false. Two default values both hold null and compare
            // equal; a default against (PropertyName)"" compares null with "" and gives false.
            return string.Equals(_value, other._value, StringComparison.OrdinalIgnoreCase);
        }
        #endregion
        #region System.Object
        public override bool Equals(object obj)
        {
            // A null object is never equal, including to a default value, whose boxed form is not
            // null.
            if (obj == null) return false;

            // A plain string is converted first, so Host.Equals((object)"HOST") is true. The
            // reverse, "HOST".Equals((object)Host), goes through string's own Equals, which
            // returns false for anything that isn't a string.
            if (obj is string value) return Equals((PropertyName)value);

            // A boxed key is unboxed into a copy and compared with the typed overload; any other
            // type falls through to false.
            if (obj is PropertyName name)
            {
                var anotherName = name;
                return Equals(anotherName);
            }

            return false;
        }

        /// <summary>
        /// Returns the cached hash, which agrees whenever Equals does, so "Host" and "host" land in
        /// the same dictionary bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return _hashCode;
        }

        /// <summary>
        /// Same text as the string conversion: the stored casing, or null for a default value.
        /// </summary>
        public override string ToString()
        {
            return _value;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Culture-sensitive lower-casing.
        /// </summary>
        public string ToLower()
        {
            // Lowers using the current culture's rules, unlike Equals and the hash, which are
            // ordinal; the key itself is left unchanged.
            return _value.ToLower();
        }
        #endregion
    }
}
