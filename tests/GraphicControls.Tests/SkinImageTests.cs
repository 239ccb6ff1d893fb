using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // A skin image made of left, centre and right pieces, as button backgrounds are drawn.
    [TestFixture]
    public class SkinImageTests
    {
        [Test]
        public void ThreePieceImageIsCachedAndOnlyItsCentreStretches()
        {
            var pieces = new[] { "Piece_left", "Piece_center", "Piece_right" };
            var widths = new[] { 3, 2, 5 };
            var resources = new Mock<IResourceManager>();
            resources.Setup(r => r.ContainResource(It.IsAny<string>())).Returns<string>(name => pieces.Contains(name));
            resources.Setup(r => r.GetResource(It.IsAny<string>()))
                .Returns<string>(name => new Bitmap(widths[System.Array.IndexOf(pieces, name)], 4));
            ServiceLocator.RegisterInstance(resources.Object);
            try
            {
                var manager = WidgetImageResourceManager.Instance;
                var image = manager.GetWrapperFromResource("Piece", false);

                Assert.AreSame(image, manager.GetWrapperFromResource("Piece", false));
                Assert.AreNotSame(image, manager.GetWrapperFromResource("Piece", true));
                Assert.AreEqual(new Size(10, 4), image.SumSize);
                Assert.AreEqual(new Size(8, 4), image.MinSize);
                CollectionAssert.AreEqual(new[] { 3f, 12f, 5f },
                    image.GetPortions(new RectangleF(0, 0, 20, 4)).Select(p => p.Bounds.Width).ToArray());
                // Narrower than the fixed pieces: the centre shrinks to nothing, never below.
                CollectionAssert.AreEqual(new[] { 3f, 0f, 5f },
                    image.GetPortions(new RectangleF(0, 0, 6, 4)).Select(p => p.Bounds.Width).ToArray());
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IResourceManager>();
            }
        }
    }
}
