using System;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Controllers.Monitor;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // Edit a layout, as the monitor controller edits one with its layout transformer: editing rings the
    // layout with empty cells, a camera put into one of them rings that cell too and stays as a new cell when editing ends, a cell whose camera
    // is cleared goes with its emptied column, and new cell bounds (a cell fixed over its neighbour) resize the cells.
    public class LayoutEditingTests
    {
        [Test]
        public void EditingAddsRemovesAndResizesCells()
        {
            ICameraAdapter hall = camera("Hall"), gate = camera("Gate"), yard = camera("Yard");
            var layout = Layout.CreateNormalLayout(Guid.NewGuid(), "Overview", "Overview");
            layout.AddCell(0, -1, 1, -1, -1, new SizeF(0.5f, 1), 0, 0, hall, CellVideoParameters.Empty);
            layout.AddCell(1, 0, -1, -1, -1, new SizeF(0.5f, 1), 0, 0, gate, CellVideoParameters.Empty);
            var transformer = new LayoutTransformer(Mock.Of<IMonitorController>(), Mock.Of<IVideoMonitorView>());

            transformer.ChangeToEditingLayout(layout, out var indexes);
            Assert.That(layout.Cells.Count, Is.EqualTo(12));
            var besideGate = layout.Cells.Single(c => c.Position == layout.Cells.Single(g => g.Position == indexes[1]).RightSiblingPosition);
            besideGate.CameraAdapter = yard;
            Assert.That(transformer.GetLayoutIfChannelIndexChanged(layout), Is.GreaterThanOrEqualTo(0));
            transformer.ChangeToMonitoringLayout(layout, out _);
            Assert.That(layout.Cells.Select(c => c.CameraAdapter), Is.EqualTo(new[] { hall, gate, yard }));

            transformer.ChangeToEditingLayout(layout, out _);
            var gateCell = layout.Cells.Single(c => c.CameraAdapter == gate);
            gateCell.CameraAdapter = NullCameraAdapter.Instance;
            Assert.That(transformer.TryRemoveRowAndColumnFromLayout(layout, LayoutTransformer.CellPositionToRemove(layout, gateCell.Position)), Is.True);
            transformer.ChangeToMonitoringLayout(layout, out _);
            Assert.That(layout.Cells.Select(c => c.CameraAdapter), Is.EqualTo(new[] { hall, yard }));

            transformer.TransformLayout(layout, new[] { 0, 1 }, new[] { new RectangleF(0, 0, 0.75f, 1), new RectangleF(0.75f, 0, 0.25f, 1) },
                new ISelectableControl[0], out _);
            Assert.That(layout.Cells.Select(c => c.Dimensions.Width), Is.EqualTo(new[] { 0.75f, 0.25f }));
            Assert.That(layout.Cells.Select(c => c.CameraAdapter), Is.EqualTo(new[] { hall, yard }));
        }

        private static ICameraAdapter camera(string name) =>
            Mock.Of<ICameraAdapter>(c => c.Name == name && c.Camera == Mock.Of<garvito.ngp.BusinessLayer.ICamera>());
    }
}
