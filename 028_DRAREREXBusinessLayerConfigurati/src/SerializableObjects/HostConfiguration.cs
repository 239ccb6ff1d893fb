using System;
using System.Runtime.Serialization;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;


namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
    /// <summary>
    /// Represents configuration of the host.
    /// </summary>
    [Serializable]
    public class HostConfiguration : SerializableObject
    {
        #region Initialization

        /// <summary>
        /// Initializes instance of the object.
        /// </summary>
        /// <param name="key">Key to identify this configuration.</param>
        public HostConfiguration(string key)
        {
            HostName = key;
        }

        /// <summary>
        /// Initializes instance of the object from serialized data.
        /// </summary>
        /// <param name="info">Serialized data.</param>
        /// <param name="context">Serialization context.</param>
        protected HostConfiguration(SerializationInfo info, StreamingContext context)
            : base(info, context, VersionCheck.CurrentAssembly)
        {
            // GetString throws when the entry is absent, so data lacking the host name cannot be
            // loaded.
            HostName = info.GetString(ENTRY_HOST_NAME);
        }

        /// <summary>
        /// Gets serialization version of the object.
        /// </summary>
        /// <returns>Serialization version of the object.</returns>
        protected override int GetSerializationVersion() { return SERIALIZATION_VERSION; }

        #endregion // Initialization

        /// <summary>
        /// Serializes the object into undelying data.
        /// </summary>
        /// <param name="info">Existing serialized data.</param>
        /// <param name="context">Serialization context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue(ENTRY_HOST_NAME, HostName);
        }

        /// <summary>
        /// Compares two objects for equalness.
        /// </summary>
        /// <param name="obj">Another object.</param>
        /// <returns>Whether the objects are equal.</returns>
        public override bool Equals(object obj)
        {
            var b = obj as HostConfiguration;
            if (b == null)
            {
                return false;
            }

            // Ordinal string comparison; names differing only in case are different hosts.
            return b.HostName == HostName;
        }

        /// <summary>
        /// Does ToString() for objects, that is usable for logging.
        /// </summary>
        /// <returns>String representation of the object.</returns>
        public override string ToString()
        {
            return string.Format("HostName - '{0}'", HostName);
        }

        /// <summary>
        /// Calculates a hash-code for this object.
        /// </summary>
        /// <returns>Hash-code of this object.</returns>
        public override int GetHashCode()
        {
            return new object[]
                   {
                       HostName
                   }.GetHashForObjects();
        }

        #region Constants

        private const int SERIALIZATION_VERSION = 0;
        /// <summary>
        /// The entry is stored under "key", not the property name; changing it breaks loading
        /// existing data.
        /// </summary>
        private const string ENTRY_HOST_NAME = "key";

        #endregion // Constants

        #region Public area

        /// <summary>
        /// Name of the host attached to.
        /// </summary>
        public string HostName { get; set; }

        #endregion // Public area
    }
}
