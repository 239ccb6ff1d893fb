/*
 * Declares a widget that shows an alert priority, and a style that holds one image string per
 * priority level plus one for an unspecified priority.
 */
using System.Diagnostics.CodeAnalysis;
using Norvivio.Bl.Events;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board.Alarm
{
    [SuppressMessage("Microsoft.Design", "CA1040:AvoidEmptyInterfaces", Justification = "authorization")]
    public interface IAlarmPriorityViewStyle
    {
        string AlertPriorityUnspecifiedImage { get; set; }
        string ApMinimumImage { get; set; }
        string ApLowImage { get; set; }
        string ApMediumImage { get; set; }
        string ApHighImage { get; set; }
        string ApMaximumImage { get; set; }
    }

    public interface IAlarmPriorityView : IWidget
    {
        /// <summary>
        /// Priority and Style are both settable, so the displayed result depends on the current
        /// pair of values.
        /// </summary>
        EAlertPriority Priority { get; set; }
        IAlarmPriorityViewStyle Style { get; set; }
    }
}
