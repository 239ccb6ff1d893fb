/*
 * Wraps a user lockout event at Audit severity and narrows keyword matching to the locked user's
 * name when a user name is given.
 */
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using System;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
	/// <summary>
	/// Every user lockout is logged as Audit.
	/// </summary>
	public sealed class UserLockedSystemEvent : SystemEvent<UserLockedEvent>
	{
		private readonly string _user;

		public UserLockedSystemEvent(Event blEvent, string domain)
			: base(blEvent, domain)
		{
			_user = tt.Username;

			JournalSeverity = EJournalSeverity.Audit;
		}

		/// <summary>
		/// An empty user filter matches any lockout; otherwise names compare case-insensitively, so
		/// "Admin" matches "admin".
		/// </summary>
		public override bool Match(string[] keywords, string userName)
			=> base.Match(keywords, userName) 
				&& (string.IsNullOrEmpty(userName) || string.Equals(userName, _user, StringComparison.OrdinalIgnoreCase));

		protected override string GetTimestamp()
			=> tt.Timestamp;

		protected override string GetGuid()
			=> tt.Guid;
	}
}
