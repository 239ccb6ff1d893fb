using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls;
using Moq;
using NUnit.Framework;

namespace WinFormControls.Tests
{
    /// <summary>
    /// A row of the discovered-device list: the address shown becomes a link only when it is a whole address, and an
    /// id the owner refused (HighlightId) stays marked until the user types another one into the row.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class DiscoveredIpDeviceTests
    {
        [TestCase("192.168.0.10", true)]
        [TestCase("fe80::1", true)]
        [TestCase("10.1", false)]
        [TestCase("camera.local", false)]
        [TestCase("", false)]
        public void OnlyAWholeAddressMakesTheDeviceLinkClickable(string text, bool valid)
        {
            Assert.That(IpAddressHelper.IsValidIpAddress(text), Is.EqualTo(valid));
        }

        [Test]
        public void TypingANewIdWritesItAndClearsTheRefusedIdMark()
        {
            var data = new Mock<IDiscoveredIpDeviceData>();
            data.SetupAllProperties();
            data.Object.DisplayId = "5";
            data.Object.DisplayName = "Gate";
            data.Object.HighlightId = true;

            // The row's fonts come from the program's theme.
            var fontName = new ThemeFontName("Tahoma", "DejaVu Sans");
            var themeManager = new ThemeManager();
            themeManager.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(themeManager);
            IdNameView view;
            try
            {
                view = new IdNameView();
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themeManager);
            }
            view.Bind(data.Object);
            var boxes = Boxes(view);
            Assert.That(boxes[0].Text, Is.EqualTo("5"));
            Assert.That(boxes[1].Text, Is.EqualTo("Gate"));
            Assert.That(data.Object.HighlightId, Is.True);

            boxes[0].Text = " 7 ";
            boxes[1].Text = "Gate 2";
            Assert.That(data.Object.DisplayId, Is.EqualTo("7"));
            Assert.That(data.Object.DisplayName, Is.EqualTo("Gate 2"));
            Assert.That(data.Object.HighlightId, Is.False);

            view.ResetView();
            boxes[0].Text = "9";
            Assert.That(data.Object.DisplayId, Is.EqualTo("7"));
        }

        private static TextBox[] Boxes(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => c is TextBox box ? new[] { box } : Boxes(c)).ToArray();
    }
}
