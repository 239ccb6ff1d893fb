namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
    using System;
    using System.Runtime.Serialization;
    using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
    using DRAREREX.Framework.Utility;
    using IAlternativeViewSettings = DRAREREX.BusinessLayer.Contracts.Configuration.Camera.IAlternativeViewSettings;

    /// <summary>
    /// Serializable alternative view settings.
    /// </summary>
    [Serializable]
    public class AlternativeViewSettings : SerializableObject, IAlternativeViewSettings
    {
        #region Constants
        /// <summary>
        /// Serialization key for Version.
        /// </summary>
        private const string ENTRY_VERSION = "alternativeViewSettingsVersion";

        /// <summary>
        /// Serialization key for cameraName.
        /// </summary>
        private const string ENTRY_CAMERA_NAME = "cameraName";

        /// <summary>
        /// Serialization key for alternativeCameraName.
        /// </summary>
        private const string ENTRY_ALTERNATIVE_CAMERA_NAME = "alternativeCameraName";

        /// <summary>
        /// Serialization key for secondAlternativeCameraName.
        /// </summary>
        private const string ENTRY_SECOND_ALTERNATIVE_CAMERA_NAME = "secondAlternativeCameraName";
        #endregion Constants

        #region Public Properties

        /// <summary>
        /// Original Camera name.
        /// </summary>
        public string CameraName { get; set; }

        /// <summary>
        /// Alternative camera name.
        /// </summary>
        public string AlternativeCameraName { get; set; }

        /// <summary>
        /// Second alternative camera name.
        /// </summary>
        public string SecondAlternativeCameraName { get; set; }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AlternativeViewSettings"/> class.
        /// </summary>
        /// <param name="cameraName">Camera name.</param>
        public AlternativeViewSettings(string cameraName)
        {
            // New settings start with both alternatives empty, not null.
            initializeSettings(cameraName, String.Empty, String.Empty);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlternativeViewSettings"/> class.
        /// </summary>
        /// <param name="settings"></param>
        public AlternativeViewSettings(AlternativeViewSettings settings)
        {
            // Copies the three strings; strings are immutable, so the copy shares no mutable
            // state.
            initializeSettings(settings.CameraName, settings.AlternativeCameraName, settings.SecondAlternativeCameraName);
        }

        /// <summary>
        /// Make a deep copy of alternative view settings.
        /// </summary>
        /// <returns>The copy of alternative view settings.</returns>
        public IAlternativeViewSettings Clone()
        {
            return new AlternativeViewSettings(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlternativeViewSettings"/> class represented by a structured serialization decription.
        /// </summary>
        /// <param name="info">Serialization info structure.</param>
        /// <param name="context">Streaming context structure.</param>
        protected AlternativeViewSettings(SerializationInfo info, StreamingContext context)
            : base(info, context, VersionCheck.LESS_OR_EQUAL)
        {
            // The camera name may come back null if absent; the alternatives default to empty
            // strings.
            initializeSettings(info.TryGetValue<string>(ENTRY_CAMERA_NAME),
                info.TryGetValue(ENTRY_ALTERNATIVE_CAMERA_NAME, String.Empty),
                info.TryGetValue(ENTRY_SECOND_ALTERNATIVE_CAMERA_NAME, String.Empty));
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// No GetSerializationVersion override is shown, so the base class supplies the version
        /// written and checked.
        /// </summary>
        protected override string GetVersionEntry()
        {
            return ENTRY_VERSION;
        }

        /// <summary>
        /// Writes this instance down into serialization environment.
        /// </summary>
        /// <param name="info">Serialization info structure.</param>
        /// <param name="context">Streaming context structure.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Null names are written as null and read back as null, not as the empty default.
            info.AddValue(ENTRY_CAMERA_NAME, CameraName);
            info.AddValue(ENTRY_ALTERNATIVE_CAMERA_NAME, AlternativeCameraName);
            info.AddValue(ENTRY_SECOND_ALTERNATIVE_CAMERA_NAME, SecondAlternativeCameraName);
        }

        #region private methods

        private void initializeSettings(string cameraName, string alternativeCameraName, string secondAlternativeCameraName)
        {
            CameraName = cameraName;
            AlternativeCameraName = alternativeCameraName;
            SecondAlternativeCameraName = secondAlternativeCameraName;
        }
        #endregion private methods
        #endregion Methods

        #region IEquatable members

        /// <summary>
        /// Compares with another object to determine wheteher they are equal.
        /// </summary>
        /// <param name="obj">Object to compare.</param>
        /// <returns><see langword="true"/> if obj is equal to this, otherwise <see langword="false"/>.</returns>
        public override bool Equals(object obj)
        {
            var other = obj as AlternativeViewSettings;
            if (other == null)
            {
                return false;
            }

            // Equality is ordinal on all three names; null and empty strings are unequal.
            return Equals(other.CameraName, CameraName)
                && other.AlternativeCameraName == AlternativeCameraName
                && other.SecondAlternativeCameraName == SecondAlternativeCameraName;
        }

        public override int GetHashCode()
        {
            // Hashes the same three fields Equals compares, in a fixed order.
            return HashCodeUtility.Hash(HashCodeUtility.Hash(HashCodeUtility.Hash(HashCodeUtility.SEED, CameraName), AlternativeCameraName), SecondAlternativeCameraName);
        }
        #endregion IEquatable members

        #region Static members
        /// <summary>
        /// Returns a new instance each call with an empty camera name.
        /// </summary>
        public static IAlternativeViewSettings Empty()
        {
            return new AlternativeViewSettings(String.Empty);
        }
        #endregion Static members
    }
}
