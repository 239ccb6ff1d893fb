using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.System.Map;
using Moq;
using NUnit.Framework;

namespace Map.Tests
{
    [TestFixture]
    public class MapMarkerTests
    {
        // A sensor marker shows the camera's arming only when the sensor hangs on a camera; elsewhere it is armed.
        [Test]
        public void SensorIsArmedAsItsCameraOrAlwaysWithoutOne()
        {
            var sensor = new Mock<IRay>();
            sensor.Setup(s => s.GetCurrentState()).Returns(true);
            sensor.Setup(s => s.IsActivated).Returns(false);
            var camera = new Mock<ICameraAdapter>();
            camera.Setup(c => c.IsArmed).Returns(false);

            var onCamera = sensor.Object.GetSensorState(camera.Object);
            var onDevice = sensor.Object.GetSensorState(new Mock<IComponentAdapter>().Object);

            Assert.That(onCamera.IsArmed, Is.False);
            Assert.That(onDevice.IsArmed, Is.True);
            Assert.That(onCamera.IsTriggered, Is.True);
            Assert.That(onCamera.IsInactive, Is.True);
        }
    }
}
