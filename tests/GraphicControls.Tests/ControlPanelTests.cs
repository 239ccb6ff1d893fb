using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using Moq;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    [TestFixture]
    public class ControlPanelTests
    {
        // A toolbar panel laid out once and then given a lower MaximumColumnCount packs its buttons into the new
        // number of columns, not the ones cached for the same width.
        [Test]
        public void NewMaximumColumnCountRepacksTheTableAtTheSameWidth()
        {
            var panel = new ControlPanel(null, Mock.Of<IGraphicControlLayerFactory>()) { ControlSize = new Size(10, 10) };
            for (int i = 0; i < 4; i++)
                panel.Controls.Add(new Widget(string.Empty, null, null));
            panel.GetTableDimensions(new Size(100, 100), out int columns, out int rows);
            Assert.AreEqual(4, columns);

            panel.MaximumColumnCount = 2;
            panel.GetTableDimensions(new Size(100, 100), out columns, out rows);

            Assert.AreEqual(2, columns);
            Assert.AreEqual(2, rows);
        }
    }
}
