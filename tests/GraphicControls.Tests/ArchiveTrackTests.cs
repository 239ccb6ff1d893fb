using System;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.GraphicControls.Timeline.Track;
using Moq;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // The archive timeline selects a camera's track (ArchiveTimeline.selectTrack) before its title has been drawn.
    [TestFixture]
    public class ArchiveTrackTests
    {
        [Test]
        public void ATrackIsSelectedBeforeItsTitleIsShown()
        {
            var track = new ArchiveTrackUI(new ISegmentUI[0], new IFlagUI[0], Guid.NewGuid(), null, null, Mock.Of<IGraphicControlsFactory>());

            track.Select(true);

            Assert.IsTrue(track.IsSelected);
        }
    }
}
