using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;
using ImageButtonControl = DRAREREX.Framework.UI.GraphicControls.Button.ImageButton.ImageButton;

namespace GraphicControls.Tests
{
    [TestFixture]
    public class ImageButtonTests
    {
        // A single click on the image of an enabled image button (a layout thumbnail's miniature, a map tab's icon)
        // reaches the ImageMouseClick handlers, such as the text editor that renames the button.
        [Test]
        public void SingleClickOnTheImageRaisesImageMouseClick()
        {
            var fontName = new ThemeFontName("DejaVu Sans");
            var themes = new ThemeManager();
            themes.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            try
            {
                var renderer = new Mock<IImageButtonRenderer>();
                var button = new ImageButtonControl(string.Empty, new UIControlsFactory(), renderer.Object) { Bounds = new Rectangle(0, 0, 60, 40) };
                renderer.Setup(r => r.GetImageBounds(button)).Returns(new Rectangle(0, 0, 40, 40));
                int clicks = 0;
                button.ImageMouseClick += (s, e) => clicks++;

                button.ProcessMouseClick(new ChainedMouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));

                Assert.AreEqual(1, clicks);
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themes);
            }
        }
    }
}
