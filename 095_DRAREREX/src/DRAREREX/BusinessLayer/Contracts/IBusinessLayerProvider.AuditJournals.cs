using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts;

public partial interface IBusinessLayerProvider
{
    /// <summary>
    /// The older audit journals, one for each domain (111 SameDetectorCreator writes its detector and macro records to
    /// the domain's own).
    /// </summary>
    IEnumerable<Journals.IAuditJournalService> AuditJournalServices { get; }
}
