/*
 * Holds one system journal entry for display: local time, severity, description, camera, place in
 * the archive and priority. Values are fixed when the entry is created. The severity's localized
 * name is read when it is needed. Equals compares entries by a subset of these fields.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
namespace DRAREREX.System.Configuration.Controllers.SystemJournal
{
	public class SystemJournalMessage : ISystemJournalMessage
	{
		private readonly SystemJournalGuiSeverity _severity;

		public SystemJournalMessage(DateTime eventDateTime,
			SystemJournalGuiSeverity eventSeverity,
			string eventDescription,
			ICameraAdapter cameraAdapter,
			DateTime eventPlaceInArchive,
			SystemMessagePriorityEnum messagePriority)
		{
			EventLocalDateTime = eventDateTime;
			// Only the severity is checked for null, since its name is read later. The description
			// and camera may be null.
			_severity = Guard.ArgumentNotNull(eventSeverity, "eventSeverity");
			EventLocalizedDescription = eventDescription;
			CameraAdapter = cameraAdapter;
			EventPlaceInArchive = eventPlaceInArchive;
			Priority = messagePriority;
		}

		public SystemMessagePriorityEnum Priority { get; private set; }

		public DateTime EventPlaceInArchive { get; private set; }

		public DateTime EventLocalDateTime { get; private set; }

		public string EventSeverityLocalizedName
		{
			get { return _severity.LocalizedName; }
		}

		public string EventLocalizedDescription { get; private set; }

		public ICameraAdapter CameraAdapter { get; private set; }

		/// <summary>
		/// Entries match on local time, camera reference, severity name and description. Priority
		/// and EventPlaceInArchive are ignored. Camera adapters compare by reference because the
		/// operands are interface-typed.
		/// </summary>
		public bool Equals(ISystemJournalMessage message)
		{
			return message != null 
					&& message.EventLocalDateTime == this.EventLocalDateTime 
					&& message.CameraAdapter == this.CameraAdapter 
					&& message.EventSeverityLocalizedName == this.EventSeverityLocalizedName
					&& message.EventLocalizedDescription == this.EventLocalizedDescription;
		}
	}
}
