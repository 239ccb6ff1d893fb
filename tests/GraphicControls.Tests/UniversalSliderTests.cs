using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.Slider.UniversalSlider;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // A slider (a channel's sound level, the map's transparency) set before it is first shown keeps that value
    // when its skin is applied.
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
    }
}
