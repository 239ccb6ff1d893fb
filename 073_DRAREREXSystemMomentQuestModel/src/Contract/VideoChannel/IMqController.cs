using System;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;

namespace DRAREREX.System.MomentQuest.Contract.VideoChannel
{
    /// <summary>
    /// Controller of the MomentQuest criterion of the selected query: the query edited, and its text form.
    /// </summary>
    public interface IMqController : IDisposable
    {
        event EventHandler ParameterAdded;

        event EventHandler CurrentCriterionChanged;

        IQuery Query { get; set; }

        string QueryString { get; }
    }
}
