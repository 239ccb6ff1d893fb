using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Model
{
    public partial class BusinessLayerProvider
    {
        /// <summary>
        /// The older audit journal registered with the service locator, if any (as BaseConfigurableObject writes to it);
        /// the domains' own journals are their roots' AuditJournalService.
        /// </summary>
        public IEnumerable<DRAREREX.BusinessLayer.Contracts.Journals.IAuditJournalService> AuditJournalServices
        {
            get
            {
                var journal = ServiceLocator.GetInstanceOrDefault<DRAREREX.BusinessLayer.Contracts.Journals.IAuditJournalService>();
                return journal == null ? Enumerable.Empty<DRAREREX.BusinessLayer.Contracts.Journals.IAuditJournalService>() : new[] { journal };
            }
        }
    }
}
