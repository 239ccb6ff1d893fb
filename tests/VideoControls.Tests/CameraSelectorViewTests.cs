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

        [Test]
        public void ShowsTheFirstCamerasInIdOrderAndReportsTheOneClickedOrMarked()
        {
            ServiceLocator.RegisterInstance(new Mock<IHotKeysInputManager>().Object);
            var font = new ThemeFontName("DejaVu Sans");
            var themes = new ThemeManager();
            themes.AddNewThemeAndMakeItCurrent("Test", font, font, font, new ThemeFontRatio(1f), new ThemeParameter<System.Drawing.Size>(new System.Drawing.Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            ServiceLocator.RegisterInstance(Mock.Of<IResourceManager>());
            try
            {
                var layers = new Mock<IGraphicControlLayerFactory> { DefaultValue = DefaultValue.Mock }.Object;
                var shown = new List<IGraphicControl>();
                var panel = control<IScrollPanel>(layers);
                panel.Setup(p => p.AddRange(It.IsAny<IEnumerable<IGraphicControl>>()))
                    .Callback<IEnumerable<IGraphicControl>>(controls => shown.AddRange(controls));
                panel.Setup(p => p.Count).Returns(() => shown.Count);
                panel.Setup(p => p.ScrollableControls).Returns(shown);
                var stars = new List<Mock<IToggleButton>>();
                var factory = new Mock<IUIControlsFactory> { DefaultValue = DefaultValue.Mock };
                factory.Setup(f => f.LayerFactory).Returns(layers);
                factory.Setup(f => f.CreateScrollPanelWithBar(It.IsAny<string>())).Returns(panel.Object);
                factory.Setup(f => f.CreateCompositeBackgroundButton(It.IsAny<string>()))
                    .Returns(() => control<ICompositeBackgroundButton>(layers).Object);
                factory.Setup(f => f.CreateLabel(It.IsAny<string>())).Returns(() => control<ILabel>(layers).Object);
                factory.Setup(f => f.CreateVideoFrame(It.IsAny<string>(), It.IsAny<IVideoData>(), It.IsAny<IWatermarkRenderer>()))
                    .Returns(() => control<IVideoFrame>(layers).SetupProperty(f => f.VideoData, null).Object);
                factory.Setup(f => f.CreateSimpleToggleButton(It.IsAny<string>())).Returns(() =>
                {
                    var star = control<IToggleButton>(layers);
                    stars.Add(star);
                    return star.Object;
                });
                var view = new CameraSelectorView(string.Empty, factory.Object, new Mock<IGraphicControlRenderer>().Object);
                ICameraInfo selected = null, marked = null;
                view.CameraSelected += (s, e) => selected = e.Data;
                view.FavoriteButtonClicked += (s, e) => marked = e.Data;

                var cameras = Enumerable.Range(1, 20).Reverse().Select(id => camera(id, id == 3 ? true : (bool?)null)).ToList();
                view.InitCameraThumbnails(cameras, false);

                var thumbnails = shown.Cast<CameraThumbnail>().ToList();
                Assert.That(view.GetDisplayedCamerasCount, Is.EqualTo(15), "the rest wait until the strip scrolls");
                Assert.That(thumbnails.Select(t => t.CameraInfo.CameraIdentity.DisplayId.ToString()),
                    Is.EqualTo(Enumerable.Range(1, 15).Select(id => id.ToString())));

                thumbnails[4].PerformClick();
                Assert.That(selected, Is.SameAs(thumbnails[4].CameraInfo));

                Assert.That(stars, Has.Count.EqualTo(1), "only the camera with a favourite flag shows the star");
                stars[0].Raise(b => b.Click += null, stars[0].Object, System.EventArgs.Empty);
                Assert.That(marked, Is.SameAs(thumbnails[2].CameraInfo));
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IHotKeysInputManager>();
                ServiceLocator.UnregisterInstance<IThemeManager>();
                ServiceLocator.UnregisterInstance<IResourceManager>();
            }
        }

        [Test]
        public void StripSitsBelowTheButtonAndTakesVideoForCamerasNotYetShown()
        {
            ServiceLocator.RegisterInstance(new Mock<IHotKeysInputManager>().Object);
            var font = new ThemeFontName("DejaVu Sans");
            var themes = new ThemeManager();
            themes.AddNewThemeAndMakeItCurrent("Test", font, font, font, new ThemeFontRatio(1f), new ThemeParameter<System.Drawing.Size>(new System.Drawing.Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            ServiceLocator.RegisterInstance(Mock.Of<IResourceManager>());
            try
            {
                var layers = new Mock<IGraphicControlLayerFactory> { DefaultValue = DefaultValue.Mock }.Object;
                var shown = new List<IGraphicControl>();
                var panel = control<IScrollPanel>(layers);
                panel.Setup(p => p.AddRange(It.IsAny<IEnumerable<IGraphicControl>>()))
                    .Callback<IEnumerable<IGraphicControl>>(controls => shown.AddRange(controls));
                panel.Setup(p => p.Count).Returns(() => shown.Count);
                panel.Setup(p => p.ScrollableControls).Returns(shown);
                var button = control<ICompositeBackgroundButton>(layers);
                var factory = new Mock<IUIControlsFactory> { DefaultValue = DefaultValue.Mock };
                factory.Setup(f => f.LayerFactory).Returns(layers);
                factory.Setup(f => f.CreateScrollPanelWithBar(It.IsAny<string>())).Returns(panel.Object);
                factory.Setup(f => f.CreateCompositeBackgroundButton(It.IsAny<string>())).Returns(button.Object);
                factory.Setup(f => f.CreateLabel(It.IsAny<string>())).Returns(() => control<ILabel>(layers).Object);
                factory.Setup(f => f.CreateVideoFrame(It.IsAny<string>(), It.IsAny<IVideoData>(), It.IsAny<IWatermarkRenderer>()))
                    .Returns(() => control<IVideoFrame>(layers).SetupProperty(f => f.VideoData, null).Object);
                factory.Setup(f => f.CreateSimpleToggleButton(It.IsAny<string>())).Returns(() => control<IToggleButton>(layers).Object);
                var view = new CameraSelectorView(string.Empty, factory.Object, new Mock<IGraphicControlRenderer>().Object);
                var cameras = Enumerable.Range(1, 20).Select(id => camera(id, null)).ToList();
                view.InitCameraThumbnails(cameras, false);

                // The 20th camera has no thumbnail yet: its video is kept for when it is shown.
                Assert.DoesNotThrow(() => view.UpdateThumbnailVideoData(cameras[19], new Mock<IVideoData>().Object));

                ((Widget)(object)button.Object).Size = new System.Drawing.Size(30, 20);
                view.Size = new System.Drawing.Size(300, 120);
                view.Layout.LayoutContainer(view);
                var strip = ((Widget)(object)panel.Object).Bounds;
                Assert.That(strip.Top, Is.EqualTo(((Widget)(object)button.Object).Bounds.Bottom));
                Assert.That(strip.Bottom, Is.EqualTo(120));
                Assert.That(strip.Height, Is.GreaterThan(0));
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IHotKeysInputManager>();
                ServiceLocator.UnregisterInstance<IThemeManager>();
                ServiceLocator.UnregisterInstance<IResourceManager>();
            }
        }
    }
}
