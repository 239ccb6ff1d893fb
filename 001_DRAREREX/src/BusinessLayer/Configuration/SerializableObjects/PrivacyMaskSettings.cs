using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.Utility;
using System.Runtime.Serialization;

namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
    /// <summary>
    /// PrivacyMaskSettings class represents privacy mask settings.
    /// </summary>
    [Serializable]
    public class PrivacyMaskSettings : SerializableObject, IPrivacyMaskSettings
    {
        #region Constants

        /// <summary>
        /// Serialization entry which contain serialization format version.
        /// </summary>
        private const String ENTRY_VERSION = "PrivacyMaskSettingsVersion";

        /// <summary>
        /// Serialization entry which contain camera name 
        /// for which the privacy mask will be used.
        /// </summary>
        private const String ENTRY_CAMERA_NAME = "cameraName";

        /// <summary>
        /// Serialization entry which contain privacy masks.
        /// </summary>
        private const String ENTRY_MASKS_NAME = "masks";

        /// <summary>
        /// Serialization entry which contain privacy masks' types.
        /// </summary>
        private const String ENTRY_MASKTYPES_NAME = "maskTypes";
        #endregion

        #region Instance Members

        /// <summary>
        /// Gets or sets the camera name for which privacy mask setting will be used.
        /// </summary>
        public String CameraName { get; set; }

        /// <summary>
        /// Gets or sets the privacy masks (in the world coordinates).
        /// </summary>
        public Dictionary<String, List<PointF>> Masks { get; set; }

        /// <summary>
        /// Gets or sets the privacy masks' types.
        /// </summary>
        public Dictionary<String, int> MaskTypes { get; set; }

        #endregion

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="cameraName">Ccamera name for which the privacy mask will be used.</param>
        public PrivacyMaskSettings(String cameraName)
        {
            // Each new instance gets its own empty mask and type dictionaries.
            initializeSettings(cameraName, new Dictionary<string, List<PointF>>(), new Dictionary<string, int>());
        }

        /// <summary>
        ///  Clone constructor.
        /// </summary>
        /// <param name="settings">Source settings.</param>
        public PrivacyMaskSettings(IPrivacyMaskSettings settings)
        {
            // The clone gets its own copies of the source's dictionaries and point lists. MaskTypes is replaced only when
            // initializeSettings finds that its count differs from Masks.
            initializeSettings(settings.CameraName,
                settings.Masks.ToDictionary(kvp => kvp.Key, kvp => kvp.Value == null ? null : new List<PointF>(kvp.Value), settings.Masks.Comparer),
                new Dictionary<string, int>(settings.MaskTypes, settings.MaskTypes.Comparer));
        }

        /// <summary>
        ///  Cloning operator.
        /// </summary>
        /// <returns>Copy of itself</returns>
        public IPrivacyMaskSettings Clone()
        {
            return new PrivacyMaskSettings(this);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">serialization context</param>
        protected PrivacyMaskSettings(SerializationInfo info, StreamingContext context)
			: base(info, context, VersionCheck.LESS_OR_EQUAL)
		{
            // Missing entries become empty dictionaries. Data with masks but no stored types ends
            // up with type 0 for every mask through initializeSettings.
            initializeSettings(info.TryGetValue<String>(ENTRY_CAMERA_NAME), 
                info.TryGetValue<Dictionary<string, List<PointF>>>(ENTRY_MASKS_NAME, new Dictionary<string, List<PointF>>()),
                info.TryGetValue<Dictionary<string, int>>(ENTRY_MASKTYPES_NAME, new Dictionary<string, int>()));
        }
        #endregion

        #region Serialization and Comparison

        /// <summary>
        /// Gets the name of the entry holding serialization format version.
        /// </summary>
        /// <returns>name of version entry</returns>
        protected override String GetVersionEntry()
        {
            return ENTRY_VERSION;
        }

        /// <summary>
        /// Fills up the serialization info object.
        /// </summary>
        /// <param name="info">Serialization info object</param>
        /// <param name="context">Serialization context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(ENTRY_CAMERA_NAME, CameraName);
            info.AddValue(ENTRY_MASKS_NAME, Masks);
            info.AddValue(ENTRY_MASKTYPES_NAME, MaskTypes);   
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Initializes the fields of class.
        /// </summary>
        /// <param name="cameraName">Camera name.</param>
        /// <param name="masks">Privacy masks.</param>
        /// <param name="maskTypes">Mask types.</param>
        private void initializeSettings(String cameraName, Dictionary<String, List<PointF>> masks, Dictionary<String, int> maskTypes)
        {
            CameraName = cameraName;
            Masks = masks;
            MaskTypes = maskTypes;
            // MaskTypes must have as many entries as Masks. When the counts differ, all stored
            // types are dropped and every mask gets type 0. For example, 3 masks with 2 types
            // gives three types of 0. Equal counts with different keys are kept as given.
            if (masks.Count != maskTypes.Count)
            {
                MaskTypes = new Dictionary<string, int>(masks.Count);
                foreach (var kvp in Masks)
                {
                    MaskTypes[kvp.Key] = 0;
                }
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Compare this instance to a specified object and returns an indication of their relative values.
        /// </summary>
        /// <param name="obj">An object to compare, or null.</param>
        /// <returns>true, if the values are equal, false otherwise.</returns>
        public override bool Equals(object obj)
        {
           // Point lists are checked only after the name, the mask keys and the type keys and
           // values have all matched.
           var settings = obj as PrivacyMaskSettings;
           if (settings == null)
           {
               return false;
           }

           Boolean res = Equals(settings.CameraName, CameraName) &&
                CollectionHelper.CollectionEquals(settings.Masks.Keys, Masks.Keys) &&
                CollectionHelper.CollectionEquals(settings.MaskTypes.Keys, MaskTypes.Keys) &&
                CollectionHelper.CollectionEquals(settings.MaskTypes.Values, MaskTypes.Values);
           if (res)
           {
               // The two value collections are walked side by side, so each point list is compared
               // with the one in the same enumeration position on the other side.
               Dictionary<String, List<PointF>>.ValueCollection.Enumerator setValues= settings.Masks.Values.GetEnumerator();
               Dictionary<String, List<PointF>>.ValueCollection.Enumerator thisValues= Masks.Values.GetEnumerator();
               // The loop ends as soon as either side has no more lists.
               while (setValues.MoveNext() && thisValues.MoveNext())
	           {
                   if(!CollectionHelper.CollectionEquals(setValues.Current, thisValues.Current))
                   {
                       return false;
                   }
	           }
           }
           return res;
        }

       /// <summary>
        /// Returns the hash code.
        /// </summary>
        /// <returns>returns the hash code</returns>
        public override int GetHashCode()
        {
            // The hash starts from SEED and folds in the name, the masks and the types, the same
            // members Equals compares.
            return HashCodeUtility.Hash(HashCodeUtility.Hash(HashCodeUtility.Hash(HashCodeUtility.SEED, CameraName), Masks), MaskTypes);
        }

        /// <summary>
        ///  Returns empty settings.
        /// </summary>
        public static IPrivacyMaskSettings Empty()
        {
            // Each call builds a new instance with no masks.
            return new PrivacyMaskSettings(String.Empty);
        }

        #endregion
    }
}
