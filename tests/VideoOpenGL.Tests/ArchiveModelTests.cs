using System;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.OpenGL.Archive;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder;
using DRAREREX.System.Video.OpenGL.Model;
using DRAREREX.System.Video.OpenGL.TrackData.Data;
using DRAREREX.System.Video.OpenGL.TrackData.Fragment;
using Moq;
using NUnit.Framework;
using AlertState = Norvivio.Bl.Events.AlertState;

namespace VideoOpenGL.Tests
{
    /// <summary>The archive model's tracks of several viewports and the found events of a search.</summary>
    public class ArchiveModelTests
    {
        private Mock<IVideoMonitorModelProxy> _videoModel;
        private ArchiveModel _model;

        [SetUp]
        public void SetUp()
        {
            ServiceLocator.RegisterInstance(new Mock<IConfigurationStorage> { DefaultValue = DefaultValue.Mock }.Object);
            var ranges = new Mock<ITimelineRangeCorrector>();
            ranges.Setup(c => c.CorrectRange(It.IsAny<TimeRange>())).Returns((TimeRange range) => range);
            ranges.Setup(c => c.CorrectPosition(It.IsAny<DateTime>())).Returns((DateTime time) => time);
            ServiceLocator.RegisterInstance(ranges.Object);
            ServiceLocator.RegisterInstance(new Mock<IBookmarkObserver>().Object);
            _videoModel = new Mock<IVideoMonitorModelProxy> { DefaultValue = DefaultValue.Mock };
            _model = new ArchiveModel();
            _model.Initialize(new ITrackDataUpdaterPartBuilder[] { new TrackDataUpdaterPartBuilderForAlert(new Mock<IQueryReactedAlertsAsyncProcessor> { DefaultValue = DefaultValue.Mock }.Object) }, _videoModel.Object);
        }

        [TearDown]
        public void TearDown() => _model.Dispose();

        private VideoData viewport(int viewportId)
        {
            var camera = new Mock<ICameraAdapter> { DefaultValue = DefaultValue.Mock };
            camera.SetupGet(c => c.HasActivatedArchive).Returns(true);
            var data = new VideoData(camera.Object, Size.Empty, true, false);
            Mock.Get(_videoModel.Object.Model).Setup(m => m.GetSource(viewportId)).Returns(camera.Object);
            Mock.Get(_videoModel.Object.Model).Setup(m => m.GetVideoData(viewportId)).Returns(data);
            return data;
        }

        [Test]
        public void ATrackMovedToAnotherViewportLeavesTheOtherViewportsOnTheSharedArchiveConnection()
        {
            var archives = new[] { new Mock<IArchiveDataSource>().Object };
            var first = viewport(4);
            var other = viewport(5);
            var moved = viewport(6);
            _model.AddViewportTrack(4, archives, null);
            _model.AddViewportTrack(5, archives, null);

            _model.ReassignTrackToViewport(_model.GetTrack(first.CameraAdapter).Id, 4, 6);

            Assert.That(moved.ArchiveConnection, Is.Not.Null);
            Assert.That(other.ArchiveConnection, Is.SameAs(moved.ArchiveConnection));
        }

        [Test]
        public void ClearingTheSearchResultsKeepsTheFavouriteEventsInTheTrack()
        {
            var camera = viewport(4).CameraAdapter;
            _model.AddViewportTrack(4, new[] { new Mock<IArchiveDataSource>().Object }, null);
            var track = _model.GetTrack(camera);
            var range = new TimeRange(DateTime.Now.AddMinutes(-1), DateTime.Now);
            TrackAlertEventData found() => new TrackAlertEventData(camera, AlertState.Types.EState.Closed, Guid.NewGuid(), range, SegmentType.CreatedByOperator, null, null);
            var favourite = found();
            track.ExtendedAlertEventFragments.AddFragment(new AlertEventsFragment(range, new[] { found(), favourite, found() }), TimeSpan.Zero);

            _model.RemoveFromExtendedCacheData(track.Id, new[] { favourite.EventGuid });

            Assert.That(track.ExtendedAlertEventFragments.All().SelectMany(f => f.GetContent()), Is.EqualTo(new[] { favourite }));
        }
    }
}
