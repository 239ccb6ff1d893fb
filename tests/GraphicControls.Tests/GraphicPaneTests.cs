using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.ToolTipProcessor;
using DRAREREX.Framework.UI.WinFormControls;
using Moq;
using NUnit.Framework;
using OpenTK.Graphics;

namespace GraphicControls.Tests
{
    // The OpenGL surface of the main window (run under Xvfb): its root pane's layers are drawn on the frame timer
    // only while the pane is started; in full screen it leaves the last pixel row to the form.
    [TestFixture]
    public class GraphicPaneTests
    {
        [Test]
        public void FramesDrawOnlyWhileStartedAndFullScreenLeavesTheBottomRow()
        {
            var rootPane = new Mock<IRootPane>();
            var factory = new Mock<IGraphicControlsFactory>();
            factory.Setup(f => f.CreateRootPane(It.IsAny<Control>(), It.IsAny<IToolTipProcessor>(), null)).Returns(rootPane.Object);
            var drawer = new Mock<IRootPaneLayerDrawer>();
            var drawerFactory = new Mock<IRootPaneLayerDrawerFactory>();
            drawerFactory.Setup(f => f.CreateRootPaneLayerDrawer(rootPane.Object, It.IsAny<IRenderingContext>(), It.IsAny<IGraphicControlLayerFactory>())).Returns(drawer.Object);
            var context = new Mock<IRenderingContext>();
            var timer = new Mock<IFrameTimer>();

            using (var form = new Form { ClientSize = new Size(320, 240) })
            {
                var pane = new GraphicPane(factory.Object, drawerFactory.Object, context.Object, timer.Object, null,
                    Mock.Of<IToolTipProcessor>(), GraphicsMode.Default);
                form.Controls.Add(pane);
                pane.SetBounds(form.ClientRectangle, true);
                form.Show();

                Assert.AreEqual(new Rectangle(0, 0, 320, 239), pane.Bounds);
                context.Verify(c => c.SetContext(It.IsNotNull<IGraphicsContext>(), It.IsNotNull<OpenTK.Platform.IWindowInfo>()));
                context.Verify(c => c.SetRenderingAreaBounds(new Rectangle(0, 0, 320, 239)));

                timer.Raise(t => t.Elapsed += null, EventArgs.Empty);
                drawer.Verify(d => d.Draw(false), Times.Never());

                pane.Start();
                timer.Raise(t => t.Elapsed += null, EventArgs.Empty);
                drawer.Verify(d => d.Draw(false), Times.Once());
                rootPane.Verify(r => r.NotifyFrameStarted(), Times.AtLeastOnce());
                rootPane.Verify(r => r.NotifyFrameEnded(), Times.AtLeastOnce());

                pane.Stop();
                timer.Raise(t => t.Elapsed += null, EventArgs.Empty);
                drawer.Verify(d => d.Draw(false), Times.Once());
            }
        }
    }
}
