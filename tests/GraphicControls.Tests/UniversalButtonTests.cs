using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;
using Button = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button;

namespace GraphicControls.Tests
{
    // The rule views' header button (a rule's title goes into its second label, RuleView.Title).
    [TestFixture]
    public class UniversalButtonTests
    {
        [Test]
        public void ButtonWithTextInItsSecondLabelOnlyDraws()
        {
            var fontName = new ThemeFontName("DejaVu Sans");
            var themes = new ThemeManager();
            themes.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            var resources = Mock.Of<IResourceManager>();
            ServiceLocator.RegisterInstance(resources);
            var textures = Mock.Of<ITextureManager>();
            ServiceLocator.RegisterInstance(textures);
            try
            {
                var button = new Button { Bounds = new Rectangle(0, 0, 120, 24) };
                button.SetText("Title", 1);
                var graphics = new Mock<IGraphics> { DefaultValue = DefaultValue.Mock };
                graphics.Setup(g => g.WindowRect).Returns(new Rectangle(0, 0, 640, 480));

                Assert.DoesNotThrow(() => button.Draw(graphics.Object, Mock.Of<ILayerSelector>()));
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themes);
                ServiceLocator.UnregisterInstance(resources);
                ServiceLocator.UnregisterInstance(textures);
            }
        }
    }
}
