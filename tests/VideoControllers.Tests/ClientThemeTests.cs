using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.Utility.DependencyInjector;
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
    }
}
