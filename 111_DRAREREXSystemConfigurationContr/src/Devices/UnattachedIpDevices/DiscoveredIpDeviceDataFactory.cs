/*
 * Builds and refreshes the editable view model for an IP device found on the network, and copies
 * edits back into the device's factory method parameters. Create fills a new
 * DiscoveredIpDeviceData from the factory method's parameters, then loads the vendor, model and
 * firmware choice lists, then builds the archive and recording-mode lists from the host and
 * timezone manager. UpdateFactoryMethodAndDataValues runs the other way: it writes the edited
 * values into the parameters, then reads the lists, port and support mode back out. The
 * record-mode list is built in two steps: setWritingMode makes the base list and updateRecordMode
 * then adjusts it, so the second step must run after the first.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;
using DRAREREX.Framework.UI.LocalizableResources;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using garvito.ngp.BusinessLayer.Global;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using DRAREREX.BusinessLayer.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using System.Globalization;

namespace DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices
{
    public static class DiscoveredIpDeviceDataFactory
    {
        public static DiscoveredIpDeviceData Create(IConfigurableFactoryMethod factoryMethod, IHost host,
            ITimezoneManager timezoneManager, bool initial = false, IAutodetect autodetect = null)
        {
            // When initial is true the mode is fixed to AlwaysAdd without asking the factory
            // method. UpdateFactoryMethodAndDataValues never recomputes that mode, so it stays for
            // the life of the object.
            var data = new DiscoveredIpDeviceData(host, initial ? IpDeviceSupportedMode.AlwaysAdd : GetSupportedMode(factoryMethod),
                factoryMethod)
            {
                AutoDetect = autodetect

            };
            // The order matters: updateEnumValues checks the Vendor, Model and Firmware that
            // setPropertyTo has just read, and setArchives builds the record modes last.
            setPropertyTo(data);
            updateEnumValues(data);
            setArchives(data, host, timezoneManager);
            return data;
        }

        /// <summary>
        /// Reloads each of the three choice lists from the live create parameters. If the current
        /// selection is null or missing from the new list, it falls back to the list's first entry,
        /// or to null when the list is empty. For example, a Model of "X" with a new list ["A","B"]
        /// becomes "A". A missing list value leaves an empty list and keeps the current selection.
        /// </summary>
        private static void updateEnumValues(DiscoveredIpDeviceData data)
        {
            var parameters = data.FactoryMethod.CreateParameters;

            var vendorValue = parameters.PropertiesValue[parameters.GetPropertyByName("VendorEnum")];
            if (vendorValue != null)
            {
                data.VendorValues = (IEnumerable<string>)vendorValue.Value;
                if (data.Vendor == null || !data.VendorValues.Contains(data.Vendor))
                {
                    data.Vendor = data.VendorValues.FirstOrDefault();
                }
            }
            else
            {
                data.VendorValues = new List<string>();
            }


            var modelValue = parameters.PropertiesValue[parameters.GetPropertyByName("ModelEnum")];
            if (modelValue != null)
            {
                data.ModelValues = (IEnumerable<string>)modelValue.Value;
                if (data.Model == null || !data.ModelValues.Contains(data.Model))
                {
                    data.Model = data.ModelValues.FirstOrDefault();
                }
            }
            else
            {
                data.ModelValues = new List<string>();
            }

            var firmwareValue = parameters.PropertiesValue[parameters.GetPropertyByName("FirmwareEnum")];
            if (firmwareValue != null)
            {
                data.FirmwareValues = (List<string>)firmwareValue.Value;
                if (data.Firmware == null || !data.FirmwareValues.Contains(data.Firmware))
                {
                    data.Firmware = data.FirmwareValues.FirstOrDefault();
                }
            }
            else
            {
                data.FirmwareValues = new List<string>();
            }
        }

        /// <summary>
        /// Points every item at the host's current archives and rebuilds its record-mode choices.
        /// Archive selections that are already set are kept.
        /// </summary>
        public static void UpdateArchiveCollection(IEnumerable<IDiscoveredIpDeviceData> dataCollection, IHost host,
         ITimezoneManager timezoneManager)
        {
            foreach (IDiscoveredIpDeviceData data in dataCollection)
            {
                setArchives(data, host, timezoneManager);
            }
        }

        /// <summary>
        /// Writes the edits first, so that the lists, port and record modes read back afterwards
        /// come from the updated parameters. The port is not pushed here, because
        /// overrideAutoSubstitution is false by default.
        /// </summary>
        public static void UpdateFactoryMethodAndDataValues(DiscoveredIpDeviceData data)
        {
            SetDataToFactoryMethod(data);

            updateEnumValues(data);
            updatePort(data);
            // updateRecordMode runs on the existing values list here, not on a fresh one from
            // setWritingMode. It removes DetectorExternal entries before it adds any, so calling
            // it again does not stack duplicates from the Generic branch.
            updateRecordMode(data);
            if (data.SupportedMode != IpDeviceSupportedMode.AlwaysAdd)
            {
                data.SupportedMode = DiscoveredIpDeviceDataFactory.GetSupportedMode(data.FactoryMethod);

            }
        }

        /// <summary>
        /// A port of 0 in the parameters leaves data.Port unchanged, so only a positive value from
        /// the parameters replaces it.
        /// </summary>
        private static void updatePort(DiscoveredIpDeviceData data)
        {
            var parameters = data.FactoryMethod.CreateParameters;
            var port = parameters.GetPropertyValue<ushort>("IPPort");
            if (port > 0)
            {
                data.Port = port;
            }
        }

        /// <summary>
        /// Copies the user-editable fields into the create parameters by property name, including
        /// credentials and geolocation. IPPort is written only when overrideAutoSubstitution is
        /// true. Otherwise the parameter keeps its own port, and updatePort can later copy that
        /// port back into data.
        /// </summary>
        public static void SetDataToFactoryMethod(DiscoveredIpDeviceData data,
            bool overrideAutoSubstitution = false)
        {
            var parameters = data.FactoryMethod.CreateParameters;
            parameters.PropertiesValue[parameters.GetPropertyByName("LANAddress")].Value = data.LANAddress;

            parameters.PropertiesValue[parameters.GetPropertyByName("DeviceInfoCategory")].Value = data.Category;

            parameters.PropertiesValue[parameters.GetPropertyByName("Vendor")].Value = data.Vendor;
            
            parameters.PropertiesValue[parameters.GetPropertyByName("Model")].Value = data.Model;
            
            parameters.PropertiesValue[parameters.GetPropertyByName("Firmware")].Value = data.Firmware;
            
            parameters.PropertiesValue[parameters.GetPropertyByName("BlockingConfiguration")].Value = data.UseConfigByWeb;
            
            parameters.PropertiesValue[parameters.GetPropertyByName("DisplayName")].Value = data.DisplayName;
            
            parameters.PropertiesValue[parameters.GetPropertyByName("DisplayId")].Value = data.DisplayId;

            parameters.PropertiesValue[parameters.GetPropertyByName("GeoLocationLatitude")].Value = data.Latitude;
            parameters.PropertiesValue[parameters.GetPropertyByName("GeoLocationLongitude")].Value = data.Longitude;
            parameters.PropertiesValue[parameters.GetPropertyByName("GeoLocationAzimuth")].Value = data.Azimuth;

            parameters.PropertiesValue[parameters.GetPropertyByName("Login")].Value = data.Login;
            parameters.PropertiesValue[parameters.GetPropertyByName("Password")].Value = data.Password;

            if (overrideAutoSubstitution)
            {
                parameters.PropertiesValue[parameters.GetPropertyByName("IPPort")].Value = data.Port;
            }
        }

        /// <summary>
        /// The checks run in priority order. An unsupported factory method reports Unsupported even
        /// if it would also need manual adjustment. A method that passes none of the three checks
        /// also ends as Unsupported.
        /// </summary>
        public static IpDeviceSupportedMode GetSupportedMode(IConfigurableFactoryMethod factoryMethod)
        {
            if (factoryMethod.IsUnsupported())
            {
                return IpDeviceSupportedMode.Unsupported;
            }

            if (factoryMethod.NeedManualAdjustment())
            {
                return IpDeviceSupportedMode.NeedManualAdjustment;
            }

            if (factoryMethod.IsDeviceFullSupported())
            {
                return IpDeviceSupportedMode.FullSupport;
            }

            return IpDeviceSupportedMode.Unsupported;
        }

        /// <summary>
        /// A chosen archive is kept as is, and only a null one gets the first archive, or null if
        /// the host has none. setWritingMode replaces the mode list before updateRecordMode adjusts
        /// it.
        /// </summary>
        private static void setArchives(IDiscoveredIpDeviceData data, IHost host,
            ITimezoneManager timezoneManager)
        {
            var archives = host.Archives;
            data.ArchiveCollection = archives;
            if (data.Archive == null)
            {
                data.Archive = archives.FirstOrDefault();
            }

            setWritingMode(data, timezoneManager);
            updateRecordMode(data);
        }

        /// <summary>
        /// Works on a copy of the current modes. It removes any DetectorExternal entry and then may
        /// add one back, either for a "Generic" model, compared without case, or for a factory
        /// method that lists its supported detector types.
        /// </summary>
        private static void updateRecordMode(IDiscoveredIpDeviceData data)
        {
            var result = data.CameraToArchiveBindingModeValues.ToList();
            result.RemoveAll(d => d.Mode == CameraRecordMode.DetectorExternal);

            // The Generic item's label adds the "if possible" text, since a generic device's
            // detector support is not checked here.
            if (data.Model?.Equals("Generic", StringComparison.OrdinalIgnoreCase) == true)
            {
                string modeDisplayName = StringResources.ArchiveConfigurationDialog_ContinuousRecordEnum_ByMotion + ". " +
                                               StringResources.DetectorType_Emdedded + " (" + StringResources.IfPossible + ")";
                result.Add(new DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls.CameraToArchiveBindingModeItem(
                    CameraRecordMode.DetectorExternal, modeDisplayName, null));
            }
            else if (data.FactoryMethod is IKludge_ACR_36878)
            {
                // Any exception while reading the detector types is logged as a warning with the
                // device's display name. The list keeps whatever was added before the failure.
                try
                {
                    // An item is added when a detector type has a property whose LocalizationKey
                    // is "detectorsGroup" and whose DefaultValue is "MotionDetector". The break
                    // only leaves the property loop, so each matching detector type adds its own
                    // item.
                    foreach (var detType in ((IKludge_ACR_36878)data.FactoryMethod).SupportedDetectorTypes.Keys)
                    {
                        foreach (var property in ((UnitType)detType).Properties)
                        {
                            if (property.Value.LocalizationKey.Equals("detectorsGroup") &&
                                property.Value.DefaultValue.Equals("MotionDetector"))
                            {
                                string modeDisplayName = StringResources.ArchiveConfigurationDialog_ContinuousRecordEnum_ByMotion + ". " +
                                                               StringResources.DetectorType_Emdedded;
                                result.Add(new DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls.CameraToArchiveBindingModeItem(
                                    CameraRecordMode.DetectorExternal, modeDisplayName, null));
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Warn("Can't get supported detector types for {0}: {1}", data.DisplayName, ex);
                }



            }

            data.CameraToArchiveBindingModeValues = result;
            // The selection is reset only when it is null or no longer in the list. Contains
            // depends on the item type's equality, and Clone keeps the stored selection apart from
            // the list entry.
            if (data.CameraToArchiveBindingModeItem == null || !result.Contains(data.CameraToArchiveBindingModeItem))
            {
                // With the three fixed items from setWritingMode, index 2 is Detector (by motion)
                // and index 0 is Stopped. For example, a culture name of "en-US" picks Detector,
                // while a name whose lowercase form contains "kr" picks Stopped. A list of two or
                // fewer items also picks index 0.
                data.CameraToArchiveBindingModeItem = result.Count > 2 && !CultureInfo.CurrentCulture.Name.ToLower().Contains("kr")
                    ? result[2].Clone()
                    : result[0].Clone();
            }
        }

        /// <summary>
        /// Replaces the mode list with Stopped, Permanently and Detector in that fixed order,
        /// followed by one Scheduler item per timezone. updateRecordMode depends on that order when
        /// it picks its default by index. Scheduler items get a null display name and carry their
        /// timezone instead.
        /// </summary>
        private static void setWritingMode(IDiscoveredIpDeviceData data,
            ITimezoneManager timezoneManager)
        {
            List<ICameraToArchiveBindingModeItem> items = new List<ICameraToArchiveBindingModeItem>();

            // Local function
            void AddBinding(CameraRecordMode mode, string modeDisplayName, Timezone timezone)
            {
                items.Add(new DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls.CameraToArchiveBindingModeItem(mode, modeDisplayName, timezone));
            }

            AddBinding(CameraRecordMode.Stopped, StringResources.ArchiveConfigurationDialog_ContinuousRecordEnum_No, null);
            AddBinding(CameraRecordMode.Permanently, StringResources.ArchiveConfigurationDialog_ContinuousRecordEnum_Permanently, null);
            AddBinding(CameraRecordMode.Detector, StringResources.ArchiveConfigurationDialog_ContinuousRecordEnum_ByMotion,
                null);

            foreach (var timezone in timezoneManager.GetZones())
            {
                AddBinding(CameraRecordMode.Scheduler, null, timezone);
            }

            data.CameraToArchiveBindingModeValues = items;
        }


        /// <summary>
        /// Reads from GetSafelyCreateParameters and passes every property to each try* helper. Each
        /// helper acts only on the names it knows, so unknown properties are ignored and the order
        /// of the properties does not matter.
        /// </summary>
        private static void setPropertyTo(DiscoveredIpDeviceData data)
        {
            foreach (var property in data.FactoryMethod.GetSafelyCreateParameters().PropertiesValue)
            {
                trySetCategory(property.Key, property.Value, data);
                trySetVendor(property.Key, property.Value, data);
                tryDisplayName(property.Key, property.Value, data);
                tryDisplayId(property.Key, property.Value, data);
                tryModel(property.Key, property.Value, data);
                tryLAN(property.Key, property.Value, data);
                tryPort(property.Key, property.Value, data);
                tryFirmware(property.Key, property.Value, data);
                tryMAC(property.Key, property.Value, data);
            }
        }
        /// <summary>
        /// Both casts assume the parameter holds exactly these types, and a different type throws
        /// InvalidCastException and stops Create.
        /// </summary>
        private static void trySetCategory(ISettingsProperty property, ISettingsPropertyValue propertyValue,
           DiscoveredIpDeviceData data)
        {
            if (property.Name == "DeviceInfoCategory")
            {
                data.Category = (EDeviceInfoCategory)propertyValue.Value;
            }
            if (property.Name == "DeviceInfoCategoryEnum")
            {
                data.CategoryValues = (EDeviceInfoCategory[])propertyValue.Value;
            }
        }

        /// <summary>
        /// Vendor uses ToString with no null check, so the property value must not be null. The
        /// same holds for Model, Firmware, DisplayName, LANAddress and MACAddress below.
        /// </summary>
        private static void trySetVendor(ISettingsProperty property, ISettingsPropertyValue propertyValue,
            DiscoveredIpDeviceData data)
        {
            if (property.Name == "Vendor")
            {
                data.Vendor = propertyValue.Value.ToString();
            }
            if (property.Name == "VendorEnum")
            {
                data.VendorValues = (IEnumerable<string>)propertyValue.Value;
            }
        }

        private static void tryModel(ISettingsProperty property, ISettingsPropertyValue propertyValue,
            DiscoveredIpDeviceData data)
        {
            if (property.Name == "Model")
            {
                data.Model = propertyValue.Value.ToString();
            }
            if (property.Name == "ModelEnum")
            {
                data.ModelValues = (IEnumerable<string>)propertyValue.Value;
            }
        }

        private static void tryFirmware(ISettingsProperty property, ISettingsPropertyValue propertyValue,
            DiscoveredIpDeviceData data)
        {
            if (property.Name == "Firmware")
            {
                data.Firmware = propertyValue.Value.ToString();
            }
            if (property.Name == "FirmwareEnum")
            {
                data.FirmwareValues = (IEnumerable<string>)propertyValue.Value;
            }

        }

        private static void tryDisplayName(ISettingsProperty property, ISettingsPropertyValue propertyValue,
            DiscoveredIpDeviceData data)
        {
            if (property.Name == "DisplayName")
            {
                data.DisplayName = propertyValue.Value.ToString();
            }
        }

        private static void tryDisplayId(ISettingsProperty property, ISettingsPropertyValue propertyValue,
            DiscoveredIpDeviceData data)
        {
            // A null DisplayId is skipped, so data keeps its existing DisplayId rather than
            // failing.
            if (property.Name == "DisplayId" && propertyValue.Value != null)
            {
                data.DisplayId = propertyValue.Value.ToString();
            }
        }

        private static void tryLAN(ISettingsProperty property, ISettingsPropertyValue propertyValue,
            DiscoveredIpDeviceData data)
        {
            if (property.Name == "LANAddress")
            {
                data.LANAddress = propertyValue.Value.ToString();
            }
        }

        private static void tryPort(ISettingsProperty property, ISettingsPropertyValue propertyValue,
            DiscoveredIpDeviceData data)
        {
            if (property.Name == "IPPort")
            {
                // An unboxing cast, which succeeds only when the stored value is a boxed ushort.
                // An int or any other type throws InvalidCastException.
                data.Port = (ushort)propertyValue.Value;
            }
        }

        private static void tryMAC(ISettingsProperty property, ISettingsPropertyValue propertyValue,
            DiscoveredIpDeviceData data)
        {
            if (property.Name == "MACAddress")
            {
                data.MACAddress = propertyValue.Value.ToString();
            }
        }
    }
}
