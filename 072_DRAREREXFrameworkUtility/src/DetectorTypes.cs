using System;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// A detector's type name as the server gives it (IDetector.TypeName, Detector.Type), compared by name: a type
    /// name string converts to it explicitly, and it converts back to its string. The names are the ones the
    /// callers compare against; each stands for itself.
    /// </summary>
    public struct DetectorTypes : IEquatable<DetectorTypes>
    {
        public static readonly DetectorTypes MotionDetected = new DetectorTypes(nameof(MotionDetected));
        public static readonly DetectorTypes NeuroTracker = new DetectorTypes(nameof(NeuroTracker));
        public static readonly DetectorTypes NeuroCounter = new DetectorTypes(nameof(NeuroCounter));
        public static readonly DetectorTypes BlipDetector = new DetectorTypes(nameof(BlipDetector));
        public static readonly DetectorTypes QueueDetector = new DetectorTypes(nameof(QueueDetector));
        public static readonly DetectorTypes WaterLevelDetector = new DetectorTypes(nameof(WaterLevelDetector));
        public static readonly DetectorTypes PeopleCounter = new DetectorTypes(nameof(PeopleCounter));
        public static readonly DetectorTypes LostObject = new DetectorTypes(nameof(LostObject));
        public static readonly DetectorTypes SceneDescription = new DetectorTypes(nameof(SceneDescription));
        public static readonly DetectorTypes TamperingDetector = new DetectorTypes(nameof(TamperingDetector));
        public static readonly DetectorTypes OnBoard = new DetectorTypes(nameof(OnBoard));
        public static readonly DetectorTypes BarcodeDecoded = new DetectorTypes(nameof(BarcodeDecoded));

        private readonly string _name;

        private DetectorTypes(string name)
        {
            _name = name;
        }

        public static explicit operator DetectorTypes(string name) => new DetectorTypes(name);

        public static implicit operator string(DetectorTypes type) => type._name;

        public static bool operator ==(DetectorTypes left, DetectorTypes right) => left.Equals(right);

        public static bool operator !=(DetectorTypes left, DetectorTypes right) => !left.Equals(right);

        public bool Equals(DetectorTypes other) => string.Equals(_name, other._name, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is DetectorTypes other && Equals(other);

        public override int GetHashCode() => _name?.GetHashCode() ?? 0;

        public override string ToString() => _name ?? string.Empty;
    }
}
