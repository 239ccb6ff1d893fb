/*
 * Accepts save commands through AddCommand, reports whether a save is running, and raises events
 * when saving starts and when it completes.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.Save
{
    public interface ISaveMapAndLayoutProcessor : IDisposable
    {
        event EventHandler<SaveProcessCompletedEventArgs> SaveProcessCompleted;

        event EventHandler SaveProcessStarted;

        bool IsSaveInProgress { get; }

        void AddCommand(ISaveCommand saveCommand);
    }
}
