using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.FocusManagement;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.GraphicControls.Indicator;
using DRAREREX.Framework.UI.GraphicControls.Slider.UniversalSlider;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;
using ImageBoxControl = DRAREREX.Framework.UI.GraphicControls.ImageBox.ImageBox;
using ScrollBarControl = DRAREREX.Framework.UI.GraphicControls.ScrollBar.ScrollBar;

namespace GraphicControls.Tests
{
    // A slider (a channel's sound level, the map's transparency) set before it is first shown keeps that value
    // when its skin is applied; a scroll bar's slider and a sound meter's boxes follow what they are given.
    [TestFixture]
    public class UniversalSliderTests
    {
        [Test]
        public void AValueSetBeforeTheSkinIsKept()
        {
            var fontName = new ThemeFontName("DejaVu Sans");
            var themes = new ThemeManager();
            themes.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            try
            {
                var factory = new Mock<IGraphicControlsFactory> { DefaultValue = DefaultValue.Mock };
                var slider = new UniversalSlider(string.Empty, factory.Object, Mock.Of<IGraphicControlRenderer>(), string.Empty, 0f, 100f, 50f);
                slider.Value = 20f;

                slider.ApplySkin();

                Assert.AreEqual(20f, slider.Value);
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themes);
            }
        }

        private static ThemeManager registerTheme()
        {
            var fontName = new ThemeFontName("DejaVu Sans");
            var themes = new ThemeManager();
            themes.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            return themes;
        }

        // Rows 0..500, 300 of them visible, on a 200 px bar: the slider is 120 px high and travels 80 px. Dragged
        // to the bottom it shows the last 300 rows, so a page up (100) starts the view at row 100.
        [Test]
        public void APageUpAfterDraggingToTheBottomMovesOnePageBack()
        {
            var themes = registerTheme();
            try
            {
                IMouseSupport capture = null;
                var focus = new Mock<IFocusManager>();
                focus.SetupGet(f => f.CurrentCapture).Returns(() => capture);
                focus.Setup(f => f.SetCapture(It.IsAny<IMouseSupport>())).Callback<IMouseSupport>(c => capture = c);
                var bar = new ScrollBarControl(string.Empty, new UIControlsFactory(), Mock.Of<IGraphicControlRenderer>())
                {
                    Bounds = new Rectangle(0, 0, 10, 200), MaximumScrollRange = 500, LargeChange = 100
                };
                bar.SetVisibleRangeHeight(0, 300);
                bar.SetRootPaneForControls(Mock.Of<IBaseRootPane>(r => r.FocusManager == focus.Object));
                var slider = (IGraphicControl)bar.Controls.Single();
                slider.Capture = true;

                slider.ProcessMouseMove(new ChainedMouseEventArgs(MouseButtons.Left, 0, 5, 190, 0));
                Assert.AreEqual(200, bar.Position);
                bar.ProcessMouseClick(new ChainedMouseEventArgs(MouseButtons.Left, 1, 5, 10, 0));

                Assert.AreEqual(100, bar.Position);
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themes);
            }
        }

        // Rows 0..500, 300 of them visible, pages of 150: the second page down stops at the last row, so the view
        // shows the last 300 rows, not fewer.
        [Test]
        public void APageDownStopsAtTheLastRowWithoutShrinkingTheView()
        {
            var themes = registerTheme();
            try
            {
                var bar = new ScrollBarControl(string.Empty, new UIControlsFactory(), Mock.Of<IGraphicControlRenderer>())
                {
                    Bounds = new Rectangle(0, 0, 10, 200), MaximumScrollRange = 500, LargeChange = 150
                };
                bar.SetVisibleRangeHeight(0, 300);

                bar.ProcessMouseClick(new ChainedMouseEventArgs(MouseButtons.Left, 1, 5, 190, 0));
                bar.ProcessMouseClick(new ChainedMouseEventArgs(MouseButtons.Left, 1, 5, 190, 0));

                Assert.AreEqual(200, bar.Position);
                Assert.AreEqual(120, ((IGraphicControl)bar.Controls.Single()).Height);
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themes);
            }
        }

        // A channel's sound meter emptied after a second without sound shows the sound again when the level it
        // showed before comes back.
        [Test]
        public void TheLevelShownBeforeASilenceShowsAgain()
        {
            var themes = registerTheme();
            var resources = Mock.Of<IResourceManager>();
            ServiceLocator.RegisterInstance(resources);
            try
            {
                var factory = new Mock<IGraphicControlsFactory> { DefaultValue = DefaultValue.Mock };
                factory.Setup(f => f.CreateImageBox(It.IsAny<string>()))
                    .Returns(() => new ImageBoxControl(Mock.Of<IImageBoxRenderer>(), Mock.Of<IGraphicControlLayerFactory>()));
                var meter = new Indicator(string.Empty, factory.Object, Mock.Of<IGraphicControlRenderer>())
                {
                    LevelImageCollection = new[] { "low.png", "high.png" }, MinValue = 0, MaxValue = 100
                };
                meter.ApplySkin();
                meter.Level = 100;
                meter.Level = 0;
                Thread.Sleep(1100);
                meter.PrepareScene();
                Assert.IsFalse(meter.Controls.Any(box => box.IsVisible));

                meter.Level = 100;

                Assert.IsTrue(meter.Controls.All(box => box.IsVisible));
            }
            finally
            {
                ServiceLocator.UnregisterInstance(resources);
                ServiceLocator.UnregisterInstance(themes);
            }
        }
    }
}
