using System;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// One name's request in a batched component load (DomainComponentCollections' loaders): the batch that holds it
    /// completes it with whether the server returned the component, or faults it with the batch's error.
    /// </summary>
    internal class ComponentLoadTask<T>
    {
        private readonly TaskCompletionSource<bool> _completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        public ComponentLoadTask(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public Task<bool> Task => _completion.Task;

        public void SetResult(bool found) => _completion.TrySetResult(found);

        public void OnError(Exception error) => _completion.TrySetException(error);
    }
}
