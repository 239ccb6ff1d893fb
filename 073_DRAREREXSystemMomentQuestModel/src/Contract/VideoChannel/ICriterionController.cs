using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.MomentQuest.Contract.VideoChannel
{
    /// <summary>
    /// Controller of one criterion and its view; requests to remove the criterion or to add or
    /// remove a parameter are raised as events.
    /// </summary>
    public interface ICriterionController : IDisposable
    {
        event EventHandler RemoveRequested;
        event EventHandler ShowParameterListRequested;
        event DataEventHandler<Type> AddParameterRequested;
        event DataEventHandler<IParameter> RemoveParameterRequested;

        ICriterionView View { get; }

        ICriterion Criterion { get; }

        IEnumerable<IParameter> ActiveParameters { get; }

        bool IsNewParametersAvailable { get; set; }

        void ShowParameterList(IDictionary<Type, string> paramsList);
    }
}
