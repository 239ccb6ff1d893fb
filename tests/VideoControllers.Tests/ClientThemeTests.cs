using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.GraphicControls.Label;
using DRAREREX.Framework.UI.GraphicControls.Timeline.Horizontal;
using DRAREREX.Framework.UI.GraphicControls.TimeBox;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Controls.Monitor;
using DRAREREX.System.Video.Controls.Monitor.Board;
using DRAREREX.System.Video.Factories;
using DRAREREX.System.Video.Factories.BoardFactory;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // Jobs 1.8 and 1.9: the client's theme (098 Client.thm) sizes the button that opens the alert panel (046
    // AlertPanelExtender's centre button) and gives the event and status boards their row heights; without these
    // skins the button and every board row are laid out with no size and nothing of them is drawn.
    public class ClientThemeTests
    {
        [Test]
        public void ClientThemeSizesTheAlertPanelButtonAndTheBoardRows()
        {
            var themes = new ThemeManager { CurrentThemeName = "Client" };
            var globalEvents = Mock.Of<IGlobalEvents>();
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            ServiceLocator.RegisterInstance(globalEvents);
            try
            {
                var videoControls = new VideoControlsFactory(new UIControlsFactory());
                // 046 AlertPanelExtender.CENTER_BUTTON_SKIN_ID
                var centerButton = (GraphicControl)videoControls.ControlsFactory.CreateCompositeBackgroundButton("{789E874C-3CCE-45F4-BF63-F8393F0DDE98}");
                var eventBoard = (EventBoard)videoControls.CreateEventBoard(EventBoardBuilder.EVENT_SCROLL_BOARD_SKIN_ID);
                var statusBoard = (StatusBoard)videoControls.CreateStatusBoard(StatusBoardBuilder.STATUS_BOARD_SKIN_ID);
                centerButton.ApplySkin();
                eventBoard.ApplySkin();
                statusBoard.ApplySkin();

                Assert.That(centerButton.Size.Width, Is.GreaterThan(0));
                Assert.That(centerButton.Size.Height, Is.GreaterThan(0));
                Assert.That(eventBoard.Style.TextModeElementHeight, Is.GreaterThan(0));
                Assert.That(statusBoard.Style.TextModeElementHeight, Is.GreaterThan(0));
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themes);
                ServiceLocator.UnregisterInstance(globalEvents);
            }
        }

        // Jobs 1.3 and 1.5: a channel's overlay (133 VideoChannelElementsView, VideoSourceStatus, 003
        // HorizontalTimelineRenderer) takes its size, colours and style only from the theme; without these skins the
        // title is drawn with no colour, the top-panel buttons with no size, the time box, status label and logos not
        // at all, and the timeline throws on every frame for want of a font.
        [Test]
        public void ClientThemeSkinsTheControlsOverAVideoChannel()
        {
            var themes = new ThemeManager { CurrentThemeName = "Client" };
            var globalEvents = Mock.Of<IGlobalEvents>();
            var configurationStorage = Mock.Of<IConfigurationStorage>();
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            ServiceLocator.RegisterInstance(globalEvents);
            ServiceLocator.RegisterInstance(configurationStorage);
            var resources = new ResourceManager(themes);
            ServiceLocator.RegisterInstance<IResourceManager>(resources);
            var frameTimer = Mock.Of<IFrameTimer>();
            ServiceLocator.RegisterInstance(frameTimer);
            try
            {
                var factory = new UIControlsFactory();
                var frame = (MonitorVideoFrame)factory.CreateMonitorVideoFrame(VideoMonitorView.MONITOR_VIDEO_FRAME_SKIN_ID, null);
                var statusLabel = (Label)factory.CreateLabel(VideoSourceStatus.VIDEO_FRAME_STATUS_LABEL_SKIN_ID);
                var elements = (VideoChannelElementsView)factory.CreateVideoChannelElements(VideoChannelElementsPresenter.ELEMENTS_SKIN_ID, true, false, false);
                var timeBox = (TimeBox)factory.CreateTimeBox(VideoChannelElementsView.TOP_PANEL_TIME_BOX_SKIN_ID);
                var timeline = (HorizontalTimeline)factory.CreateHorizontalTimeline();
                frame.ApplySkin();
                statusLabel.ApplySkin();
                elements.ApplySkin();
                timeBox.ApplySkin();
                timeline.ApplySkin();

                Assert.That(frame.Style.IsVideoFrameStatusVisible, Is.True);
                foreach (var logoSkinId in new[] { frame.Style.ConnectionBrokenLogoSkinId, frame.Style.NoSourceLogoSkinId, frame.Style.NoContentLogoSkinId, frame.Style.NoArchiveLogoSkinId })
                {
                    var logo = (ImageBox)factory.CreateImageBox(logoSkinId);
                    logo.ApplySkin();
                    Assert.That(logo.Image, Is.Not.Null, logoSkinId);
                }
                Assert.That(statusLabel.Style.FontParams.Font.FontFamily, Is.Not.Null);
                // Black is the label's own default, unreadable on the frame's black background.
                Assert.That(statusLabel.Style.FontParams.Color, Is.Not.EqualTo(Color.Black));
                Assert.That(elements.Style.DefaultTextColor.A, Is.GreaterThan(0));
                Assert.That(elements.Style.AlphaInDeselectedMode, Is.GreaterThan(0));
                foreach (var button in new IGraphicControl[] { elements.BookmarkButton, elements.ExportStart, elements.ZoomInButton, elements.ZoomOutButton,
                             elements.ImmersionButton, elements.FastSearchButton, elements.VideoFramePtzControlsSwitcher })
                {
                    ((GraphicControl)button).ApplySkin();
                    Assert.That(button.Size.Width, Is.GreaterThan(0), button.SkinId);
                }
                Assert.That(timeBox.TimeBoxStyle, Is.Not.Null);
                Assert.That(timeline.Style.FontParams.Font.FontFamily, Is.Not.Null);
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themes);
                ServiceLocator.UnregisterInstance(globalEvents);
                ServiceLocator.UnregisterInstance(configurationStorage);
                ServiceLocator.UnregisterInstance(resources);
                ServiceLocator.UnregisterInstance(frameTimer);
            }
        }

        // Job 1.4: in the layout editing mode the selected cell's substrate (133 EditingModeSubstrate) has edge and
        // corner buttons, sized by the theme, over its swap area; a press on the right edge button reaches that
        // button (whose drag resizes the cell), not the swap area under it (whose press drags the camera away).
        [Test]
        public void ClientThemeSizesTheEditedCellsEdgeButtonsAndAPressReachesThem()
        {
            var themes = new ThemeManager { CurrentThemeName = "Client" };
            var globalEvents = Mock.Of<IGlobalEvents>();
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            ServiceLocator.RegisterInstance(globalEvents);
            try
            {
                var substrate = (EditingModeSubstrate)new UIControlsFactory().CreateEditingModeSubstrate(string.Empty);
                substrate.ApplySkin();
                substrate.SetFixButtonsVisibility(true, true, true, true);
                substrate.Size = new Size(400, 300);
                substrate.ValidateLayout();

                var pressed = substrate.GetChildrenAtPoint(new Point(392, 150)).FirstOrDefault() as ISimpleButton;

                Assert.That(pressed, Is.Not.Null.And.Not.SameAs(substrate.SwapWindow));
                Assert.That(pressed.Tag, Is.EqualTo(CellFixingDirection.Right));
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themes);
                ServiceLocator.UnregisterInstance(globalEvents);
            }
        }
    }
}
