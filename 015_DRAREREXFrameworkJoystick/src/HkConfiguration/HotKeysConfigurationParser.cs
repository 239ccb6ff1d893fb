/*
 * Saves and loads per-device hot-key configurations as XML through HotKeysSchema. Saving flattens
 * each command/key-code pair into a schema entry with the command's type name, its parameters and,
 * for sensitivity commands, an invariant-culture sensitivity. Loading prefers the device's own
 * file under the application data folder, falls back to a default file for the device type, then
 * adds any default-file commands the device file lacks. Parsing builds commands through
 * HkCommandBuilder or MacroCommand and key codes through HotKeyCodeFactory, and it logs failures
 * instead of throwing.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Joystick.HotKeyComands;
using DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace DRAREREX.Framework.Joystick.HkConfiguration
{
    public static class HotKeysConfigurationParser
    {
        private const string CONFIG_FILE_EXTENSION = ".xml";
        private const string DEFAULT_FILE_NAME_TEXT = @"Default";
        private const string CONFIG_FILES_FOLDER = @"HotKeysXmlConfigurationFiles";
        private const double DEFAULT_SENSITIVITY = 1d;
        private const int SCHEMA_VERSION = 2;
        /// <summary>
        /// Matches either '.' or ',' so a stored sensitivity can be rewritten with the current
        /// culture's decimal separator before parsing.
        /// </summary>
        private static readonly Regex _regex = new Regex(@"[\.,]");

        /// <summary>
        /// Characters matched here become '_' in file names. For example, device "Pad: 1" is stored
        /// as "Pad_ 1.xml".
        /// </summary>
        private static readonly Regex _filenamePattern = new Regex("[/:*?\"<>|]");

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(nameof(HotKeysConfigurationParser));

        private static string getConfigFilePathForDevice(string deviceName)
        {
            return Path.Combine(Path.Combine(UI.Utility.ConfigurationStorage.GetAppDataFolderPath(), CONFIG_FILES_FOLDER),
                _filenamePattern.Replace(deviceName, "_") + CONFIG_FILE_EXTENSION);
        }

        private static void createConfigPath()
        {
            Directory.CreateDirectory(Path.Combine(UI.Utility.ConfigurationStorage.GetAppDataFolderPath(), CONFIG_FILES_FOLDER));
        }

        public static void SaveConfiguration(IHotKeyDeviceInfo deviceInfo)
        {
            // The folder must exist before the path-taking overload writes into it.
            createConfigPath();
            SaveConfiguration(deviceInfo, getConfigFilePathForDevice(deviceInfo.DeviceName));
        }

        public static void SaveConfiguration(IHotKeyDeviceInfo deviceInfo, string filePath)
        {
            List<HotKeysSchemaDeviceCommands> commands = new List<HotKeysSchemaDeviceCommands>();

            foreach (KeyValuePair<IHotKeyCommand, IHotKeyCode> commandCodePair in deviceInfo.HotKeys)
            {
                // A null key code is saved as an empty string, and the command is identified only
                // by its runtime type name.
                HotKeysSchemaDeviceCommands commandHolder = new HotKeysSchemaDeviceCommands
                {
                    HotKey = commandCodePair.Value == null ? string.Empty : commandCodePair.Value.ToString(),
                    CommandName = commandCodePair.Key.GetType().Name,
                    Parameters = commandCodePair.Key.Parameters?.Select(pair => new Param() { Name = pair.Key, Value = pair.Value }).ToList(),
                };

                // Written with the invariant culture so 1.5 is always stored as "1.5", whatever
                // the machine's locale.
                if (commandCodePair.Key is SupportSensitivityCommand supportSensitivityCommand)
                {
                    commandHolder.Sensitivity =
                        supportSensitivityCommand.Sensitivity.ToString(CultureInfo.InvariantCulture);
                }

                commands.Add(commandHolder);
            }

            // Schema version 2 tells parseCommands that keyboard codes use the current format.
            // DeviceVisibleName simply repeats the device name.
            HotKeysSchemaDevice devices = new HotKeysSchemaDevice()
            {
                SchemaVersion = SCHEMA_VERSION.ToString(),
                DeviceName = deviceInfo.DeviceName,
                Commands = commands,
                DeviceVisibleName = deviceInfo.DeviceName,
                DeviceTypeName = deviceInfo.DeviceTypeName,
            };

            HotKeysSchema schema = new HotKeysSchema
            {
                Items = { devices }
            };
            schema.SaveToFile(filePath);
        }

        public static HotKeyDeviceInfo LoadConfiguration(string deviceName, string defaultDeviceTypeName)
        {
            string filePath = getConfigFilePathForDevice(deviceName);
            // Relative to the working directory, not the app data folder. For example, type
            // "NativeKeyboard" gives HotKeysXmlConfigurationFiles/NativeKeyboardDefault.xml.
            string defaultPath = Path.Combine(CONFIG_FILES_FOLDER, defaultDeviceTypeName + DEFAULT_FILE_NAME_TEXT + CONFIG_FILE_EXTENSION);

            if (!File.Exists(filePath))
            {
                filePath = defaultPath;
                if (!File.Exists(filePath))
                {
                    filePath = null;
                }
            }

            Dictionary<IHotKeyCommand, IHotKeyCode> hotKeysDictionary = new Dictionary<IHotKeyCommand, IHotKeyCode>();
            string outDeviceTypeName = string.Empty;

            // With neither file present, the result has an empty map and an empty type name.
            if (filePath == null)
            {
                return new HotKeyDeviceInfo(deviceName, outDeviceTypeName, hotKeysDictionary);
            }

            parse(filePath, out outDeviceTypeName, out hotKeysDictionary);

            // The merge happens only when the device's own file was loaded. The parse call
            // overwrites defaultDeviceTypeName with the default file's type name, or with null if
            // that file fails to parse.
            if (filePath != defaultPath && File.Exists(defaultPath))
            {
                Dictionary<IHotKeyCommand, IHotKeyCode> defaultDict;
                parse(defaultPath, out defaultDeviceTypeName, out defaultDict);
                assignDefaultHotKeysForNewCommands(hotKeysDictionary, defaultDict);
            }

            // outDeviceTypeName is null only when parsing failed. In that case the type name comes
            // from the possibly overwritten defaultDeviceTypeName.
            return new HotKeyDeviceInfo(deviceName, outDeviceTypeName ?? defaultDeviceTypeName, hotKeysDictionary);
        }

        /// <summary>
        /// Existing entries always win. Default entries are added only for commands that curDict
        /// does not already contain under its key comparison.
        /// </summary>
        private static void assignDefaultHotKeysForNewCommands(Dictionary<IHotKeyCommand, IHotKeyCode> curDict,
            Dictionary<IHotKeyCommand, IHotKeyCode> defaultDict)
        {
            // Add hot keys for new commands from default hrk configuration file
            defaultDict
                .Where(defaultCommandCode => !curDict.ContainsKey(defaultCommandCode.Key))
                .ForEach(code => curDict.Add(code.Key, code.Value));
        }

        public static void LoadConfigurationFromFile(string filePath,
            out Dictionary<IHotKeyCommand, IHotKeyCode> outDict, out string outDeviceTypeName)
        {
            outDict = new Dictionary<IHotKeyCommand, IHotKeyCode>();
            outDeviceTypeName = string.Empty;
            // A missing file yields an empty map and an empty type name. A file that exists but
            // fails to parse yields an empty map and a null type name.
            if (!File.Exists(filePath))
            {
                return;
            }

            parse(filePath, out outDeviceTypeName, out outDict);
        }

        private static void parse(string document, out string outDeviceTypeName,
            out Dictionary<IHotKeyCommand, IHotKeyCode> commands)
        {
            commands = new Dictionary<IHotKeyCommand, IHotKeyCode>();
            outDeviceTypeName = null;

            try
            {
                // If loading or command parsing throws, commands stays the empty map created above
                // and the type name stays null.
                HotKeysSchema schema = HotKeysSchema.LoadFromFile(document);
                commands = parseCommands(schema);
                // The type name comes from the first device entry only, although commands are
                // gathered from every entry.
                outDeviceTypeName = schema.Items.First().DeviceTypeName;
            }
            catch (Exception e)
            {
                Log.Error(e, "An error occurred while loading configuration");
            }
        }

        private static Dictionary<IHotKeyCommand, IHotKeyCode> parseCommands(HotKeysSchema sh)
        {
            Dictionary<IHotKeyCommand, IHotKeyCode> commandsDictionary = new Dictionary<IHotKeyCommand, IHotKeyCode>();
            HkCommandBuilder commandBuilder = Utility.DependencyInjector.ServiceLocator.GetInstance<HkCommandBuilder>();
            const string macroCommandName = nameof(MacroCommand);

            sh.Items.ForEach(device =>
            {
                device.Commands.ForEach(cmd =>
                {
                    // A macro is rebuilt from its stored parameters, and every other command is
                    // built by class name. A null result skips the entry and its key code
                    // entirely.
                    IHotKeyCommand command = cmd.CommandName == macroCommandName
                        ? createMacroCommand(cmd)
                        : createCommand(commandBuilder, cmd.CommandName);

                    if (command != null)
                    {
                        IHotKeyCode hotKey;
                        if (device.DeviceTypeName == "NativeKeyboard")
                        {
                            // A missing, unparsable or version-1 schema makes keyboard keys use
                            // the legacy parser. Other device types ignore the version.
                            if (!int.TryParse(device.SchemaVersion, out int version) || version <= 1)
                            {
                                hotKey = parseV1KeyboardKeyCode(cmd.HotKey);
                            }
                            else
                            {
                                hotKey = HotKeyCodeFactory.CreateKeyCode(device.DeviceTypeName, cmd.HotKey);
                            }
                        }
                        else
                        {
                            hotKey = HotKeyCodeFactory.CreateKeyCode(device.DeviceTypeName, cmd.HotKey);
                        }
                        // If an equal command is already present, Add throws, which ends
                        // parseCommands. parse then logs the error and keeps its empty map.
                        commandsDictionary.Add(command, hotKey);

                        // Parse command parameters
                        if (command is SupportSensitivityCommand supportSensitivityCommand)
                        {
                            string sensitivityString = cmd.Sensitivity;
                            if (sensitivityString != null)
                            {
                                // For example, under a culture whose decimal separator is ',',
                                // "1.5" becomes "1,5", and the TryParse below reads it as 1.5.
                                sensitivityString = _regex.Replace(sensitivityString, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                            }

                            // A missing or unparsable value falls back to a sensitivity of 1.
                            supportSensitivityCommand.Sensitivity = double.TryParse(sensitivityString, out double result) ? result : DEFAULT_SENSITIVITY;
                        }
                    }
                });
            });
            return commandsDictionary;
        }

        private static IHotKeyCode parseV1KeyboardKeyCode(string hotKey)
        {
            return DRAREREX.Framework.Joystick.NativeKeyboard.KeyboardPressedKeyCode.ParseV1Key(hotKey);
        }

        private static IHotKeyCommand createMacroCommand(HotKeysSchemaDeviceCommands cmd)
        {
            // Without parameters, no macro is built and the entry is skipped.
            if (cmd.Parameters != null)
            {
                try
                {
                    return new MacroCommand(cmd.Parameters);
                }
                catch (ArgumentException exc)
                {
                    Log.Error(exc, "An error occurred while instantiating a device command.");
                }
            }

            return null;
        }

        private static IHotKeyCommand createCommand(HkCommandBuilder commandBuilder, string commandClassName)
        {
            try
            {
                // Any exception from the builder is logged without its details and turns into
                // null, so that command is skipped.
                return commandBuilder.GetInstance(commandClassName);
            }
            catch (Exception)
            {
                Log.Error("An error occurred while instantiating a device command.");
            }

            return null;
        }
    }
}
