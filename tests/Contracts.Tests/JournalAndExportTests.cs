using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Journals;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.UI.Utility;
using NUnit.Framework;
using EEventType = Norvivio.Bl.Events.EEventType;

namespace Contracts.Tests
{
    /// <summary>
    /// The journal search as the server receives it, and the export formats the dialogs offer.
    /// </summary>
    [TestFixture]
    public class JournalAndExportTests
    {
        [Test]
        public void AuditSearchSendsEachAlternativeForAuditEventsOnly()
        {
            var filter = new JournalFilter(DateTime.MinValue, DateTime.MaxValue,
                new[] { JournalsGuiSeverity.Values[EJournalSeverity.Audit] }, "door  \"main hall\"|gate", null, null);

            var filters = filter.GetSearchFilters();

            Assert.That(filters.Select(f => f.Type), Is.EqualTo(new[]
                { EEventType.EtAudit, EEventType.EtUserLockedEvent, EEventType.EtAudit, EEventType.EtUserLockedEvent }));
            Assert.That(filters[0].Texts, Is.EqualTo(new[] { "door", "main hall" }));
            Assert.That(filters[2].Texts, Is.EqualTo(new[] { "gate" }));
        }

        [Test]
        public void OnlyStillImageFormatsAreSnapshots()
        {
            Assert.That(ExportFormat.JPG.Format.IsSnapshot(), Is.True);
            Assert.That(EOutputFormat.Screenshot.IsSnapshot(), Is.True);
            Assert.That(ExportFormat.MP4.Format.IsSnapshot(), Is.False);
            Assert.That(ExportFormat.PDF.Format.IsSnapshot(), Is.False);
        }
    }
}
