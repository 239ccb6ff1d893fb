using System;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers.Archive.SearchFragments;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // An archive search for detector events reads the triggerings its track has loaded and then finishes
    // (the search panel's button goes back from Stop to Search), as the other searches do.
    public class DetectorEventSearchTests
    {
        [Test]
        public void ADetectorEventSearchFinishes()
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            CallHelper.InitializeMainTaskScheduler();
            var trackId = Guid.NewGuid();
            var range = new TimeRange(DateTime.Now.AddHours(-1), DateTime.Now);
            var model = new Mock<IArchiveModel>();
            model.Setup(m => m.HasRecord(trackId, range)).Returns(true);
            model.Setup(m => m.ExtractDetectorsTrackData(trackId, range, It.IsAny<ITrackDataFilter>())).Returns(new ITimelineTrackDetectorTriggeringData[0]);
            var filter = new SearchFragmentEventFilter();
            filter.Initiators.Clear();
            filter.Initiators.Add(new SearchFragmentEventFilter.Initiator { AlertFlagType = EventFilter.DetectorEvents, Initiators = EventFilter.Initiators });
            var finished = new ManualResetEventSlim();
            // the search's image receiver reads the video model
            ServiceLocator.RegisterInstance(new Mock<IVideoMonitorModelProxy> { DefaultValue = DefaultValue.Mock }.Object);
            try
            {
                using (var search = new ArchiveSearchFragmentController())
                {
                    search.Start(model.Object, trackId, 1);
                    search.SearchFinished += (s, e) => finished.Set();

                    search.Search(filter, range, Mock.Of<IArchiveController>());

                    Assert.That(finished.Wait(TimeSpan.FromSeconds(10)), Is.True);
                    model.Verify(m => m.ExtractDetectorsTrackData(trackId, range, It.IsAny<ITrackDataFilter>()));
                }
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IVideoMonitorModelProxy>();
            }
        }

        // Clear in the search results keeps the favourite events in the track's cache and drops the rest.
        [Test]
        public void ClearingTheResultsKeepsTheFavouritesInTheTrack()
        {
            var trackId = Guid.NewGuid();
            var favourites = new[] { Guid.NewGuid() };
            var model = new Mock<IArchiveModel>();
            ServiceLocator.RegisterInstance(new Mock<IVideoMonitorModelProxy> { DefaultValue = DefaultValue.Mock }.Object);
            try
            {
                using (var search = new ArchiveSearchFragmentController())
                {
                    search.Start(model.Object, trackId, 1);
                    search.Stop(favourites);

                    model.Verify(m => m.RemoveFromExtendedCacheData(trackId, favourites));
                }
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IVideoMonitorModelProxy>();
            }
        }
    }
}
