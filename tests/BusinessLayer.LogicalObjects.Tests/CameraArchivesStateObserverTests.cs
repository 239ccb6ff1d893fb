using System.Linq;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.LogicalObjects;
using garvito.ngp.BusinessLayer;
using Moq;
using NUnit.Framework;

namespace BusinessLayer.LogicalObjects.Tests
{
    // Archive playback: a camera counts as recording once its archive state is Ok,
    // the state a recording binding reports as Enabled; a disabled one does not.
    [TestFixture]
    public class CameraArchivesStateObserverTests
    {
        [TestCase(ArchiveState.Enabled, true)]
        [TestCase(ArchiveState.Disabled, false)]
        public void RecordingFollowsTheCameraArchiveState(ArchiveState state, bool recording)
        {
            var camera = new Mock<ICamera>();
            camera.Setup(c => c.Archives).Returns(Enumerable.Empty<IArchive>());
            camera.Setup(c => c.CurrentArchiveState).Returns(state);
            camera.Setup(c => c.Identity.Name).Returns("1");
            using (var observer = new CameraArchivesStateObserver(camera.Object))
            {
                observer.Start();
                Thread.Sleep(800);
                Assert.That(observer.IsRecordingActive, Is.EqualTo(recording));
            }
        }
    }
}
