/*
 * Describes one journal entry for display: when it happened, its place in the archive, severity,
 * text, camera and domain.
 */
using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Journals;

public interface IJournalMessage
{
  DateTime EventLocalDateTime { get; }
  DateTime EventPlaceInArchive { get; }
  string EventSeverityLocalizedName { get; }
  string EventLocalizedDescription { get; }
  DisplayNameValue<string> Camera { get; }
  JournalsGuiSeverity JournalsGuiSeverity { get; }
  string Domain { get; }
  bool Equals(IJournalMessage message);
}
