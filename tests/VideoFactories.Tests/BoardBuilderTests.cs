using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Factories.BoardFactory;
using DRAREREX.System.Video.Factories.Contracts;
using Moq;
using NUnit.Framework;

namespace VideoFactories.Tests
{
    // Boards: a board added to a layout by its kind, or loaded with its saved settings, goes to the builder of that kind.
    public class BoardBuilderTests
    {
        [Test]
        public void BuilderAnswersOnlyForItsBoardsKind()
        {
            var builder = new EventBoardBuilder(new Mock<IVideoMonitorView>().Object, new Mock<IVideoControlsFactory>().Object);

            Assert.That(builder.IsSupported(BoardType.EventBoard), Is.True);
            Assert.That(builder.IsSupported(BoardType.StatusBoard), Is.False);
            Assert.That(builder.IsSupported(new FullBoardSettings(new EventBoardParams())), Is.True);
            Assert.That(builder.IsSupported(new FullBoardSettings(new StatusBoardParams())), Is.False);
        }
    }
}
