/*
 * Gives each licensed feature kind a fixed integer code, with its wire name in the OriginalName
 * attribute. The members after the unknown-feature sentinel fall into two groups: aliases that
 * reuse an existing code under another C# name, and further codes from 35 up. Aliases share
 * values, so casting a code to this enum and calling ToString may give any of its names, while
 * comparisons by value still match. The whole enum is Obsolete, so every reference to it raises a
 * compiler warning.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.License {

	#region Messages
	/// <summary>
	/// Тип параметра лицензии
	/// </summary>
	[global::System.Obsolete]
  public enum LicensedFeatureType {
    /// <summary>
    /// Хранилище мультимедийных данных
    /// </summary>
    [pbr::OriginalName("MultimediaStorage")] MultimediaStorage = 0,
    /// <summary>
    /// Прирост обьемов хранилища мультимедийных данных
    /// </summary>
    [pbr::OriginalName("MultimediaStorage_Space")] MultimediaStorageSpace = 1,
    /// <summary>
    /// Устройство IP видеонаблюдения
    /// </summary>
    [pbr::OriginalName("DeviceIpint")] DeviceIpint = 2,
    /// <summary>
    /// Устройство IP видеонаблюдения с 16 каналами видеозаписи
    /// </summary>
    [pbr::OriginalName("DeviceNVR16")] DeviceNvr16 = 3,
    /// <summary>
    /// Устройство IP видеонаблюдения с 16 и более каналами видеозаписи
    /// </summary>
    [pbr::OriginalName("DeviceNVR")] DeviceNvr = 27,
    /// <summary>
    /// НВР
    /// </summary>
    [pbr::OriginalName("NvrLogic")] NvrLogic = 4,
    /// <summary>
    /// Codes 4 to 26 run in order here, and 27 belongs to DeviceNvr above. A new primary member
    /// needs a code not yet used, because reusing one silently makes it an alias of the existing
    /// member.
    /// </summary>
    [pbr::OriginalName("FaceRecognizerChannelBinding")] FaceRecognizerChannelBinding = 5,
    [pbr::OriginalName("FaceTracker")] FaceTracker = 6,
    /// <summary>
    /// - Распознаватель LPR
    /// </summary>
    [pbr::OriginalName("LPRDetector")] Lprdetector = 7,
    [pbr::OriginalName("ObjectTracker")] ObjectTracker = 8,
    [pbr::OriginalName("TagAndTrackPro")] TagAndTrackPro = 9,
    [pbr::OriginalName("VmdaChannelBinding")] VmdaChannelBinding = 10,
    [pbr::OriginalName("VmdaChannelBindingLight")] VmdaChannelBindingLight = 11,
    [pbr::OriginalName("TextChannel")] TextChannel = 12,
    [pbr::OriginalName("OfflineAnalytics")] OfflineAnalytics = 13,
    [pbr::OriginalName("FireDetector")] FireDetector = 14,
    [pbr::OriginalName("SmokeDetector")] SmokeDetector = 15,
    [pbr::OriginalName("FaceRealtime")] FaceRealtime = 16,
    [pbr::OriginalName("LPRRealtime")] Lprrealtime = 17,
    /// <summary>
    /// Подсчет людей
    /// </summary>
    [pbr::OriginalName("PeopleCounter")] PeopleCounter = 18,
    /// <summary>
    /// Очереди
    /// </summary>
    [pbr::OriginalName("QueueDetector")] QueueDetector = 19,
    [pbr::OriginalName("NeuroFeatureExtractor")] NeuroFeatureExtractor = 20,
    [pbr::OriginalName("PoseDetector")] PoseDetector = 21,
    [pbr::OriginalName("WaterLevelDetector")] WaterLevelDetector = 22,
    [pbr::OriginalName("PPEDetector")] Ppedetector = 23,
    /// <summary>
    /// The ACFA group covers 24 to 26 and 28 to 34. It skips 27, which DeviceNvr holds.
    /// </summary>
    [pbr::OriginalName("ACFAReader")] Acfareader = 24,
    [pbr::OriginalName("ACFASensor")] Acfasensor = 25,
    [pbr::OriginalName("ACFAFence")] Acfafence = 26,
    [pbr::OriginalName("ACFA")] Acfa = 28,
    [pbr::OriginalName("ACFAArea")] Acfaarea = 29,
    [pbr::OriginalName("ACFAController")] Acfacontroller = 30,
    [pbr::OriginalName("ACFAGroupArea")] AcfagroupArea = 31,
    [pbr::OriginalName("ACFALock")] Acfalock = 32,
    [pbr::OriginalName("ACFALoop")] Acfaloop = 33,
    [pbr::OriginalName("ACFARelay")] Acfarelay = 34,
    /// <summary>
    /// 9999 sits far above every other code and stands for an unrecognised feature. The codes 35 to
    /// 50 are declared below it, so declaration order does not follow code order.
    /// </summary>
    [pbr::OriginalName("UNKNOWN_LICENSED_FEATURE_TYPE")] UnknownLicensedFeatureType = 9999,
    // The names 094's licence provider and domain restriction read for the features above.
    [pbr::OriginalName("DeviceIpint", PreferredAlias = false)] IpCameras = DeviceIpint,
    /// <summary>
    /// Aliases are assigned from the primary member rather than from a literal, so they follow it
    /// if its code changes. IpCameras and Camera both equal DeviceIpint, 2.
    /// </summary>
    [pbr::OriginalName("DeviceIpint", PreferredAlias = false)] Camera = DeviceIpint,
    [pbr::OriginalName("TextChannel", PreferredAlias = false)] TextChannels = TextChannel,
    [pbr::OriginalName("TextChannel", PreferredAlias = false)] MetadataGenerator = TextChannel,
    [pbr::OriginalName("VmdaChannelBinding", PreferredAlias = false)] ModuleVmda = VmdaChannelBinding,
    [pbr::OriginalName("TagAndTrackPro", PreferredAlias = false)] AcfaGoods = TagAndTrackPro,
    /// <summary>
    /// LPR and LicensePlateRecognition both equal 7. A switch over this enum cannot list them as
    /// separate cases, because the compiler rejects duplicate case labels.
    /// </summary>
    [pbr::OriginalName("LPRDetector", PreferredAlias = false)] LPR = Lprdetector,
    [pbr::OriginalName("LPRDetector", PreferredAlias = false)] LicensePlateRecognition = Lprdetector,
    [pbr::OriginalName("FaceRealtime", PreferredAlias = false)] FaceRealTimeCount = FaceRealtime,
    [pbr::OriginalName("FaceRealtime", PreferredAlias = false)] FaceRecognition = FaceRealtime,
    [pbr::OriginalName("LPRRealtime", PreferredAlias = false)] LprRealTimeCount = Lprrealtime,
    [pbr::OriginalName("LPRRealtime", PreferredAlias = false)] LicensePlateRecognitionRealtime = Lprrealtime,
    [pbr::OriginalName("OfflineAnalytics", PreferredAlias = false)] OfflineAnalyticsCount = OfflineAnalytics,
    [pbr::OriginalName("OfflineAnalytics", PreferredAlias = false)] OfflineAnalyticsLicencing = OfflineAnalytics,
    /// <summary>
    /// AcfaArea and Acfaarea differ only in letter case, which C# treats as distinct names. Both
    /// hold 29, and AcfaRoom is a third name for the same code.
    /// </summary>
    [pbr::OriginalName("ACFAArea", PreferredAlias = false)] AcfaArea = Acfaarea,
    [pbr::OriginalName("ACFAArea", PreferredAlias = false)] AcfaRoom = Acfaarea,
    [pbr::OriginalName("ACFAController", PreferredAlias = false)] AcfaController = Acfacontroller,
    [pbr::OriginalName("ACFAFence", PreferredAlias = false)] AcfaFence = Acfafence,
    [pbr::OriginalName("ACFAGroupArea", PreferredAlias = false)] AcfaGroupArea = AcfagroupArea,
    [pbr::OriginalName("ACFALock", PreferredAlias = false)] AcfaLock = Acfalock,
    [pbr::OriginalName("ACFALoop", PreferredAlias = false)] AcfaLoop = Acfaloop,
    [pbr::OriginalName("ACFAReader", PreferredAlias = false)] AcfaReader = Acfareader,
    [pbr::OriginalName("ACFARelay", PreferredAlias = false)] AcfaRelay = Acfarelay,
    [pbr::OriginalName("ACFASensor", PreferredAlias = false)] AcfaSensor = Acfasensor,
    // older contract's names, for their callers (094 LicenseBusinessLayerProvider.cs, DomainRestriction.cs, LicenseRestrictionsState.cs)
    [pbr::OriginalName("ModuleVdac")] ModuleVdac = 35,
    /// <summary>
    /// This continues the run of codes from 35 (ModuleVdac) to 50 (MLD). Each of these has its own
    /// wire name and PreferredAlias left at its default, so none of them is an alias.
    /// </summary>
    [pbr::OriginalName("VideoAnalyticLine")] VideoAnalyticLine = 36,
    [pbr::OriginalName("VideoAnalyticField")] VideoAnalyticField = 37,
    [pbr::OriginalName("QuestControlledVideoAnalytics")] QuestControlledVideoAnalytics = 38,
    [pbr::OriginalName("QuestControlledSmartDetector")] QuestControlledSmartDetector = 39,
    [pbr::OriginalName("FaceDetection")] FaceDetection = 40,
    [pbr::OriginalName("UniversalDetector")] UniversalDetector = 41,
    [pbr::OriginalName("Sound")] Sound = 42,
    [pbr::OriginalName("GroupAnalytics")] GroupAnalytics = 43,
    [pbr::OriginalName("Countroller")] Countroller = 44,
    [pbr::OriginalName("NeuroTracker")] NeuroTracker = 45,
    [pbr::OriginalName("OfflineForensicEnvelope")] OfflineForensicEnvelope = 46,
    [pbr::OriginalName("LPREnhanced")] LPREnhanced = 47,
    [pbr::OriginalName("ALR")] ALR = 48,
    [pbr::OriginalName("TrackingDistanceMap")] TrackingDistanceMap = 49,
    [pbr::OriginalName("MLD")] MLD = 50,
    /// <summary>
    /// Face equals FaceDetection, 40. Its PreferredAlias = false marks FaceDetection as the name a
    /// protobuf formatter should prefer when it writes 40 by name.
    /// </summary>
    [pbr::OriginalName("FaceDetection", PreferredAlias = false)] Face = FaceDetection,
  }
	#endregion
}
