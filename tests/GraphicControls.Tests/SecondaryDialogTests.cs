using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.GraphicControls.Dialog;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.DependencyInjector;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // A secondary dialog (cameras to export, text overlay settings) shown beside its primary dialog: the dialogs'
    // controller keeps the primary to the right of the secondary.
    [TestFixture]
    public class SecondaryDialogTests
    {
        private ThemeManager _themes;

        [SetUp]
        public void SetUp()
        {
            // The dialog's caption and buttons read the current theme's fonts.
            var fontName = new ThemeFontName("DejaVu Sans");
            _themes = new ThemeManager();
            _themes.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(_themes);
        }

        [TearDown]
        public void TearDown()
        {
            ServiceLocator.UnregisterInstance(_themes);
        }

        [Test]
        public void TheSecondaryDialogIsShownLeftOfItsPrimary()
        {
            var factory = new UIControlsFactory();
            var layout = new SpringLayout();
            var desktop = new Widget(string.Empty, null, factory.LayerFactory) { Bounds = new Rectangle(0, 0, 1280, 1024), Layout = layout };
            var primary = new Widget(string.Empty, null, factory.LayerFactory) { Size = new Size(300, 200) };
            desktop.Controls.Add(primary);
            layout.SetConstraint(Edge.Left, primary, 600, Edge.Left, desktop);
            layout.SetConstraint(Edge.Top, primary, 100, Edge.Top, desktop);
            var secondary = new Secondary(factory);

            secondary.Show(primary);
            desktop.ValidateLayout();

            Assert.AreEqual(600, secondary.Bounds.Right);
            Assert.AreEqual(100, secondary.Bounds.Top);
        }

        private class Secondary : SecondaryDialog
        {
            public Secondary(IUIControlsFactory factory) : base(string.Empty, factory, null)
            {
            }
        }
    }
}
