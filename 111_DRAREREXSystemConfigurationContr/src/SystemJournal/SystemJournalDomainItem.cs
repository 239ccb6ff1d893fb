/*
 * Holds the display text and domain name for one entry in the journal's domain list, both set in
 * the constructor; the "all domains" entry carries a null domain.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog;

namespace DRAREREX.System.Configuration.Controllers.SystemJournal
{
    public class SystemJournalDomainItem : ISystemJournalDomainItem
    {
        public SystemJournalDomainItem(string text, string domain)
        {
            Text = text;
            Domain = domain;
        }

        public string Text { get; private set; }
        public string Domain { get; private set; }
    }
}
