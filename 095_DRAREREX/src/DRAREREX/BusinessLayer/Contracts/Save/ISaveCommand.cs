/*
 * Describes a save operation that can be cancelled, reports IsEmpty and ErrorOccurred, and raises
 * Completed when it finishes.
 */
using DRAREREX.Framework.Utility.Contracts;
using System;
using System.Reactive.Disposables;

namespace DRAREREX.BusinessLayer.Contracts.Save
{
    public interface ISaveCommand : ICommand, ICancelable
    {
        bool IsEmpty { get; }

        bool ErrorOccurred { get; }

        event EventHandler<SaveProcessCompletedEventArgs> Completed;
    }
}
