using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapSearchDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar;
using DRAREREX.Framework.UI.Contracts.Map;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Map;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using NUnit.Framework;

namespace Map.Tests
{
    [TestFixture]
    public class MapImageLoadTests
    {
        // Records the image resource the load command asks for; the rest of the factory is not used by it.
        private class RecordingMapSystemFactory : IMapSystemFactory
        {
            public (ImageType Type, int Width, int Height, Guid MapId)? Created;

            public IMapImageResource CreateMapImageResource(string resourceName, string imageFileName, ImageType type, int width, int height, IMapImageResourceLoader loader, Guid mapId)
            {
                Created = (type, width, height, mapId);
                return null;
            }

            public IMapImageResourceLoader CreateMapImageBufferLoader(Stream bufferStream) => null;
            public IMapImageResource CreateMapImageResource(string resourceName, string imageFileName, ImageType type, IMapImageResourceLoader loader, Guid mapId) => throw new NotSupportedException();
            public IMap CreateMap(Guid mapId, string mapName, string providerId, string mapTypeId) => throw new NotSupportedException();
            public IMap CreateMap(string mapName, string providerId, string mapTypeId, IMapImageResource mapImageResource) => throw new NotSupportedException();
            public IMap CreateMap(Guid mapId, string mapName, string providerId, string mapTypeId, string resourceName, string imageFileName, ImageType type, int width, int height, IMapImageResourceLoader loader) => throw new NotSupportedException();
            public IGeoMap CreateGeoMap(string mapName, string providerId, string mapTypeId) => throw new NotSupportedException();
            public IGeoMap CreateGeoMap(Guid mapId, string mapName, string providerId, string mapTypeId) => throw new NotSupportedException();
            public IMap CreateNullMap() => throw new NotSupportedException();
            public IMapDialog CreateMapDialog(IUIControlsFactory controlsFactory, string caption, string extensionFilter, Size mapViewSize, IMap map = null, string guidChild = null) => throw new NotSupportedException();
            public IMapSearchDialog CreateMapSearchDialog(IUIControlsFactory controlsFactory, IGeoMap map) => throw new NotSupportedException();
            public IMapSelectorController CreateMapSelectorController(IMapManager mapManager, IMapSelectorView view) => throw new NotSupportedException();
            public IMapGeocodingController CreateMapGeocodingController(IGraphicControl addressTextBox, IMapSurface mapSurface, ContentAlignment menuPosition) => throw new NotSupportedException();
            public IMapToolbarManager CreateMapToolbarManager(IMapToolbar mapToolbar, ConstantSpring northEdgeSpring, IMapManager mapManager) => throw new NotSupportedException();
            public IMapProvider CreateMapProvider(IMap map, Size mapViewSize) => throw new NotSupportedException();
            public IMapSurface CreateRasterMapSurface(IMapSurfaceRenderer mapSurfaceRenderer) => throw new NotSupportedException();
            public IMapSurface CreateAxiomMapSurface() => throw new NotSupportedException();
            public IAsyncMapImageLoadCommand CreateAsyncMapImageLoadCommand(string fileName, int mapImageMaxSizeInPixels) => throw new NotSupportedException();
            public IMapImagePlane CreateMapImagePlane(IMapScene scene, IMap map, int level) => throw new NotSupportedException();
            public void Dispose() { }
        }

        private static string writePng(int width, int height)
        {
            var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (var bitmap = new Bitmap(width, height))
                bitmap.Save(fileName, ImageFormat.Png);
            return fileName;
        }

        // A plan image within the pixel limit becomes the map's image resource with its size; one above the limit,
        // and a file that is no image, are refused.
        [Test]
        public void PlanImageLoadsWithinPixelLimitOnly()
        {
            var factory = new RecordingMapSystemFactory();
            var mapId = Guid.NewGuid();

            new AsyncMapImageLoadCommand(writePng(40, 30), factory, 5000).LoadMapImageAsync(mapId, CancellationToken.None).Wait();
            Assert.That(factory.Created, Is.EqualTo((ImageType.Bitmap, 40, 30, mapId)));

            var tooBig = new AsyncMapImageLoadCommand(writePng(100, 100), factory, 5000).LoadMapImageAsync(mapId, CancellationToken.None);
            Assert.That(() => tooBig.Wait(), Throws.InstanceOf<AggregateException>().With.InnerException.InstanceOf<ArgumentException>());

            var text = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            File.WriteAllText(text, "not an image");
            var notImage = new AsyncMapImageLoadCommand(text, factory, 5000).LoadMapImageAsync(mapId, CancellationToken.None);
            Assert.That(() => notImage.Wait(), Throws.InstanceOf<AggregateException>().With.InnerException.InstanceOf<ArgumentException>());
        }
    }
}
