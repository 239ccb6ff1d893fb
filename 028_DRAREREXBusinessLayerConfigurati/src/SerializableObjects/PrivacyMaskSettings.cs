namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects 
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.Serialization;
    using Contracts.Configuration.Camera;
    using Contracts;
    using Framework.Utility;
    using Framework.UI.Utility;

    /// <summary>
    /// Represents settings of privacy mask of camera.
    /// </summary>
    [Serializable]
    public class PrivacyMaskSettings : SerializableObject, IPrivacyMaskSettings
    {
        private const int SERIALIZATION_VERSION = 1;
        private const string ENTRY_VERSION = "PrivacyMaskSettingsVersion";
        private const string ENTRY_CAMERA_NAME = "cameraName";
        private const string ENTRY_MASKS_NAME = "masks";
        #region Implementation of IPrivacyMaskSettings

        /// <summary>
        /// Gets the camera id.
        /// </summary>
        /// <value>
        /// The camera id.
        /// </value>
        public string CameraName 
        { 
            get; 
            set; 
        }
        /// <summary>
        /// Gets or sets the dictionary of rectangles.
        /// </summary>
        /// <value>
        /// The dictionary of rectangles. The key is a timestamp where the rectangles was set, 
        /// the value is a list of points representing a rectangle.
        /// </value>
        public Dictionary<string,List<PointF>> Masks 
        { 
            get; 
            set; 
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PrivacyMaskSettings"/> class. 
        /// </summary>
        /// <param name="cameraName">The camera id of camera.</param>
        public PrivacyMaskSettings(string cameraName)
        {
            initializeSettings(cameraName, new Dictionary<string, List<PointF>>());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrivacyMaskSettings"/> class.
        /// </summary>
        /// <param name="settings">The settings to copy from.</param>
        public PrivacyMaskSettings(IPrivacyMaskSettings settings)
        {
            // The copy gets its own Masks dictionary and point lists, so Clone returns an object
            // whose masks do not change with the original's.
            initializeSettings(settings.CameraName,
                settings.Masks?.ToDictionary(kv => kv.Key, kv => kv.Value?.ToList(), settings.Masks.Comparer));
        }
        protected override int GetSerializationVersion()
        {
            return SERIALIZATION_VERSION;
        }
        public IPrivacyMaskSettings Clone()
        {
            return new PrivacyMaskSettings(this);
        }
        /// <summary>
        /// PermitAll accepts any stored version; missing entries fall back to a null camera name
        /// and an empty mask dictionary.
        /// </summary>
        protected PrivacyMaskSettings(SerializationInfo info, StreamingContext context)
            : base(info, context, VersionCheck.PermitAll)
        {
            initializeSettings(info.TryGetValue<string>(ENTRY_CAMERA_NAME), 
                info.TryGetValue(ENTRY_MASKS_NAME, new Dictionary<string, List<PointF>>()));
        }
        protected override string GetVersionEntry()
        {
            return ENTRY_VERSION;
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(ENTRY_CAMERA_NAME, CameraName);
            info.AddValue(ENTRY_MASKS_NAME, Masks);
        }

        private void initializeSettings(string cameraName,
            Dictionary<string, List<PointF>> masksDictionary)
        {
            CameraName = cameraName;
            Masks = masksDictionary;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="System.Object" /> is equal to this instance;
        /// otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var settings = obj as PrivacyMaskSettings;
            if (settings == null)
            {
                return false;
            }

            // Keys are compared first; values are then walked pairwise in each dictionary's
            // enumeration order, so equality also depends on both dictionaries yielding keys in
            // the same order.
            var equals = Equals(settings.CameraName, CameraName)
                && settings.Masks.Keys.CollectionEquals(Masks.Keys);

            // A null Masks on either side throws here rather than returning false.
            if (equals)
            {
                var objectValuesEn = settings.Masks.Values.GetEnumerator();
                var thisValuesEn = Masks.Values.GetEnumerator();

                // The loop stops at the shorter sequence; equal key collections make the counts
                // equal, so all pairs are checked.
                while (objectValuesEn.MoveNext() 
                    && thisValuesEn.MoveNext())
                {
                    if (!objectValuesEn.Current.CollectionEquals(
                        thisValuesEn.Current))
                    {
                        return false;
                    }
                }
            }

            return equals;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses the dictionary itself, not its contents, so two instances that Equals
            // reports equal can hash differently.
            return 23
                .Hash(CameraName)
                .Hash(Masks);
        }

        /// <summary>
        /// Creates an empty privacy Masks settings collection.
        /// </summary>
        /// <returns>An empty privacy Masks settings collection.</returns>
        public static IPrivacyMaskSettings Empty()
        {
            // An empty camera name with no masks stands for a camera without privacy masks.
            return new PrivacyMaskSettings(string.Empty);
        }
    }
}
