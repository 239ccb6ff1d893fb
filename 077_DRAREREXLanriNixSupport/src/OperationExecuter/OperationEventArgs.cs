/*
 * Event arguments for an operation's start, carrying its name, and for its completion, carrying
 * the elapsed whole seconds and whether it ended with a warning; both fix their values at
 * construction.
 */
using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.LanriNix.Support.OperationExecuter
{
    public sealed class OperationCompletedEventArgs : EventArgs
    {
        private readonly bool _withWarning;
        private readonly int _operationTimeInSec;

        public OperationCompletedEventArgs(int operationTimeInSec, bool withWarning)
        {
            _operationTimeInSec = operationTimeInSec;
            _withWarning = withWarning;
        }

        public bool WithWarning
        {
            get { return _withWarning; }
        }

        public int OperationTimeInSec
        {
            get { return _operationTimeInSec; }
        }
    }

    public class OperationStartedEventArgs : EventArgs
    {
        private readonly string _operationName;

        public OperationStartedEventArgs(string operationName)
        {
            // The name is passed through Guard.ArgumentNotNull and its return value is what gets
            // stored.
            _operationName = Guard.ArgumentNotNull(operationName, "operationName");
        }

        public string OperationName
        {
            get { return _operationName; }
        }
    }
}
