using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.LogicalObjects;
using NUnit.Framework;

namespace BusinessLayer.LogicalObjects.Tests
{
    // The client's start: the saved window arrangement (098's FormArrangementStorage, binary) gives back each
    // window's layout with its cells.
    [TestFixture]
    public class LayoutSerializationTests
    {
        [Test]
        public void Layout_SavedAndRead_KeepsItsCells()
        {
            var layout = Layout.CreateNormalLayout(Guid.NewGuid(), "Overview", "Overview");
            layout.AddCell(0, -1, 1, -1, -1, new SizeF(0.5f, 1));
            layout.AddCell(1, 0, -1, -1, -1, new SizeF(0.5f, 1));
            using var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, layout);
            stream.Position = 0;

            var read = (ILayout)new BinaryFormatter().Deserialize(stream);

            Assert.That(read.Cells.Select(cell => cell.Position), Is.EqualTo(new[] { 0, 1 }));
        }

        [Test]
        public void Cell_ToString_NamesItsPositionAndDimensions()
        {
            var layout = Layout.CreateNormalLayout(Guid.NewGuid(), "Overview", "Overview");
            layout.AddCell(0, -1, -1, -1, -1, new SizeF(1, 1));

            Assert.That(layout.Cells.Single().ToString(), Does.StartWith("Cell: position - 0, dimensions - {Width=1, Height=1}"));
        }
    }
}
