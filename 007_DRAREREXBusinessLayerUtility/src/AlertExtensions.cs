/*
 * Extension helpers that turn alert data into display text and simple decisions: reason-mask
 * tests, localized severity and priority labels, whether classifying needs a comment, the time to
 * show for a detector event, and an initiator caption. Each method reads only its arguments and
 * the static localized resources, so none keeps state and they can be called in any order.
 */
using System;
using static Norvivio.Bl.Events.AlertState.Types;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.Utility;

public static class AlertExtensions
{
    /// <summary>
    /// HasFlag is true only when every bit of reasonMask is also set on the alert: a mask of 0b0110
    /// against an alert mask of 0b0010 gives false, and a zero mask always gives true.
    /// </summary>
    public static bool CheckReasonMask(this IAlert alert, AlertReasonMask reasonMask)
    {
        return alert.ReasonMask.HasFlag(reasonMask);
    }

    /// <summary>
    /// Severities other than the three listed, including unknown values, fall back to the
    /// unclassified text instead of throwing.
    /// </summary>
    public static string GetLocalizedSeverityText(this ESeverity severity)
    {
        switch (severity)
        {
            case ESeverity.Confirmed:
                return StringResources.ArchivePanel_AlertMessage;
            case ESeverity.Alarm:
                return StringResources.ArchivePanel_WarningMessage;
            case ESeverity.FalseAlarm:
                return StringResources.ArchivePanel_FalseMessage;
            default:
                return StringResources.ArchivePanel_Unclassified;
        }
    }

    /// <summary>
    /// Each severity reads its own flag in RequiredComment, with Alarm reading SuspiciousSituation;
    /// any other severity never requires a comment.
    /// </summary>
    public static bool CommentRequired(this IAlert alert, ESeverity severity)
    {
        return severity == ESeverity.FalseAlarm && alert.RequiredComment.FalseAlarm
               || severity == ESeverity.Alarm && alert.RequiredComment.SuspiciousSituation
               || severity == ESeverity.Confirmed && alert.RequiredComment.ConfirmedAlarm;
    }

    /// <summary>
    /// Unlike the severity mapping, an unlisted priority value throws NotSupportedException rather
    /// than falling back.
    /// </summary>
    public static string GetLocalizedText(this Norvivio.Bl.Events.EAlertPriority priority)
    {
        switch (priority)
        {
            case Norvivio.Bl.Events.EAlertPriority.Unspecified:
                return StringResources
                    .AutomaticRule_AlertPriority_EAlertPriority_AlertPriorityUnspecified;
            case Norvivio.Bl.Events.EAlertPriority.ApMinimum:
                return StringResources
                    .Rules_AlertPriority_EAlertPriority_ApMinimum;
            case Norvivio.Bl.Events.EAlertPriority.ApLow:
                return StringResources
                    .Rules_AlertPriority_EAlertPriority_ApLow;
            case Norvivio.Bl.Events.EAlertPriority.ApMedium:
                return StringResources
                    .Rules_AlertPriority_EAlertPriority_ApMedium;
            case Norvivio.Bl.Events.EAlertPriority.ApHigh:
                return StringResources
                    .Rules_AlertPriority_EAlertPriority_ApHigh;
            case Norvivio.Bl.Events.EAlertPriority.ApMaximum:
                return StringResources
                    .Rules_AlertPriority_EAlertPriority_ApMaximum;
            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Listed LPR and listed face events use the appearance time from their detail info when it is
    /// present; every other case, including a listed event without details, uses the event
    /// timestamp converted to local time.
    /// </summary>
    public static DateTime GetDetectorTime(this DetectorEventArgs e)
    {
        if (e.Type == DetectorType.AC_LPR_LISTED
            && e.GetListedLPRDetectedInfoIfPresent(out var listedLPRDetectedInfo))
        {
            return listedLPRDetectedInfo.AppearanceLocalTime;
        }
        if (e.Type == DetectorType.AC_FACE_RECOGNITION_LISTED
            && e.GetListedFaceDetectedInfoIfPresent(out var listedFaceDetectedInfo))
        {
            return listedFaceDetectedInfo.AppearanceLocalTime;
        }

        return e.Timestamp.ToLocalTime();
    }

    public static string GetInitiator(this IAlert alert)
    {
        return $"{StringResources.Alert_Initiator}: {alert.Initiator}";
    }
}
