/*
 * Holds alert timeout limits and per-alert-type comment flags, and moves them through .NET
 * serialization under fixed string keys. The parameterless constructor sets 300 and 60 seconds and
 * requires comments only for warning alerts. GetObjectData writes all five values after the base
 * entries, and the protected constructor reads them back under the same keys. Stored data whose
 * version entry reads below 1 supplies just the two timeouts, so only the warning flag is
 * restored, to true.
 */
namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
    using System;
    using System.Runtime.Serialization;
    using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.UI.Utility;

    /// <summary>
    /// Specifies an alert timeout settings. 
    /// </summary>
    [Serializable]
    public class AlertTimeoutSettings : SerializableObject, IAlertTimeoutSettings
    {
        /// <summary>
        /// Supplied to the base class by GetSerializationVersion; the protected constructor reads
        /// the three comment flags only when the stored version is at least 1.
        /// </summary>
        private const int SERIALIZATION_VERSION = 1;
        public const int DEFAULT_ALERT_PENDING_MAX_TIME_IN_SECONDS = 300;
        public const int DEFAULT_ALERT_PROCESSING_MAX_IDLE_TIME_IN_SECONDS = 60;
        /// <summary>
        /// Stored data is read back by these key strings, so changing one makes GetInt32 or
        /// GetBoolean fail on data written with the old key.
        /// </summary>
        private const string ENTRY_ALERT_PENDING_MAX_TIME_IN_SECONDS = "alert_pending_max_time_in_seconds";
        private const string ENTRY_ALERT_PROCESSING_MAX_IDLE_TIME_IN_SECONDS = "alert_processing_max_idle_time_in_seconds";
        private const string ENTRY_ALARM = "alarm";
        private const string ENTRY_FALSE = "false";
        private const string ENTRY_WARNING = "warning";

        /// <summary>
        /// Initializes a new instance of the <see cref="AlertTimeoutSettings"/> class.
        /// </summary>
        public AlertTimeoutSettings()
        {
            AlertPendingMaxTimeInSeconds = DEFAULT_ALERT_PENDING_MAX_TIME_IN_SECONDS;
            AlertProcessingMaxIdleTimeInSeconds = DEFAULT_ALERT_PROCESSING_MAX_IDLE_TIME_IN_SECONDS;
            IsCommentRequiredForWarningAlert = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlertTimeoutSettings"/> class.
        /// </summary>
        /// <param name="info">A serialization info.</param>
        /// <param name="context">A streaming context.</param>
        protected AlertTimeoutSettings(SerializationInfo info, StreamingContext context)
            : base(info, context, VersionCheck.PermitAll)
        {
            // Both timeouts are read in every version, so GetInt32 throws a SerializationException
            // if either entry is absent.
            AlertPendingMaxTimeInSeconds = info.GetInt32(ENTRY_ALERT_PENDING_MAX_TIME_IN_SECONDS);
            AlertProcessingMaxIdleTimeInSeconds = info.GetInt32(ENTRY_ALERT_PROCESSING_MAX_IDLE_TIME_IN_SECONDS);
            // Returning early skips GetBoolean on flags that older data lacks. The alarm and false
            // flags keep the bool default false, which matches the parameterless constructor.
            if (info.TryGetValue<int>(GetVersionEntry()) < 1)
            {
                IsCommentRequiredForWarningAlert = true;
                return;
            }
            IsCommentRequiredForAlarmAlert = info.GetBoolean(ENTRY_ALARM);
            IsCommentRequiredForFalseAlert = info.GetBoolean(ENTRY_FALSE);
            IsCommentRequiredForWarningAlert = info.GetBoolean(ENTRY_WARNING);
        }

        protected override int GetSerializationVersion()
        {
            return SERIALIZATION_VERSION;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(ENTRY_ALERT_PENDING_MAX_TIME_IN_SECONDS, AlertPendingMaxTimeInSeconds);
            info.AddValue(ENTRY_ALERT_PROCESSING_MAX_IDLE_TIME_IN_SECONDS, AlertProcessingMaxIdleTimeInSeconds);

            info.AddValue(ENTRY_ALARM, IsCommentRequiredForAlarmAlert);
            info.AddValue(ENTRY_FALSE, IsCommentRequiredForFalseAlert);
            info.AddValue(ENTRY_WARNING, IsCommentRequiredForWarningAlert);
        }

        public int AlertPendingMaxTimeInSeconds
        {
            get;
            set;
        }
        public int AlertProcessingMaxIdleTimeInSeconds
        {
            get;
            set;
        }
        public bool IsCommentRequiredForAlarmAlert
        {
            get;
            set;
        }
        public bool IsCommentRequiredForFalseAlert
        {
            get;
            set;
        }
        public bool IsCommentRequiredForWarningAlert
        {
            get;
            set;
        }
    }
}
