using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.ChangeCredentials;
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
    }
}
