using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Controllers.Archive.ChannelArchive;
using DRAREREX.System.Video.Controllers.Archive.SearchFragments;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // Job 1.6: the selected channel's search request (its substrate's search button, through SetSearchMode) puts it
    // into fragment search: the search panel and results take the channel's archive toolbar, the archive controller
    // starts the fragment search and the search controller gets the channel; the channel leaving its state ends it.
    public class FragmentSearchModeTests
    {
        [Test]
        public void ChannelSearchRequestEntersAndLeavesFragmentSearch()
        {
            var channel = new Mock<IVideoChannel> { DefaultValue = DefaultValue.Mock };
            channel.SetupProperty(c => c.View.Alignment, LinkedAlignment.Alone);
            var channelArchive = new Mock<IChannelArchiveController>();
            channelArchive.SetupGet(c => c.SelectedChannel).Returns(channel.Object);
            var archive = new Mock<IArchiveController>();
            var panel = Mock.Of<ISearchFragmensControlContainer>();
            var results = Mock.Of<ISearchResultView>();
            var switcher = new ModeSwitcher(panel, results, archive.Object, channelArchive.Object);
            IVideoChannel added = null;
            var removed = 0;
            switcher.ChannelAdded += (s, e) => added = e.Key;
            switcher.ChannelRemoved += (s, e) => removed++;

            channelArchive.Raise(c => c.SearchModeChangeRequest += null, channelArchive.Object, new KeyValueDataEventArgs<bool, bool>(true, false));

            Assert.AreSame(channel.Object, added);
            archive.Verify(a => a.StartFragmentSearch());
            channelArchive.Verify(c => c.SwitchToSearchMode(panel, results));
            Assert.AreEqual(LinkedAlignment.Free, channel.Object.View.Alignment);

            channelArchive.SetupGet(c => c.IsSearchingOn).Returns(true);
            channel.Raise(c => c.StateController.StateChanged += null, EventArgs.Empty);

            channelArchive.Verify(c => c.SwitchToNormalArchiveMode());
            archive.Verify(a => a.StopFragmentSearch());
            Assert.AreEqual(1, removed);
            Assert.AreEqual(LinkedAlignment.Alone, channel.Object.View.Alignment);
        }
    }
}
