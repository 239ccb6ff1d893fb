using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.Archive;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder;
using Moq;
using NUnit.Framework;

namespace VideoOpenGL.Tests
{
    /// <summary>A time outside the recorded intervals shows the channel's 'no archive' state: an archive
    /// viewport's update with no frame at the position reports its record absent to the channels.</summary>
    public class ArchiveRecordStatusTests
    {
        [Test]
        public void AnUpdatedArchiveViewportWithNoFrameIsReportedAbsent()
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

            using (var model = new ArchiveModel())
            {
                var statuses = new List<ArchiveRecordStatus>();
                model.ArchiveRecordUpdateStatusRequested += (sender, e) => statuses.AddRange(e.Statuses);
                model.Initialize(new ITrackDataUpdaterPartBuilder[0], videoModel.Object);
                model.AddViewportTrack(4, new[] { new Mock<IArchiveDataSource>().Object }, null);

                model.UpdateContent(new[] { 4 });

                Assert.That(statuses.Select(s => (s.ViewportId, s.IsAbsent)), Does.Contain((4, true)));
            }
        }
    }
}
