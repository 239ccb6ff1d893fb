using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.HotKeysSettingsEditorDialog;
using Moq;
using NUnit.Framework;

namespace WinFormControls.Tests
{
    /// <summary>
    /// The device list of the hot key settings page: a found device the user picks joins the configured devices and
    /// becomes the selection, a deleted one leaves them; both are reported, so the settings count as changed.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class HotKeysDevicesListTests
    {
        [Test]
        public void PickingAFoundDeviceAddsItAndDeletingOneRemovesIt()
        {
            var keyboard = Device("Keyboard");
            var joystick = Device("Joystick");
            var devices = new List<IHotKeyDevice> { keyboard };
            var found = new List<IHotKeyDevice> { joystick };
            var changes = new List<CollectionChangeEventArgs>();
            using (var list = new HkDevicesListControl { Devices = devices, NewDevices = found })
            {
                list.SelectedIndex = 0;
                list.DevicesListChanged += (s, e) => changes.Add(e);
                var combo = list.Controls.OfType<ComboBox>().Single();

                combo.SelectedItem = joystick;
                typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(combo, new object[] { System.EventArgs.Empty });
                Assert.That(devices, Is.EqualTo(new[] { keyboard, joystick }));
                Assert.That(found, Is.Empty);
                Assert.That(list.SelectedItem, Is.SameAs(joystick));

                var joystickButton = list.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<HkDeviceButton>().Single(b => b.HkDevice == joystick);
                var deleteButton = joystickButton.Controls[0].Controls.OfType<System.Windows.Forms.Button>().Single();
                deleteButton.PerformClick();
                Assert.That(devices, Is.EqualTo(new[] { keyboard }));
                Assert.That(list.SelectedItem, Is.SameAs(keyboard));
                Assert.That(changes.Select(c => (c.Action, c.Element)), Is.EqualTo(new[]
                {
                    (CollectionChangeAction.Add, (object)joystick), (CollectionChangeAction.Remove, (object)joystick)
                }));
            }
        }

        [Test]
        public void OnlyTheSelectedDeviceIsHighlighted()
        {
            var keyboard = Device("Keyboard");
            var joystick = Device("Joystick");
            using (var list = new HkDevicesListControl { Devices = new List<IHotKeyDevice> { keyboard, joystick }, NewDevices = new List<IHotKeyDevice>() })
            {
                var buttons = list.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<HkDeviceButton>().ToList();
                list.SelectedItem = keyboard;
                list.SelectedItem = joystick;
                var highlight = DRAREREX.Framework.UI.OEM.OemUiTuning.LightBlueSteelColor;
                Assert.That(buttons.Single(b => b.HkDevice == joystick).Controls[0].BackColor, Is.EqualTo(highlight));
                Assert.That(buttons.Single(b => b.HkDevice == keyboard).Controls[0].BackColor, Is.Not.EqualTo(highlight));
            }
        }

        private static IHotKeyDevice Device(string name) =>
            Mock.Of<IHotKeyDevice>(d => d.LocalizedName == name && d.IsDeviceBinded && d.IsDeletable);
    }
}
