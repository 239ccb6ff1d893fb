using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.PositionSearchStrategies;
using DRAREREX.System.Video.OpenGL.TrackData;
using DRAREREX.System.Video.OpenGL.TrackData.Fragment;
using Moq;
using NUnit.Framework;

namespace VideoOpenGL.Tests
{
    /// <summary>Job 1.5: "previous fragment" inside a record whose loaded part begins after the record does asks for the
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
    }
}
