using System;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.OpenGL.Archive;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder;
using Moq;
using NUnit.Framework;

namespace VideoOpenGL.Tests
{
    /// <summary>A channel switched to archive by its timeline or mode button hands no track parameters; its
    /// viewport still gets its track, with the timeline's data parts (the alerts among them).</summary>
    public class ArchiveViewportTrackTests
    {
        [Test]
        public void AViewportTrackAddedWithoutTrackParametersGetsItsTrackAndItsAlertPart()
        {
            ServiceLocator.RegisterInstance(new Mock<IConfigurationStorage> { DefaultValue = DefaultValue.Mock }.Object);
            var ranges = new Mock<ITimelineRangeCorrector>();
            ranges.Setup(c => c.CorrectRange(It.IsAny<TimeRange>())).Returns((TimeRange range) => range);
            ranges.Setup(c => c.CorrectPosition(It.IsAny<DateTime>())).Returns((DateTime time) => time);
            ServiceLocator.RegisterInstance(ranges.Object);
            ServiceLocator.RegisterInstance(new Mock<IBookmarkObserver>().Object);
            var camera = new Mock<ICameraAdapter> { DefaultValue = DefaultValue.Mock };
            camera.SetupGet(c => c.HasActivatedArchive).Returns(true);
            var videoModel = new Mock<IVideoMonitorModelProxy> { DefaultValue = DefaultValue.Mock };
            Mock.Get(videoModel.Object.Model).Setup(m => m.GetSource(4)).Returns(camera.Object);
            Mock.Get(videoModel.Object.Model).Setup(m => m.GetVideoData(4)).Returns((IVideoData)null);
            var alerts = new Mock<IQueryReactedAlertsAsyncProcessor> { DefaultValue = DefaultValue.Mock };

            using (var model = new ArchiveModel())
            {
                model.Initialize(new ITrackDataUpdaterPartBuilder[] { new TrackDataUpdaterPartBuilderForAlert(alerts.Object) }, videoModel.Object);
                model.AddViewportTrack(4, new[] { new Mock<IArchiveDataSource>().Object }, null);

                Assert.That(model.ContainsTrack(4), Is.True);
                Assert.That(model.GetTrack(camera.Object).TrackParams.HasAlerts, Is.True);
                alerts.Verify(p => p.CancelRequests(model.GetTrack(camera.Object).Id), Times.Once());
            }
        }
    }
}
