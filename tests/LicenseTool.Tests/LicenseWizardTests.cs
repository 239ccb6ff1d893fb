using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Application.Common;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.WinFormControls.LicenseTool;
using NUnit.Framework;

namespace LicenseTool.Tests
{
    public class LicenseWizardTests
    {
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        [Test, Apartment(ApartmentState.STA)]
        public void PageMovesTheWizardOnAndTheWizardShowsEachPageWithItsButtons()
        {
            // Set up as the tool's start sets up its window.
            var storage = AppRunInitializer.InitConfigurationStorage(false);
            AppRunInitializer.InitializeLocalization(storage);
            var themeManager = AppRunInitializer.InitThemeManager(storage);
            AppRunInitializer.InitResourceManager(themeManager);
            var appearanceSetter = new WinFormControlAppearanceSetter(themeManager, "{748B38EA-C896-4101-98BF-2137D99CE36C}");
            using (var view = new LicenseWizardView(themeManager, "{EE2C24FB-104D-4bbf-8AD3-B14DE21ACBEA}", appearanceSetter))
            using (var first = new SerialNumberEnterPage { IsCancelAvailable = true })
            using (var second = new SerialNumberEnterPage { IsPreviousPageAvailable = true })
            {
                int nextRequests = 0;
                view.NextPageRequested += (s, e) => nextRequests++;
                view.Page = first;
                view.Show();
                Application.DoEvents();

                var back = Field<Control>(view, "_backButton");
                var cancel = Field<Button>(view, "_cancelButton");
                Assert.That(back.Visible, Is.False, "a page with no previous one hides Back");
                Assert.That(cancel.Enabled, Is.True);
                Assert.That(Field<Label>(view, "_subHeaderLabel").Text, Is.EqualTo(first.HeaderDescription));

                // The page keeps only letters, digits, spaces and dashes of what is typed.
                Field<TextBox>(first, "_serialNumberTextBox").Text = "AB-12_x!";
                Assert.That(first.SerialNumber, Is.EqualTo("AB-12x"));

                // The page's own request moves the wizard on; its buttons stay off until the next page is set.
                first.ToNextPage();
                Assert.That(nextRequests, Is.EqualTo(1));
                Assert.That(cancel.Enabled, Is.False);

                view.Page = second;
                Application.DoEvents();
                Assert.That(back.Visible, Is.True);
                Assert.That(cancel.Enabled, Is.False, "the second page allows no cancel");
            }
        }
    }
}
