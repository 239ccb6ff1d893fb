using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;
using Moq;
using NUnit.Framework;

namespace BusinessLayer.LogicalObjects.Tests
{
    // The main window's channels: a camera is shown by the naming service's forms of its id and name; a
    // camera whose name is still its access point keeps the "no content" placeholder until the real name arrives.
    [TestFixture]
    public class CameraIdentityTests
    {
        [SetUp]
        public void SetUp()
        {
            var naming = new Mock<IObjectNamingService>();
            naming.Setup(n => n.GetDisplayNameWithoutId(It.IsAny<INamedComponent>(), It.IsAny<string>()))
                .Returns((INamedComponent c, string name) => "[" + name + "]");
            naming.Setup(n => n.GetShortDisplayName(It.IsAny<INamedComponent>(), It.IsAny<DisplayId>(), It.IsAny<string>()))
                .Returns((INamedComponent c, DisplayId id, string name) => id + "." + name);
            ServiceLocator.RegisterInstance(naming.Object);
        }

        [TearDown]
        public void TearDown()
        {
            ServiceLocator.UnregisterInstance<IObjectNamingService>();
        }

        private static ICamera Camera(string displayId, string displayName)
        {
            var camera = new Mock<ICamera>();
            camera.Setup(c => c.Name).Returns("hosts/Node1/DeviceIpint.1/SourceEndpoint.video:0:0");
            camera.Setup(c => c.DisplayId).Returns(displayId);
            camera.Setup(c => c.DisplayName).Returns(displayName);
            return camera.Object;
        }

        [Test]
        public void NamedCamerasShowTheirNamesAndUnnamedOnesThePlaceholder()
        {
            using (var named = new CameraIdentity(Camera("7", "Gate")))
            {
                Assert.That(named.IsInitialized, Is.True);
                Assert.That(named.DisplayId.ToString(), Is.EqualTo("7"));
                Assert.That(named.DisplayName, Is.EqualTo("[Gate]"));
                Assert.That(named.DisplayIdWithName, Is.EqualTo("7.Gate"));
            }

            using (var unnamed = new CameraIdentity(Camera("7", "hosts/Node1/DeviceIpint.1/SourceEndpoint.video:0:0")))
            {
                Assert.That(unnamed.IsInitialized, Is.False);
                Assert.That(unnamed.DisplayId.ToString(), Is.EqualTo("0"));
                Assert.That(unnamed.DisplayName, Is.EqualTo(StringResources.VideoFrame_NoContentUpdated));
            }
        }
    }
}
