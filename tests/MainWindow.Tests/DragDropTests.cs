using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.ToolTipProcessor;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;
using OpenTK.Graphics;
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

        // Registers with the manager a root pane over the whole of the form whose target, under any point, accepts a
        // dragged camera.
        private Mock<IGraphicControl> RegisterPaneWithTarget(Form form)
        {
            var target = new Mock<IGraphicControl>();
            target.Setup(t => t.AllowDrop).Returns(true);
            target.Setup(t => t.CheckDropAcceptance(It.IsAny<QueryDropAcceptanceEventArgs>()))
                .Callback<QueryDropAcceptanceEventArgs>(e => e.IsDropAcceptable = "camera".Equals(e.Data));
            var rootPane = new Mock<IRootPane>();
            rootPane.Setup(p => p.PeerContainer).Returns(form);
            rootPane.Setup(p => p.Bounds).Returns(form.ClientRectangle);
            rootPane.Setup(p => p.GetTargetControls(It.IsAny<Point>(), It.IsAny<Func<IGraphicControl, bool>>())).Returns(new IMouseSupport[] { target.Object });
            _manager.RegisterDragDrop(rootPane.Object);
            return target;
        }

        [Test]
        public void DropOnAControlThatAcceptsTheDataDeliversItAndCompletesTheSource()
        {
            using (var form = new Form { ClientSize = new Size(300, 200), StartPosition = FormStartPosition.Manual, Location = new Point(50, 50) })
            {
                form.Show();
                var target = RegisterPaneWithTarget(form);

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

        // The main window's graphic pane (053 GraphicPane, which 046 TemplateForm makes with the manager) is the
        // manager's drop surface, so a camera dragged from the object tree lands on the cell under the pointer.
        [Test]
        public void TheGraphicPaneMadeWithTheManagerIsItsDropSurface()
        {
            ServiceLocator.RegisterInstance(Mock.Of<IThemeManager>());
            var layers = new GraphicControlLayerFactory();
            var factory = new Mock<IGraphicControlsFactory>();
            factory.Setup(f => f.LayerFactory).Returns(layers);
            factory.Setup(f => f.CreateRootPane(It.IsAny<Control>(), It.IsAny<IToolTipProcessor>(), _manager))
                .Returns((Control peer, IToolTipProcessor tips, IDragDropManager manager) => new RootPane(peer, tips, null, manager, layers));
            using (var form = new Form { ClientSize = new Size(300, 200), StartPosition = FormStartPosition.Manual, Location = new Point(50, 50) })
            using (var pane = new GraphicPane(factory.Object, new RootPaneLayerDrawerFactory(), Mock.Of<IRenderingContext>(),
                       Mock.Of<IFrameTimer>(), _manager, Mock.Of<IToolTipProcessor>(), GraphicsMode.Default))
            {
                form.Controls.Add(pane);
                pane.SetBounds(form.ClientRectangle, false);
                form.Show();
                var cell = new Widget(string.Empty, null, null) { Bounds = new Rectangle(50, 50, 100, 80), AllowDrop = true };
                cell.QueryDropAcceptance += (s, e) => e.IsDropAcceptable = true;
                object dropped = null;
                cell.DragDrop += (s, e) => dropped = e.Data;
                pane.RootPane.Controls.Add(cell);

                _manager.StartDrag("camera", _source.Object);
                Cursor.Position = pane.PointToScreen(new Point(100, 90));
                _globalEvents.Raise(g => g.GlobalMouseMove += null, new GlobalMouseEventArgs(null, MouseButtons.Left, 0, 100, 90, 0));
                _globalEvents.Raise(g => g.GlobalMouseUp += null, new GlobalMouseEventArgs(null, MouseButtons.Left, 1, 100, 90, 0));

                Assert.AreEqual("camera", dropped);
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

        [Test]
        public void DropAfterLeavingEveryPaneCancelsTheDrag()
        {
            using (var form = new Form { ClientSize = new Size(300, 200), StartPosition = FormStartPosition.Manual, Location = new Point(50, 50) })
            {
                form.Show();
                var target = RegisterPaneWithTarget(form);

                _manager.StartDrag("camera", _source.Object);
                Cursor.Position = form.PointToScreen(new Point(100, 100));
                _globalEvents.Raise(g => g.GlobalMouseMove += null, new GlobalMouseEventArgs(null, MouseButtons.None, 0, 100, 100, 0));
                Cursor.Position = form.PointToScreen(new Point(600, 600));
                _globalEvents.Raise(g => g.GlobalMouseMove += null, new GlobalMouseEventArgs(null, MouseButtons.None, 0, 600, 600, 0));
                _globalEvents.Raise(g => g.GlobalMouseUp += null, new GlobalMouseEventArgs(null, MouseButtons.Left, 1, 600, 600, 0));

                target.Verify(t => t.ProcessDragLeave(It.IsAny<DragEventArgs>()), Times.Once);
                target.Verify(t => t.ProcessDragDrop(It.IsAny<DragEventArgs>()), Times.Never);
                _source.Verify(s => s.ProcessDragDropCanceled(), Times.Once);
            }
        }
    }
}
