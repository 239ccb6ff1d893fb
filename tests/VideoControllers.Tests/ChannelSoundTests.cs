using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SoundLevel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // The monitor hands a live channel its camera's microphones; with one the channel's sound control shows,
    // and switching the sound on (unmuting the control) selects that microphone, which the monitor's audio switcher
    // connects. A camera without a microphone shows no sound control.
    public class ChannelSoundTests
    {
        [Test]
        public void ACameraWithAMicrophoneShowsTheSoundControlAndUnmutingSelectsIt()
        {
            ServiceLocator.RegisterInstance(new Mock<IObjectNamingService> { DefaultValue = DefaultValue.Mock }.Object);
            var level = new Mock<ISoundLevel>();
            level.SetupProperty(l => l.IsVisible);
            level.SetupProperty(l => l.IsMuted);
            var channel = new Mock<IVideoChannel> { DefaultValue = DefaultValue.Mock };
            channel.SetupGet(c => c.View.Elements.View.SoundLevel).Returns(level.Object);
            var sound = new SoundController(channel.Object);
            IMicrophone selected = null;
            sound.MicrophoneChanged += (s, e) => selected = e.Data;
            var microphone = Mock.Of<IMicrophone>();

            sound.AvailableMicrophoneList = new List<IMicrophone> { microphone };
            Assert.That(level.Object.IsVisible, Is.True);

            level.Object.IsMuted = false;
            level.Raise(l => l.MutedStateChanged += null, new DataEventArgs<bool>(false));
            Assert.That(selected, Is.SameAs(microphone));

            sound.AvailableMicrophoneList = new List<IMicrophone>();
            Assert.That(level.Object.IsVisible, Is.False);
        }
    }
}
