using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ListView;
using DRAREREX.Framework.UI.GraphicControls.ListView;
using Moq;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // The rows of a list view (telemetry presets, events): a list scrolled down keeps its place when resized.
    [TestFixture]
    public class ListViewBodyTests
    {
        [Test]
        public void ResizeKeepsTheOffsetWhileRowsFillTheBody()
        {
            var body = new ListViewBody(Mock.Of<IListViewBodyRenderer>(), Mock.Of<IGraphicControlsFactory>())
            {
                RowHeight = 20,
                Size = new Size(100, 60)
            };
            for (int i = 0; i < 10; i++)
            {
                body.InsertRow(i, new ListViewRow(-1, new[] { "Preset " + i }));
            }
            body.TopOffset = -40;

            body.Size = new Size(120, 60);

            Assert.AreEqual(-40, body.TopOffset);
        }
    }
}
