using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    /// <summary>
    /// Описание событий изменения состояния тревоги.
    /// </summary>
    public sealed class AlertStateSystemEvent : SystemEvent<AlertState>
    {
        /// <summary> Текущее состояние тревоги
        /// </summary>
        public AlertState.Types.EState State { get; }
        /// <summary> Имя работника, обработавшего тревогу
        /// </summary>
        public string Reviewer { get; }
        /// <summary> Тип работника, обработавшего тревогу
        /// </summary>
        public AlertState.Types.EReviewerType ReviewerType { get; }
        /// <summary> Серьезность тревоги
        /// </summary>
        public AlertState.Types.ESeverity Severity { get; }

        /// <summary> Конструктор события системного журнала изменения состояния тревоги
        /// </summary>
        /// <param name="blEvent">Событие от бэка системы</param>
        /// <param name="domain">Домен-источник события</param>
        public AlertStateSystemEvent(Event blEvent, string domain) : base(blEvent, domain)
        {
            State = tt.State;
            ReviewerType = tt.ReviewerType;
            // The reviewer is kept only for a human reviewer and only in the Processed or Closed
            // states; otherwise it stays null.
            switch (State)
            {
                case AlertState.Types.EState.Processed:
                    if (ReviewerType == AlertState.Types.EReviewerType.Human)
                        Reviewer = tt.Reviewer;
                    break;
                // The severity is read only on close; in every other state it keeps its enum
                // default.
                case AlertState.Types.EState.Closed:
                    if (ReviewerType == AlertState.Types.EReviewerType.Human)
                        Reviewer = tt.Reviewer;
                    Severity = tt.Severity;
                    break;
            }
            CameraId = tt.Camera;
            // All alert state changes are journaled with the Alert severity, whatever their state.
            JournalSeverity = EJournalSeverity.Alert;
        }

        protected override string GetTimestamp()
        {
            return tt.Timestamp;
        }

        protected override string GetGuid()
        {
            return tt.Guid;
        }

        /// <summary>
        /// When a user name is given, an event with a null Reviewer never matches, so automatic or
        /// open-state events are filtered out.
        /// </summary>
        public override bool Match(string[] keywords, string userName)
        {
            return base.Match(keywords, userName) && 
                   (string.IsNullOrEmpty(userName) || string.Equals(userName, Reviewer, global::System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
