using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ListView;
using DRAREREX.System.Video.Controllers.Archive;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // The archive events list keeps data filled while it was hidden and fills it when it is resized visible; a later
    // visible fill drops that data, so a resize does not put the older alerts back.
    public class ArchiveEventsListTests
    {
        [Test]
        public void AResizeAfterAVisibleFillDoesNotReplayTheHiddenFill()
        {
            var view = new Mock<IListView>();
            view.SetupGet(v => v.Height).Returns(100);
            view.SetupGet(v => v.Rows).Returns(new ReadOnlyCollection<IListViewRow>(new List<IListViewRow>()));
            var stale = new Mock<ITimelineTrackData>();
            var controller = new EventsController(view.Object);
            controller.Start();

            controller.FillEventsListView(new[] { stale.Object });
            view.SetupGet(v => v.IsVisible).Returns(true);
            controller.FillEventsListView(new ITimelineTrackData[0]);
            view.Raise(v => v.SizeChanged += null, EventArgs.Empty);

            stale.VerifyGet(t => t.AlertCollection, Times.Never());
            controller.Stop();
        }
    }
}
