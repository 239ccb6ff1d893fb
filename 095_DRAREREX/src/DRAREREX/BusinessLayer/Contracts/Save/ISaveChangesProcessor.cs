using System;

using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.BusinessLayer.Contracts.Save
{
    /// <summary>
    /// Implement this interface to write component that should execute some operations on saving scenes.
    /// </summary>
    public interface ISaveChangesProcessor : IDisposable
    {
        /// <summary>
        /// Occurs when save process completed.
        /// </summary>
        event EventHandler<SaveProcessCompletedEventArgs> SaveProcessCompleted;

        /// <summary>
        /// Occurs when save process started.
        /// </summary>
        event EventHandler SaveProcessStarted;

        /// <summary>
        /// Gets a value indicating whether save process is in progress.
        /// </summary>
        bool IsSaveInProgress { get; }

        /// <summary>
        /// Gets a value indicating whether save sceme layout is in progress.
        /// </summary>
        bool IsLayoutSaveInProgress { get; }

        /// <summary>
        /// Adds the specified save command, that will be execute when save process fired.
        /// </summary>
        /// <param name="saveCommand">An instance of ISaveCommand that provides executing logic.</param>
        void AddCommand(ISaveCommand saveCommand);
    }
}
