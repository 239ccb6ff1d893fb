namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects 
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.Serialization;
    using Contracts.Configuration.Camera;
    using Contracts;
    using Framework.Utility;
    using Framework.UI.Utility;

    /// <summary>
    /// Represents settings of overlay text of camera.
    /// </summary>
    [Serializable]
    public class OverlayTextSettings : SerializableObject, IOverlayTextSettings
    {
        private const string ENTRY_VERSION = "OverlayTextSettingsVersion";
        private const string ENTRY_CAMERA_NAME = "cameraName";
        private const string ENTRY_RECTS_NAME = "rects";
        private const string ENTRY_COLORS_NAME = "colors";
        private const string ENTRY_TEXTS_NAME = "texts";
        #region Implementation of IOverlayTextSettings

        /// <summary>
        /// Gets or sets the camera id.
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
        /// Dictionary of overlay text rectangles.
        /// </summary>
        /// <value>
        /// Dictionary of overlay text rectangles. The key is a unique id of overlay text. 
        /// The value is a rectangle of overlay text.
        /// </value>
        public Dictionary<string, RectangleF> Rectangles 
        { 
            get; 
            set; 
        }
        /// <summary>
        /// Dictionary of overlay text colors.
        /// </summary>
        /// <value>
        /// The Dictionary of overlay text colors. The key is a unique id of overlay text.
        /// The Value is a color of overlay text.
        /// </value>
        public Dictionary<string, Color> Colors 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Dictionary of overlay text textes.
        /// </summary>
        /// <value>
        /// The dictionary of overlay text textes. The key is a unique id of overlay text. 
        /// The value is a text overlay text.
        /// </value>
        public Dictionary<string, string> Texts 
        { 
            get; 
            set; 
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="OverlayTextSettings"/> class. 
        /// </summary>
        /// <param name="cameraName">The camera id of camera.</param>
        public OverlayTextSettings(string cameraName)
        {
            initializeSettings(cameraName, new Dictionary<string, RectangleF>(), 
                new Dictionary<string, Color>(), new Dictionary<string, string>());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OverlayTextSettings"/> class.
        /// </summary>
        /// <param name="settings">The settings to copy from.</param>
        public OverlayTextSettings(IOverlayTextSettings settings)
        {
            // The three dictionaries are copied from the source, so Clone gives an independent instance.
            initializeSettings(settings.CameraName,
                settings.Rectangles == null ? null : new Dictionary<string, RectangleF>(settings.Rectangles, settings.Rectangles.Comparer),
                settings.Colors == null ? null : new Dictionary<string, Color>(settings.Colors, settings.Colors.Comparer),
                settings.Texts == null ? null : new Dictionary<string, string>(settings.Texts, settings.Texts.Comparer));
        }
        public IOverlayTextSettings Clone()
        {
            return new OverlayTextSettings(this);
        }
        /// <summary>
        /// PermitAll accepts any stored version; a missing dictionary entry becomes an empty
        /// dictionary and a missing camera name becomes null.
        /// </summary>
        protected OverlayTextSettings(SerializationInfo info, StreamingContext context)
            : base(info, context, VersionCheck.PermitAll)
        {
            initializeSettings(info.TryGetValue<string>(ENTRY_CAMERA_NAME), 
                info.TryGetValue(ENTRY_RECTS_NAME, new Dictionary<string, RectangleF>()), 
                info.TryGetValue(ENTRY_COLORS_NAME, new Dictionary<string, Color>()), 
                info.TryGetValue(ENTRY_TEXTS_NAME, new Dictionary<string, string>()));
        }

        protected override string GetVersionEntry()
        {
            return ENTRY_VERSION;
        }

        /// <summary>
        /// The three dictionaries are stored separately and joined only by their shared overlay
        /// text ids; adding or removing an entry in one should be mirrored in the others.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(ENTRY_CAMERA_NAME, CameraName);
            info.AddValue(ENTRY_RECTS_NAME, Rectangles);
            info.AddValue(ENTRY_COLORS_NAME, Colors);
            info.AddValue(ENTRY_TEXTS_NAME, Texts);
        }
        private void initializeSettings(string cameraName,
            Dictionary<string, RectangleF> rects,
            Dictionary<string, Color> colors,
            Dictionary<string, string> texts)
        {
            CameraName = cameraName;
            Rectangles = rects;
            Colors = colors;
            Texts = texts;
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
            var settings = obj as OverlayTextSettings;
            if (settings == null)
            {
                return false;
            }
            // Keys and values are compared as separate sequences, so the result also depends on
            // both dictionaries enumerating in the same order; a null dictionary on either side
            // throws.
            return Equals(settings.CameraName, CameraName)
                && settings.Rectangles.Keys.CollectionEquals(Rectangles.Keys)
                && settings.Rectangles.Values.CollectionEquals(Rectangles.Values)
                && settings.Colors.Keys.CollectionEquals(Colors.Keys)
                && settings.Colors.Values.CollectionEquals(Colors.Values)
                && settings.Texts.Keys.CollectionEquals(Texts.Keys)
                && settings.Texts.Values.CollectionEquals(Texts.Values);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes the dictionary references, so equal instances can yield different hash codes.
            return 23
                .Hash(CameraName)
                .Hash(Rectangles)
                .Hash(Colors)
                .Hash(Texts);
        }

        /// <summary>
        /// Creates an empty Overlay text settings collection.
        /// </summary>
        /// <returns>An empty Overlay text settings collection.</returns>
        public static IOverlayTextSettings Empty()
        {
            // An empty camera name with no overlay texts represents a camera without overlay text.
            return new OverlayTextSettings(string.Empty);
        }
    }
}
