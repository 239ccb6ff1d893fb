/*
 * Contract for one system journal entry: priority, local time, archive position, localized
 * severity and description, the related camera adapter, and comparison with another entry.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog
{
    public interface ISystemJournalMessage
    {
        SystemMessagePriorityEnum Priority { get; }
        DateTime EventLocalDateTime { get; }
        DateTime EventPlaceInArchive { get; }
        string EventSeverityLocalizedName { get; }
        string EventLocalizedDescription { get; }
        ICameraAdapter CameraAdapter { get; }
        bool Equals(ISystemJournalMessage message);
    }
}
