/*
 * Pairs a unit descriptor with a one-shot completion signal: the loader reports the outcome
 * through SetResult or SetException, and callers await Task.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public class LoadStrippedUnitsTask
    {
        public LoadStrippedUnitsTask(IUnitTypeDescriptor parent)
        {
            Parent = parent;
        }

        public IUnitTypeDescriptor Parent { get; }

        public void SetException(Exception error)
        {
            // TrySet calls mean only the first outcome takes effect; any later result or exception
            // is ignored.
            _result.TrySetException(error);
        }

        public void SetResult(bool result)
        {
            _result.TrySetResult(result);
        }

        public Task Task => _result.Task;

        private readonly TaskCompletionSource<bool> _result = new TaskCompletionSource<bool>();

        /// <summary>
        /// Equality and hashing depend only on Parent.Uid, so two tasks for the same parent are
        /// interchangeable as keys even though each has its own completion source.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is LoadStrippedUnitsTask other && other.Parent.Uid == Parent.Uid;
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(Parent.Uid);
        }
    }
}
