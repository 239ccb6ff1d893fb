using System;
using System.Linq;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // The REST API's GoArch (046 ManagementApi) and 119 ControllerManager.SwitchArchiveFor put a channel into the state
    // they name Splash and Loading before they set the archive position: the channel's state controller (133) enters
    // the archive and asks for its video.
    [TestFixture]
    public class ArchivePositionStateTests
    {
        [Test]
        public void AChannelSetToSplashEntersTheArchive()
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            CallHelper.InitializeMainTaskScheduler();
            var businessLayer = new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock };
            var globalEvents = Mock.Of<IGlobalEvents>();
            var hotKeys = Mock.Of<IHotKeysInputManager>();
            var bookmarks = Mock.Of<IBookmarkObserver>();
            var themes = new ThemeManager { CurrentThemeName = "Client" };
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            ServiceLocator.RegisterInstance(businessLayer.Object);
            ServiceLocator.RegisterInstance(globalEvents);
            ServiceLocator.RegisterInstance(hotKeys);
            ServiceLocator.RegisterInstance(bookmarks);
            try
            {
                var view = new Mock<IVideoChannelView> { DefaultValue = DefaultValue.Mock };
                view.Setup(v => v.ContextMenu).Returns(new UIControlsFactory().CreateContextMenu(string.Empty));
                var channel = new VideoChannel(0, new Mock<IGraphicControlsFactory> { DefaultValue = DefaultValue.Mock }.Object, view.Object,
                    NullCameraAdapter.Instance, new Mock<IVideoChannelAppearanceTuner> { DefaultValue = DefaultValue.Mock }.Object,
                    Enumerable.Empty<IVideoFilter>(), default(MonitorViewMode), Mock.Of<ILayoutManager>(), CameraStreamResolution.High);
                var archiveRequests = 0;
                channel.StateController.ArchiveVideoRequested += (sender, e) => archiveRequests++;

                channel.SetState(VideoChannelStateType.Splash, "");

                Assert.That(channel.State, Is.EqualTo(VideoChannelStateType.Archive));
                Assert.That(archiveRequests, Is.EqualTo(1));
            }
            finally
            {
                ServiceLocator.UnregisterInstance(businessLayer.Object);
                ServiceLocator.UnregisterInstance(globalEvents);
                ServiceLocator.UnregisterInstance(hotKeys);
                ServiceLocator.UnregisterInstance(bookmarks);
                ServiceLocator.UnregisterInstance(themes);
            }
        }
    }
}
