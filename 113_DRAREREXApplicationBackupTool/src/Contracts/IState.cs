namespace DRAREREX.Application.BackupTool.Contracts
{
    using System;

    /// <summary>
    /// The State interface.
    /// </summary>
    public interface IState : IDisposable
    {
        /// <summary>
        /// Gets the reference to the page.
        /// </summary>
        DRAREREX.Framework.UI.Utility.Wizard.Contracts.IPage Page { get; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// The get next state.
        /// </summary>
        /// <returns>
        /// The <see cref="IState"/>.
        /// </returns>
        System.Threading.Tasks.ValueTask<IState> GetNextStateAsync();

        /// <summary>
        /// The previous state.
        /// </summary>
        IState PreviousState { get; }

        /// <summary>
        /// The process final page closing.
        /// </summary>
        void ProcessFinalPageClosing();
    }
}
