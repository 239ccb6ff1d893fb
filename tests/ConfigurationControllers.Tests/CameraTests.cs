using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Contracts.Devices;
using DRAREREX.System.Configuration.Controllers.Archives.Descriptors.Panomorph;
using DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using garvito.ngp.BusinessLayer;
using Moq;
using NUnit.Framework;

namespace ConfigurationControllers.Tests
{
    /// <summary>
    /// The devices tab's camera (change a property and apply): a camera is its IP device and video channel shown
    /// as one node, and applying it saves the parts it merged.
    /// </summary>
    [TestFixture]
    public class CameraTests
    {
        private IBusinessLayerProvider _provider;

        [SetUp]
        public void SetUp()
        {
            var provider = new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock };
            _provider = provider.Object;
            ServiceLocator.RegisterInstance(_provider);
        }

        [TearDown]
        public void TearDown()
        {
            ServiceLocator.UnregisterInstance(_provider);
        }

        [TestCase(true, Description = "a simple camera shows its device's properties too, so both are saved")]
        [TestCase(false, Description = "a channel of a multi-channel device saves only the channel")]
        public void ApplySavesTheDeviceOnlyForASimpleCamera(bool isSimpleCamera)
        {
            var device = new Mock<IIpDeviceUnitTypeDescriptor>();
            device.SetupGet(d => d.IsSimpleCamera).Returns(isSimpleCamera);
            device.SetupGet(d => d.Domain).Returns("domain");
            var channel = new Mock<IVideoSourceUnitTypeDescriptor>();
            channel.SetupGet(c => c.AccessPoint).Returns("hosts/Server1/DeviceIpint.1/SourceEndpoint.video:0:0");

            new CameraTypeDescriptor(channel.Object, device.Object).Save();

            channel.Verify(c => c.Save(), Times.Once);
            device.Verify(d => d.Save(), isSimpleCamera ? Times.Once() : Times.Never());
        }

        [Test]
        public void ApplyOfARemovedCameraSavesOnlyItsDevice()
        {
            var device = new Mock<IIpDeviceUnitTypeDescriptor>();
            device.SetupGet(d => d.IsSimpleCamera).Returns(true);
            device.SetupProperty(d => d.IsRemoving);
            var channel = new Mock<IVideoSourceUnitTypeDescriptor>();
            var camera = new CameraTypeDescriptor(channel.Object, device.Object);

            camera.IsRemoving = true;
            camera.Save();

            device.Verify(d => d.Save(), Times.Once);
            channel.Verify(c => c.Save(), Times.Never);
        }

        [Test]
        public void ResettingTheDeviceMarksTheCameraChanged()
        {
            var device = new Mock<IIpDeviceUnitTypeDescriptor>();
            device.SetupGet(d => d.EditingStatus).Returns(EditingStatus.Changed);
            var camera = new CameraTypeDescriptor(new Mock<IVideoSourceUnitTypeDescriptor>().Object, device.Object);

            camera.ResetUnit(new string[0]);

            Assert.That(camera.EditingStatus, Is.EqualTo(EditingStatus.Changed));
        }

        [Test]
        public void StreamSlotTakesTheStreamIdItIsGiven()
        {
            var stream = new Mock<IVideoStreamingUnitTypeDescriptor>();
            stream.SetupGet(s => s.StreamingId).Returns(2);
            var owner = new Mock<ICameraStreamTypeDescriptor> { DefaultValue = DefaultValue.Mock };

            var slot = new VideoStreamingPropertyDescriptor("1", false, stream.Object, null, owner.Object, new System.Attribute[0]);

            Assert.That(slot.Value, Is.EqualTo(2));
        }

        [Test]
        public void EditAppliedBeforeTheCameraStorageIsReadyIsSavedByTheNextApply()
        {
            var repository = new Mock<ICameraConfigurationRepository>();
            repository.Setup(r => r.GetPanomorphSettings(It.IsAny<ICameraAdapter>())).Returns(new ImmervisionPanomorphSettings("Camera 1"));
            repository.Setup(r => r.GetAlternativeViewSettings(It.IsAny<ICameraAdapter>())).Returns(new AlternativeViewSettings("Camera 1"));
            var panomorph = new PanomorphProperties(repository.Object, Mock.Of<ICameraAdapter>()) { IsPanomorphOn = true };
            var alternative = new AlternativeCameraForViewProperties(repository.Object, Mock.Of<ICameraAdapter>(), _provider) { AlternativeCameraName = "Camera 2" };

            var savedEarly = new[] { panomorph.ApplyChangesForCamera(), alternative.ApplyChangesForCamera() };
            repository.Setup(r => r.WaitCameraStorageInitialize(It.IsAny<string>())).Returns(true);

            Assert.That(savedEarly.Concat(new[] { panomorph.ApplyChangesForCamera(), alternative.ApplyChangesForCamera() }), Is.EqualTo(new[] { false, false, true, true }));
        }

        [Test]
        public void CancelOfAZoneMarkedForRemovalRestoresItWithoutADeletionFailure()
        {
            var element = new Mock<IVisualElement>();
            element.As<Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.IPersistent>();
            var zone = new VisualElementConfigurableObject(element.Object, new Mock<IDetector2> { DefaultValue = DefaultValue.Mock }.Object);
            zone.CurrentState = ConfigurableObjectState.Removing;
            var states = new List<ConfigurableObjectState>();
            zone.PropertyChanged += (sender, e) => states.Add(zone.CurrentState);

            zone.CancelChanges();

            Assert.That(states, Has.None.EqualTo(ConfigurableObjectState.DeletingException));
            Assert.That(zone.CurrentState, Is.EqualTo(ConfigurableObjectState.Normal));
        }
    }
}
