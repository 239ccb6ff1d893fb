/*
 * Sorts alerts by priority, highest first, then by alert time, newest first, then by ascending
 * alert id. Null alerts sort before any non-null alert.
 */
using System.Collections.Generic;

using DRAREREX.System.Video.Contracts.Controls.AlertSelector;

namespace DRAREREX.System.Video.Controls.AlertSelector
{
    public class AlertInfoComparer : IComparer<IAlertInfo>
    {
        public int Compare(IAlertInfo first, IAlertInfo second)
        {
            // The same reference, or two nulls, compare as equal.
            if (first == second)
            {
                return 0;
            }

            if (first == null)
            {
                return -1;
            }

            if (second == null)
            {
                return 1;
            }

            // The arguments are reversed so that a higher priority sorts earlier; for example,
            // priority 5 comes before priority 2.
            var priorityCode = second.Priority.CompareTo(first.Priority);
            if (priorityCode != 0)
            {
                return priorityCode;
            }

            var dateCode = second.AlertDateTime.CompareTo(first.AlertDateTime);
            if (dateCode != 0)
            {
                return dateCode;
            }

            // The id is compared only when priority and time both tie.
            return first.AlertId.CompareTo(second.AlertId);
        }
    }
}
