using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;
using Moq;
using NUnit.Framework;

namespace BusinessLayer.LogicalObjects.Tests
{
    // Live video: a video channel asks for the sensor sources of its camera only when the camera
    // has an activated sensor detector, found at any depth of its detector tree; a motion detector is none.
    [TestFixture]
    public class CameraAdapterDetectorTests
    {
        [SetUp]
        public void SetUp() => ServiceLocator.RegisterInstance(new Mock<ICameraConfigurationRepository>().Object);

        [TearDown]
        public void TearDown() => ServiceLocator.UnregisterInstance<ICameraConfigurationRepository>();

        private static IDetector Detector(string typeName, params IDetector[] children)
        {
            var detector = new Mock<IDetector>();
            detector.Setup(d => d.TypeName).Returns(typeName);
            detector.Setup(d => d.IsActivated).Returns(true);
            detector.Setup(d => d.Detectors).Returns(children);
            detector.Setup(d => d.DetectorGroups).Returns(Enumerable.Empty<Norvivio.Bl.Events.EDetectorsGroup>());
            return detector.Object;
        }

        [TestCase("WaterLevelDetector", true)]
        [TestCase("MotionDetected", false)]
        public void SensorDetectorIsFoundUnderAnotherDetector(string childType, bool hasSensor)
        {
            var detectors = new List<IDetector> { Detector("Tracker", Detector(childType)) };
            var container = new Mock<ITypedContainer<IDetector>>();
            container.Setup(c => c.GetEnumerator()).Returns(() => detectors.GetEnumerator());
            var camera = new Mock<ICamera>();
            camera.Setup(c => c.Detectors).Returns(container.Object);

            var adapter = new CameraAdapter(camera.Object, new Mock<IRootContainer>().Object);

            Assert.That(adapter.HasSensorDetector(), Is.EqualTo(hasSensor));
        }

        // A subscriber to the arm state hears the camera that replaced the first one.
        [Test]
        public void ArmStateChangeOfReplacingCameraReachesSubscriber()
        {
            var adapter = new CameraAdapter(new Mock<ICamera>().Object, new Mock<IRootContainer>().Object);
            var heard = 0;
            adapter.ArmStateChanged += (s, e) => heard++;
            var camera = new Mock<ICamera>();
            adapter.SetCamera(camera.Object);

            camera.Raise(c => c.ArmStateChanged += null, System.EventArgs.Empty);

            Assert.That(heard, Is.EqualTo(1));
        }
    }
}
