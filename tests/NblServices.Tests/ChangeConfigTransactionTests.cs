using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using NUnit.Framework;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.NblServices;

namespace NblServices.Tests
{
    public class ChangeConfigTransactionTests
    {
        /// <summary>
        /// A transaction that collected no change sends nothing on commit: no call reaches the server.
        /// </summary>
        [Test]
        public async Task Commit_WithoutChanges_SendsNothing()
        {
            var root = new Mock<IRootContainer>(MockBehavior.Strict);
            using var transaction = new ChangeConfigTransaction(root.Object, Disposable.Empty);
            transaction.AddChanges(new Norvivio.Bl.Config.ChangeConfigRequest());

            Assert.That(await transaction.CommitAsync(CancellationToken.None), Is.Null);
        }

        /// <summary>
        /// The owner may dispose the transaction before a holder of an AddRef handle does; the transaction then
        /// completes when that holder disposes, and its cleanup runs once.
        /// </summary>
        [Test]
        public void Task_CompletesWhenTheLastHandleIsDisposedAfterTheOwner()
        {
            var cleanups = 0;
            var transaction = new ChangeConfigTransaction(new Mock<IRootContainer>().Object, Disposable.Create(() => cleanups++));
            var handle = transaction.AddRef();

            transaction.Dispose();
            Assert.That(transaction.Task.IsCompleted, Is.False, "a handle is still held");

            handle.Dispose();
            Assert.That(transaction.Task.Wait(1000), Is.True);
            Assert.That(cleanups, Is.EqualTo(1));
        }
    }
}
