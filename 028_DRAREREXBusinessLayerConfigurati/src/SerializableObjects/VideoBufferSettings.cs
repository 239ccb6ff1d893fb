/*
 * Holds a camera name and a video buffer size, where a size of zero means buffering is off, and
 * writes both to and reads both from .NET runtime serialization under fixed keys. Every
 * constructor goes through initializeSettings, and Equals and GetHashCode use the same two values.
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
    public class VideoBufferSettings : SerializableObject, IVideoBufferSettings
    {
        #region Serialization

        private const string ENTRY_VERSION = "videoBufferSettingsVersion";
        private const string ENTRY_CAMERA_NAME = "cameraName";
        private const string ENTRY_BUFFER_SIZE = "videoBufferSize";

        public string CameraName { get; set; }
        /// <summary>
        /// Being unsigned, the size cannot be negative; zero is the off value that IsActive checks.
        /// </summary>
        public uint BufferSize { get; set; }
        /// <summary>
        /// This int constant of zero converts to uint at compile time, and it makes every instance
        /// built from a name alone start inactive.
        /// </summary>
        private const int DEFAULT_BUFFER_SIZE = 0;

        public bool IsActive()
        {
            return BufferSize != 0;
        }

        #endregion // Serialization

        public VideoBufferSettings(string cameraName)
        {
            initializeSettings(cameraName, DEFAULT_BUFFER_SIZE);
        }


        public VideoBufferSettings(VideoBufferSettings settings)
        {
            // Both values are copied, and nothing that can change is shared with the source.
            initializeSettings(settings.CameraName, settings.BufferSize);
        }

        #region ICloneable Members

        public IVideoBufferSettings Clone()
        {
            return new VideoBufferSettings(this);
        }

        #endregion

        #region Serialization

        protected VideoBufferSettings(SerializationInfo info, StreamingContext context)
            : base(info, context, VersionCheck.ExactMatch)
        {
            // The camera name and the size are read back from the same keys GetObjectData writes.
            initializeSettings(
                info.TryGetValue<string>(ENTRY_CAMERA_NAME),
                info.TryGetValue<uint>(ENTRY_BUFFER_SIZE));
        }

        protected override string GetVersionEntry()
        {
            return ENTRY_VERSION;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(ENTRY_CAMERA_NAME, CameraName);
            info.AddValue(ENTRY_BUFFER_SIZE, BufferSize);
        }

        #endregion // Serialization

        private void initializeSettings(string cameraName, uint bufferSize)
        {
            CameraName = cameraName;
            BufferSize = bufferSize;
        }

        public override bool Equals(object obj)
        {
            var o = obj as VideoBufferSettings;
            if (o == null)
            {
                return false;
            }
            // Static object.Equals accepts a null camera name; ("Cam1", 0) equals ("Cam1", 0),
            // while ("Cam1", 5) does not.
            return Equals(o.CameraName, CameraName) && o.BufferSize == BufferSize;
        }

        public override int GetHashCode()
        {
            // Starting from SEED, the camera name is folded in first and the buffer size second.
            return HashCodeUtility.Hash(
                HashCodeUtility.Hash(HashCodeUtility.SEED, CameraName),
                BufferSize);
        }

        public static IVideoBufferSettings Empty()
        {
            // The result has an empty name and size 0, so IsActive returns false for it.
            return new VideoBufferSettings(string.Empty);
        }
    }
}
