/*
 * Serializable alert settings: two time limits in seconds, and for alarm, false and warning alerts
 * a flag saying whether a comment is required.
 */
using System.Runtime.Serialization;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IAlertTimeoutSettings : ISerializable
    {
        int AlertPendingMaxTimeInSeconds { get; set; }

        int AlertProcessingMaxIdleTimeInSeconds { get; set; }

        bool IsCommentRequiredForAlarmAlert { get; set; }

        bool IsCommentRequiredForFalseAlert { get; set; }

        bool IsCommentRequiredForWarningAlert { get; set; }
    }
}
