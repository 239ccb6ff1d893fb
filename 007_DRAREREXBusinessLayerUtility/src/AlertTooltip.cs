/*
 * Builds the multi-line tooltip text for an alert: raise time, priority, initiator, detector,
 * status and, once the alert is closed or has a comment, classification and comment.
 * GetAlertTooltipText is the only public entry point. It calls the private append helpers in a
 * fixed order, and each helper writes zero or one line into one shared StringBuilder. Failures
 * inside the helpers are logged, and the text built so far is still returned.
 */
using System;
using System.Text;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.BaseUtils;
using AlertStates = Norvivio.Bl.Events.AlertState.Types.EState;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// Extensions for creating text for alert tooltip
    /// </summary>
    public static class AlertTooltip
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(typeof(AlertTooltip));

        public static string GetAlertTooltipText(
            this IAlert alert,
            DetectorEventArgs detectorEventForAlert,
            ICameraAdapter cameraAdapter)
        {
            // A null alert yields an empty tooltip and an error log rather than an exception.
            if (alert == null)
            {
                Log.Error("Get tooltip for non-existing alert.");
                return string.Empty;
            }

            var stringBuilder = new StringBuilder();
            // Everything that reads alert data sits in this try, so if a helper throws, the lines
            // already appended are kept and returned. Example: an open alert with a priority and
            // no comment gives the time and a blank line, then priority, initiator, optional
            // detector and status lines, with no classification block.
            try
            {
                stringBuilder.AppendLine(alert.RaisedAt.GetShortDateLongTimePreview());
                stringBuilder.AppendLine();

                appendAlertPriority(alert, stringBuilder);
                appendInitiatorName(alert, stringBuilder);
                // The detector line is skipped when no event args are passed or the resolved name
                // is null or empty.
                appendDetectorName(detectorEventForAlert?.GetDetectorName(cameraAdapter), stringBuilder);

                appendAlertStatus(alert, stringBuilder);

                var isAlertClosed = !alert.Pending;
                var hasComment = !string.IsNullOrEmpty(alert.UserComment);
                // A blank line separates the classification block. A pending alert with a comment
                // still enters here, but the classification helper writes nothing for it, so only
                // the comment line follows.
                if (isAlertClosed || hasComment)
                {
                    stringBuilder.AppendLine();

                    appendAlertClassificationInfo(alert, stringBuilder);

                    if (hasComment)
                    {
                        stringBuilder.AppendLine(StringResources.Global_Comment + ": " + alert.UserComment);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Exception occurred while generating tool tip text.");
            }

            return stringBuilder.ToStringWithLineTrim();
        }

        private static void appendAlertClassificationInfo(IAlert alert, StringBuilder stringBuilder)
        {
            if (alert.Pending)
                return;

            var reviewer = string.Empty;
            // If reading the reviewer throws, the reviewer stays empty and the label line is still
            // written.
            try
            {
                reviewer = alert.Reviewer;
                Log.Debug($"Original alert reviewer = '{reviewer}'");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Exception occurred while getting alert classification info.");
            }
            // An alert under review shows who is reviewing it; otherwise the classified-by line is
            // written.
            if (alert.OnReview)
            {
                var classification = $"{StringResources.TrackFlagToolTip_ReviewingBy}: {reviewer}";
                stringBuilder.AppendLine(classification);
                return;
            }

            var review = $"{StringResources.TrackFlagToolTip_ClassifiedBy}: {reviewer}";
            stringBuilder.AppendLine(review);
        }

        private static void appendInitiatorName(IAlert alert, StringBuilder stringBuilder)
        {
            stringBuilder.AppendLine(alert.GetInitiator());
        }

        private static void appendDetectorName(string detectorName, StringBuilder stringBuilder)
        {
            if (!string.IsNullOrEmpty(detectorName))
            {
                stringBuilder.AppendLine($"{StringResources.ParameterView_Detector}: {detectorName}");
            }
        }

        private static void appendAlertStatus(IAlert alert, StringBuilder stringBuilder)
        {
            string state;
            // Closed alerts show their localized severity text in place of the state name.
            if (alert.Closed)
            {
                state = alert.State.Severity.GetLocalizedSeverityText();
            }
            else
            {
                state = getLocalizedAlertState(alert.State.State);
            }
            var status = $"{StringResources.Status}: {state}";
            stringBuilder.AppendLine(status);
        }
        

        private static void appendAlertPriority(IAlert alert, StringBuilder stringBuilder)
        {
            // An undefined priority produces no line at all.
            if (alert.Priority == EAlertPriority.EAlertPriority_Undefined)
                return;

            var priority = $"{StringResources.Priority}: {alert.Priority.GetLocalizedText()}";
            stringBuilder.AppendLine(priority);
        }

        private static string getLocalizedAlertState(AlertStates state)
        {
            switch (state)
            {
                case AlertStates.Pending:
                    return StringResources.Alert_State_Pending;
                case AlertStates.OnReview:
                    return StringResources.Alert_State_OnReview;
                case AlertStates.Closed:
                    return StringResources.Alert_State_Closed;
                default:
                    Guard.ThrowValueNotSupported(state, nameof(state));
                    return state.ToString();
            }
        }
    }
}
