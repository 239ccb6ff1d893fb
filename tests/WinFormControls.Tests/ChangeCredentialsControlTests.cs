using System;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.UI.WinFormControls.ChangeCredentials;
using Moq;
using Norvivio.Bl.Auth;
using NUnit.Framework;

namespace WinFormControls.Tests
{
    /// <summary>
    /// Change password (also the change-credentials pages of the backup and licence
    /// tools): the new password must be typed twice alike.
    /// </summary>
    [TestFixture]
    public class ChangeCredentialsControlTests
    {
        [Test]
        public void NewPasswordIsAcceptedOnlyWhenItsConfirmationMatches()
        {
            using (var form = new Form())
            using (var control = new ChangeCredentialsControl())
            {
                form.Controls.Add(control);
                form.Show();
                var password = control.Controls.Find("_passwordTextBox", true).Single();
                var confirmation = control.Controls.Find("_confirmationTextBox", true).Single();
                string error;

                password.Text = "Secret1";
                confirmation.Text = "secret1";
                Assert.IsFalse(control.CheckInputedData(out error));
                Assert.AreEqual(StringResources.Global_PasswordAndItsConfirmationDoNotMatch, error);
                Assert.IsTrue(control.Controls.Find("_incorrectConfirmation", true).Single().Visible);

                confirmation.Text = "Secret1";
                Assert.IsTrue(control.CheckInputedData(out error));
                Assert.AreEqual(string.Empty, error);
                Assert.AreEqual("Secret1", control.Password);
            }
        }

        [Test]
        public void ALoggedInUserChangingNameAndPasswordTypesTheCurrentPasswordAndIsAccepted()
        {
            string error = null;
            var policy = new Mock<IUserAccountPolicy>();
            policy.Setup(p => p.ValidatePassword(It.IsAny<Guid>(), It.IsAny<string>(), out error)).Returns(true);
            policy.Setup(p => p.ValidateUserName(It.IsAny<string>(), out error)).Returns(true);
            var security = new Mock<ISecurityManager> { DefaultValue = DefaultValue.Mock };
            security.Setup(s => s.IsAuthenticated).Returns(true);
            security.Setup(s => s.UserAccountPolicy).Returns(policy.Object);
            security.Setup(s => s.VerifyCurrentUserPassword(It.IsAny<string>())).Returns(AuthenticateResponseEx.Types.EAuthenticateCode.WrongCredentials);
            security.Setup(s => s.VerifyCurrentUserPassword("Old1")).Returns(AuthenticateResponseEx.Types.EAuthenticateCode.Ok);

            // The dialog's fonts come from the program's theme.
            var fontName = new ThemeFontName("Tahoma", "DejaVu Sans");
            var themeManager = new ThemeManager();
            themeManager.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<System.Drawing.Size>(new System.Drawing.Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(themeManager);
            try
            {
                using (var dialog = new ChangePasswordDialog(security.Object, "Change", true, true))
                {
                    dialog.Show();
                    dialog.Controls.Find("_currentPasswordTextBox", true).Single().Text = "Old1";
                    dialog.Controls.Find("_userNameTextBox", true).Single().Text = "operator";
                    dialog.Controls.Find("_passwordTextBox", true).Single().Text = "Secret1";
                    dialog.Controls.Find("_confirmationTextBox", true).Single().Text = "Secret1";
                    ((Button)dialog.Controls.Find("_okButton", true).Single()).PerformClick();
                    Assert.AreEqual(DialogResult.OK, dialog.DialogResult);
                }
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themeManager);
            }
        }
    }
}
