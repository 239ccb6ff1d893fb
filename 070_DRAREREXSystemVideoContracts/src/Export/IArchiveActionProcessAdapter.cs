/*
 * Declares a command that runs a long archive action and reports on it: errors as text,
 * completion, and progress updates. Start state, percent done, elapsed time and the finished flag
 * can be read at any point. The export and replication adapters both extend it.
 */
using System;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.System.Video.Contracts.Export
{
    public interface IArchiveActionProcessAdapter : ICommand
    {
        event DataEventHandler<string> ErrorOccurred;
        event EventHandler Completed;
        event EventHandler ActionUpdated;
        bool IsStarted { get; }
        int ActionPercent { get; }
        TimeSpan ActionElapsed { get; }
        bool IsActionFinish { get; }
        void Update();
        void Stop();
        void Complete();
    }
}
