using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;
using DragEventArgs = DRAREREX.Framework.UI.Contracts.GraphicControls.DragEventArgs;

namespace MainWindow.Tests
{
    // Dragging a camera or layout across the main window (079 DragDropManager, which MainFormController registers):
    // the mouse-up over a control that accepts the data delivers it there and completes the source; over nothing
    // that accepts it, the drag is cancelled at the source; either way the drag ends.
    [TestFixture]
    public class DragDropTests
    {
        private Mock<IGlobalEvents> _globalEvents;
        private Mock<IGraphicControl> _source;
        private DragDropManager _manager;

        [SetUp]
        public void SetUp()
        {
            var resources = new Mock<IResourceManager>();
            resources.Setup(r => r.Cursors).Returns(Mock.Of<ICustomCursors>(c => c.DragHand == Cursors.Hand && c.DragCopy == Cursors.Cross));
            ServiceLocator.RegisterInstance(resources.Object);
            _globalEvents = new Mock<IGlobalEvents>();
            ServiceLocator.RegisterInstance(_globalEvents.Object);
            _source = new Mock<IGraphicControl>();
            _source.Setup(s => s.GetRootPane()).Returns(Mock.Of<IBaseRootPane>());
            _manager = new DragDropManager();
        }

        [Test]
        public void DropOnAControlThatAcceptsTheDataDeliversItAndCompletesTheSource()
        {
            using (var form = new Form { ClientSize = new Size(300, 200), StartPosition = FormStartPosition.Manual, Location = new Point(50, 50) })
            {
                form.Show();
                var target = new Mock<IGraphicControl>();
                target.Setup(t => t.AllowDrop).Returns(true);
                target.Setup(t => t.CheckDropAcceptance(It.IsAny<QueryDropAcceptanceEventArgs>()))
                    .Callback<QueryDropAcceptanceEventArgs>(e => e.IsDropAcceptable = "camera".Equals(e.Data));
                var rootPane = new Mock<IRootPane>();
                rootPane.Setup(p => p.PeerContainer).Returns(form);
                rootPane.Setup(p => p.Bounds).Returns(form.ClientRectangle);
                rootPane.Setup(p => p.GetTargetControls(It.IsAny<Point>(), It.IsAny<Func<IGraphicControl, bool>>())).Returns(new IMouseSupport[] { target.Object });
                _manager.RegisterDragDrop(rootPane.Object);

                _manager.StartDrag("camera", _source.Object);
                Assert.IsTrue(_manager.IsDragActive);
                Cursor.Position = form.PointToScreen(new Point(100, 100));
                _globalEvents.Raise(g => g.GlobalMouseMove += null, new GlobalMouseEventArgs(null, MouseButtons.None, 0, 100, 100, 0));
                _globalEvents.Raise(g => g.GlobalMouseUp += null, new GlobalMouseEventArgs(null, MouseButtons.Left, 1, 100, 100, 0));

                target.Verify(t => t.ProcessDragDrop(It.Is<DragEventArgs>(e => "camera".Equals(e.Data) && e.DragSource == _source.Object)), Times.Once);
                _source.Verify(s => s.ProcessDragDropCompleted(target.Object), Times.Once);
                _source.Verify(s => s.ProcessDragDropCanceled(), Times.Never);
                Assert.IsFalse(_manager.IsDragActive);
            }
        }

        [Test]
        public void DropWhereNothingAcceptsTheDataCancelsTheDrag()
        {
            var stopped = 0;
            _manager.DragStopped += (s, e) => stopped++;

            _manager.StartDrag("camera", _source.Object);
            _globalEvents.Raise(g => g.GlobalMouseUp += null, new GlobalMouseEventArgs(null, MouseButtons.Left, 1, 10, 10, 0));

            _source.Verify(s => s.ProcessDragDropCanceled(), Times.Once);
            _source.Verify(s => s.ProcessDragDropCompleted(It.IsAny<IGraphicControl>()), Times.Never);
            Assert.IsFalse(_manager.IsDragActive);
            Assert.AreEqual(1, stopped);
        }
    }
}
