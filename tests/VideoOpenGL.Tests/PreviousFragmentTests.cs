using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.PositionSearchStrategies;
using DRAREREX.System.Video.OpenGL.TrackData;
using DRAREREX.System.Video.OpenGL.TrackData.Fragment;
using Moq;
using NUnit.Framework;

namespace VideoOpenGL.Tests
{
    /// <summary>"previous fragment" inside a record whose loaded part begins after the record does asks for the
    /// earlier archive data, and once it is loaded finds the record's own beginning (not the loaded part's edge).</summary>
    public class PreviousFragmentTests
    {
        [Test]
        public void ARecordCutAtTheLoadedDataAsksForEarlierDataThenGivesItsBeginning()
        {
            var begin = DateTime.Now.AddHours(-3);
            var track = new Track(Guid.NewGuid(), new IArchiveDataSource[0], Mock.Of<ICameraAdapter>(), Mock.Of<ITrackParams>());
            var tracks = new TrackCollection { [track.Id] = track };
            var strategy = new AlertsPositionSearchStrategy(null, tracks, Mock.Of<ITrackDataFilter>(f => f.ShowFragments), false);
            var requests = 0;
            strategy.PreviousPortionOfDataRequested += (sender, e) => requests++;
            var position = begin.AddMinutes(35);
            var loaded = new TimeRange(begin.AddMinutes(30), begin.AddMinutes(40));
            track.ArchiveFragments.AddFragment(new ArchiveFragment(loaded, new List<TimeRange> { loaded }), TimeSpan.Zero);

            Assert.That(strategy.GetPreviousPosition(track.Id, new TimeRange(begin.AddHours(-1), position), out DateTime found), Is.False);
            Assert.That(requests, Is.EqualTo(1));

            var earlier = new TimeRange(begin.AddMinutes(-30), begin.AddMinutes(30));
            track.ArchiveFragments.AddFragment(new ArchiveFragment(earlier, new List<TimeRange> { new TimeRange(begin, begin.AddMinutes(30)) }), TimeSpan.Zero);

            Assert.That(strategy.GetPreviousPosition(track.Id, new TimeRange(begin.AddHours(-1), position), out found), Is.True);
            Assert.That(found, Is.EqualTo(begin));
        }

        /// <summary>The archive's answer for an earlier range (its first record begins inside it, after the asked
        /// begin, as the recording before an unrecorded gap does) is loaded from the asked begin, so the search gives
        /// that record's beginning instead of asking for ever earlier data; from there, with nothing recorded before, it
        /// asks for earlier data again.</summary>
        [Test]
        public void AnAnswerForAnEarlierRangeGivesItsRecordsBeginning()
        {
            ServiceLocator.RegisterInstance(new Mock<IBookmarkObserver>().Object);
            var begin = DateTime.Now.AddHours(-3);
            var track = new Track(Guid.NewGuid(), new IArchiveDataSource[0], Mock.Of<ICameraAdapter>(), Mock.Of<ITrackParams>());
            var processor = new Mock<IQueryArchiveAsyncProcessor>();
            using (new TrackDataUpdaterArchivePart(track, processor.Object))
            {
                var strategy = new AlertsPositionSearchStrategy(null, new TrackCollection { [track.Id] = track }, Mock.Of<ITrackDataFilter>(f => f.ShowFragments), false);
                var asked = Mock.Of<IQueryArchiveRequest>(r => r.TrackId == track.Id && r.Range == new TimeRange(begin.AddHours(-1), begin.AddHours(1.5)));
                var records = new List<TimeRange> { new TimeRange(begin, begin.AddHours(1)), new TimeRange(begin.AddHours(1.5), begin.AddHours(2)) };
                processor.Raise(p => p.RequestPartiallyCompleted += null, processor.Object, new KeyValueDataEventArgs<IQueryArchiveRequest, IList<TimeRange>>(asked, records));

                Assert.That(strategy.GetPreviousPosition(track.Id, new TimeRange(begin.AddHours(-2), begin.AddHours(1.5)), out DateTime found), Is.True);
                Assert.That(found, Is.EqualTo(begin));
                Assert.That(strategy.GetPreviousPosition(track.Id, new TimeRange(begin.AddHours(-2), begin), out found), Is.False);
            }
        }
    }
}
