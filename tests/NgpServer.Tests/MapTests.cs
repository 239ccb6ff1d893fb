using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using NUnit.Framework;
using Norvivio.Bl.Maps;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Model.Map;

namespace NgpServer.Tests
{
    /// <summary>
    /// The maps and the configuration's map providers page over the server stand-in, in the logged-in client of
    /// EventTests: its plan map (an image, the three cameras placed on it) beside a geo map and a map with no image, and its
    /// raster provider beside a tiles provider.
    /// </summary>
    public partial class EventTests
    {
        [Test]
        public async Task TheMapManager_ListsThePlanMapWithItsImageAndCameras_AndKeepsAMovedCamerasPlace()
        {
            using var manager = await loadMaps();
            Assert.That(manager.GetAvailableMaps().Select(m => m.Name), Is.EquivalentTo(new[] { "Ground floor", "City", "No plan" }));
            var map = manager.GetAvailableMaps().Single(m => m.Name == "Ground floor");
            using (var image = Image.FromStream(manager.OpenResource(map.ImageResource)))
                Assert.That(image.Size, Is.EqualTo(new Size(640, 480)));
            var entrance = map.Markers.Single(m => m.ComponentName == Entrance);
            Assert.That(map.Markers.Select(m => m.ComponentName), Is.EquivalentTo(new[] { Entrance, Hall, "hosts/Node1/DeviceIpint.2/SourceEndpoint.video:0:0" }));

            entrance.ChangeRelativePosition(new Axiom.Math.Vector3(64, -48, 0));
            await manager.SaveMapCollectionAsync(null, new UpdateMarkersRequest { Changed = { map.CollectChangedMarkers() } });
            using var again = await loadMaps();
            var moved = again.GetAvailableMaps().Single(m => m.Id == map.Id).Markers.Single(m => m.ComponentName == Entrance).Position;
            Assert.That(new[] { moved.X, moved.Y }, Is.EqualTo(new[] { 0.2f, -0.2f }).Within(1e-5));
        }

        [Test]
        public async Task AMapProviderAddedAndRenamed_IsListedAgainSoByTheClient_AndRemovedIsGone()
        {
            var collections = _camera.Root.DomainComponentCollections;
            await collections.EnsureMapProviders();
            // The client sends the server its event filters, now with the providers' change, 500 ms after subscribing.
            await Task.Delay(2000);
            var raster = collections.MapProviders.Items.Single(p => p.Name == "Raster image").Clone();
            raster.Name = "Plans";
            var tiles = new MapProvider { Id = "TILES", Name = "Tiles", MapTypes = { { "ROADS", new MapType { Name = "Roads", Enabled = true } } } };
            await collections.ConfigureMapProvidersAsync(new ConfigureMapProvidersRequest { Changed = { raster, tiles } });
            // The list follows through the change notification.
            waitFor(() => collections.MapProviders.Items.Count() == 3 && collections.MapProviders.Lookup(raster.Id).Value.Name == "Plans" ? "" : null);
            Assert.That(collections.MapProviders.Lookup("TILES").Value.Etag, Is.Not.Empty);

            await collections.ConfigureMapProvidersAsync(new ConfigureMapProvidersRequest { Removed = { "TILES" } });
            waitFor(() => collections.MapProviders.Items.Count() == 2 ? "" : null);
        }

        /// <summary>The client's map manager with the domain's maps loaded.</summary>
        private async Task<MapManager> loadMaps()
        {
            var manager = new MapManager(new Mock<ILayoutManager>().Object, _camera.Root);
            // As in the client: its map manager, which geo maps follow, and the resources the empty map's image comes from.
            DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.RegisterInstance<DRAREREX.BusinessLayer.Contracts.Map.IMapManager>(manager);
            DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.RegisterInstance(Mock.Of<DRAREREX.Framework.UI.Contracts.ThemeManagement.IResourceManager>());
            var loaded = new TaskCompletionSource<bool>();
            manager.InitializationCompleted += (sender, args) => loaded.TrySetResult(true);
            await manager.InitMapsAsync();
            await Task.WhenAny(loaded.Task, Task.Delay(TimeSpan.FromSeconds(20)));
            return manager;
        }
    }
}
