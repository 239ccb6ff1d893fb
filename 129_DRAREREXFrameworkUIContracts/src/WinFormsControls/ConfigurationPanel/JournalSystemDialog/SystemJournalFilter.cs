/*
 * Filter settings for the system journal. By default the nullable dates, the severity and
 * SearchKeyword are null, and ShouldProcessNewEvents is false.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog
{
    public struct SystemJournalFilter
    {
        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public bool ShouldProcessNewEvents { get; set; }

        public Guid? SeverityGuid { get; set; }

        public string SearchKeyword { get; set; }
    }
}
