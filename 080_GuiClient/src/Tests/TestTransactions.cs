/*
 * NUnit tests for ExecMgrOperationQuene that cover status lookup, Consolidate and GetOperations.
 * Each test builds its own queue or list.
 */
using System.Linq;
using NUnit.Framework;
using garvito.ru.InfraServer;

namespace GuiClient.Tests
{
    [TestFixture]
    public class TestTransactions
    {
        /// <summary>
        /// The Restart is filtered out, leaving Stop then Start. The last of these is Start, so the
        /// lookup succeeds with SS_STARTED.
        /// </summary>
        [Test]
        public void TestTryGetSuccsess()
        {
            var quene = new ExecMgrOperationQuene();
            quene.AddOperation("TestService", ExecManagerOperation.Stop);
            quene.AddOperation("TestService", ExecManagerOperation.Restart);
            quene.AddOperation("TestService", ExecManagerOperation.Start);

            ServiceStatus status;
            Assert.IsTrue(quene.TryGetServiceStatus("TestService", out status));
            Assert.AreEqual(status, ServiceStatus.SS_STARTED);
        }

        /// <summary>
        /// Lookup uses the exact key. "Test" was never added, only "TestService", so the result is
        /// false.
        /// </summary>
        [Test]
        public void TestTryGetFail()
        {
            var quene = new ExecMgrOperationQuene();
            quene.AddOperation("TestService", ExecManagerOperation.Stop);
            quene.AddOperation("TestService", ExecManagerOperation.Restart);
            quene.AddOperation("TestService", ExecManagerOperation.Start);

            ServiceStatus status;
            Assert.IsFalse(quene.TryGetServiceStatus("Test", out status));
        }

        /// <summary>
        /// On empty input LastIndexOf returns -1, which is clamped to 0. GetRange(0, 0) then yields
        /// an empty list, which compares equal to the empty input.
        /// </summary>
        [Test]
        public void TestConsolidateEmpty()
        {
            var inputList = new System.Collections.Generic.List<ExecManagerOperation>();
            var res = ExecMgrOperationQuene.Consolidate(inputList);
            Assert.AreEqual(inputList, res);
        }

        /// <summary>
        /// The two Starts collapse into one. There is no Stop, so nothing is cut and the result is
        /// Start, Restart.
        /// </summary>
        [Test]
        public void TestConsolidateDoesNotContainStop()
        {
            var inputList = new System.Collections.Generic.List<ExecManagerOperation>();
            inputList.Add(ExecManagerOperation.Start);
            inputList.Add(ExecManagerOperation.Start);
            inputList.Add(ExecManagerOperation.Restart);

            var res = ExecMgrOperationQuene.Consolidate(inputList);
            Assert.AreEqual(res.ToArray(), new ExecManagerOperation[] { ExecManagerOperation.Start, ExecManagerOperation.Restart });
        }

        /// <summary>
        /// Collapsing gives Start, Stop, Start, Restart. The last Stop is at index 1, so the
        /// leading Start is dropped and Stop, Start, Restart remain.
        /// </summary>
        [Test]
        public void TestConsolidateContainsStop()
        {
            var inputList = new System.Collections.Generic.List<ExecManagerOperation>();
            inputList.Add(ExecManagerOperation.Start);
            inputList.Add(ExecManagerOperation.Stop);
            inputList.Add(ExecManagerOperation.Start);
            inputList.Add(ExecManagerOperation.Restart);
            inputList.Add(ExecManagerOperation.Restart);

            var res = ExecMgrOperationQuene.Consolidate(inputList);
            Assert.AreEqual(res.ToArray(), new ExecManagerOperation[] { ExecManagerOperation.Stop, ExecManagerOperation.Start, ExecManagerOperation.Restart });
        }

        /// <summary>
        /// A single Stop sits at index 0, so the tail from it is the whole list.
        /// </summary>
        [Test]
        public void TestConsolidateContainsOnlyStop()
        {
            var inputList = new System.Collections.Generic.List<ExecManagerOperation>();
            inputList.Add(ExecManagerOperation.Stop);

            var res = ExecMgrOperationQuene.Consolidate(inputList);
            Assert.AreEqual(res.ToArray(), new ExecManagerOperation[] { ExecManagerOperation.Stop });
        }

        /// <summary>
        /// After collapsing, the Stop at index 1 is last, so the earlier Restart is discarded and
        /// only Stop is left.
        /// </summary>
        [Test]
        public void TestConsolidateContainsLastStop()
        {
            var inputList = new System.Collections.Generic.List<ExecManagerOperation>();
            inputList.Add(ExecManagerOperation.Restart);
            inputList.Add(ExecManagerOperation.Stop);

            var res = ExecMgrOperationQuene.Consolidate(inputList);
            Assert.AreEqual(res.ToArray(), new ExecManagerOperation[] { ExecManagerOperation.Stop });
        }

        /// <summary>
        /// TestService consolidates to Stop, Restart, Start and so appears in all three lists.
        /// TestService2's tail from its last Stop is just Stop, so it appears only in
        /// StopOperations. The test expects TestService before TestService2 there.
        /// </summary>
        [Test]
        public void TestTryGetOperations()
        {
            var quene = new ExecMgrOperationQuene();
            quene.AddOperation("TestService", ExecManagerOperation.Stop);
            quene.AddOperation("TestService", ExecManagerOperation.Restart);
            quene.AddOperation("TestService", ExecManagerOperation.Start);
            quene.AddOperation("TestService2", ExecManagerOperation.Start);
            quene.AddOperation("TestService2", ExecManagerOperation.Stop);

            var res = quene.GetOperations();

            Assert.AreEqual(res.StartOperations.ToArray(), new string[] { "TestService" });
            Assert.AreEqual(res.StopOperations.ToArray(), new string[] { "TestService", "TestService2" });
            Assert.AreEqual(res.RestartOperations.ToArray(), new string[] { "TestService" });
        }

        /// <summary>
        /// A lone Restart has no Stop before it, so Consolidate keeps it. The service goes only to
        /// RestartOperations, and the start and stop lists stay empty.
        /// </summary>
        [Test]
        public void TestTryGetOperationsEmpty()
        {
            var quene = new ExecMgrOperationQuene();
            quene.AddOperation("TestService", ExecManagerOperation.Restart);

            var res = quene.GetOperations();

            Assert.AreEqual(res.StartOperations.ToArray(), new string[] { });
            Assert.AreEqual(res.StopOperations.ToArray(), new string[] { });
        }

        /// <summary>
        /// Clear empties the whole map, so GetOperations returns empty lists no matter what was
        /// queued before.
        /// </summary>
        [Test]
        public void TestTryGetOperationsClear()
        {
            var quene = new ExecMgrOperationQuene();
            quene.AddOperation("TestService", ExecManagerOperation.Stop);
            quene.AddOperation("TestService", ExecManagerOperation.Restart);
            quene.AddOperation("TestService", ExecManagerOperation.Start);
            quene.AddOperation("TestService2", ExecManagerOperation.Start);
            quene.AddOperation("TestService2", ExecManagerOperation.Start);
            quene.Clear();
            var res = quene.GetOperations();

            Assert.AreEqual(res.StartOperations.ToArray(), new string[] { });
            Assert.AreEqual(res.StopOperations.ToArray(), new string[] { });
        }
    }
}
