using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace BusinessLayer.LogicalObjects.Tests
{
    // Talkback from the client microphone: a broadcast cut by a broken connection
    // resumes once the connection is back; one stopped by the user does not.
    [TestFixture]
    public class AudioSourceAdapterTests
    {
        private Mock<ICameraAdapter> _camera;
        private Mock<ISpeaker> _speaker;
        private bool _broken;

        [SetUp]
        public void SetUp()
        {
            var storage = new Mock<IConfigurationStorage>();
            storage.Setup(s => s.AudioSourceId).Returns(3);
            ServiceLocator.RegisterInstance(storage.Object);
            var card = new Mock<IAudioCardInfo>();
            card.Setup(c => c.DeviceId).Returns(3);
            var provider = new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock };
            provider.Setup(p => p.RootCollection.MainRoot.Root.AudioInputDevices).Returns(new[] { card.Object });
            ServiceLocator.RegisterInstance(provider.Object);

            _speaker = new Mock<ISpeaker>();
            _speaker.Setup(s => s.IsActivated).Returns(true);
            _speaker.Setup(s => s.GrabAudioFromMicrophone(3, It.IsAny<int>())).Returns(() => new Mock<IDisposable>().Object);
            _camera = new Mock<ICameraAdapter>();
            _camera.Setup(c => c.Speakers).Returns(new[] { _speaker.Object });
            _camera.Setup(c => c.IsConnectionBroken).Returns(() => _broken);
        }

        [TearDown]
        public void TearDown()
        {
            ServiceLocator.UnregisterInstance<IConfigurationStorage>();
            ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();
        }

        private void SetBroken(bool broken)
        {
            _broken = broken;
            _camera.Raise(c => c.IsConnectionBrokenChanged += null, EventArgs.Empty);
        }

        [Test]
        public void BroadcastResumesAfterBrokenConnectionButNotAfterStop()
        {
            var adapter = new AudioSourceAdapter(_camera.Object);
            adapter.Start();
            Assert.That(adapter.IsWorking, Is.True);

            SetBroken(true);
            Assert.That(adapter.IsWorking, Is.False);
            SetBroken(false);
            Assert.That(adapter.IsWorking, Is.True);
            _speaker.Verify(s => s.GrabAudioFromMicrophone(3, It.IsAny<int>()), Times.Exactly(2));

            adapter.Stop();
            SetBroken(true);
            SetBroken(false);
            Assert.That(adapter.IsWorking, Is.False);
        }
    }
}
