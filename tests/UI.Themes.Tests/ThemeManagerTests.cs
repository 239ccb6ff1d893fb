using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility;
using NUnit.Framework;

namespace UI.Themes.Tests
{
    [TestFixture]
    public class ThemeManagerTests
    {
        private const string SETTER_SKIN_ID = "{748B38EA-C896-4101-98BF-2137D99CE36C}";

        // The job: a theme saved with skins is loaded from its file by name and styles the controls.
        [Test]
        public void SavedThemeIsLoadedByNameAndItsSkinsStyleControls()
        {
            var fontName = new ThemeFontName("Tahoma", "DejaVu Sans");
            var maker = new ThemeManager();
            maker.AddNewThemeAndMakeItCurrent("Dark", fontName, fontName, fontName, new ThemeFontRatio(1.5f), new ThemeParameter<Size>(new Size(80, 24)));
            Theme dark = maker.GetTheme("Dark");
            dark.AddSkin(typeof(Button)).Add("BackColor", Color.Black);
            dark.AddSkin(typeof(WinFormControlAppearanceSetter), SETTER_SKIN_ID).Add("Style", new WinFormControlStyle { LabelForeColor = Color.Gold });
            string path = Path.Combine(PathUtility.AppBaseDirectory, "Dark.thm");
            maker.SaveTheme("Dark", path);
            try
            {
                var themeManager = new ThemeManager { CurrentThemeName = "Dark" };
                Assert.AreEqual(1.5f, FontHelper.GlobalFontRatio.GetValue());
                Assert.AreEqual(new Size(80, 24), themeManager.CurrentTheme.MinimalButtonSize.GetValue());

                using (var button = new Button())
                using (var form = new Form())
                {
                    var label = new Label();
                    form.Controls.Add(label);
                    themeManager.Apply(button);
                    new WinFormControlAppearanceSetter(themeManager, SETTER_SKIN_ID).SetAppearance(form);

                    Assert.AreEqual(Color.Black.ToArgb(), button.BackColor.ToArgb());
                    Assert.AreEqual(Color.Gold.ToArgb(), label.ForeColor.ToArgb());
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Test]
        public void UnknownThemeFallsBackToTheShippedDefaultTheme()
        {
            var themeManager = new ThemeManager { CurrentThemeName = "NoSuchTheme" };

            Assert.AreEqual("Default", themeManager.CurrentThemeName);
            Assert.AreEqual(new Size(75, 23), themeManager.CurrentTheme.MinimalButtonSize.GetValue());
        }

        // SVG icons are drawn at the asked size, with the marked parts in the tuning and additional colours.
        [Test]
        public void SvgResourceIsRenderedInTheTuningColours()
        {
            const string svg = "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"4\" height=\"4\">" +
                               "<rect width=\"2\" height=\"4\" fill=\"#000000\" oem-ui-tuning-fill=\"\"/>" +
                               "<rect x=\"2\" width=\"2\" height=\"4\" fill=\"#000000\" oem-ui-tuning-fill-colored=\"\"/></svg>";
            var resourceManager = new ResourceManager(new ThemeManager { CurrentThemeName = "Default" });
            resourceManager.AddStream("Icon.svg", new MemoryStream(Encoding.UTF8.GetBytes(svg)));

            IBitmapWrapper icon = resourceManager.GetSvgResource(8, 8, "Icon", Color.Red, Color.Lime);

            Assert.AreEqual(new Size(8, 8), icon.Bitmap.Size);
            Assert.AreEqual(Color.Red.ToArgb(), icon.Bitmap.GetPixel(1, 4).ToArgb());
            Assert.AreEqual(Color.Lime.ToArgb(), icon.Bitmap.GetPixel(6, 4).ToArgb());
            Assert.IsTrue(resourceManager.GetSvgResource(8, 8, "Missing", Color.Red).IsEmpty);
        }
    }
}
