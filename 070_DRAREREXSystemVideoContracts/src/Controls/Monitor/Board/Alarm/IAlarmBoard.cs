/*
 * Declares the contracts for an alarm board. It has an alarm record that can be compared and
 * ordered, and a scrolling board that opens dialogs and reports what the user did through events.
 * It also has an editor that binds filter queries. A caller of the Show methods gets the dialog
 * outcome only by subscribing to those events. The editor's Bind takes the available queries
 * together with the filters selected at the start, and Unbind is its counterpart.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board.Alarm
{
    [SuppressMessage("Microsoft.Design", "CA1040:AvoidEmptyInterfaces", Justification = "authorization")]
    public interface IAlarmInfo : IEquatable<IAlarmInfo>, IComparable<IAlarmInfo>
    {
        IAlert Alert { get; }
        string DeviceName { get;}
        DateTime RaisedAt { get; }
        ICameraAdapter CameraAdapter { get; }
    }

    public interface IAlarmBoard : IScrollBoard
    {
        bool IsDialogActive { get; }
        void ShowCommentDialog();
        /// <summary>
        /// Unlike the comment dialog, escalation is tied to the specific alarm view that is passed
        /// in.
        /// </summary>
        void ShowEscalateDialog(IAlarmView alarmView);
        void CloseCommentDialog();

        /// <summary>
        /// Carries the entered comment text. An escalation result arrives through EscalateRequested
        /// as an IAlertEscalate instead.
        /// </summary>
        event DataEventHandler<string> AddCommentRequested;
        event DataEventHandler<IAlertEscalate> EscalateRequested;
        event EventHandler CloseDialogRequested;
    }

    public interface IAlarmBoardEditor : IBaseBoardEditor
    {
        global::System.Collections.Generic.IEnumerable<AlarmFilterQuery> Filters { get; }

        event EventHandler BindRequested;
        void Bind(global::System.Collections.Generic.IEnumerable<AlarmFilterQuery> queries, global::System.Collections.Generic.IEnumerable<AlarmFilterQuery> initFilters);
        void Unbind();

        event DataEventHandler<string> FilterTextChanged;
        /// <summary>
        /// Takes two separate query sets, one for filtering and one for matching. It is awaitable,
        /// so a caller can run its next step after the filter has been applied.
        /// </summary>
        Task ApplyFilterAsync(global::System.Collections.Generic.IEnumerable<AlarmFilterQuery> filterQueries, global::System.Collections.Generic.IEnumerable<AlarmFilterQuery> matchQueries);
    }
}
