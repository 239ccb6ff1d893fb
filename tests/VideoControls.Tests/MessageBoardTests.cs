using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controls.Monitor.Board;
using Moq;
using NUnit.Framework;

namespace VideoControls.Tests
{
    /// <summary>
    /// The message board in camera mode: a zoom into a stitched picture shows it on the board.
    /// </summary>
    [TestFixture]
    public class MessageBoardTests
    {
        [SetUp]
        public void SetUp()
        {
            var font = new ThemeFontName("DejaVu Sans");
            var themes = new ThemeManager();
            themes.AddNewThemeAndMakeItCurrent("Test", font, font, font, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            ServiceLocator.RegisterInstance(Mock.Of<IResourceManager>());
        }

        [TearDown]
        public void TearDown()
        {
            ServiceLocator.UnregisterInstance<IThemeManager>();
            ServiceLocator.UnregisterInstance<IResourceManager>();
        }

        [Test]
        public void ZoomWithAnotherCamera_FollowsTheNewStitching()
        {
            var layers = new Mock<IGraphicControlLayerFactory> { DefaultValue = DefaultValue.Mock }.Object;
            var frame = new Mock<Widget>(string.Empty, new Mock<IGraphicControlRenderer>().Object, layers)
                { CallBase = true, DefaultValue = DefaultValue.Mock }.As<IVideoFrame>();
            frame.SetupProperty(f => f.VideoData, null);
            var factory = new Mock<IGraphicControlsFactory> { DefaultValue = DefaultValue.Mock };
            factory.Setup(f => f.LayerFactory).Returns(layers);
            factory.Setup(f => f.CreateVideoFrame(It.IsAny<string>(), It.IsAny<IVideoData>(), It.IsAny<IWatermarkRenderer>()))
                .Returns(frame.Object);
            var model = new Mock<IVideoMonitorModel>();
            // No picture has arrived on the camera's viewport yet.
            var data = new Mock<IVideoData> { DefaultValue = DefaultValue.Mock };
            data.Setup(d => d.Texture).Returns((DRAREREX.Framework.UI.Contracts.ITexture)null);
            IVideoData videoData = data.Object;
            model.Setup(m => m.RegisterSource(It.IsAny<ICameraAdapter>(), It.IsAny<Size>(), out videoData, It.IsAny<bool>()))
                .Returns(1);
            var proxy = new Mock<IVideoMonitorModelProxy>();
            proxy.Setup(p => p.Model).Returns(model.Object);
            var boardParams = new Mock<IMessageBoardParams> { DefaultValue = DefaultValue.Mock };
            boardParams.Setup(p => p.Rules).Returns(new MessageBoardRulesParams { IsActiveCameraMode = true });

            var board = new MessageBoard(proxy.Object, new Mock<IGraphicControlRenderer>().Object, factory.Object);
            board.SetBoardParams(boardParams.Object);
            board.SetCameraParams(Mock.Of<ICameraAdapter>());

            var container = new Mock<IStitchedVideoUnderlay>();
            var stitching = new Mock<IVideoStitching>();
            stitching.Setup(s => s.Container).Returns(container.Object);
            board.SetZoomRect(Mock.Of<ICameraAdapter>(), new RectangleF(0.25f, 0.25f, 0.5f, 0.5f), stitching.Object);
            container.Raise(c => c.ContentUpdated += null, EventArgs.Empty);

            frame.Verify(f => f.ProcessContentUpdate(), Times.Once, "the stitched picture's updates reach the board's frame");
        }
    }
}
