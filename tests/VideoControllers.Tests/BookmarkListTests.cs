using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.NblServices.Bookmarks;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Google.Protobuf.WellKnownTypes;
using Moq;
using Norvivio.Bl.Bookmarks;
using Norvivio.Bl.Primitive;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // The bookmark list: bookmarks the server announces fill the monitor's bookmark list, newest first, a page at a
    // time, and the page parameters tell the total.
    public class BookmarkListTests
    {
        private sealed class InlineContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => d(state);
            public override void Send(SendOrPostCallback d, object state) => d(state);
        }

        private Mock<IBookmarkObserver> _observer;

        [SetUp]
        public void SetUp()
        {
            // Always its own: an earlier fixture's thread-pool context would bind the page changes out of order.
            SynchronizationContext.SetSynchronizationContext(new InlineContext());
            CallHelper.InitializeMainTaskScheduler();
            _observer = new Mock<IBookmarkObserver>();
            ServiceLocator.RegisterInstance(_observer.Object);
            ServiceLocator.RegisterInstance(Mock.Of<IBusinessLayerProvider>(p => p.RootCollection == Mock.Of<IRootCollection>()));
        }

        [TearDown]
        public void TearDown()
        {
            ServiceLocator.UnregisterInstance<IBookmarkObserver>();
            ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();
        }

        [Test]
        public void AnnouncedBookmarksAreListedNewestFirstByPage()
        {
            using var source = new BookmarkListDataSource(Observable.Never<IReadOnlyCollection<ICameraAdapter>>());
            source.PageParameters.PageSize = 2;
            using (source.Bind(out var list))
            {
                var now = DateTime.UtcNow;
                foreach (var (id, minutesAgo) in new[] { ("a", 30), ("b", 10), ("c", 20) })
                {
                    var bookmark = new Bookmark
                    {
                        Id = id,
                        Range = new TimeRangeTS
                        {
                            BeginTime = Timestamp.FromDateTime(now.AddMinutes(-minutesAgo)),
                            EndTime = Timestamp.FromDateTime(now.AddMinutes(1 - minutesAgo))
                        }
                    };
                    _observer.Raise(o => o.BookmarkAdded += null, _observer.Object, new DataEventArgs<Bookmark>(bookmark));
                }

                for (var i = 0; i < 100 && (source.PageParameters.TotalCount < 3 || !list.Select(b => b.Id).SequenceEqual(new[] { "b", "c" })); i++)
                    Thread.Sleep(50); // the list is sorted and paged off the raising thread

                Assert.That(list.Select(b => b.Id), Is.EqualTo(new[] { "b", "c" }));
                Assert.That(source.PageParameters.TotalCount, Is.EqualTo(3));
                Assert.That(source.PageParameters.PageCount, Is.EqualTo(2));
            }
        }
    }
}
