/*
 * Journal entry for a plain text event, which reads its timestamp and GUID from the text payload.
 */
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    /// <summary> Текстовое событие в журнале системных событий
    /// </summary>
    public sealed class TextSystemEvent : SystemEvent<TextEvent>
    {
        /// <summary>
        /// No fields are copied here, so the base defaults apply.
        /// </summary>
        public TextSystemEvent(Event bl_event, string domain) : base(bl_event, domain) {}

        protected override string GetTimestamp()
        {
            return tt.Timestamp;
        }

        protected override string GetGuid()
        {
            return tt.Guid;
        }
    }
}
