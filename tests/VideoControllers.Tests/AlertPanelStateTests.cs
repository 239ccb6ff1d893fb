using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AlertView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Controllers.AlertPanel.AlertContainerStates;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // The alert panel's center button opens the hidden panel to its share of the window and hides it again;
    // the full-screen button gives it the whole window.
    public class AlertPanelStateTests
    {
        [Test]
        public void CenterButtonTogglesThePanelAndMaxButtonFillsTheWindow()
        {
            var container = new Mock<IAlertPanelContainer>().SetupAllProperties();
            container.Object.MiddlePercent = 0.25f;
            var root = new Mock<IWidget>();
            root.SetupGet(r => r.Height).Returns(800);
            var button = new Mock<ISimpleButton>().Object;

            AbstractContainerState state = new HiddenContainerState(new Mock<IVideoMonitorView>().Object, container.Object, button, button, button);
            state.Activate(root.Object);
            Assert.That(container.Object.WorkingHeight, Is.EqualTo(0));

            state.ProcessCenterButtonClick();
            state = state.GetNextState();
            state.Activate(root.Object);
            Assert.That(state.OpeningState, Is.EqualTo(AlertPanelOpeningState.Middle));
            Assert.That(container.Object.WorkingHeight, Is.EqualTo(200));

            state.OpenToFullscreen();
            state = state.GetNextState();
            state.Activate(root.Object);
            Assert.That(container.Object.WorkingHeight, Is.EqualTo(800));
            Assert.That(container.Object.IsFullScreen, Is.True);

            state.ProcessCenterButtonClick();
            state = state.GetNextState();
            state.Activate(root.Object);
            Assert.That(state.OpeningState, Is.EqualTo(AlertPanelOpeningState.Hidden));
            Assert.That(container.Object.WorkingHeight, Is.EqualTo(0));
            Assert.That(container.Object.IsFullScreen, Is.False);
        }
    }
}
