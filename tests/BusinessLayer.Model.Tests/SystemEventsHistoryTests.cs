using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using NUnit.Framework;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.Utility;

namespace BusinessLayer.Model.Tests
{
    /// <summary>
    /// The paged reader under the archive's event search: a range is read in slices,
    /// newest first, each slice is reported when done (even an empty one), and an event seen in
    /// an earlier slice is not handed out again.
    /// </summary>
    public class SystemEventsHistoryTests
    {
        private class History : BaseSystemEventsHistory<string, string, object>
        {
            private readonly Queue<string[]> _slices;

            public History(IRootContainer root, DateTime from, Queue<string[]> slices)
                : base("test", root, from, from.AddHours(3), null, CancellationToken.None, true, TimeSpan.FromHours(1))
            {
                _slices = slices;
            }

            protected override Task<IEnumerable<string>> ReadEventsAsync(Norvivio.Bl.Primitive.TimeRange requestRange, CancellationToken token)
                => Task.FromResult<IEnumerable<string>>(_slices.Dequeue());

            protected override bool TryConvertGrpcEvent(string blEvent, string domain, out string systemEvent)
            {
                systemEvent = domain + ":" + blEvent;
                return true;
            }
        }

        [Test]
        public async Task SlicesAreReadNewestFirstCommittedAndDeduplicated()
        {
            var root = new Mock<IRootContainer>();
            root.Setup(r => r.DomainName).Returns("d");
            var from = new DateTime(2024, 1, 1, 10, 0, 0);
            var history = new History(root.Object, from,
                new Queue<string[]>(new[] { new[] { "a", "dup" }, new string[0], new[] { "dup", "c" } }));
            var committed = new List<TimeRange>();
            history.BatchCompleted += (s, e) => committed.Add(e.Data.Range);

            var read = new List<string>();
            while (await history.MoveNextAsync())
            {
                read.Add(history.Current);
            }

            Assert.That(read, Is.EqualTo(new[] { "d:a", "d:dup", "d:c" }));
            Assert.That(committed.Select(r => r.Begin), Is.EqualTo(new[] { from.AddHours(2), from.AddHours(1), from }));
        }
    }
}
