using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.Utility;
using System.Runtime.Serialization;

namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
    /// <summary>
    /// OverlayTextSettings class represents overlay text settings.
    /// </summary>
    [Serializable]
    public class OverlayTextSettings : SerializableObject, IOverlayTextSettings
    {
        #region Constants

        /// <summary>
        /// Serialization entry which contain serialization format version.
        /// </summary>
        private const String ENTRY_VERSION = "OverlayTextSettingsVersion";

        /// <summary>
        /// Serialization entry which contain camera name 
        /// for which the overlay text will be used.
        /// </summary>
        private const String ENTRY_CAMERA_NAME = "cameraName";

        /// <summary>
        /// Serialization entry which contain overlay text rectangles.
        /// </summary>
        private const String ENTRY_RECTS_NAME = "rects";

        /// <summary>
        /// Serialization entry which contain overlay text colors.
        /// </summary>
        private const String ENTRY_COLORS_NAME = "colors";

        /// <summary>
        /// Serialization entry which contain overlay texts.
        /// </summary>
        private const String ENTRY_TEXTS_NAME = "texts";

        #endregion

        #region Instance Members

        /// <summary>
        /// Gets or sets the camera name for which the overlay text setting will be used.
        /// </summary>
        public String CameraName { get; set; }

        /// <summary>
        /// Gets or sets the overlay text rectangles (in the world coordinates).
        /// </summary>
        public Dictionary<String, RectangleF> Rectangles { get; set; }

        /// <summary>
        /// Gets or sets the overlay text colors.
        /// </summary>
        public Dictionary<String, Color> Colors { get; set; }

        /// <summary>
        /// Gets or sets the overlay text values.
        /// </summary>
        public Dictionary<String, String> Texts { get; set; }

        #endregion

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="cameraName">Ccamera name for which the overlay text will be used.</param>
        public OverlayTextSettings(String cameraName)
        {
            // Each new instance gets its own three empty dictionaries.
            initializeSettings(cameraName, new Dictionary<string, RectangleF>(), new Dictionary<string, Color>(), new Dictionary<string, string>());
        }

        /// <summary>
        ///  Clone constructor.
        /// </summary>
        /// <param name="settings">Source settings.</param>
        public OverlayTextSettings(IOverlayTextSettings settings)
        {
            // The clone gets its own copies of the three dictionaries, so a change made through
            // one is not seen by the other.
            initializeSettings(settings.CameraName,
                settings.Rectangles == null ? null : new Dictionary<String, RectangleF>(settings.Rectangles, settings.Rectangles.Comparer),
                settings.Colors == null ? null : new Dictionary<String, Color>(settings.Colors, settings.Colors.Comparer),
                settings.Texts == null ? null : new Dictionary<String, String>(settings.Texts, settings.Texts.Comparer));
        }

        /// <summary>
        ///  Cloning operator.
        /// </summary>
        /// <returns>Copy of itself</returns>
        public IOverlayTextSettings Clone()
        {
            return new OverlayTextSettings(this);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">serialization context</param>
        protected OverlayTextSettings(SerializationInfo info, StreamingContext context)
            : base(info, context, VersionCheck.LESS_OR_EQUAL)
        {
            // Data lacking any of the three collections gets an empty dictionary for it, so all
            // three are non-null after loading.
            initializeSettings(info.TryGetValue<String>(ENTRY_CAMERA_NAME), 
                info.TryGetValue<Dictionary<string, RectangleF>>(ENTRY_RECTS_NAME, new Dictionary<string, RectangleF>()),
                info.TryGetValue<Dictionary<string, Color>>(ENTRY_COLORS_NAME, new Dictionary<string, Color>()),
                info.TryGetValue<Dictionary<string, String>>(ENTRY_TEXTS_NAME, new Dictionary<string, String>())
                );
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
            info.AddValue(ENTRY_RECTS_NAME, Rectangles);
            info.AddValue(ENTRY_COLORS_NAME, Colors);   
            info.AddValue( ENTRY_TEXTS_NAME, Texts);
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Initializes the fields of class.
        /// </summary>
        /// <param name="cameraName">Camera name.</param>
        /// <param name="rects">Overlay text rectangles.</param>
        /// <param name="colors">Overlay text colors.</param>
        /// <param name="texts">Overlay texts.</param>
        private void initializeSettings(String cameraName, Dictionary<String, RectangleF> rects, 
            Dictionary<String, Color> colors, Dictionary<String, String> texts)
        {
            CameraName = cameraName;
            Rectangles = rects;
            Colors = colors;
            Texts = texts;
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
            // Each dictionary is compared as two separate collections, its keys and its values,
            // rather than as key/value pairs. What counts as equal follows
            // CollectionHelper.CollectionEquals.
            var settings = obj as OverlayTextSettings;
            if (settings == null)
            {
                return false;
            }
             
            return Equals(settings.CameraName, CameraName) && 
                CollectionHelper.CollectionEquals(settings.Rectangles.Keys, Rectangles.Keys) && 
                CollectionHelper.CollectionEquals(settings.Rectangles.Values, Rectangles.Values) && 
                CollectionHelper.CollectionEquals(settings.Colors.Keys, Colors.Keys) && 
                CollectionHelper.CollectionEquals(settings.Colors.Values, Colors.Values) && 
               CollectionHelper.CollectionEquals(settings.Texts.Keys, Texts.Keys) && 
                CollectionHelper.CollectionEquals(settings.Texts.Values, Texts.Values); 
        }

        /// <summary>
        /// Returns the hash code.
        /// </summary>
        /// <returns>returns the hash code</returns>
        public override int GetHashCode()
        {
            // The hash starts from SEED and folds in the name and then each dictionary, over the
            // same four members that Equals compares.
            return HashCodeUtility.Hash(HashCodeUtility.Hash(HashCodeUtility.Hash(HashCodeUtility.Hash(HashCodeUtility.SEED, CameraName), Rectangles), Colors), Texts);
        }

        /// <summary>
        ///  Returns empty settings.
        /// </summary>
        public static IOverlayTextSettings Empty()
        {
            // Each call builds a new instance with empty collections.
            return new OverlayTextSettings(String.Empty);
        }

        #endregion
    }
}
