using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters;
using garvito.ngp.BusinessLayer;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // An event board's filter tree has one group per camera and access-control device of each root;
    // a camera that has no configuration yet gets none, and a rebuild that is cancelled gives nothing.
    public class EventFilterBuilderTests
    {
        private static IBusinessLayerProvider provider()
        {
            var camera = new Mock<ICameraAdapter>();
            camera.SetupGet(c => c.Name).Returns("hosts/N1/DeviceIpint.1/SourceEndpoint.video:0:0");
            camera.SetupGet(c => c.DisplayId).Returns(new DisplayId("1"));
            camera.SetupGet(c => c.DisplayName).Returns("Entrance");
            camera.SetupGet(c => c.Camera).Returns(Mock.Of<ICamera>());
            var unloaded = new Mock<ICameraAdapter>();
            unloaded.SetupGet(c => c.Name).Returns("hosts/N1/DeviceIpint.2/SourceEndpoint.video:0:0");
            var door = new Mock<IAcfaComponentAdapter>();
            door.SetupGet(d => d.Name).Returns("hosts/N1/AcfaDevice.1");
            door.SetupGet(d => d.DisplayId).Returns(new DisplayId("7"));
            door.SetupGet(d => d.DisplayName).Returns("Door");

            var root = new Mock<IRootContainer> { DefaultValue = DefaultValue.Mock };
            Mock.Get(root.Object.DomainComponentCollections.Cameras).SetupGet(c => c.Items).Returns(new[] { camera.Object, unloaded.Object });
            Mock.Get(root.Object.DomainComponentCollections.AcfaComponents).SetupGet(c => c.Items).Returns(new[] { door.Object });
            var blProvider = new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock };
            Mock.Get(blProvider.Object.RootCollection.Roots).SetupGet(r => r.Items).Returns(new[] { root.Object });
            return blProvider.Object;
        }

        [Test]
        public async Task EachDeviceGetsOneGroupAndCamerasTheirAlertAndArmingFilters()
        {
            var groups = await SystemJournalEventFilterBuilder.BuildEventFiltersAsync(provider(), CancellationToken.None);

            Assert.That(groups.Keys.Select(g => g.Device), Is.EquivalentTo(new[] { "Entrance", "Door" }));
            Assert.That(groups.Single(g => g.Key.Device == "Entrance").Value.Select(f => f.GetType().Name),
                Is.EqualTo(new[] { "AlertSystemEventFilter", "AlertSystemEventFilter", "CameraArmStateSystemEventFilter", "CameraArmStateSystemEventFilter" }));
            Assert.That(groups.Single(g => g.Key.Device == "Door").Value, Is.Empty);
        }

        [Test]
        public void ACancelledRebuildGivesNoFilters()
        {
            Assert.That(async () => await SystemJournalEventFilterBuilder.BuildEventFiltersAsync(provider(), new CancellationToken(true)),
                Throws.InstanceOf<TaskCanceledException>());
        }
    }
}
