using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // The text boxes of the client's dialogs (a macro's script body, a rule's multi-line text).
    [TestFixture]
    public class TextBoxTests
    {
        private ThemeManager _themes;
        private IResourceManager _resources;
        private ITextureManager _textures;

        [OneTimeSetUp]
        public void RegisterTheme()
        {
            var fontName = new ThemeFontName("DejaVu Sans");
            _themes = new ThemeManager();
            _themes.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(_themes);
            _resources = Mock.Of<IResourceManager>();
            ServiceLocator.RegisterInstance(_resources);
            // Every character measures 25 x 14, wider than the text area of a box at its minimum width (30 less the padding).
            var textures = new Mock<ITextureManager>();
            textures.Setup(t => t.MeasureText(It.IsAny<string>(), It.IsAny<ThemeFont>(), It.IsAny<System.Windows.Forms.TextFormatFlags>(), It.IsAny<Size>()))
                .Returns<string, ThemeFont, System.Windows.Forms.TextFormatFlags, Size>((text, font, flags, max) => new Size(25 * text.Length, 14));
            _textures = textures.Object;
            ServiceLocator.RegisterInstance(_textures);
        }

        [OneTimeTearDown]
        public void UnregisterTheme()
        {
            ServiceLocator.UnregisterInstance(_themes);
            ServiceLocator.UnregisterInstance(_resources);
            ServiceLocator.UnregisterInstance(_textures);
        }

        [Test, Timeout(10000)]
        public void MultiLineTextNarrowerThanACharacterPutsOneCharacterOnEachLine()
        {
            var box = new TextBox { MultiLine = true };

            box.Text = "abc";

            Assert.AreEqual("abc", box.Text);
            Assert.AreEqual(3 * box.TextLineHeight, box.GetMaxTextPositionY());
        }
    }
}
