using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using NUnit.Framework;

namespace Utility.Tests
{
    [TestFixture]
    public class AsyncCommandProcessorTests
    {
        private class FailingCommand : ICommand
        {
            public Task ExecuteAsync(CancellationToken token = default) => throw new InvalidOperationException("failed");
        }

        private class MoveCommand : IRemovableCommand
        {
            public Action Run;
            public bool IsRemoved { get; set; }
            public bool CanRemove(ICommand substitute) => substitute is MoveCommand;
            public Task ExecuteAsync(CancellationToken token = default) { Run(); return Task.CompletedTask; }
        }

        private class RecordingProcessor : AsyncCommandProcessor
        {
            public readonly ConcurrentQueue<ICommand> Failed = new ConcurrentQueue<ICommand>();

            public RecordingProcessor() : base("Test", 1000) { }

            protected override void OnCommandExecutionError(ICommand command, Exception ex)
            {
                base.OnCommandExecutionError(command, ex);
                Failed.Enqueue(command);
            }
        }

        [Test]
        public void CommandsRunInOrderOnTheNamedThreadAndAFailureGoesToTheErrorHandler()
        {
            var ran = new ConcurrentQueue<string>();
            var done = new ManualResetEventSlim();
            var failing = new FailingCommand();
            using (var processor = new RecordingProcessor())
            {
                processor.Enqueue(() => ran.Enqueue("1 " + Thread.CurrentThread.Name));
                processor.Enqueue(failing);
                processor.Enqueue(new SimpleCommand(async () => { await Task.Yield(); ran.Enqueue("2"); }));
                processor.Enqueue(() => { ran.Enqueue("3"); done.Set(); });

                Assert.That(done.Wait(5000), Is.True);
                Assert.That(ran, Is.EqualTo(new[] { "1 Test", "2", "3" }));
                Assert.That(processor.Failed, Is.EqualTo(new ICommand[] { failing }));
            }
        }

        [Test]
        public void AWaitingRemovableCommandIsSkippedWhenANewerOneReplacesIt()
        {
            var ran = new ConcurrentQueue<string>();
            var gate = new ManualResetEventSlim();
            var done = new ManualResetEventSlim();
            using (var processor = new AsyncCommandProcessor())
            {
                processor.Enqueue(() => gate.Wait());
                processor.Enqueue(new MoveCommand { Run = () => ran.Enqueue("old") });
                processor.Enqueue(new MoveCommand { Run = () => { ran.Enqueue("new"); done.Set(); } });
                Assert.That(processor.IsBusy, Is.True);
                gate.Set();

                Assert.That(done.Wait(5000), Is.True);
                Assert.That(ran, Is.EqualTo(new[] { "new" }));
            }
        }
    }
}
