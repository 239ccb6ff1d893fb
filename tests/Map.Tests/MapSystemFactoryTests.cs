using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map;
using Moq;
using NUnit.Framework;

namespace Map.Tests
{
    [TestFixture]
    public class MapSystemFactoryTests
    {
        [TearDown]
        public void UnregisterResources() => ServiceLocator.UnregisterInstance<IResourceManager>();

        // With no map to show, the view gets the empty map: no id or name, drawn with the default map image at the
        // size the client's resources give it.
        [Test]
        public void NullMapShowsTheDefaultMapImage()
        {
            var resources = new Mock<IResourceManager>();
            resources.Setup(r => r.GetResourceSize(It.IsAny<string>())).Returns(new Size(640, 480));
            ServiceLocator.RegisterInstance(resources.Object);

            var map = new MapSystemFactory().CreateNullMap();

            Assert.That(map.Id, Is.EqualTo(Guid.Empty));
            Assert.That(map.Name, Is.Empty);
            Assert.That(map.ImageResource.IsDefault, Is.True);
            Assert.That(map.ImageResource.Loader, Is.Null);
        }

        // A plan map, like the empty one, is shown through the raster provider's zoom range, so the map's zoom
        // indicator has a bounded list of steps (an unbounded range never finished listing them).
        [Test]
        public void PlanMapProviderTakesTheRasterZoomRange()
        {
            var resources = new Mock<IResourceManager>();
            resources.Setup(r => r.GetResourceSize(It.IsAny<string>())).Returns(new Size(640, 480));
            ServiceLocator.RegisterInstance(resources.Object);
            var map = new MapSystemFactory().CreateNullMap();

            var provider = new MapSystemFactory().CreateMapProvider(map, new Size(640, 480));

            Assert.That(provider.MinZoom, Is.EqualTo(0));
            Assert.That(provider.MaxZoom, Is.EqualTo(17));
        }
    }
}
