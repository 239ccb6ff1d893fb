using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Configurator
{
    /// <summary>
    /// Type of a configuration unit, by the type name the server gives it (the "Type" part of a unit's
    /// name, e.g. "DeviceIpint"). Names compare ignoring case; None is the empty name.
    /// </summary>
    public readonly struct UnitType : IEquatable<UnitType>
    {
        public static readonly UnitType None = (UnitType)string.Empty;
        public static readonly UnitType VideoChannel = (UnitType)"VideoChannel";
        public static readonly UnitType DeviceIpint = (UnitType)"DeviceIpint";
        public static readonly UnitType Node = (UnitType)"Node";
        public static readonly UnitType VideoStreaming = (UnitType)"VideoStreaming";
        public static readonly UnitType VisualElement = (UnitType)"VisualElement";
        public static readonly UnitType PrivacyMask = (UnitType)"PrivacyMask";
        public static readonly UnitType Domain = (UnitType)"Domain";
        public static readonly UnitType Archive = (UnitType)"Archive";
        public static readonly UnitType ArchiveVolume = (UnitType)"ArchiveVolume";
        public static readonly UnitType ArchiveContext = (UnitType)"ArchiveContext";
        public static readonly UnitType Plugin = (UnitType)"Plugin";
        public static readonly UnitType Detector = (UnitType)"Detector";
        public static readonly UnitType DetectorEx = (UnitType)"DetectorEx";
        public static readonly UnitType AvDetector = (UnitType)"AvDetector";
        public static readonly UnitType AppDataDetector = (UnitType)"AppDataDetector";

        /// <summary>The types of detector units (their callers take them as a list, e.g. the factories of a camera's detectors).</summary>
        public static readonly UnitType[] Detectors = { Detector, DetectorEx, AvDetector, AppDataDetector };

        public static readonly UnitType Microphone = (UnitType)"Microphone";
        public static readonly UnitType Telemetry = (UnitType)"Telemetry";
        public static readonly UnitType RealtimeRecognizer = (UnitType)"RealtimeRecognizer";
        public static readonly UnitType RealtimeRecognizerExternal = (UnitType)"RealtimeRecognizerExternal";
        public static readonly UnitType GlobalTracker = (UnitType)"GlobalTracker";
        public static readonly UnitType GlobalTrackerSource = (UnitType)"GlobalTrackerSource";
        public static readonly UnitType Script = (UnitType)"Script";
        public static readonly UnitType IoDevice = (UnitType)"IoDevice";
        public static readonly UnitType AudioMonitor = (UnitType)"AudioMonitor";
        public static readonly UnitType EmailModule = (UnitType)"EmailModule";
        public static readonly UnitType Replication = (UnitType)"Replication";
        public static readonly UnitType Tracker = (UnitType)"Tracker";
        public static readonly UnitType TextEventSource = (UnitType)"TextEventSource";
        public static readonly UnitType Ray = (UnitType)"Ray";
        public static readonly UnitType Speaker = (UnitType)"Speaker";
        public static readonly UnitType MMExportAgent = (UnitType)"MMExportAgent";
        public static readonly UnitType EmbeddedStorage = (UnitType)"EmbeddedStorage";
        public static readonly UnitType FormatLink = (UnitType)"FormatLink";
        public static readonly UnitType IpServer = (UnitType)"IpServer";
        public static readonly UnitType Relay = (UnitType)"Relay";
        public static readonly UnitType Root = (UnitType)"Root";
        public static readonly UnitType OfflineAnalytics = (UnitType)"OfflineAnalytics";
        public static readonly UnitType VmdaDb = (UnitType)"VmdaDb";
        public static readonly UnitType HttpServer = (UnitType)"HttpServer";
        public static readonly UnitType HeatMap = (UnitType)"HeatMap";
        public static readonly UnitType Acfa = (UnitType)"ACFA";
        public static readonly UnitType AcfaController = (UnitType)"ACFAController";
        public static readonly UnitType AcfaLoop = (UnitType)"ACFALoop";
        public static readonly UnitType AcfaReader = (UnitType)"ACFAReader";
        public static readonly UnitType AcfaSensor = (UnitType)"ACFASensor";
        public static readonly UnitType AcfaRelay = (UnitType)"ACFARelay";
        public static readonly UnitType AcfaLock = (UnitType)"ACFALock";
        public static readonly UnitType AcfaArea = (UnitType)"ACFAArea";
        public static readonly UnitType AcfaGroupArea = (UnitType)"ACFAGroupArea";
        public static readonly UnitType AcfaFence = (UnitType)"ACFAFence";

        /// <summary>The same as Acfa, under the name some callers use.</summary>
        public static readonly UnitType ACFA = Acfa;

        /// <summary>The units an access-control system is made of, below the system itself.</summary>
        public static readonly IReadOnlyCollection<UnitType> AcfaDevices = new[] { AcfaController, AcfaLoop, AcfaReader, AcfaSensor, AcfaRelay, AcfaLock, AcfaArea, AcfaGroupArea, AcfaFence };

        /// <summary>The same as AcfaDevices.</summary>
        public static readonly IReadOnlyCollection<UnitType> ACFADevices = AcfaDevices;

        private readonly string _value;

        private UnitType(string value)
        {
            _value = value ?? string.Empty;
        }

        public static explicit operator UnitType(string value) => new UnitType(value);

        public static implicit operator string(UnitType value) => value._value ?? string.Empty;

        public static bool operator ==(UnitType left, UnitType right) => left.Equals(right);

        public static bool operator !=(UnitType left, UnitType right) => !left.Equals(right);

        public bool Equals(UnitType other) => string.Equals(_value ?? string.Empty, other._value ?? string.Empty, StringComparison.OrdinalIgnoreCase);

        public override bool Equals(object obj) => obj is UnitType other && Equals(other);

        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(_value ?? string.Empty);

        public override string ToString() => _value ?? string.Empty;
    }
}
