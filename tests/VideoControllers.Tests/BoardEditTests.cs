using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Controllers.Monitor.BoardController;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // A board's editor cancel goes back to the last applied settings; apply makes the edit the new baseline.
    public class BoardEditTests
    {
        [Test]
        public void CancelRestoresTheLastAppliedName()
        {
            var templates = new Mock<IBoardTemplateController>();
            templates.Setup(t => t.UpdateBoardParams(It.IsAny<BoardType>(), It.IsAny<IBoardParams>())).Returns((BoardType _, IBoardParams p) => p);
            ServiceLocator.RegisterInstance(new Mock<IBusinessLayerProvider>().Object);
            ServiceLocator.RegisterInstance(templates.Object);
            try
            {
                var editor = new Mock<IBaseBoardEditor>().SetupAllProperties();
                var board = new Mock<IBaseBoard>().SetupAllProperties();
                new StubBoardController(new StubBoardParams(false, "Hall"), new Mock<IVideoMonitorView>().Object,
                    new Mock<IBoardContainer>().Object, board.Object, editor.Object);

                editor.Object.BoardName = "Lobby";
                editor.Raise(e => e.CancelRequested += null, System.EventArgs.Empty);
                Assert.That(editor.Object.BoardName, Is.EqualTo("Hall"));

                editor.Object.BoardName = "Gate";
                editor.Raise(e => e.ApplyRequested += null, System.EventArgs.Empty);
                editor.Object.BoardName = "Yard";
                editor.Raise(e => e.CancelRequested += null, System.EventArgs.Empty);
                Assert.That(editor.Object.BoardName, Is.EqualTo("Gate"));
                Assert.That(board.Object.BoardTitle, Is.EqualTo("Gate"));
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IBoardTemplateController>();
                ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();
            }
        }
    }
}
