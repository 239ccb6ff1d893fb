/*
 * Wraps a media export event and marks it Error when its state is Invalid, or Completed with a
 * failed result. Timestamp and Guid pass through unchanged.
 */
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using System;
using Norvivio.Bl.Events;
using Norvivio.Bl.Mmexport;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
	public class ExportEvent : SystemEvent<Norvivio.Bl.Mmexport.ExportEvent>
	{
		public ExportEvent(Event blEvent, string domain)
			: base(blEvent, domain)
		{
			// && binds before ||.
			if (tt.State.State_ == EState.Invalid
				|| tt.State.State_ == EState.Completed && !tt.State.Result.Succeeded)
			{
				JournalSeverity = EJournalSeverity.Error;
			}
		}

        protected override string GetTimestamp()
			=> tt.Timestamp;

		protected override string GetGuid()
			=> tt.Guid;
	}
}
