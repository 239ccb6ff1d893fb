/*
 * Audit event kinds with explicit numeric values, so member order does not affect the numbers and
 * a new kind must take an unused value. Most configuration areas have an add, remove and setup
 * triple in consecutive values, such as 15, 16 and 17 for devices.
 */
namespace DRAREREX.BusinessLayer.Contracts.SystemEvents
{
    public enum EAuditEventType 
	{
        /// <summary>
        /// Zero is the default value of this enum, so an unset field reads as AE_NOT_SPECIFIED.
        /// </summary>
        AE_NOT_SPECIFIED = 0,

        /// <summary>
        /// No member uses the values 1 through 6, and the user add, remove and setup codes start at
        /// 7.
        /// </summary>
        AE_USER_ADD = 7,
        AE_USER_REMOVE = 8,
        AE_USER_SETUP = 9,

        AE_ROLE_ADD = 10,
        AE_ROLE_REMOVE = 11,
        AE_ROLE_SETUP = 12,

        AE_USER_LOGIN = 13,
        AE_USER_LOGOUT = 14,

        AE_DEVICE_ADD = 15,
        AE_DEVICE_REMOVE = 16,
        AE_DEVICE_SETUP = 17,

        AE_DETECTOR_ADD = 18,
        AE_DETECTOR_REMOVE = 19,
        AE_DETECTOR_SETUP = 20,

        AE_ARCHIVE_ADD = 21,
        AE_ARCHIVE_REMOVE = 22,
        AE_ARCHIVE_SETUP = 23,

        AE_RULE_ADD = 24,
        AE_RULE_REMOVE = 25,
        AE_RULE_SETUP = 26,

        AE_ALERT_MODE_SETUP = 27,

        AE_ZONE_ARMED = 28,
        AE_ZONE_DISARMED = 29,        

        AE_MMEXPORT = 30,

        AE_NOTIFIER_ADD = 31,
        AE_NOTIFIER_REMOVE = 32,
        AE_NOTIFIER_SETUP = 33,

        AE_GENERAL_SETUP = 34,
        AE_ARCHIVE_BINDING_SETUP = 35,

        AE_MMEXPORTAGENT_ADD = 36,
        AE_MMEXPORTAGENT_REMOVE = 37,
        AE_MMEXPORTAGENT_SETUP = 38,

        AE_MACRO_ADD = 39,
        AE_MACRO_REMOVE = 40,
        AE_MACRO_SETUP = 41,

        /// <summary>
        /// The alert outcome codes run consecutively from 42 to 46 rather than forming a triple.
        /// </summary>
        AE_ALERT_TAKING = 42,
        AE_ALERT_DANGEROUS = 43,
        AE_ALERT_SUSPICIOUS = 44,
        AE_ALERT_FALSE = 45,
        AE_ALERT_MISSED = 46,

        AE_NODE_INCLUDED = 47,
        AE_NODE_EXCLUDED = 48,

        AE_ARCHIVE_VIEWING = 49,
        AE_CAMERA_VIEWING = 50,
        AE_LAYOUT_VIEWING = 51,
        AE_ARCHIVE_SMART_SEARCH = 52,
        AE_ARCHIVE_GROUP_FACE_SEARCH = 53,
        AE_ARCHIVE_GROUP_VEHICLE_PLATE_SEARCH = 54,

        AE_JOURNAL_EXPORT = 55,

        AE_LDAP_ADD = 56,
        AE_LDAP_REMOVE = 57,
        AE_LDAP_SETUP = 58,

        AE_LAYOUT_ADD = 59,
        AE_LAYOUT_REMOVE = 60,
        AE_LAYOUT_SETUP = 61,

        /// <summary>
        /// Failed logins have their own code, 62, separate from login at 13 and logout at 14.
        /// </summary>
        AE_USER_LOGIN_FAILED = 62,

        AE_PTZ_CONTROL = 63,
        AE_ARCHIVE_COMMENT_ADD = 64,
        AE_ARCHIVE_COMMENT_EDIT = 65,
        AE_LICENSE_EXPIRED = 66,

        AE_LOGOUT_ON_IDLE = 67, //- вышел по бездействию
        AE_LOCK_ON_IDLE = 68, //- заблокировал по бездействию
        AE_UNLOCK_ON_IDLE = 69, //- разблокировал
        AE_LOCK_BY_USER = 70, //- заблокирован по запросу от пользователя
        AE_USER_SESSION_EXPIRED = 71 // - сессия пользователя истекает
	}
}
