using System;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Zoom;
using LayoutLinkedControls = DRAREREX.Framework.UI.Layouts.LayoutLinkedControls;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using Moq;
using NUnit.Framework;

namespace MainWindow.Tests
{
    // Edit a layout and save it: in the layout editing mode a drag of the selected cell's right edge button
    // (133 EditingModeSubstrate: a press names the edge, each move the distance) moves the spring between that cell
    // and its right neighbour (092 LayoutLinkedControls), and the copy of the layout that is saved keeps it.
    [TestFixture]
    public class LayoutEditingTests
    {
        [Test]
        public void DraggingTheSelectedCellsRightEdgeMovesItsSpringIntoTheSavedLayout()
        {
            var layout = Layout.CreateNormalLayout(Guid.NewGuid(), "Overview", "Overview");
            layout.AddCell(0, -1, 1, -1, -1, new SizeF(1 / 3f, 1));
            layout.AddCell(1, 0, 2, -1, -1, new SizeF(1 / 3f, 1));
            layout.AddCell(2, 1, -1, -1, -1, new SizeF(1 / 3f, 1));
            var monitor = new Mock<IMonitorController> { DefaultValue = DefaultValue.Mock };
            monitor.Setup(m => m.GetLastAppliedLayout()).Returns(layout);
            var substrate = new Mock<IEditingModeSubstrate>();
            var xkrator = new Mock<IXKratorLayout> { DefaultValue = DefaultValue.Mock };
            xkrator.Setup(x => x.ContainerBounds).Returns(new Rectangle(0, 0, 900, 600));
            xkrator.Setup(x => x.ViewModeState.LayoutModificationRatio).Returns(new SizeF(1, 1));
            var view = new Mock<IVideoMonitorView> { DefaultValue = DefaultValue.Mock };
            view.Setup(v => v.Substrate.EditingModeSubstrate).Returns(substrate.Object);
            view.Setup(v => v.XKratorLayout).Returns(xkrator.Object);
            view.Setup(v => v.ChannelContainer.GetSelectedControlIndex()).Returns(0);
            new LayoutLinkedControls(monitor.Object, view.Object);
            monitor.Raise(m => m.LayoutApplied += null, EventArgs.Empty);

            substrate.Raise(s => s.SpringChangeRequesting += null, substrate.Object, new DataEventArgs<CellFixingDirection>(CellFixingDirection.Right));
            substrate.Raise(s => s.SpringChangeRequested += null, substrate.Object, new DataEventArgs<int>(90));

            Assert.That(layout.Cells.Single(c => c.Position == 0).RightSpring, Is.EqualTo(0.1f).Within(1e-4));
            xkrator.Verify(x => x.UpdateLayoutSprings());
            Assert.That(layout.Clone().Cells.Single(c => c.Position == 0).RightSpring, Is.EqualTo(0.1f).Within(1e-4));
        }
    }
}
