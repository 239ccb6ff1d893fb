using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Events
{
  // Enums of the descriptor (Events.g.cs leaves them to this file) with the older contract's names that the
  // system events read, numbered after the descriptor's highest value; the server stand-in never sends them.
  public sealed partial class AuditEvent
  {
    public static partial class Types
    {
      public enum EAuditEventType {
        [pbr::OriginalName("AE_NOT_SPECIFIED")] AeNotSpecified = 0,
        [pbr::OriginalName("AE_USER_ADD")] AeUserAdd = 7,
        [pbr::OriginalName("AE_USER_REMOVE")] AeUserRemove = 8,
        [pbr::OriginalName("AE_USER_SETUP")] AeUserSetup = 9,
        [pbr::OriginalName("AE_ROLE_ADD")] AeRoleAdd = 10,
        [pbr::OriginalName("AE_ROLE_REMOVE")] AeRoleRemove = 11,
        [pbr::OriginalName("AE_ROLE_SETUP")] AeRoleSetup = 12,
        [pbr::OriginalName("AE_USER_LOGIN")] AeUserLogin = 13,
        [pbr::OriginalName("AE_USER_LOGOUT")] AeUserLogout = 14,
        [pbr::OriginalName("AE_DEVICE_ADD")] AeDeviceAdd = 15,
        [pbr::OriginalName("AE_DEVICE_REMOVE")] AeDeviceRemove = 16,
        [pbr::OriginalName("AE_DEVICE_SETUP")] AeDeviceSetup = 17,
        [pbr::OriginalName("AE_DETECTOR_ADD")] AeDetectorAdd = 18,
        [pbr::OriginalName("AE_DETECTOR_REMOVE")] AeDetectorRemove = 19,
        [pbr::OriginalName("AE_DETECTOR_SETUP")] AeDetectorSetup = 20,
        [pbr::OriginalName("AE_ARCHIVE_ADD")] AeArchiveAdd = 21,
        [pbr::OriginalName("AE_ARCHIVE_REMOVE")] AeArchiveRemove = 22,
        [pbr::OriginalName("AE_ARCHIVE_SETUP")] AeArchiveSetup = 23,
        [pbr::OriginalName("AE_RULE_ADD")] AeRuleAdd = 24,
        [pbr::OriginalName("AE_RULE_REMOVE")] AeRuleRemove = 25,
        [pbr::OriginalName("AE_RULE_SETUP")] AeRuleSetup = 26,
        [pbr::OriginalName("AE_ALERT_MODE_SETUP")] AeAlertModeSetup = 27,
        [pbr::OriginalName("AE_ZONE_ARMED")] AeZoneArmed = 28,
        [pbr::OriginalName("AE_ZONE_DISARMED")] AeZoneDisarmed = 29,
        [pbr::OriginalName("AE_MMEXPORT")] AeMmexport = 30,
        [pbr::OriginalName("AE_NOTIFIER_ADD")] AeNotifierAdd = 31,
        [pbr::OriginalName("AE_NOTIFIER_REMOVE")] AeNotifierRemove = 32,
        [pbr::OriginalName("AE_NOTIFIER_SETUP")] AeNotifierSetup = 33,
        [pbr::OriginalName("AE_GENERAL_SETUP")] AeGeneralSetup = 34,
        [pbr::OriginalName("AE_ARCHIVE_BINDING_SETUP")] AeArchiveBindingSetup = 35,
        [pbr::OriginalName("AE_MMEXPORTAGENT_ADD")] AeMmexportagentAdd = 36,
        [pbr::OriginalName("AE_MMEXPORTAGENT_REMOVE")] AeMmexportagentRemove = 37,
        [pbr::OriginalName("AE_MMEXPORTAGENT_SETUP")] AeMmexportagentSetup = 38,
        [pbr::OriginalName("AE_MACRO_ADD")] AeMacroAdd = 39,
        [pbr::OriginalName("AE_MACRO_REMOVE")] AeMacroRemove = 40,
        [pbr::OriginalName("AE_MACRO_SETUP")] AeMacroSetup = 41,
        [pbr::OriginalName("AE_ALERT_TAKING")] AeAlertTaking = 42,
        [pbr::OriginalName("AE_ALERT_DANGEROUS")] AeAlertDangerous = 43,
        [pbr::OriginalName("AE_ALERT_SUSPICIOUS")] AeAlertSuspicious = 44,
        [pbr::OriginalName("AE_ALERT_FALSE")] AeAlertFalse = 45,
        [pbr::OriginalName("AE_NODE_INCLUDED")] AeNodeIncluded = 47,
        [pbr::OriginalName("AE_NODE_EXCLUDED")] AeNodeExcluded = 48,
        [pbr::OriginalName("AE_ARCHIVE_VIEWING")] AeArchiveViewing = 49,
        [pbr::OriginalName("AE_CAMERA_VIEWING")] AeCameraViewing = 50,
        [pbr::OriginalName("AE_LAYOUT_VIEWING")] AeLayoutViewing = 51,
        [pbr::OriginalName("AE_JOURNAL_EXPORT")] AeJournalExport = 55,
        [pbr::OriginalName("AE_LDAP_ADD")] AeLdapAdd = 56,
        [pbr::OriginalName("AE_LDAP_REMOVE")] AeLdapRemove = 57,
        [pbr::OriginalName("AE_LDAP_SETUP")] AeLdapSetup = 58,
        [pbr::OriginalName("AE_LAYOUT_ADD")] AeLayoutAdd = 59,
        [pbr::OriginalName("AE_LAYOUT_REMOVE")] AeLayoutRemove = 60,
        [pbr::OriginalName("AE_LAYOUT_SETUP")] AeLayoutSetup = 61,
        [pbr::OriginalName("AE_USER_LOGIN_FAILED")] AeUserLoginFailed = 62,
        [pbr::OriginalName("AE_PTZ_CONTROL")] AePtzControl = 63,
        [pbr::OriginalName("AE_ARCHIVE_COMMENT_ADD")] AeArchiveCommentAdd = 64,
        [pbr::OriginalName("AE_ARCHIVE_COMMENT_EDIT")] AeArchiveCommentEdit = 65,
        [pbr::OriginalName("AE_COUNTER_ADD")] AeCounterAdd = 74,
        [pbr::OriginalName("AE_COUNTER_REMOVE")] AeCounterRemove = 75,
        [pbr::OriginalName("AE_COUNTER_SETUP")] AeCounterSetup = 76,
        [pbr::OriginalName("AE_ALERT_POSTPONE")] AeAlertPostpone = 77,
        [pbr::OriginalName("AE_REVISION_RESET")] AeRevisionReset = 78,
        [pbr::OriginalName("AE_BACKUP_APPLIED")] AeBackupApplied = 79,
        [pbr::OriginalName("AE_ARCHIVE_REPLICATION_SETUP")] AeArchiveReplicationSetup = 80,
        [pbr::OriginalName("AE_TEMPLATE_BINDING")] AeTemplateBinding = 81,
        [pbr::OriginalName("AE_TEMPLATE_UNBINDING")] AeTemplateUnbinding = 82,
        [pbr::OriginalName("AE_INCLUDE_CAMERA_IN_GROUP")] AeIncludeCameraInGroup = 83,
        [pbr::OriginalName("AE_EXCLUDE_CAMERA_FROM_GROUP")] AeExcludeCameraFromGroup = 84,
        [pbr::OriginalName("AE_ARCHIVE_INTERVAL_REMOVE")] AeArchiveIntervalRemove = 85,
        [pbr::OriginalName("AE_BOOKMARK_ADDED")] AeBookmarkAdded = 86,
        [pbr::OriginalName("AE_BOOKMARK_CHANGED")] AeBookmarkChanged = 87,
        [pbr::OriginalName("AE_BOOKMARK_REMOVED")] AeBookmarkRemoved = 88,
        [pbr::OriginalName("AE_BOOKMARK_EXPORTED")] AeBookmarkExported = 89,
        // older contract's names, for its callers (038 AuditSystemEvent.cs)
        [pbr::OriginalName("AE_FIND_BARCODE")] FindBarcode = 90,
        [pbr::OriginalName("AE_FIND_VEHICLE")] FindVehicle = 91,
        [pbr::OriginalName("AE_FIND_HEAD_COUNTER")] FindHeadCounter = 92,
      }
    }
  }

  public sealed partial class StorageVolumeHealth
  {
    public static partial class Types
    {
      public enum ESWHealthState {
        [pbr::OriginalName("CORRUPTED")] Corrupted = 0,
        [pbr::OriginalName("RESTORED")] Restored = 1,
        [pbr::OriginalName("MAINTENANCE")] Maintenance = 2,
        [pbr::OriginalName("UNKNOWN")] Unknown = 3,
        // older contract's names, for its callers (038 StorageVolumeHealthSystemEvent.cs)
        [pbr::OriginalName("WHOLE_HDD_ROTATION")] WholeHddRotation = 4,
        [pbr::OriginalName("ARCHIVE_NOT_EXISTS_OR_NOT_ACTIVE")] ArchiveNotExistsOrNotActive = 5,
        [pbr::OriginalName("SPACE_MANAGEMENT_ACTIVE")] SpaceManagementActive = 6,
      }
    }
  }

  public sealed partial class StateControlStateChangeEvent
  {
    public static partial class Types
    {
      public enum EMediaImplementor {
        [pbr::OriginalName("Storage")] Storage = 0,
        [pbr::OriginalName("VoiceNotifier")] VoiceNotifier = 1,
        [pbr::OriginalName("Relay")] Relay = 2,
        // The event board's names (119 StateControlStateChangedSystemEventFilter): camera recording, voice notification
        [pbr::OriginalName("Storage", PreferredAlias = false)] Video = 0,
        [pbr::OriginalName("VoiceNotifier", PreferredAlias = false)] Speaker = 1,
        // older contract's names, for its callers (038 StateControlStateChangedSystemEvent.cs)
        [pbr::OriginalName("Simple")] Simple = 3,
        [pbr::OriginalName("Archive")] Archive = 4,
        [pbr::OriginalName("Composite")] Composite = 5,
      }
    }
  }
}
