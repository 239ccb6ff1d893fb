using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using NUnit.Framework;
using DRAREREX.BusinessLayer.Contracts.Save;
using DRAREREX.BusinessLayer.Model.Save;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace BusinessLayer.Model.Tests
{
    /// <summary>
    /// The queue that saves layout and configuration changes to the server: commands run
    /// one after another on the shared command processor, and the run reports failure if any failed.
    /// </summary>
    public class SaveChangesProcessorTests
    {
        private class SaveCommand : ISaveCommand
        {
            private readonly string _name;
            private readonly List<string> _log;

            public SaveCommand(string name, bool fails, List<string> log)
            {
                _name = name;
                ErrorOccurred = fails;
                _log = log;
            }

            public bool IsEmpty => false;
            public bool ErrorOccurred { get; }
            public bool IsDisposed { get; private set; }
            public event EventHandler<SaveProcessCompletedEventArgs> Completed;

            public async Task ExecuteAsync(CancellationToken token = default)
            {
                lock (_log) _log.Add(_name + " started");
                await Task.Delay(50);
                lock (_log) _log.Add(_name + " done");
                Completed?.Invoke(this, new SaveProcessCompletedEventArgs(!ErrorOccurred));
            }

            public void Dispose() => IsDisposed = true;
        }

        [Test]
        public void CommandsRunOneAtATimeAndOneFailureFailsTheRun()
        {
            var processor = new AsyncCommandProcessor("save");
            ServiceLocator.RegisterInstance(processor);
            try
            {
                var log = new List<string>();
                var first = new SaveCommand("first", true, log);
                var second = new SaveCommand("second", false, log);
                var completed = new TaskCompletionSource<bool>();
                var saveProcessor = new SaveChangesProcessor();
                saveProcessor.SaveProcessCompleted += (sender, e) => completed.TrySetResult(e.IsSuccessful);

                saveProcessor.AddCommand(first);
                saveProcessor.AddCommand(second);

                Assert.That(completed.Task.Wait(5000), Is.True);
                Assert.That(completed.Task.Result, Is.False);
                Assert.That(log, Is.EqualTo(new[] { "first started", "first done", "second started", "second done" }));
                Assert.That(first.IsDisposed && second.IsDisposed, Is.True);
                Assert.That(saveProcessor.IsSaveInProgress, Is.False);
            }
            finally
            {
                ServiceLocator.UnregisterAndDispose(processor);
            }
        }
    }
}
