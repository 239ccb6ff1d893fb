using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using Norvivio.Bl.License;
using NUnit.Framework;

namespace WinFormControls.Tests
{
    /// <summary>
    /// The client start's licence notice: what the state read from a server's licence offers, and the notice form
    /// the connection shows from it.
    /// </summary>
    [TestFixture]
    public class DemoModeNoticeTests
    {
        private const string FORM_SKIN_ID = "{00000000-0000-0000-0000-000000000003}";

        private static IRootContainer root(LicenseServiceStatus status, bool isDemo = false, bool hasPeriod = false, bool isExpiring = false)
        {
            var license = new Mock<ILicense>();
            license.Setup(l => l.ServiceStatus).Returns(status);
            license.Setup(l => l.IsDemo).Returns(isDemo);
            license.Setup(l => l.ValidPeriod).Returns(hasPeriod ? new ValidPeriod() : null);
            license.Setup(l => l.IsExpiring).Returns(isExpiring);
            license.Setup(l => l.LicenseStatusDescription).Returns(status.ToString());
            var rootContainer = new Mock<IRootContainer>();
            rootContainer.Setup(r => r.License).Returns(license.Object);
            return rootContainer.Object;
        }

        [TestCase(LicenseServiceStatus.LsOk, true)]
        [TestCase(LicenseServiceStatus.LsDemoActive, true)]
        [TestCase(LicenseServiceStatus.LsUnavailable, true)]
        [TestCase(LicenseServiceStatus.LsExpired, false)]
        [TestCase(LicenseServiceStatus.LsInvalidKey, false)]
        [TestCase(LicenseServiceStatus.LsDemoExpired, false)]
        public void ContinueOrCloseFollowsWhetherTheLicenceIsValid(LicenseServiceStatus status, bool canContinue)
        {
            var state = new DemoState(root(status));

            Assert.AreEqual(canContinue, state.ContinueButtonActive);
            Assert.AreEqual(!canContinue, state.CloseButtonActive);
            Assert.IsTrue(state.ActivateButtonActive);
            Assert.AreEqual(status == LicenseServiceStatus.LsUnavailable, state.IsUnavailable);
        }

        [Test]
        public void DemoModeNeedsAValidPeriodAndExpiryIsShownOnlyForAnActiveLicence()
        {
            Assert.IsFalse(new DemoState(root(LicenseServiceStatus.LsDemoActive, isDemo: true)).IsDemoMode);
            Assert.IsTrue(new DemoState(root(LicenseServiceStatus.LsDemoActive, isDemo: true, hasPeriod: true)).IsDemoMode);

            Assert.IsTrue(new DemoState(root(LicenseServiceStatus.LsOk, isExpiring: true)).IsShowExpiredAt);
            Assert.IsFalse(new DemoState(root(LicenseServiceStatus.LsExpired, isExpiring: true)).IsShowExpiredAt);
            Assert.IsFalse(new DemoState(root(LicenseServiceStatus.LsOk)).IsShowExpiredAt);
        }

        [Test]
        public void NoticeOfAnInvalidLicenceClosesBackToTheLogin()
        {
            var fontName = new ThemeFontName("Tahoma", "DejaVu Sans");
            var themeManager = new ThemeManager();
            themeManager.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            var font = new ThemeFont(fontName, 10f);
            themeManager.GetTheme("Test").AddSkin(typeof(DemoModeNoticeForm), FORM_SKIN_ID)
                .Add("Style", new DemoModeNoticeFormStyle { ButtonFont = font, LabelFont = font, FormFont = font, OkButtonSize = new Size(100, 25) });
            var appearanceSetter = new DRAREREX.Framework.UI.Component.WinFormControlAppearanceSetter(themeManager, "{00000000-0000-0000-0000-000000000001}");
            ServiceLocator.RegisterInstance<IThemeManager>(themeManager);
            ServiceLocator.RegisterInstance<IWinFormControlAppearanceSetter>(appearanceSetter);
            try
            {
                var expired = root(LicenseServiceStatus.LsExpired);
                using (var form = new DemoModeNoticeForm(FORM_SKIN_ID, new Bitmap(400, 300)))
                {
                    form.AddServerNotice("server1", expired.License);
                    form.SetDemoState("domain", new DemoState(expired));

                    var closeButton = form.Controls.Find("_buttonContinueOrClose", true).OfType<Button>().Single();
                    Assert.AreEqual(DialogResult.Cancel, closeButton.DialogResult);
                    Assert.AreEqual(1, form.ServerNoticesCount);

                    form.RemoveServerNotice("server1");
                    Assert.AreEqual(0, form.ServerNoticesCount);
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
