using System;

namespace DRAREREX.Framework.UI.Utility.Wizard.Contracts
{
    /// <summary>
    /// One wizard step: its page and the steps before and after it. A step may itself ask to go
    /// back through PreviousPageRequested.
    /// </summary>
    public interface IState
    {
        event EventHandler PreviousPageRequested;

        IPage Page { get; }

        IState GetNextState();

        IState GetPreviousState();

        /// <summary>
        /// Called when the last page of the wizard closes with Finish.
        /// </summary>
        void ProcessFinalPageClosing();

        /// <summary>
        /// Called after the step's page has been put on the view.
        /// </summary>
        void ProcessStateSetting();

        /// <summary>
        /// Called when the user aborts the wizard; closing is true when the window is closing.
        /// </summary>
        void AbortProcess(bool closing);
    }
}
