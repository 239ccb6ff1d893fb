/*
 * Immutable event data sent when a visible operation finishes, carrying its run time in seconds
 * and whether it ended with a warning.
 */
using System;

namespace DRAREREX.LanriNix.Support.OperationExecutor
{

    public sealed class OperationCompletedEventArgs : EventArgs
    {
        public OperationCompletedEventArgs(int operationTimeInSec, 
            bool withWarning)
        {
            OperationTimeInSec = operationTimeInSec;
            WithWarning = withWarning;
        }

        public bool WithWarning { get; }

        public int OperationTimeInSec { get; }

    }
}
