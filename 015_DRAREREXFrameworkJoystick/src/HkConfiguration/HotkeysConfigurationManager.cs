/*
 * Keeps the per-device hot-key settings. Device names come from the configuration storage resolved
 * at construction, each name is parsed into a device info through HotKeysConfigurationParser, and
 * the result is cached until it is replaced. Saving writes the name list to storage first, then
 * each device's settings through the parser.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.Joystick.HkConfiguration
{
    public class HotkeysConfigurationManager
    {
        private readonly IConfigurationStorage _configuration;
        private IEnumerable<IHotKeyDeviceInfo> _hotKeyDevicesSettings;

        public HotkeysConfigurationManager()
        {
            _configuration = ServiceLocator.GetInstance<IConfigurationStorage>();
        }

        public IEnumerable<IHotKeyDeviceInfo> HotKeysDevices
        {
            get
            {
                // Loads on the first read and reuses the cached list after that; assigning null
                // through the setter makes the next read reload from storage.
                return _hotKeyDevicesSettings ?? ( _hotKeyDevicesSettings = loadHotKeysDevicesSettings() );
            }
            set
            {
                _hotKeyDevicesSettings = value;
            }
        }

        public HotKeyDeviceInfo LoadHotKeysDeviceSettings(string deviceName, string defaultDeviceTypeName)
        {
            var hotkeyInfo = HotKeysConfigurationParser.LoadConfiguration(deviceName, defaultDeviceTypeName);
            return hotkeyInfo;
        }

        private IEnumerable<IHotKeyDeviceInfo> loadHotKeysDevicesSettings()
        {
            // Each stored name is also passed as its own default type name; ToList runs the parser
            // once per name here rather than on every enumeration.
            return _configuration.CashHotKeysDeviceNames.Select(deviceName => LoadHotKeysDeviceSettings(deviceName, deviceName)).Cast<IHotKeyDeviceInfo>().ToList();
        }

        public void Save(List<IHotKeyDeviceInfo> devicesInfoList)
        {
            if (devicesInfoList == null)
            {
                return;
            }

            // The given list becomes the cache, so later reads of HotKeysDevices return it without
            // parsing again.
            _hotKeyDevicesSettings = devicesInfoList;

            _configuration.CashHotKeysDeviceNames = _hotKeyDevicesSettings.Select(info => info.DeviceName);
            _configuration.Save();

            foreach (var info in _hotKeyDevicesSettings)
            {
                HotKeysConfigurationParser.SaveConfiguration(info);
            }
        }
    }
}
