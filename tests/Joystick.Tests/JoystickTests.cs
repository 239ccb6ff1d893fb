using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Contracts.Joystick;
using DRAREREX.Framework.Contracts.Joystick.ComponentState;
using DRAREREX.Framework.Joystick;
using DRAREREX.Framework.Joystick.Configuration;
using DRAREREX.Framework.Joystick.Driver;
using DRAREREX.Framework.Joystick.HkConfiguration;
using DRAREREX.Framework.Joystick.HotKeyComands;
using DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry;
using DRAREREX.Framework.Joystick.StandardJoystick;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace Joystick.Tests
{
    public class JoystickTests
    {
        [Test]
        public void MappedAxesMoveTheCameraScaledAndClampedWhileAnUnchangedAxisSendsNothing()
        {
            var mapping = XDocument.Parse(
                "<telemetryJoystickMapping>" +
                "<command name='Move'><param name='XAxis' value='0'/><param name='YAxis' value='1'/><param name='Sensitivity' value='1.5'/></command>" +
                "<command name='Zoom'><param name='Axis' value='2'/></command>" +
                "</telemetryJoystickMapping>");
            var configuration = new JoystickConfigurationParser().Parse(mapping);
            var state = new JoystickState(0, new JoystickButtonState[0], new[]
            {
                new JoystickAxisState(0, 0.6f, true),
                new JoystickAxisState(1, -0.8f, true),
                new JoystickAxisState(2, 0.5f, false)
            });
            var proxy = new Mock<ITelemetryServiceProxy>();

            foreach (var command in configuration.GetCommands(state))
            {
                command.SetParameters(state);
                command.Execute(proxy.Object);
            }

            proxy.Verify(p => p.MoveAsync(It.Is<double>(x => Math.Abs(x - 0.9) < 1e-6), -1.0), Times.Once);
            proxy.Verify(p => p.ZoomAsync(It.IsAny<double>()), Times.Never);
        }

        [Test]
        public void APresetButtonRecallsItsPresetOnThePressAloneAndAMappingWithoutAPresetNumberNeverRuns()
        {
            var configuration = new JoystickConfigurationParser().Parse(XDocument.Parse(
                "<telemetryJoystickMapping>" +
                "<command name='RecallPreset'><param name='Button' value='2'/><param name='Preset' value='5'/></command>" +
                "<command name='RecallPreset'><param name='Button' value='2'/></command>" +
                "</telemetryJoystickMapping>"));
            var proxy = new Mock<ITelemetryServiceProxy>();

            foreach (var pressed in new[] { true, false })
            {
                var state = new JoystickState(0, new[] { new JoystickButtonState(0, false, false), new JoystickButtonState(1, pressed, true) }, new JoystickAxisState[0]);
                foreach (var command in configuration.GetCommands(state))
                {
                    command.SetParameters(state);
                    command.Execute(proxy.Object);
                }
            }

            proxy.Verify(p => p.RecallPreset(It.IsAny<int>()), Times.Once);
            proxy.Verify(p => p.RecallPreset(5), Times.Once);
        }

        /// <summary>Two joysticks, of which the first (id 0) is unplugged and the second has its first button pressed.</summary>
        private class FirstOfTwoJoysticksUnplugged : IJoystickDriver
        {
            public JoystickError GetJoystickDeviceCaps(int uJoyID, out JoyCapsEx pjc, int cbjc)
            {
                pjc = new JoyCapsEx { NumButtons = 1 };
                return JoystickError.NoError;
            }

            public JoystickError GetJoystickPosition(int uJoyID, ref JoyInfoEx pji)
            {
                // 167: the native API's answer for an unplugged joystick
                if (uJoyID == 0)
                    return (JoystickError)167;
                pji.Button = 1;
                return JoystickError.NoError;
            }

            public int GetSupportedDeviceCount() => 2;
        }

        [Test]
        public void AJoystickThatFailsToReadLeavesTheOthersUpdated()
        {
            var discovery = new JoystickDiscoveryService();
            typeof(JoystickDiscoveryService).GetField("_joystickDriver", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(discovery, new FirstOfTwoJoysticksUnplugged());
            try
            {
                discovery.Start();

                Assert.That(discovery.Joysticks.Select(j => j.Id), Is.EqualTo(new[] { 0, 1 }));
                Assert.That(discovery.Joysticks.Single(j => j.Id == 1).Button[0], Is.True);
            }
            finally
            {
                discovery.Stop();
            }
        }

        [Test]
        public void HotKeySettingsComeBackFromTheirFile()
        {
            var builder = new HkCommandBuilder();
            ServiceLocator.RegisterInstance(builder);
            var path = Path.GetTempFileName();
            try
            {
                var zoomIn = builder.GetInstance<DiscreteZoomIn>();
                zoomIn.Sensitivity = 0.5;
                var hotKeys = new Dictionary<IHotKeyCommand, IHotKeyCode>
                {
                    { zoomIn, new JoystickPressedKeyCode("A2+") },
                    { new MacroCommand("m1", "Macro", "domain"), new JoystickPressedKeyCode("B3B1") }
                };
                HotKeysConfigurationParser.SaveConfiguration(new HotKeyDeviceInfo("Pad:1", "StandartJoystick", hotKeys), path);
                zoomIn.Sensitivity = 2;

                HotKeysConfigurationParser.LoadConfigurationFromFile(path, out var loaded, out var deviceTypeName);

                Assert.That(deviceTypeName, Is.EqualTo("StandartJoystick"));
                Assert.That(loaded[zoomIn].ToString(), Is.EqualTo("A2+"));
                Assert.That(zoomIn.Sensitivity, Is.EqualTo(0.5));
                Assert.That(loaded[new MacroCommand("m1", null, "domain")].ToString(), Is.EqualTo("B3B1"));
            }
            finally
            {
                ServiceLocator.UnregisterInstance(builder);
                File.Delete(path);
            }
        }
    }
}
