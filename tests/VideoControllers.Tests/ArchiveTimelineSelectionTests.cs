using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers.Archive;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // Archive mode (the way to the bookmarks): the started archive controller gives the archive panel's timeline
    // its selection strategy, which the timeline reads as soon as it is shown.
    public class ArchiveTimelineSelectionTests
    {
        [Test]
        public void StartGivesTheArchiveTimelineItsSelectionStrategy()
        {
            ServiceLocator.RegisterInstance(Mock.Of<IHotKeysInputManager>());
            try
            {
                var panel = new Mock<IArchivePanel> { DefaultValue = DefaultValue.Mock };
                panel.Setup(p => p.PlayControl).Returns(Mock.Of<IPlayControl>());
                var controller = new ArchiveController(panel.Object, null, Mock.Of<IVideoChannelCollection>());

                controller.Start(Mock.Of<IArchiveModel>());

                Mock.Get(panel.Object.Timeline).Verify(t => t.Initialize(It.IsAny<SelectionChangeStrategyBuilder>()));
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IHotKeysInputManager>();
            }
        }
    }
}
