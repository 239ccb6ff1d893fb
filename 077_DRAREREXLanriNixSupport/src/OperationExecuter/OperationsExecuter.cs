/*
 * Runs a sequence of IOperation objects one after another on a dedicated background thread and
 * reports progress through four events, all raised on that thread. Start launches the thread. Stop
 * cancels the running operation, waits up to two seconds for the thread to end, and aborts it
 * otherwise. The thread and Stop share _currentOperation under _currentOperationLocker, and that
 * is how the loop notices a cancel. Hidden operations run but raise no start or completion events.
 */
using DRAREREX.LanriNix.Support.Contracts;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Threading;

namespace DRAREREX.LanriNix.Support.OperationExecuter
{
    public class OperationsExecuter
    {
        private readonly IEnumerable<IOperation> _operations;
        private readonly Thread _operationThread;
        private IOperation _currentOperation;
        private readonly object _currentOperationLocker;

        public OperationsExecuter(IEnumerable<IOperation> operations)
        {
            _operations = Guard.ArgumentNotNull(operations, "operations");
            _currentOperationLocker = new object();
            // The thread is created once, so Start can succeed only once per instance; a .NET
            // Thread cannot be restarted.
            _operationThread = new Thread(start);
        }

        public event EventHandler StartOfExecutingBatchOperations;

        public event EventHandler<OperationStartedEventArgs> ExecutionOfOperationStarting;

        public event EventHandler<OperationCompletedEventArgs> ExecutionOfOperationCompleted;

        public event EventHandler EndOfExecutingBatchOperations;

        public void Start()
        {
            _operationThread.Start();
        }

        public void Stop()
        {
            lock (_currentOperationLocker)
            {
                if (_currentOperation != null)
                    _currentOperation.CancelExecution();
            }

            // Join returns true if the thread finished within 2000 ms, and only then is the abort
            // skipped.
            if (_operationThread.Join(2000))
                return;

            _operationThread.Abort();
        }

        private void start()
        {
            onStartOfExecutingBatchOperations();
            foreach (IOperation operation in _operations)
            {
                lock (_currentOperationLocker)
                {
                    // A cancel flagged on the previous operation ends the batch before the next
                    // one starts, and returning here skips EndOfExecutingBatchOperations.
                    if (_currentOperation != null && _currentOperation.Canceled)
                    {
                        return;
                    }

                    _currentOperation = operation;
                }
                if (!operation.IsHidden)
                    onOperationStarting(operation.Description);
                // Execute runs outside the lock so that Stop can take the lock and cancel the
                // operation while it runs.
                var result = operation.Execute();

                lock (_currentOperationLocker)
                {
                    // If Stop cancelled this operation while it ran, its result is dropped and no
                    // completion or end-of-batch event follows.
                    if (_currentOperation.Canceled)
                        return;
                }

                // result.Key is read as success, so a false Key raises the completion event with a
                // warning; result.Value is passed as the time in seconds.
                if (!operation.IsHidden)
                    onOperationCompleted(result.Value, !result.Key);
            }
            onEndOfExecutingBatchOperations();
        }

        private void onOperationStarting(string operationName)
        {
            var handler = ExecutionOfOperationStarting;
            if (handler != null)
                handler(this, new OperationStartedEventArgs(operationName));
        }

        private void onOperationCompleted(int operatinTimeInSec, bool withWarning)
        {
            var handler = ExecutionOfOperationCompleted;
            if (handler != null)
                handler(this, new OperationCompletedEventArgs(operatinTimeInSec, withWarning));
        }

        private void onStartOfExecutingBatchOperations()
        {
            var handler = StartOfExecutingBatchOperations;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void onEndOfExecutingBatchOperations()
        {
            var handler = EndOfExecutingBatchOperations;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
