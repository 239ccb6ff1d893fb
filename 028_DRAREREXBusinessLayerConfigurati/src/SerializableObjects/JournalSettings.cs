/*
 * Holds the system journal settings (retention periods, full-cleanup period, archive depth, VMDA
 * metadata share path and credentials, and an Etag string) and moves them into and out of a
 * SerializationInfo by named entries. The parameterless constructor sets every property to a
 * default. The deserialization constructor reads each entry back, mostly through TryGetValue with
 * those same defaults, and hands the two archive-depth entries to loadArchiveDepth, which branches
 * on Version. GetObjectData writes every property under the same entry names, so renaming an entry
 * on one side only breaks loading.
 */
using System;
using System.Runtime.Serialization;

using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
   /// <summary>
   /// Объект, предназначенный для хранения настроек системного журнала в БД.
   /// </summary>
   [Serializable]
   public class JournalSettings : SerializableObject, IJournalSettings, ISerializable
   {
      #region Constants

      /// <summary>
      /// Returned by GetSerializationVersion; loadArchiveDepth reads the archive-depth entries only
      /// when Version is above 0.
      /// </summary>
      private const int SERIALIZATION_VERSION = 2;
      /// <summary>
      /// The defaults are in the units of their properties: 1 day of system journal, 30 days of
      /// VMDA metadata, and a full cleanup every 12 hours.
      /// </summary>
      public const int DEFAULT_SYSTEM_JOURNAL_RETENTION_PERIOD_DAYS = 1;
      public const int DEFAULT_VMDA_METADATA_RETENTION_PERIOD_DAYS = 30;
      public const int DEFAULT_CLEANUP_PERIOD = 12;

      private const string ENTRY_DEPTH_OF_STORING_SYSTEM_JOURNAL = "depth_of_storing_system_journal";
      private const string ENTRY_DEPTH_OF_STORING_VMDA_METADATA = "depth_of_storing_vmda_metadata";
      private const string ENTRY_CLEANUP_PERIOD = "cleanup_period";
      private const string IS_ARCHIVE_DEPTH_AVAILABLE = "is-archive_depth_available";
      private const string ARCHIVE_DEPTH = "archive_depth";
      private const string ENTRY_VMDA_PATH = "vmda_path";
      private const string ENTRY_VMDA_PATH_USERNAME = "vmda_path_username";
      private const string ENTRY_VMDA_PATH_PASSWORD = "vmda_path_password";
      private const string ENTRY_ETAG = "etag";

      #endregion

      #region Construction

      /// <summary>
      /// Every property gets a value here, and the strings are empty rather than null, so a new
      /// object can be serialized without null string entries.
      /// </summary>
      public JournalSettings()
      {
         SystemJournalRetentionPeriodDays = DEFAULT_SYSTEM_JOURNAL_RETENTION_PERIOD_DAYS;
         VmdaMetadataRetentionPeriodDays = DEFAULT_VMDA_METADATA_RETENTION_PERIOD_DAYS;
         CleanupPeriod = DEFAULT_CLEANUP_PERIOD;
         IsArchiveDepthAvailable = false;
         ArchiveDepth = 1;
         VmdaMetadataPath = string.Empty;
         VmdaMetadataPathUsername = string.Empty;
         VmdaMetadataPathPassword = string.Empty;
         Etag = string.Empty;
      }

      protected JournalSettings( SerializationInfo info, StreamingContext context )
         : base( info, context, VersionCheck.NotGreater )
      {
         // TryGetValue is given the same defaults as the parameterless constructor, here 1 and 30
         // days.
         SystemJournalRetentionPeriodDays = info.TryGetValue(
            ENTRY_DEPTH_OF_STORING_SYSTEM_JOURNAL, DEFAULT_SYSTEM_JOURNAL_RETENTION_PERIOD_DAYS );
         VmdaMetadataRetentionPeriodDays = info.TryGetValue(
            ENTRY_DEPTH_OF_STORING_VMDA_METADATA, DEFAULT_VMDA_METADATA_RETENTION_PERIOD_DAYS );
         // Unlike the reads around it, CleanupPeriod is read with GetInt32, which throws
         // SerializationException when the entry is absent, so stored data must contain
         // cleanup_period.
         CleanupPeriod = info.GetInt32( ENTRY_CLEANUP_PERIOD );
         loadArchiveDepth(info);
         // The path and credential reads are given string.Empty as their default, matching the
         // parameterless constructor.
         VmdaMetadataPath = info.TryGetValue( ENTRY_VMDA_PATH, string.Empty );
         VmdaMetadataPathUsername = info.TryGetValue( ENTRY_VMDA_PATH_USERNAME, string.Empty );
         VmdaMetadataPathPassword = info.TryGetValue( ENTRY_VMDA_PATH_PASSWORD, string.Empty );
         Etag = info.TryGetValue( ENTRY_ETAG, string.Empty );
      }

      protected override int GetSerializationVersion()
      {
         return SERIALIZATION_VERSION;
      }

      private void loadArchiveDepth( SerializationInfo info )
      {
         // At Version 0 the archive-depth entries are not read at all, and the values false and 1
         // match the parameterless constructor. Above 0 both entries are required, because
         // GetBoolean and GetInt32 throw when an entry is missing.
         if ( Version > 0 )
         {
            IsArchiveDepthAvailable = info.GetBoolean(IS_ARCHIVE_DEPTH_AVAILABLE);
            ArchiveDepth = info.GetInt32(ARCHIVE_DEPTH);
         }
         else
         {
            IsArchiveDepthAvailable = default;
            ArchiveDepth = 1;
         }
      }

      #endregion

      #region Methods

      /// <summary>
      /// Сериализует данный объект.
      /// </summary>
      /// <param name="info">SerializationInfo.</param>
      /// <param name="context">StreamingContext.</param>
      public override void GetObjectData( SerializationInfo info, StreamingContext context )
      {
         // Base entries come first. The order of the AddValue calls after it does not matter,
         // because entries are looked up by name, but each name may be added only once.
         base.GetObjectData( info, context );

         info.AddValue( ENTRY_DEPTH_OF_STORING_SYSTEM_JOURNAL, SystemJournalRetentionPeriodDays );

         info.AddValue( ENTRY_CLEANUP_PERIOD, CleanupPeriod );

         // Both archive-depth entries are always written, which the required reads in
         // loadArchiveDepth depend on when Version is above 0.
         info.AddValue( IS_ARCHIVE_DEPTH_AVAILABLE, IsArchiveDepthAvailable );

         info.AddValue( ARCHIVE_DEPTH, ArchiveDepth );

         info.AddValue( ENTRY_DEPTH_OF_STORING_VMDA_METADATA, VmdaMetadataRetentionPeriodDays );

         info.AddValue( ENTRY_VMDA_PATH, VmdaMetadataPath );

         info.AddValue( ENTRY_VMDA_PATH_USERNAME, VmdaMetadataPathUsername );

         info.AddValue( ENTRY_VMDA_PATH_PASSWORD, VmdaMetadataPathPassword );

         info.AddValue( ENTRY_ETAG, Etag );

      }

      #endregion

      #region IJournalSettings implementation

      /// <summary>
      /// Получает или задает глубину хранения системного журнала, сутки.
      /// </summary>
      public int SystemJournalRetentionPeriodDays { get; set; }

      /// <summary>
      /// Получает или задает глубину хранения метаданных VMDA, сутки.
      /// </summary>
      public int VmdaMetadataRetentionPeriodDays { get; set; }

      /// <summary>
      /// Путь для таблицы записей VMDA 
      /// </summary>
      public string VmdaMetadataPath { get; set; }

      /// <summary>
      /// Имя пользователя для доступа к Метаданным VMDA на Share
      /// </summary>
      public string VmdaMetadataPathUsername { get; set; }

      /// <summary>
      /// Пароль пользователя для доступа к Метаданным VMDA на Share 
      /// </summary>
      public string VmdaMetadataPathPassword { get; set; }

      /// <summary>
      /// Получает или устанавливает период полной очистки системного журнала, часы.
      /// </summary>
      public int CleanupPeriod { get; set; }

      /// <summary>
      /// Глубина архива
      /// </summary>
      public int ArchiveDepth { get; set; }

      /// <summary>
      /// Признак того, что доступна возможность считать настройки "глубины архива"
      /// </summary>
      public bool IsArchiveDepthAvailable { get; set; }

      /// <summary>
      /// Возвращает и задает значения заголовка запроса Http
      /// </summary>
      public string Etag { get; set; }

      #endregion
   }
}
