using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map;
using DRAREREX.System.Map.AxiomRenderFramework;
using DRAREREX.System.Map.Contracts;
using Google.Protobuf;
using Moq;
using NUnit.Framework;
using Norvivio.Bl.Maps;

namespace Map.Tests
{
    /// <summary>
    /// The geo map and the map with no image, opened on the client's map scene as the map view opens them
    /// (the surface set to the map, its providers started), with the client's theme.
    /// </summary>
    [TestFixture]
    public class MapOpeningTests
    {
        private ResourceManager _resources;
        private AxiomMapRenderEngine _engine;
        private MapScene _scene;

        [SetUp]
        public void OpenScene()
        {
            _resources = new ResourceManager(new ThemeManager { CurrentThemeName = "Client" });
            ServiceLocator.RegisterInstance<IResourceManager>(_resources);
            ServiceLocator.RegisterInstance(Mock.Of<ISynchronizeInvoke>());
            ServiceLocator.RegisterInstance(Mock.Of<IFrameTimer>());
            _engine = new AxiomMapRenderEngine(new MapSystemFactory(), Mock.Of<IRenderingContext>(), Mock.Of<IMapAnimationSettings>());
            _engine.Initialize();
            _scene = (MapScene)_engine.Scene;
        }

        [TearDown]
        public void CloseScene()
        {
            _engine.Dispose();
            ServiceLocator.UnregisterInstance<IResourceManager>();
            ServiceLocator.UnregisterInstance<ISynchronizeInvoke>();
            ServiceLocator.UnregisterInstance<IFrameTimer>();
            _resources.Dispose();
        }

        // The scene gives its map surface the view's size (also again when a map is set anew, with new providers), so a
        // geo map's provider knows which tiles cover the view and reads them from the local tiles folder.
        [Test]
        public void GeoMapShowsTheTilesOfTheLocalFolder()
        {
            var mapType = Guid.NewGuid();
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, mapType.ToString(), "0", "0"));
            using (var tile = new Bitmap(256, 256))
            {
                using (var g = Graphics.FromImage(tile))
                    g.Clear(Color.Olive);
                tile.Save(Path.Combine(folder, mapType.ToString(), "0", "0", "0.png"), ImageFormat.Png);
            }
            Environment.SetEnvironmentVariable("GMAP_TILES_FOLDER", folder);
            ServiceLocator.RegisterInstance(new Mock<IMapManager> { DefaultValue = DefaultValue.Mock }.Object);
            try
            {
                _scene.SetDimensions(new Size(800, 600), false);
                var map = new MapSystemFactory().CreateGeoMap(Guid.NewGuid(), "City", "TILES", mapType.ToString());

                Assert.That(openMap(map), Is.Null);

                // (with no UI thread here the provider's start completes on a worker thread and may add the same tile twice)
                var image = firstTile().Layers.Single().Image;
                Assert.That(image.Size, Is.EqualTo(new Size(256, 256)));
                Assert.That(image.GetPixel(128, 128).ToArgb(), Is.EqualTo(Color.Olive.ToArgb()));
            }
            finally
            {
                Environment.SetEnvironmentVariable("GMAP_TILES_FOLDER", null);
                ServiceLocator.UnregisterInstance<IMapManager>();
                Directory.Delete(folder, true);
            }
        }

        // A map the server holds with no image of its own (its image named DefaultMap, as the client saves a map made
        // without one) opens on the code's empty map image, the client theme's DefaultMap.
        [Test]
        public void MapWithNoImageOpensTheEmptyMapImage()
        {
            var full = JsonParser.Default.Parse<MapFull>(@"{ ""meta"": { ""id"": """ + Guid.NewGuid() + @""", ""name"": ""No plan"", ""sharing"": {} },
                ""data"": { ""name"": ""No plan"", ""position"": {}, ""providerId"": ""RASTER"", ""mapTypeId"": """ + Guid.NewGuid() + @""",
                    ""imageMeta"": { ""name"": ""DefaultMap"", ""mimeType"": ""BMP"" }, ""position3d"": {}, ""size"": {}, ""baseGeoPosition"": {} } }");
            var map = new DRAREREX.BusinessLayer.Model.Map.Map(full);
            _scene.SetDimensions(new Size(800, 600), false);

            Assert.That(openMap(map), Is.Null);

            var image = firstTile().Layers.Single().Image;
            Assert.That(image.Size, Is.EqualTo(_resources.GetResourceSize("DefaultMap")));
            Assert.That(image.Size.IsEmpty, Is.False);
        }

        /// <summary>The surface's first tile, once the provider's start (completing on a worker thread here, after the map
        /// is reported set) has added it.</summary>
        private ITile firstTile()
        {
            ITile tile = null;
            Assert.That(SpinWait.SpinUntil(() => (tile = _scene.MapSurface.MapProvider.SurfaceTiles.FirstOrDefault()) != null,
                TimeSpan.FromSeconds(20)), Is.True, "The map's surface has no tile.");
            return tile;
        }

        /// <summary>Sets the map to the scene's surface and starts its providers; the error if it failed.</summary>
        private Exception openMap(IMap map)
        {
            Exception failure = null;
            using (var done = new ManualResetEventSlim())
            {
                _scene.MapSurface.MapSet += (sender, e) => done.Set();
                _scene.MapSurface.MapSetFailed += (sender, e) => { failure = e.Data; done.Set(); };
                _scene.MapSurface.SetMap(map, new Size(800, 600));
                _scene.MapSurface.StartMapProviders();
                Assert.That(done.Wait(TimeSpan.FromSeconds(20)), Is.True, "The map's providers did not start.");
            }
            return failure;
        }
    }
}
