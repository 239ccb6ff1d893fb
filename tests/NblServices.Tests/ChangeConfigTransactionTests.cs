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
    }
}
