/*
 * Runs a list of operations one after another on a background thread and raises four events on
 * that thread: batch start, operation starting, operation completed and batch end. Start launches
 * the thread. Stop cancels the current operation, waits two seconds, then aborts the thread. Both
 * threads share the current operation under a lock. The loop checks its Canceled flag after each
 * run and before taking the next one, and returns without the completion or end event once a
 * cancel is seen. Hidden operations still run but raise no per-operation events.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DRAREREX.LanriNix.Support.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.LanriNix.Support.OperationExecutor
{
    public class OperationsExecutor
    {
        public event EventHandler StartOfExecutingBatchOperations;

        public event EventHandler<OperationStartedEventArgs> ExecutionOfOperationStarting;

        public event EventHandler<OperationCompletedEventArgs> ExecutionOfOperationCompleted;

        public event EventHandler EndOfExecutingBatchOperations;

        private readonly IEnumerable<IOperation> _operations;

        private readonly Thread _operationThread;

        private IOperation _currentOperation;

        private readonly object _currentOperationLocker;

        public OperationsExecutor(IEnumerable<IOperation> operations)
        {
            _operations = operations.ArgumentNotNull(nameof(operations));
            _currentOperationLocker = new object();
            // The thread is created once here, so Start can succeed only once; a second
            // Thread.Start call throws.
            _operationThread = new Thread(start);
        }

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

            // Gives the cancelled operation two seconds to return before the thread is forced
            // down.
            if (!_operationThread.Join(2000))
                _operationThread.Abort();
        }

        private void start()
        {
            onStartOfExecutingBatchOperations();

            foreach (var operation in _operations)
            {
                lock (_currentOperationLocker)
                {
                    // Catches a cancel that Stop made after the previous operation's post-run
                    // check, before a new operation replaces it.
                    var currentOperation = _currentOperation;
                    if (currentOperation != null && currentOperation.Canceled)
                        return;

                    _currentOperation = operation;
                }

                if (!operation.IsHidden)
                    onOperationStarting(operation);

                // Runs outside the lock so that Stop can take the lock and cancel this operation
                // while it executes.
                var result = operation.Execute();

                lock (_currentOperationLocker)
                    if (_currentOperation.Canceled)
                        return;

                if (!operation.IsHidden)
                    onOperationCompleted(result.Value, !result.Key);
            }

            onEndOfExecutingBatchOperations();
        }

        private void onOperationStarting(IOperation operation)
        {
            var handler = ExecutionOfOperationStarting;
            if (handler != null)
                handler.Invoke(this, new OperationStartedEventArgs(operation.Name, operation.Description));
        }

        private void onOperationCompleted(int operatinTimeInSec, bool withWarning)
        {
            var handler = ExecutionOfOperationCompleted;
            if (handler != null)
                handler.Invoke(this, new OperationCompletedEventArgs(operatinTimeInSec, withWarning));
        }

        private void onStartOfExecutingBatchOperations()
        {
            StartOfExecutingBatchOperations.Call(this);
        }

        private void onEndOfExecutingBatchOperations()
        {
            EndOfExecutingBatchOperations.Call(this);
        }
    }
}
