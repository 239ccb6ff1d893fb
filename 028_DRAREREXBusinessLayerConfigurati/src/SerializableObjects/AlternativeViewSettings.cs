/*
 * Pairs a camera name with up to two alternative camera names, and writes them to and reads them
 * from .NET runtime serialization under fixed entry keys. Every constructor goes through
 * initializeSettings, so the three names are set in one place whether the object is built from a
 * name, copied from another instance or rebuilt from a SerializationInfo. Equals and GetHashCode
 * both use the same three names.
 */
using System;
using System.Runtime.Serialization;
using System.Security;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;


namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
    [Serializable]
    public class AlternativeViewSettings : SerializableObject, IAlternativeViewSettings
    {
        #region Serialization

        /// <summary>
        /// These keys name the entries in the serialized form, so data written under one key is not
        /// found if that key's text changes.
        /// </summary>
        private const string ENTRY_VERSION = "alternativeViewSettingsVersion";
        private const string ENTRY_CAMERA_NAME = "cameraName";
        private const string ENTRY_ALTERNATIVE_CAMERA_NAME = "alternativeCameraName";
        private const string ENTRY_SECOND_ALTERNATIVE_CAMERA_NAME = "secondAlternativeCameraName";

        public string CameraName { get; set; }
        public string AlternativeCameraName { get; set; }
        public string SecondAlternativeCameraName { get; set; }

        #endregion // Serialization

        public AlternativeViewSettings(string cameraName)
        {
            // A camera built from its name alone has empty strings, not null, for both
            // alternatives.
            initializeSettings(cameraName, string.Empty, string.Empty);
        }

        public AlternativeViewSettings(AlternativeViewSettings settings)
        {
            // Only the three strings are copied, and strings are immutable, so the copy and the
            // source share nothing that can change.
            initializeSettings(settings.CameraName, settings.AlternativeCameraName, settings.SecondAlternativeCameraName);
        }

        #region ICloneable Members

        public IAlternativeViewSettings Clone()
        {
            return new AlternativeViewSettings(this);
        }

        #endregion

        #region Serialization

        protected AlternativeViewSettings(SerializationInfo info, StreamingContext context)
            : base(info, context, VersionCheck.ExactMatch)
        {
            // The camera name is read with no fallback, while both alternatives pass String.Empty
            // as their fallback value.
            initializeSettings(
                info.TryGetValue<string>(ENTRY_CAMERA_NAME),
                info.TryGetValue(ENTRY_ALTERNATIVE_CAMERA_NAME, String.Empty),
                info.TryGetValue(ENTRY_SECOND_ALTERNATIVE_CAMERA_NAME, String.Empty));
        }

        protected override string GetVersionEntry()
        {
            return ENTRY_VERSION;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base data is written before this class's own three entries.
            base.GetObjectData(info, context);
            info.AddValue(ENTRY_CAMERA_NAME, CameraName);
            info.AddValue(ENTRY_ALTERNATIVE_CAMERA_NAME, AlternativeCameraName);
            info.AddValue(ENTRY_SECOND_ALTERNATIVE_CAMERA_NAME, SecondAlternativeCameraName);
        }

        #endregion // Serialization

        private void initializeSettings(string cameraName, string alternativeCameraName, string secondAlternativeCameraName)
        {
            CameraName = cameraName;
            AlternativeCameraName = alternativeCameraName;
            SecondAlternativeCameraName = secondAlternativeCameraName;
        }

        public override bool Equals(object obj)
        {
            var o = obj as AlternativeViewSettings;
            if (o == null)
            {
                return false;
            }
            // Static object.Equals accepts a null camera name, and string == compares by value, so
            // two instances holding "Cam1", "", "" are equal.
            return Equals(o.CameraName, CameraName) && o.AlternativeCameraName == AlternativeCameraName &&
                   o.SecondAlternativeCameraName == SecondAlternativeCameraName;
        }


        public override int GetHashCode()
        {
            // Starting from SEED, the names are folded in a fixed order: camera, alternative, then
            // second alternative.
            return HashCodeUtility.Hash(
                HashCodeUtility.Hash(
                    HashCodeUtility.Hash(HashCodeUtility.SEED, CameraName),
                    AlternativeCameraName),
                SecondAlternativeCameraName);
        }

        /// <summary>
        /// Each call returns a new instance with all three names empty.
        /// </summary>
        public static IAlternativeViewSettings Empty()
        {
            return new AlternativeViewSettings(string.Empty);
        }
    }
}
