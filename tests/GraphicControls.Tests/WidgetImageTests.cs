using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;
using ImageBoxControl = DRAREREX.Framework.UI.GraphicControls.ImageBox.ImageBox;

namespace GraphicControls.Tests
{
    // The shared empty icon of list and tree entries without a picture: a button reads its size and emptiness.
    [TestFixture]
    public class WidgetImageTests
    {
        [Test]
        public void EmptyIconReportsNoSizeAndNoStates()
        {
            var image = WidgetImageEmpty.Instance;

            Assert.IsTrue(image.IsEmpty);
            Assert.AreEqual(Size.Empty, image.MinSize);
            Assert.AreEqual(0, image.StatesCount);
        }

        // An image box showing a picture it loaded itself and then given a skin picture's key releases its own
        // picture and leaves the skin picture in the resource manager.
        [Test]
        public void AnotherImageKeyReleasesTheLoadedPictureOnly()
        {
            var resources = new Mock<IResourceManager>();
            ServiceLocator.RegisterInstance(resources.Object);
            try
            {
                var box = new ImageBoxControl(Mock.Of<IImageBoxRenderer>(), Mock.Of<IGraphicControlLayerFactory>());
                box.LoadImage(new Bitmap(2, 2), "snapshot");

                box.Image = "skin.png";

                resources.Verify(r => r.RemoveDecompressedResource("snapshot"), Times.Once());
                resources.Verify(r => r.RemoveDecompressedResource("skin.png"), Times.Never());
            }
            finally
            {
                ServiceLocator.UnregisterInstance(resources.Object);
            }
        }
    }
}
