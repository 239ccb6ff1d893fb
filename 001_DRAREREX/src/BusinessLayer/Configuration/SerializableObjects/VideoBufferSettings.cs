using System;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
    /// <summary>
    /// VideoBufferSettings class represents video buffer settings.
    /// </summary>
    [Serializable]
    public class VideoBufferSettings : SerializableObject, IVideoBufferSettings
    {
        #region Constants

        /// <summary>
        /// Serialization entry which contain serialization format version.
        /// </summary>
        private const String ENTRY_VERSION = "videoBufferSettingsVersion";

        /// <summary>
        /// Serialization entry which contain camera name 
        /// for which the video buffer will be used.
        /// </summary>
        private const String ENTRY_CAMERA_NAME = "cameraName";
        
        /// <summary>
        /// Serialization entry which contain size of video buffer.
        /// </summary>
        private const String ENTRY_BUFFER_SIZE = "videoBufferSize";

        /// <summary>
        /// Size of video buffer in seconds.
        /// </summary>
        private const Int32 DEFAULT_BUFFER_SIZE = 0;

        #endregion

        #region Instance Members

        /// <summary>
        /// Gets or sets the camera name for which the video buffer setting will be used.
        /// </summary>
        public String CameraName { get; set; }

        /// <summary>
        /// Gets or sets the size of video buffer in seconds.
        /// </summary>
        public UInt32 BufferSize {  get; set; }

        /// <summary>
        /// Determines whether buffer activated or not
        /// </summary>
        public Boolean IsActive()
        {
            // A size of 0 means buffering is off, and that is the default for a new camera.
            return BufferSize != 0;
        }

        #endregion

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="cameraName">Ccamera name for which the video buffer will be used.</param>
        public VideoBufferSettings(String cameraName)
        {
            // The Int32 constant converts to UInt32 only because it is a non-negative constant. A
            // negative value here would stop this compiling.
            initializeSettings(cameraName, DEFAULT_BUFFER_SIZE);
        }

        /// <summary>
        ///  Clone constructor.
        /// </summary>
        /// <param name="settings">Source settings.</param>
        public VideoBufferSettings(VideoBufferSettings settings)
        {
            // Only the concrete class is accepted here. Copying from another IVideoBufferSettings
            // implementation needs a different route.
            initializeSettings(settings.CameraName, settings.BufferSize);
        }

        /// <summary>
        ///  Cloning operator.
        /// </summary>
        /// <returns>Copy of itself</returns>
        public IVideoBufferSettings Clone()
        {
            return new VideoBufferSettings(this);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">serialization context</param>
        protected VideoBufferSettings(SerializationInfo info, StreamingContext context)
			: base(info, context, VersionCheck.LESS_OR_EQUAL)
		{
            // The size is written as UInt32 by GetObjectData, so it is read back as the same type.
            initializeSettings(info.TryGetValue<String>(ENTRY_CAMERA_NAME), info.TryGetValue<UInt32>(ENTRY_BUFFER_SIZE));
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
            info.AddValue(ENTRY_BUFFER_SIZE, BufferSize);   
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Initializes the fields of class.
        /// </summary>
        /// <param name="cameraName">Camera name.</param>
        /// <param name="bufferSize">Size of buffer.</param>
        private void initializeSettings(String cameraName, UInt32 bufferSize)
        {
            CameraName = cameraName;
            BufferSize = bufferSize;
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
            var settings = obj as VideoBufferSettings;
            if (settings == null)
            {
                return false;
            }

            // Names are compared with ordinary string equality, which is case-sensitive, and sizes
            // numerically.
            return Equals(settings.CameraName, CameraName) && settings.BufferSize == BufferSize;
        }

       /// <summary>
        /// Returns the hash code.
        /// </summary>
        /// <returns>returns the hash code</returns>
        public override int GetHashCode()
        {
            // The hash uses the same two members as Equals, name and then size, starting from
            // SEED.
            return HashCodeUtility.Hash(HashCodeUtility.Hash(HashCodeUtility.SEED, CameraName), BufferSize);
        }

        /// <summary>
        ///  Returns empty settings.
        /// </summary>
        public static IVideoBufferSettings Empty()
        {
            // Each call builds a new instance with buffering off.
            return new VideoBufferSettings(String.Empty);
        }

        #endregion
    }
}
