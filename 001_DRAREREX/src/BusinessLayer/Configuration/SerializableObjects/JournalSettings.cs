using System;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
    /// <summary>
    /// Journal retention, cleanup period, archive playback depth and metadata path settings. Format
    /// version 1 added the two archive depth entries.
    /// </summary>
    [Serializable]
    public class JournalSettings : SerializableObject, IJournalSettings, ISerializable
    {
        #region Constants

        // serialization format version
        private const Int32 SERIALIZATION_VERSION
            = 1;


        // default depth of recording system journals (in months)
        public const Int32 DEFAULT_DEPTH_OF_STORING_SYSTEM_JOURNAL = 5;

        // default cleanup period (in hours)
        public const Int32 DEFAULT_CLEANUP_PERIOD = 12;

        // depth of storing system journal
        private const String ENTRY_DEPTH_OF_STORING_SYSTEM_JOURNAL 
            = "depth_of_storing_system_journal";

        // cleanup period
        private const String ENTRY_CLEANUP_PERIOD
            = "cleanup_period";

        //archive depth flag
        private const String IS_ARCHIVE_DEPTH_AVAILABLE
            = "is-archive_depth_available";

        //Archive depth
        private const String ARCHIVE_DEPTH
            = "archive_depth";

        // vmda path
        private const String ENTRY_VMDA_PATH
            = "vmda_path";

        // vmda path's username
        private const String ENTRY_VMDA_PATH_USERNAME 
            = "vmda_path_username";

        // vmda path's password
        private const String ENTRY_VMDA_PATH_PASSWORD
            = "vmda_path_password";

        #endregion Constants
        #region Instance members
        
        /// <summary>
        /// Denotes a depth (in months) of storing the recording system jounral entries
        /// </summary>
        public Int32 DepthOfStoringSystemJournal { get; set; }

        /// <summary>
        /// Detones vmdt metadata path
        /// </summary>
        public String VmdaMetadataPath
        {
            get;
            set;
        }
        /// <summary>
        /// Represents vmda metadata path's username
        /// </summary>
        public String VmdaMetadataPathUsername 
        { 
            get;
            set; 
        }
        /// <summary>
        /// Represents vmda metadata path's password
        /// </summary>
        public String VmdaMetadataPathPassword
        {
            get;
            set;
        }

        /// <summary>
        /// Represents a journal cleanup period (in hours)
        /// </summary>
        public Int32 CleanupPeriod { get; set; }

        /// <summary>
        /// Represents a archive Playback depth (in days)
        /// </summary>
        public Int32 ArchiveDepth { get; set; }

        /// <summary>
        /// Represents a archive Playback is available or not
        /// </summary>
        public Boolean IsArchiveDepthAvailable { get; set; }

        #endregion Instance members
        #region Construction

        /// <summary>
        /// Creates the empty journal settings
        /// </summary>
        public JournalSettings()
        {
            // Defaults: journal kept 5 months, cleanup every 12 hours, archive depth off with a
            // depth of 1 day, and empty metadata path credentials.
            DepthOfStoringSystemJournal = DEFAULT_DEPTH_OF_STORING_SYSTEM_JOURNAL;
            CleanupPeriod = DEFAULT_CLEANUP_PERIOD;
            IsArchiveDepthAvailable = false;
            ArchiveDepth = 1;
            VmdaMetadataPath = string.Empty;
            VmdaMetadataPathUsername = string.Empty;
            VmdaMetadataPathPassword = string.Empty;
        }

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">serialization context</param>
        protected JournalSettings(SerializationInfo info, StreamingContext context)
            : base(info, context, VersionCheck.LESS_OR_EQUAL)
        {
            // These two entries are read with GetInt32, which throws SerializationException when
            // an entry is absent, so every stored version must contain them. The metadata path
            // entries below are optional and fall back to empty.
            DepthOfStoringSystemJournal = info.GetInt32(ENTRY_DEPTH_OF_STORING_SYSTEM_JOURNAL);
            CleanupPeriod = info.GetInt32(ENTRY_CLEANUP_PERIOD);
            loadArchiveDepth(info);
            VmdaMetadataPath = info.TryGetValue(ENTRY_VMDA_PATH, string.Empty);
            VmdaMetadataPathUsername = info.TryGetValue(ENTRY_VMDA_PATH_USERNAME, string.Empty);
            VmdaMetadataPathPassword = info.TryGetValue(ENTRY_VMDA_PATH_PASSWORD, string.Empty);
        }
        #endregion Construction
        #region Serialization

        /// <summary>
        /// Retrieves the serialization format version
        /// </summary>
        /// <returns>serialization format version</returns>
        protected override Int32 GetSerializationVersion()
        {
            // loadArchiveDepth reads the archive entries only when the stored version is above 0.
            // Raise this when entries are added, and guard the new reads the same way.
            return SERIALIZATION_VERSION;
        }

        #endregion Serialization
        
        private void loadArchiveDepth(SerializationInfo info)
        {
            // Data written at version 0 has no archive entries, so it gets the same values as a
            // new instance. From version 1 on, both entries are required.
            if (Version > 0)
            {
                IsArchiveDepthAvailable = info.GetBoolean(IS_ARCHIVE_DEPTH_AVAILABLE);
                ArchiveDepth = info.GetInt32(ARCHIVE_DEPTH);
            }
            else
            {
                IsArchiveDepthAvailable = false;
                ArchiveDepth = 1;
            }
        }
        /// <summary>
        /// Fills up the serialization info object
        /// </summary>
        /// <param name="info">serialization info object</param>
        /// <param name="context">serialization context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            
            info.AddValue(ENTRY_DEPTH_OF_STORING_SYSTEM_JOURNAL, DepthOfStoringSystemJournal);
            info.AddValue(ENTRY_CLEANUP_PERIOD, CleanupPeriod);
            // Both archive entries are written even when IsArchiveDepthAvailable is false, as
            // version 1 readers require them.
            info.AddValue(IS_ARCHIVE_DEPTH_AVAILABLE, IsArchiveDepthAvailable);
            info.AddValue(ARCHIVE_DEPTH, ArchiveDepth);
            info.AddValue(ENTRY_VMDA_PATH, VmdaMetadataPath);
            info.AddValue(ENTRY_VMDA_PATH_USERNAME, VmdaMetadataPathUsername);
            info.AddValue(ENTRY_VMDA_PATH_PASSWORD, VmdaMetadataPathPassword);
        }

    }
}
