using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.Utility.DependencyInjector;
using NUnit.Framework;

namespace WinFormControls.Tests
{
    /// <summary>
    /// The form the client shows while it reconnects to the server.
    /// </summary>
    [TestFixture]
    public class ReconnectionFormTests
    {
        private const string FORM_SKIN_ID = "{00000000-0000-0000-0000-000000000002}";

        [Test]
        public void ReturnButtonIsDisabledWhileConnecting()
        {
            // The program's theme carries the form's style under its skin id.
            var fontName = new ThemeFontName("Tahoma", "DejaVu Sans");
            var themeManager = new ThemeManager();
            themeManager.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            var font = new ThemeFont(fontName, 12f);
            themeManager.GetTheme("Test").AddSkin(typeof(ReconnectionForm), FORM_SKIN_ID)
                .Add("Style", new ReconnectionFormStyle { MainFont = font, TitleFont = font, ProgressFont = font });
            var appearanceSetter = new DRAREREX.Framework.UI.Component.WinFormControlAppearanceSetter(themeManager, "{00000000-0000-0000-0000-000000000001}");
            ServiceLocator.RegisterInstance<IThemeManager>(themeManager);
            ServiceLocator.RegisterInstance<IWinFormControlAppearanceSetter>(appearanceSetter);
            try
            {
                using (var form = new ReconnectionForm(FORM_SKIN_ID, null))
                {
                    var returnButton = form.Controls.Find("returnButton", true).Single();

                    form.ShowConnectingProgress(true, "Connecting to 127.0.0.1");
                    Assert.IsFalse(returnButton.Enabled);
                    Assert.IsTrue(form.Controls.Cast<Control>().Any(control => control.Text == "Connecting to 127.0.0.1"));

                    form.ShowConnectingProgress(false);
                    Assert.IsTrue(returnButton.Enabled);
                }
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themeManager);
                ServiceLocator.UnregisterInstance(appearanceSetter);
            }
        }
    }
}
