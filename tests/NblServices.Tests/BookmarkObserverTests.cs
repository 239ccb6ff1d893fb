using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using Moq;
using NUnit.Framework;
using Norvivio.Bl.Bookmarks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.BusinessLayer.NblServices.Bookmarks;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace NblServices.Tests
{
    /// <summary>
    /// Local bookmark edits: announced at once, then sent to the main root's bookmark service by the
    /// observer's command processor.
    /// </summary>
    public class BookmarkObserverTests
    {
        private Mock<IBookmarkServiceProxy> _service;
        private BookmarkObserver _observer;
        private readonly List<string> _events = new List<string>();

        [SetUp]
        public void SetUp()
        {
            _events.Clear();
            _service = new Mock<IBookmarkServiceProxy>();
            var root = new Mock<IRootContainer>();
            root.Setup(r => r.BookmarkService).Returns(_service.Object);
            var roots = new Mock<IExtendedObservableList<IRootContainer>>();
            roots.Setup(l => l.Connect(It.IsAny<Func<IRootContainer, bool>>())).Returns(Observable.Never<IChangeSet<IRootContainer>>());
            roots.Setup(l => l.Items).Returns(new IRootContainer[0]);
            var rootCollection = new Mock<IRootCollection>();
            rootCollection.Setup(c => c.Roots).Returns(roots.Object);
            rootCollection.Setup(c => c.MainRoot).Returns(root.Object);
            var provider = new Mock<IBusinessLayerProvider>();
            provider.Setup(p => p.RootCollection).Returns(rootCollection.Object);
            ServiceLocator.RegisterInstance(provider.Object);

            _observer = new BookmarkObserver(rootCollection.Object);
            _observer.BookmarkAdded += (s, e) => _events.Add("added " + e.Data.Id);
            _observer.BookmarkRemoved += (s, e) => _events.Add("removed " + e.Data);
            _observer.CrudError += (s, e) => _events.Add($"error {e.Data.Bookmark.Id} {e.Data.Action}");
        }

        [TearDown]
        public void TearDown()
        {
            _observer.Dispose();
        }

        private void waitFor(Func<bool> condition)
        {
            Assert.That(SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(5)), Is.True);
        }

        [Test]
        public void AddBookmark_IsAnnouncedAndCreatedOnTheServer()
        {
            var bookmark = new Bookmark { Id = "b1" };
            _service.Setup(s => s.CreateBookmarkAsync(bookmark, It.IsAny<CancellationToken>())).ReturnsAsync(new Bookmark { Id = "b1" });

            _observer.AddBookmark(bookmark);

            Assert.That(_events, Is.EqualTo(new[] { "added b1" }));
            waitFor(() => _service.Invocations.Count == 1);
            _service.Verify(s => s.CreateBookmarkAsync(bookmark, It.IsAny<CancellationToken>()));
        }

        [Test]
        public void AddBookmark_DropsTheLocalCopyWhenTheServerAnswersOtherwiseOrFails()
        {
            _service.Setup(s => s.CreateBookmarkAsync(It.Is<Bookmark>(b => b.Id == "b1"), It.IsAny<CancellationToken>())).ReturnsAsync(new Bookmark { Id = "b1" });
            _service.Setup(s => s.CreateBookmarkAsync(It.Is<Bookmark>(b => b.Id == "b2"), It.IsAny<CancellationToken>())).ReturnsAsync(new Bookmark { Id = "server-id" });
            _service.Setup(s => s.CreateBookmarkAsync(It.Is<Bookmark>(b => b.Id == "b3"), It.IsAny<CancellationToken>())).ThrowsAsync(new InvalidOperationException());

            _observer.AddBookmark(new Bookmark { Id = "b1" });
            _observer.AddBookmark(new Bookmark { Id = "b2" });
            _observer.AddBookmark(new Bookmark { Id = "b3" });
            waitFor(() => _events.Count == 5);

            Assert.That(_events, Is.EqualTo(new[] { "added b1", "added b2", "added b3", "removed b2", "error b3 Add" }));
        }
    }
}
