using System;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Utility.Wizard.Contracts;

namespace DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts
{
    /// <summary>
    /// One wizard step: its page, the step before it, and the step that Next leads to (null stays
    /// on this step).
    /// </summary>
    public interface IState : IDisposable
    {
        IPage Page { get; }

        string Description { get; }

        ValueTask<IState> GetNextStateAsync();

        IState PreviousState { get; }

        /// <summary>
        /// Called when the last page of the wizard closes.
        /// </summary>
        void ProcessFinalPageClosing();
    }
}
