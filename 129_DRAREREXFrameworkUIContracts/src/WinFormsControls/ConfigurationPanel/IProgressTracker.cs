namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System;
    using System.Reactive.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// represents a progress tracker, which is an easy-to-use abstraction allowing executing long-running Tasks, which are progress-aware. Progress Tracker is able to distinguish parallel tasks and serial ones
    /// </summary>
    public interface IProgressTracker : IDisposable, IObservable<bool>
    {
        /// <summary>
        /// Marks tracked work as started. The result tells whether tracking was actually started.
        /// </summary>
        bool Start();

        /// <summary>
        /// Marks tracked work as stopped.
        /// </summary>
        void Stop();

        /// <summary>
        /// Runs the action under tracking. The observable emits the busy state while it runs.
        /// </summary>
        Task Run(Func<Task> action);

        Task<T> Run<T>(Func<Task<T>> action);
    }
}
