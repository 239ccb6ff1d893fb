using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers.Archive;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // The archive panel's play control and timeline drive the archive model: play at 2x, pause, step a
    // frame, seek; a suspended controller resumes at the speed it paused.
    public class ArchivePlaybackTests
    {
        private Mock<IArchivePanel> _panel;
        private Mock<IArchiveModel> _model;
        private ArchiveController _controller;

        [SetUp]
        public void SetUp()
        {
            ServiceLocator.RegisterInstance(Mock.Of<IHotKeysInputManager>());
            _panel = new Mock<IArchivePanel> { DefaultValue = DefaultValue.Mock };
            _panel.Setup(p => p.PlayControl).Returns(new Mock<IPlayControl>().SetupProperty(c => c.PlaySpeed).Object);
            _model = new Mock<IArchiveModel>();
            _model.SetupGet(m => m.TrackCount).Returns(1);
            _controller = new ArchiveController(_panel.Object, null, Mock.Of<IVideoChannelCollection>());
            _controller.Start(_model.Object);
        }

        [TearDown]
        public void TearDown() => ServiceLocator.UnregisterInstance<IHotKeysInputManager>();

        [Test]
        public void PlayControlAndTimelineDriveTheModel()
        {
            var playControl = Mock.Get(_panel.Object.PlayControl);
            var twice = new PlaySpeed(2);
            playControl.Object.PlaySpeed = twice;
            playControl.Raise(c => c.PlaySpeedChanging += null, EventArgs.Empty);
            _model.Verify(m => m.ChangeArchivePlaySpeed(twice));

            _model.SetupGet(m => m.CurrentPlaySpeed).Returns(twice);
            _controller.PauseArchivePlaying();
            _model.Verify(m => m.ChangeArchivePlaySpeed(It.Is<PlaySpeed>(s => s.IsPause && s.VelocityMultiplier == 2)));

            playControl.Raise(c => c.NextFrameRequested += null, EventArgs.Empty);
            _model.Verify(m => m.MoveToNextFrame());

            var seekTo = new DateTime(2026, 12, 1, 10, 0, 0);
            _panel.Raise(p => p.CursorTimeChangeRequested += null, _panel.Object,
                new DataEventArgs<Tuple<DateTime, DetectorEventArgs, bool>>(Tuple.Create(seekTo, (DetectorEventArgs)null, true)));
            _model.Verify(m => m.ChangeArchivePosition(seekTo, true, true));
        }

        // The channel timeline's increase-speed button steps the archive panel's play control (133), started on its
        // own two 1x entries: the controller hands it the speed steps of the archive when a track comes in.
        [Test]
        public void IncreaseSpeedFromPlayingAtOnceAsksTheModelForTwice()
        {
            var themes = new ThemeManager { CurrentThemeName = "Client" };
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            try
            {
                var playControl = new UIControlsFactory().CreatePlayControl(string.Empty);
                _panel.Setup(p => p.PlayControl).Returns(playControl);
                var controller = new ArchiveController(_panel.Object, null, Mock.Of<IVideoChannelCollection>());
                controller.Start(_model.Object);

                controller.AddTrack(1, null, null, new PlaySpeed(1));
                controller.IncreaseSpeed();

                _model.Verify(m => m.ChangeArchivePlaySpeed(It.Is<PlaySpeed>(s => !s.IsPause && s.VelocityRatio == 2)));
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themes);
            }
        }

        // A channel's archive connect ends in SetTrackToDefaultStateAsync: the archive panel's timeline (133), whose range
        // starts empty and is only scrolled after the cursor, gets its range around the connect's position at once, not
        // only after a speed change; the position goes to the model.
        [Test]
        public void ArchiveConnectGivesThePanelsTimelineItsRange()
        {
            var themes = new ThemeManager { CurrentThemeName = "Client" };
            var globalEvents = Mock.Of<IGlobalEvents>();
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            ServiceLocator.RegisterInstance(globalEvents);
            try
            {
                var panel = new UIControlsFactory().CreateArchivePanel(string.Empty);
                var controller = new ArchiveController(panel, null, Mock.Of<IVideoChannelCollection>());
                _model.Setup(m => m.ContainsTrack(1)).Returns(true);
                controller.Start(_model.Object);
                var position = new DateTime(2026, 12, 1, 10, 0, 0);

                controller.SetTrackToDefaultStateAsync(1, position, new PlaySpeed(1));

                Assert.That(panel.Timeline.Range.IsInRange(position), panel.Timeline.Range.ToString());
                _model.Verify(m => m.ChangeArchivePosition(position, true, false));
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themes);
                ServiceLocator.UnregisterInstance(globalEvents);
            }
        }

        // A UI context whose posts wait until the test runs them, then (Posted null) run at once.
        private sealed class UiQueue : SynchronizationContext
        {
            public ConcurrentQueue<Action> Posted { get; set; } = new ConcurrentQueue<Action>();
            public override void Post(SendOrPostCallback d, object state) { if (Posted == null) d(state); else Posted.Enqueue(() => d(state)); }
            public void RunPosted() { while (Posted.TryDequeue(out var action)) action(); }
        }

        // "Previous fragment" across an unrecorded gap completes after a download, on a worker thread: the model's
        // position change there still scrolls the archive panel's timeline (133) to the new cursor.
        [Test]
        public void APositionChangedOnAWorkerThreadScrollsThePanelsTimeline()
        {
            var ui = new UiQueue();
            SynchronizationContext.SetSynchronizationContext(ui);
            CallHelper.InitializeMainTaskScheduler();
            var themes = new ThemeManager { CurrentThemeName = "Client" };
            var globalEvents = Mock.Of<IGlobalEvents>();
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            ServiceLocator.RegisterInstance(globalEvents);
            try
            {
                var panel = new UIControlsFactory().CreateArchivePanel(string.Empty);
                var controller = new ArchiveController(panel, null, Mock.Of<IVideoChannelCollection>());
                _model.Setup(m => m.ContainsTrack(1)).Returns(true);
                controller.Start(_model.Object);
                var position = new DateTime(2026, 12, 1, 10, 0, 0);
                controller.SetTrackToDefaultStateAsync(1, position, new PlaySpeed(1));
                ui.RunPosted();
                var previous = position.AddHours(-1.5);

                Task.Run(() => _model.Raise(m => m.ArchivePositionUpdated += null, _model.Object,
                    new DataEventArgs<ArchivePositionUpdate>(new ArchivePositionUpdate { Position = previous }))).Wait();
                ui.RunPosted();

                Assert.That(panel.Timeline.Range.IsInRange(previous), panel.Timeline.Range.ToString());
            }
            finally
            {
                ui.Posted = null;
                ServiceLocator.UnregisterInstance(themes);
                ServiceLocator.UnregisterInstance(globalEvents);
            }
        }

        [Test]
        public void SuspendedPlaybackResumesAtItsSpeed()
        {
            _model.SetupGet(m => m.CurrentPlaySpeed).Returns(new PlaySpeed(4));
            _controller.SuspendPlayback();
            _model.SetupGet(m => m.CurrentPlaySpeed).Returns(new PlaySpeed(4) { IsPause = true });
            _controller.ResumePlayback();
            _model.Verify(m => m.ChangeArchivePlaySpeed(It.Is<PlaySpeed>(s => !s.IsPause && s.VelocityMultiplier == 4)));

            _controller.ResumePlayback();
            _model.Verify(m => m.ChangeArchivePlaySpeed(It.IsAny<PlaySpeed>()), Times.Exactly(2));
        }
    }
}
