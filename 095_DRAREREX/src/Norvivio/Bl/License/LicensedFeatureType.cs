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
    /// The numbers are the protobuf wire values and are not in list order: DeviceNvr is 27, placed
    /// above after DeviceNvr16. Neither existing numbers nor names may change.
    /// </summary>
    [pbr::OriginalName("FaceRecognizerChannelBinding")] FaceRecognizerChannelBinding = 5,
    [pbr::OriginalName("FaceTracker")] FaceTracker = 6,
    /// <summary>
    /// - Распознаватель LPR
    /// </summary>
    [pbr::OriginalName("LPRDetector")] Lprdetector = 7,
    /// <summary>
    /// No member takes 27 here because DeviceNvr already holds it. A new feature needs a free
    /// number above 34 and below 9999.
    /// </summary>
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
    [pbr::OriginalName("ACFAReader")] Acfareader = 24,
    [pbr::OriginalName("ACFASensor")] Acfasensor = 25,
    [pbr::OriginalName("ACFAFence")] Acfafence = 26,
    /// <summary>
    /// Acfa is 28, after 27 was given to DeviceNvr, so the ACFA group of values is not one unbroken
    /// range.
    /// </summary>
    [pbr::OriginalName("ACFA")] Acfa = 28,
    [pbr::OriginalName("ACFAArea")] Acfaarea = 29,
    [pbr::OriginalName("ACFAController")] Acfacontroller = 30,
    [pbr::OriginalName("ACFAGroupArea")] AcfagroupArea = 31,
    [pbr::OriginalName("ACFALock")] Acfalock = 32,
    [pbr::OriginalName("ACFALoop")] Acfaloop = 33,
    [pbr::OriginalName("ACFARelay")] Acfarelay = 34,
    /// <summary>
    /// 9999 stands apart from the real features, so feature numbers can keep growing without
    /// reaching it.
    /// </summary>
    [pbr::OriginalName("UNKNOWN_LICENSED_FEATURE_TYPE")] UnknownLicensedFeatureType = 9999,
  }
	#endregion
}
