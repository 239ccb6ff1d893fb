using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Controllers.Archive.ChannelArchive;
using DRAREREX.System.Video.Controllers.Archive.SearchFragments;
using DRAREREX.System.Video.Controllers.Monitor;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // The selected channel's search request (its substrate's search button, through SetSearchMode) puts it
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

        // The search substrate (133 SearchModeSubstrate) puts the search panel under the channel's frame, as wide as
        // it, and the result thumbnails (its right control) beside them, not over the channel at the top left.
        [Test]
        public void SearchResultsStandBesideTheSearchedChannel()
        {
            var businessLayer = Mock.Of<IBusinessLayerProvider>(p =>
                p.MainConfigurationManager.UIOptions.VideoFrameButtonDock == VideoFrameButtonDockStyle.Outside);
            var themes = new ThemeManager { CurrentThemeName = "Client" };
            ServiceLocator.RegisterInstance(businessLayer);
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            try
            {
                var substrate = (SearchModeSubstrate)new UIControlsFactory().CreateSearchSubstrate(string.Empty);
                var frame = Mock.Of<IMonitorVideoFrame>(f => f.Bounds == new Rectangle(0, 0, 400, 300) && f.Width == 400);
                var panel = new Widget(string.Empty, null, null);
                var results = new Widget(string.Empty, null, null);
                substrate.Size = new Size(1000, 800);
                substrate.AddCustomContainers(panel, results);
                substrate.Activate(Mock.Of<ISelectableControl>(), Mock.Of<IVideoChannel>(c => c.View.VideoFrame == frame && c.State == VideoChannelStateType.Archive));
                substrate.ValidateLayout();

                Assert.AreEqual(new Rectangle(400, 0, 600, 249), results.Bounds);
            }
            finally
            {
                ServiceLocator.UnregisterInstance(businessLayer);
                ServiceLocator.UnregisterInstance(themes);
            }
        }

        // In search mode the channel's mode tabs (119 SubstrateToolBarsController) leave it: its Archive tab opens the
        // camera in archive and its Live tab live, on the layout the search came from (046 LayoutSwitcher), whose
        // layout change ends the search; opened as a search again, they only emptied the results.
        [Test]
        public void InSearchModeTheChannelsModeTabsOpenItsCameraInArchiveOrLive()
        {
            var camera = Mock.Of<ICameraAdapter>();
            var channel = new Mock<IVideoChannel> { DefaultValue = DefaultValue.Mock };
            channel.SetupGet(c => c.Camera).Returns(camera);
            var view = new Mock<IVideoMonitorView> { DefaultValue = DefaultValue.Mock };
            view.SetupGet(v => v.IsSearchingOn).Returns(true);
            view.Setup(v => v.ChannelCollection.GetChannelBy(It.IsAny<IVideoChannelView>())).Returns(channel.Object);
            var layoutSwitcher = new Mock<ILayoutSwitcher>();
            var forms = new Mock<IAdditionalFormCreator> { DefaultValue = DefaultValue.Mock };
            ServiceLocator.RegisterInstance(layoutSwitcher.Object);
            ServiceLocator.RegisterInstance(forms.Object);
            using (var form = new Form())
            {
                try
                {
                    var toolbars = new SubstrateToolBarsController(view.Object);
                    toolbars.SetControl(Mock.Of<IVideoChannelView>());
                    var tab = Mock.Of<IGraphicControl>(c => c.GetRootPane().PeerContainer == form);
                    var substrate = Mock.Get(view.Object.Substrate);

                    substrate.Raise(s => s.ArchiveRequested += null, tab, EventArgs.Empty);
                    substrate.Raise(s => s.LiveStateRequested += null, tab, EventArgs.Empty);

                    layoutSwitcher.Verify(s => s.OpenCamera(camera, It.IsAny<string>(), OpenCameraViewMode.Archive, null, null));
                    layoutSwitcher.Verify(s => s.OpenCamera(camera, It.IsAny<string>(), OpenCameraViewMode.LIVE, null, null));
                }
                finally
                {
                    ServiceLocator.UnregisterInstance(layoutSwitcher.Object);
                    ServiceLocator.UnregisterInstance(forms.Object);
                }
            }
        }
    }
}
