using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.OpenGL;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater;
using DRAREREX.System.Video.OpenGL.TrackData;
using Moq;
using NUnit.Framework;

namespace VideoOpenGL.Tests
{
    /// <summary>The archive slice search marks a point every interval, at most the asked count, where there is a recording.</summary>
    public class SliceSearchTests
    {
        [Test]
        public void SlicesFallEveryIntervalUpToTheCountAndOnlyIntoRecordedRanges()
        {
            var track = new Track(Guid.NewGuid(), new IArchiveDataSource[0], Mock.Of<ICameraAdapter>(c => c.DisplayId == "1"), Mock.Of<ITrackParams>());
            var processor = new Mock<ISliceArchiveAsyncProcessor>();
            var part = new TrackDataUpdaterFragmentsSlicePart(track, processor.Object);
            var begin = new DateTime(2026, 1, 1, 10, 0, 0);
            var hour = new TimeRange(begin, begin.AddHours(1));
            part.SetCountAndInterval(4, TimeSpan.FromMinutes(10), hour);

            var recorded = new List<TimeRange> { new TimeRange(begin, begin.AddMinutes(15)), new TimeRange(begin.AddMinutes(25), begin.AddHours(1)) };
            processor.Raise(p => p.RequestPartiallyCompleted += null, processor.Object,
                new KeyValueDataEventArgs<IQueryArchiveRequest, IList<TimeRange>>(Mock.Of<IQueryArchiveRequest>(r => r.TrackId == track.Id), recorded));

            var slices = track.ExtendedAlertEventFragments.ExtractDataFor(hour, new DefaultTrackDataFilter()).Select(s => s.Range.Begin);
            Assert.That(slices, Is.EqualTo(new[] { begin, begin.AddMinutes(10), begin.AddMinutes(30) }));
        }
    }
}
