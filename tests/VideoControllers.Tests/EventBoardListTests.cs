using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.Boards;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Factories.Contracts;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // An event board given a new list shows exactly that list; the tiles of events no longer in it go,
    // and are disposed.
    public class EventBoardListTests
    {
        [Test]
        public void NewListReplacesEveryOldTile()
        {
            ServiceLocator.RegisterInstance(new Mock<IGlobalEvents>().Object);
            try
            {
                // The board hands out a copy of its tiles, as the scroll panel does.
                var tiles = new List<IGraphicControl>();
                var board = new Mock<IEventBoard> { DefaultValue = DefaultValue.Mock };
                board.Setup(b => b.ScrollableElements).Returns(() => tiles.ToList());
                board.Setup(b => b.Count).Returns(() => tiles.Count);
                board.Setup(b => b.InsertElement(It.IsAny<int>(), It.IsAny<IGraphicControl>()))
                    .Callback<int, IGraphicControl>((i, c) => tiles.Insert(i, c));
                board.Setup(b => b.RemoveElementByIndex(It.IsAny<int>())).Callback<int>(i => tiles.RemoveAt(i));
                board.Setup(b => b.GetControlByIndex(It.IsAny<int>())).Returns((int i) => tiles[i]);
                var views = new List<Mock<IEventView>>();
                var factory = new Mock<IVideoControlsFactory>();
                factory.Setup(f => f.CreateEventView(It.IsAny<ISystemEvent>(), It.IsAny<BoardViewState>()))
                    .Returns((ISystemEvent e, BoardViewState _) =>
                    {
                        var view = new Mock<IEventView>();
                        view.Setup(v => v.Event).Returns(e);
                        views.Add(view);
                        return view.Object;
                    });
                var controller = new EventViewController(board.Object, factory.Object);

                var first = Enumerable.Range(0, 8).Select(_ => new Mock<ISystemEvent>().Object).ToList();
                controller.SetEventList(first);
                var second = Enumerable.Range(0, 5).Select(_ => new Mock<ISystemEvent>().Object).ToList();
                controller.SetEventList(second);

                Assert.That(tiles.Cast<IEventView>().Select(v => v.Event), Is.EqualTo(second));
                foreach (var old in views.Take(8))
                    old.Verify(v => v.Dispose(), Times.Once);
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IGlobalEvents>();
            }
        }
    }
}
