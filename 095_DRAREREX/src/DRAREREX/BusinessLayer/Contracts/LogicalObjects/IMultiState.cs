using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Visualization;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    /// <summary>
    /// An object that is in several states at once; States is null until they are loaded.
    /// </summary>
    public interface IMultiState
    {
        IEnumerable<IStateInfo> States { get; }

        event EventHandler StatesChanged;
    }
}
