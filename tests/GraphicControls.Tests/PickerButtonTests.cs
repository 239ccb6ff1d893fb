using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.GraphicControls.Calendar;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    [TestFixture]
    public class PickerButtonTests
    {
        // A time field's up/down button (56x63 in the client's theme, the digits between its halves) steps the value
        // down when pressed on its lower half.
        [Test]
        public void PressOnTheLowerHalfDecreases()
        {
            var fontName = new ThemeFontName("DejaVu Sans");
            var themes = new ThemeManager();
            themes.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            try
            {
                var button = new PickerButton(string.Empty, new UIControlsFactory(), Mock.Of<IGraphicControlRenderer>())
                {
                    Bounds = new Rectangle(0, 0, 56, 63),
                    Style = new PickerButtonStyle()
                };
                button.ValidateLayout();

                button.ProcessMouseDown(new ChainedMouseEventArgs(MouseButtons.Left, 1, 28, 55, 0));

                Assert.IsFalse(button.IsDirectionPositive);
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themes);
            }
        }
    }
}
