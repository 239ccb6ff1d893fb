using System;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;

namespace DRAREREX.System.MomentQuest.Contract.VideoChannel
{
    /// <summary>
    /// Keeps the saved queries' selector in step with a query manager: the selected query, and
    /// saving the query being edited under the selector's text.
    /// </summary>
    public interface IQueryFiller : IDisposable
    {
        event EventHandler SelectedQueryChanged;

        IQuery SelectedQuery { get; set; }

        void SaveQueries(IQuery mqQuery);
    }
}
