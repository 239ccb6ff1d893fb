using Google.Protobuf.WellKnownTypes;
using NUnit.Framework;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Model.SystemEvents;

namespace BusinessLayer.Model.Tests
{
    /// <summary>
    /// A journal event that names no camera of its own is shown against the first of its subjects that is a video
    /// source access point, and against none when no subject is one.
    /// </summary>
    public class SystemEventCameraTests
    {
        private static TextSystemEvent textEvent(params string[] subjects)
        {
            var blEvent = new Event { Body = Any.Pack(new TextEvent()) };
            blEvent.Subjects.AddRange(subjects);
            return new TextSystemEvent(blEvent, "d");
        }

        [Test]
        public void CameraNameIsTheFirstVideoSourceSubject()
        {
            Assert.That(textEvent("hosts/pc1/AVDetector.1/EventSupplier", "hosts/pc1/DeviceIpint.3/SourceEndpoint.video:0:0",
                                  "hosts/pc1/DeviceIpint.4/SourceEndpoint.video:0:0").CameraName,
                        Is.EqualTo("hosts/pc1/DeviceIpint.3/SourceEndpoint.video:0:0"));
            Assert.That(textEvent("hosts/pc1/DeviceIpint.3/SourceEndpoint.audio:0", "", "hosts/pc1").CameraName, Is.Null);
        }
    }
}
