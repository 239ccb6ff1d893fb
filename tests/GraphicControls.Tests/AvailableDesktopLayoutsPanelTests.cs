using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.RollupPanel;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.GraphicControls.DesktopLayout;
using Moq;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // The video wall's drop-down of saved layouts, one button per workstation: the chosen one is marked selected.
    [TestFixture]
    public class AvailableDesktopLayoutsPanelTests
    {
        [Test]
        public void AClickOnTheSelectedLayoutButtonKeepsItSelected()
        {
            var factory = new Mock<IUIControlsFactory>();
            factory.SetupGet(f => f.LayerFactory).Returns(new GraphicControlLayerFactory());
            factory.Setup(f => f.CreateRollupPanel(It.IsAny<string>(), It.IsAny<string>())).Returns(Mock.Of<IRollupPanel>());
            factory.Setup(f => f.CreateImageBox(It.IsAny<string>())).Returns(Mock.Of<IImageBox>());
            factory.Setup(f => f.CreateSingleDesktopLayoutControl()).Returns(Mock.Of<ISingleDesktopLayoutControl>());
            var buttons = new List<Mock<IDesktopLayoutButton>>();
            factory.Setup(f => f.CreateDesktopLayoutButton(It.IsAny<string>())).Returns(() =>
            {
                var button = new Mock<IDesktopLayoutButton> { DefaultValue = DefaultValue.Mock };
                button.SetupProperty(b => b.IsSelected);
                button.Setup(b => b.SetDesktopLayout(It.IsAny<IDesktopLayout>())).Callback<IDesktopLayout>(l => button.SetupGet(b => b.DesktopLayout).Returns(l));
                buttons.Add(button);
                return button.Object;
            });
            var panel = new AvailableDesktopLayoutsPanel(null, factory.Object);
            panel.SetAvailableDesktopLayouts(new[] { Mock.Of<IDesktopLayout>(l => l.HostName == "ws-1"), Mock.Of<IDesktopLayout>(l => l.HostName == "ws-2") });
            var second = buttons.Single(b => b.Object.DesktopLayout.HostName == "ws-2");

            second.Raise(b => b.Click += null, EventArgs.Empty);
            second.Raise(b => b.Click += null, EventArgs.Empty);

            Assert.IsTrue(second.Object.IsSelected);
            Assert.IsFalse(buttons.Single(b => b != second).Object.IsSelected);
        }
    }
}
