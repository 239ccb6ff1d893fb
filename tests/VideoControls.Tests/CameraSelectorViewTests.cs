using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.CameraSelector;
using DRAREREX.System.Video.Controls.CameraSelector;
using Moq;
using NUnit.Framework;

namespace VideoControls.Tests
{
    /// <summary>
    /// The camera selector's strip: it makes thumbnails for the first cameras in id order only (the rest as it
    /// scrolls), and reports the camera a thumbnail belongs to when it is clicked or its favourite star is.
    /// </summary>
    [TestFixture]
    public class CameraSelectorViewTests
    {
        private static ICameraInfo camera(int id, bool? favorite)
        {
            var identity = new Mock<IComponentIdentity>();
            identity.Setup(i => i.DisplayId).Returns(new DisplayId(id.ToString()));
            identity.Setup(i => i.DisplayName).Returns("Camera " + id);
            identity.Setup(i => i.Name).Returns("camera" + id);
            var info = new Mock<ICameraInfo> { DefaultValue = DefaultValue.Mock };
            info.Setup(i => i.CameraIdentity).Returns(identity.Object);
            info.Setup(i => i.Caption).Returns("Camera " + id);
            info.Setup(i => i.Favorite).Returns(favorite);
            info.Setup(i => i.Data).Returns((IVideoData)null);
            return info.Object;
        }

        // A control the tile and the strip can hold: a real widget (they set its layer and lay it out) behind the
        // interface the factory returns.
        private static Mock<T> control<T>(IGraphicControlLayerFactory layers) where T : class
        {
            var widget = new Mock<Widget>(string.Empty, new Mock<IGraphicControlRenderer>().Object, layers)
                { CallBase = true, DefaultValue = DefaultValue.Mock };
            return widget.As<T>();
        }

        private IGraphicControlLayerFactory _layers;
        private List<IGraphicControl> _shown;
        private Mock<IScrollPanel> _panel;
        private Mock<IUIControlsFactory> _factory;

        // The services a selector reads, and a factory whose strip records the thumbnails it is given.
        [SetUp]
        public void SetUp()
        {
            ServiceLocator.RegisterInstance(new Mock<IHotKeysInputManager>().Object);
            var font = new ThemeFontName("DejaVu Sans");
            var themes = new ThemeManager();
            themes.AddNewThemeAndMakeItCurrent("Test", font, font, font, new ThemeFontRatio(1f), new ThemeParameter<System.Drawing.Size>(new System.Drawing.Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            ServiceLocator.RegisterInstance(Mock.Of<IResourceManager>());

            _layers = new Mock<IGraphicControlLayerFactory> { DefaultValue = DefaultValue.Mock }.Object;
            _shown = new List<IGraphicControl>();
            _panel = control<IScrollPanel>(_layers);
            _panel.Setup(p => p.AddRange(It.IsAny<IEnumerable<IGraphicControl>>()))
                .Callback<IEnumerable<IGraphicControl>>(controls => _shown.AddRange(controls));
            _panel.Setup(p => p.Count).Returns(() => _shown.Count);
            _panel.Setup(p => p.ScrollableControls).Returns(_shown);
            _factory = new Mock<IUIControlsFactory> { DefaultValue = DefaultValue.Mock };
            _factory.Setup(f => f.LayerFactory).Returns(_layers);
            _factory.Setup(f => f.CreateScrollPanelWithBar(It.IsAny<string>())).Returns(_panel.Object);
            _factory.Setup(f => f.CreateCompositeBackgroundButton(It.IsAny<string>()))
                .Returns(() => control<ICompositeBackgroundButton>(_layers).Object);
            _factory.Setup(f => f.CreateLabel(It.IsAny<string>())).Returns(() => control<ILabel>(_layers).Object);
            _factory.Setup(f => f.CreateVideoFrame(It.IsAny<string>(), It.IsAny<IVideoData>(), It.IsAny<IWatermarkRenderer>()))
                .Returns(() => control<IVideoFrame>(_layers).SetupProperty(f => f.VideoData, null).Object);
            _factory.Setup(f => f.CreateSimpleToggleButton(It.IsAny<string>())).Returns(() => control<IToggleButton>(_layers).Object);
        }

        [TearDown]
        public void TearDown()
        {
            ServiceLocator.UnregisterInstance<IHotKeysInputManager>();
            ServiceLocator.UnregisterInstance<IThemeManager>();
            ServiceLocator.UnregisterInstance<IResourceManager>();
        }

        [Test]
        public void ShowsTheFirstCamerasInIdOrderAndReportsTheOneClickedOrMarked()
        {
            var stars = new List<Mock<IToggleButton>>();
            _factory.Setup(f => f.CreateSimpleToggleButton(It.IsAny<string>())).Returns(() =>
            {
                var star = control<IToggleButton>(_layers);
                stars.Add(star);
                return star.Object;
            });
            var view = new CameraSelectorView(string.Empty, _factory.Object, new Mock<IGraphicControlRenderer>().Object);
            ICameraInfo selected = null, marked = null;
            view.CameraSelected += (s, e) => selected = e.Data;
            view.FavoriteButtonClicked += (s, e) => marked = e.Data;

            var cameras = Enumerable.Range(1, 20).Reverse().Select(id => camera(id, id == 3 ? true : (bool?)null)).ToList();
            view.InitCameraThumbnails(cameras, false);

            var thumbnails = _shown.Cast<CameraThumbnail>().ToList();
            Assert.That(view.GetDisplayedCamerasCount, Is.EqualTo(15), "the rest wait until the strip scrolls");
            Assert.That(thumbnails.Select(t => t.CameraInfo.CameraIdentity.DisplayId.ToString()),
                Is.EqualTo(Enumerable.Range(1, 15).Select(id => id.ToString())));

            thumbnails[4].PerformClick();
            Assert.That(selected, Is.SameAs(thumbnails[4].CameraInfo));

            Assert.That(stars, Has.Count.EqualTo(1), "only the camera with a favourite flag shows the star");
            stars[0].Raise(b => b.Click += null, stars[0].Object, System.EventArgs.Empty);
            Assert.That(marked, Is.SameAs(thumbnails[2].CameraInfo));
        }

        [Test]
        public void StripSitsBelowTheButtonAndTakesVideoForCamerasNotYetShown()
        {
            var button = control<ICompositeBackgroundButton>(_layers);
            _factory.Setup(f => f.CreateCompositeBackgroundButton(It.IsAny<string>())).Returns(button.Object);
            var view = new CameraSelectorView(string.Empty, _factory.Object, new Mock<IGraphicControlRenderer>().Object);
            var cameras = Enumerable.Range(1, 20).Select(id => camera(id, null)).ToList();
            view.InitCameraThumbnails(cameras, false);

            // The 20th camera has no thumbnail yet: its video is kept for when it is shown.
            Assert.DoesNotThrow(() => view.UpdateThumbnailVideoData(cameras[19], new Mock<IVideoData>().Object));

            ((Widget)(object)button.Object).Size = new System.Drawing.Size(30, 20);
            view.Size = new System.Drawing.Size(300, 120);
            view.Layout.LayoutContainer(view);
            var strip = ((Widget)(object)_panel.Object).Bounds;
            Assert.That(strip.Top, Is.EqualTo(((Widget)(object)button.Object).Bounds.Bottom));
            Assert.That(strip.Bottom, Is.EqualTo(120));
            Assert.That(strip.Height, Is.GreaterThan(0));
        }
    }
}
